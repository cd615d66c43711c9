/*
 * Builds a Survey for an offered-survey GUID by loading the offer, its definition and the
 * definition's questions, and wraps a loaded survey in a SurveyControl; GetNewSurvey returns null.
 */
using System;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
	public class SurveyFactory : ISurveyFactory
	{
		public Survey GetExistingSurvey(Guid offeredGuid)
		{
			// Any exception while loading or filling is swallowed, so callers get null rather than
			// an error.
			try
			{
				var offered = SurveyOfferedEntity.GetBySurveyGuid(offeredGuid);
				var definition = SurveyDefinitionEntity.Get(offered.SurveyDefinitionID);
				var questions = SurveyQuestionEntity.GetBySurveyDefinitionID(definition.SurveyDefinitionID);

				var survey = new Survey
				{
					SurveyName = definition.SurveyName,
					AnsweredAt = offered.AnsweredAt,
					HeaderText = definition.HeaderText,
					ThankYouText = definition.ThankYouText
				};

				// Questions are sorted by QuestionNumber before FillQuestions, so the survey
				// receives them in that order.
				questions = questions.OrderBy(q => q.QuestionNumber).ToList(); //sort
				survey.FillQuestions(questions);

				return survey;
			}
			catch
			{
			}

			return null;
		}

		public SurveyControl GetSurveyControl(Survey loadedSurvey, Guid surveyGuid)
		{
			return new SurveyControl(loadedSurvey, surveyGuid);
		}

		public Survey GetNewSurvey()
		{
			return null;
		}

	}
}
