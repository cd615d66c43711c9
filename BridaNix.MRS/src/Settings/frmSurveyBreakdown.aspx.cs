using System;
using System.Collections.Generic;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// The answered surveys of one branch of the survey results tree: a survey ("s"), or a brand,
    /// department, group or agent ("level" and "id"), as the survey panel's nodes link them. Each row
    /// opens its answers in frmSurveyViewer.
    /// </summary>
    public class frmSurveyBreakdown : CustomPage
    {
        protected ButtonBarIcon RefreshIcon;
        protected HyperGrid BreakdownGrid;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HasEnterpriseFunctionality)
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            if (!IsPostBack)
                BindGrid();
        }

        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            BindGrid();
        }

        private void BindGrid()
        {
            BreakdownGrid.Columns.Clear();
            BreakdownGrid.Columns.Add(new HGUrlColumn("SurveyOfferedID", WebPath.VirtualAppPath + "Settings/frmSurveyViewer.aspx?s={0}&b=" + HttpUtility.UrlEncode(Request.RawUrl)));
            BreakdownGrid.DoubleClickUrlColumn = BreakdownGrid.LastColumn as HGUrlColumn;
            BreakdownGrid.Columns.Add(new HGDataColumn("SurveyName", Strings.Settings.frmSurveyBreakdown.SurveyName) { HtmlEncode = true });
            BreakdownGrid.Columns.Add(new HGDataColumn("Username", GlobalStrings.Agent) { HtmlEncode = true });
            BreakdownGrid.Columns.Add(new HGDateTimeColumn("AnsweredAt", Strings.Settings.frmSurveyBreakdown.AnsweredAt) { TimeZone = UserHelper.ManagementUser.TimeZone });
            BreakdownGrid.Columns.Add(new HGNumberColumn("Rating", Strings.Settings.frmSurveyBreakdown.Rating, "{0:N1}"));
            BreakdownGrid.QuickBind(GetSurveys());
        }

        private List<SurveyBreakdown> GetSurveys()
        {
            int? surveyId = Request.QueryInt("s");
            if (surveyId.HasValue)
                return SurveyBreakdown.GetBySurvey(surveyId.Value);

            int id = Request.QueryInt("id", 0);
            switch ((Request.QueryString["level"] ?? string.Empty).ToLowerInvariant())
            {
                case "brand":
                    return SurveyBreakdown.GetByBrand(id);
                case "department":
                    return SurveyBreakdown.GetByDepartment(id);
                case "group":
                    return SurveyBreakdown.GetByGroup(id);
                case "agent":
                    return SurveyBreakdown.GetByAgentWithoutGroup(id);
                default:
                    return new List<SurveyBreakdown>();
            }
        }
    }
}
