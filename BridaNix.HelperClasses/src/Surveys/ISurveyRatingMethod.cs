namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// Interface for using the strategy pattern to evaluate the rating of a survey.
    /// </summary>
    public interface ISurveyRatingMethod
    {
        /// <summary>
        /// Returns the rating of this survey from 0 to 1.
        /// </summary>
        double RateSurvey(Survey toRate);
    }
}
