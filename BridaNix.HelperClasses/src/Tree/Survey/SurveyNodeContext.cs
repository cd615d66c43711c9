using System;
using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree.Survey
{
    /// <summary>
    /// The survey results of one division of the organization (a brand, department, group or
    /// agent) or of one survey; a null id stands for every division of the level.
    /// </summary>
    [Serializable]
    public class SurveyNodeContext : NodeContextBase
    {
        public SurveyLevel Level { get; private set; }
        public int? DivisionID { get; private set; }

        public SurveyNodeContext(SurveyLevel level, int? divisionId)
        {
            Level = level;
            DivisionID = divisionId;
        }

        public override string GetUrl()
        {
            if (Level == SurveyLevel.Survey && DivisionID.HasValue)
                return string.Format("{0}Settings/frmSurveyBreakdown.aspx?s={1}", WebPath.VirtualAppPath, DivisionID.Value);

            string url = string.Format("{0}Settings/frmSurveyBreakdown.aspx?level={1}", WebPath.VirtualAppPath, Level.ToString().ToLowerInvariant());
            if (DivisionID.HasValue)
                url += "&id=" + DivisionID.Value;
            return url;
        }
    }
}
