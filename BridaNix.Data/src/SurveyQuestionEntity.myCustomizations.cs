using System;
using System.Collections.Generic;
namespace BridaNix.Data
{
	[Serializable]
	public class SurveyQuestionEntity : SurveyQuestionEntityBase
	{
		/// <summary>
		/// Deletes a survey question and its answers from the database
		/// </summary>
		new public static void Delete(int questionId)
		{
			// Answers are deleted one by one before the question. A failure partway through leaves
			// the question and some of its answers in place.
			List<SurveyQuestionAnswerEntity> answers = SurveyQuestionAnswerEntity.GetBySurveyQuestionID(questionId);
			foreach (SurveyQuestionAnswerEntity answer in answers)
				SurveyQuestionAnswerEntity.DeleteSurveyQuestionAnswer(answer.SurveyQuestionAnswerID);

			SurveyQuestionEntityBase.Delete(questionId);
		}
	}
}
