using System;
using System.Collections.Generic;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// A survey as offered to one customer: its texts, its questions in order and the answers given.
	/// </summary>
	public class Survey
	{
		public string SurveyName { get; set; }
		public string HeaderText { get; set; }
		public string ThankYouText { get; set; }
		public DateTime? AnsweredAt { get; set; }

		public List<Question> Questions { get; } = new List<Question>();
		public List<QuestionAnswer> Answers { get; } = new List<QuestionAnswer>();

		public bool Answered
		{
			get { return AnsweredAt.HasValue; }
		}

		/// <summary>
		/// Builds a question for each entity, numbered from 1 in the order given.
		/// </summary>
		public void FillQuestions(IEnumerable<SurveyQuestionEntity> questions)
		{
			IQuestionFactory factory = new QuestionFactory();
			foreach (var entity in questions)
				Questions.Add(factory.GetQuestion(entity, Questions.Count + 1));
		}

		public void MarkAsViewed(DateTime whenUtc, Guid surveyOfferedGuid)
		{
			var offered = SurveyOfferedEntity.GetBySurveyGuid(surveyOfferedGuid);
			if (offered == null || offered.ViewedAt.HasValue)
				return;
			offered.ViewedAt = whenUtc;
			offered.Save();
		}

		public void MarkAsAnswered(DateTime whenUtc, Guid surveyOfferedGuid)
		{
			var offered = SurveyOfferedEntity.GetBySurveyGuid(surveyOfferedGuid);
			if (offered == null)
				return;
			offered.AnsweredAt = whenUtc;
			offered.Save();
			AnsweredAt = whenUtc;
		}
	}
}
