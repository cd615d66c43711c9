/*
 * Loads a survey by offered id or creates a new one, and builds its SurveyControl.
 */
using System;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public interface ISurveyFactory
    {
        Survey GetExistingSurvey(Guid surveyOfferedId);
        Survey GetNewSurvey();
        SurveyControl GetSurveyControl(Survey lodadedSurvey, Guid surveyGuid);
    }
}
