/*
 * Holds a survey definition and its questions in serializable form, loading them from the data
 * entities with Fill and writing them back with Persist. Fill copies the definition fields, adds
 * one question per stored question entity and sets IsLoaded. Persist saves the definition first,
 * then stamps its ID on every question before each question persists itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
	[Serializable]
	public class SerializableSurvey
	{
		private readonly List<SerializableSurveyQuestion> questions;
		public int SurveyDefinitionID { get; set; }
		public string HeaderText { get; set; }
		public string ThankYouText { get; set; }
		public string SurveyName { get; set; }
		public bool IsLoaded { get; set; }

		public List<SerializableSurveyQuestion> NonDeletedQuestions
		{
			// Questions marked for deletion are filtered out and the rest sorted by QuestionNumber
			// into a new list, so editing this list does not change the stored one.
			get { return questions.Where(q => q.MarkedForDeletion == false).OrderBy(q => q.QuestionNumber).ToList();}
		}


		public List<SerializableSurveyQuestion> Questions
		{
			get { return questions; }
		}

		public bool IsNew
		{
			get
			{
				// The survey counts as new only with no questions, an ID of 0 and empty header,
				// thank-you text and name.
				if (questions == null || questions.Count == 0)
				{
                    if (string.IsNullOrEmpty(HeaderText) && string.IsNullOrEmpty(ThankYouText) && SurveyDefinitionID == 0 && string.IsNullOrEmpty(SurveyName))
                    {
						return true;
					}
				}

				return false;
			}
		}

		public SerializableSurvey()
		{
			questions = new List<SerializableSurveyQuestion>();
		}
		public void Fill(SurveyDefinitionEntity survey)
		{
			SurveyDefinitionID = survey.SurveyDefinitionID;
			HeaderText = survey.HeaderText;
			ThankYouText = survey.ThankYouText;
		    SurveyName = survey.SurveyName;
			// Questions are appended without clearing the list, so calling Fill twice adds each
			// question twice.
			var questionEntities = SurveyQuestionEntity.GetBySurveyDefinitionID(survey.SurveyDefinitionID);
			if (questionEntities != null)
				foreach (var questionEntity in questionEntities)
				{
					var question = new SerializableSurveyQuestion();
					question.Fill(questionEntity);
					questions.Add(question);
				}
			IsLoaded = true;
		}

		public void Persist()
		{
			// An ID of 0 means the definition is not stored yet, so a new entity is built instead
			// of fetched.
			var isNew = SurveyDefinitionID == 0;
			var surveyEntity = isNew ? new SurveyDefinitionEntity() : SurveyDefinitionEntity.GetBySurveyDefinitionID(SurveyDefinitionID);
			surveyEntity.HeaderText = HeaderText;
			surveyEntity.ThankYouText = ThankYouText;
		    surveyEntity.SurveyName = SurveyName;
			surveyEntity.Save();
			// This runs after Save so every question, including those marked for deletion, takes
			// the saved definition's ID.
			questions.Each(q => q.SurveyDefinitionID = surveyEntity.SurveyDefinitionID);
			foreach (var question in questions)
			{
				question.Persist();
			}
		}
	}
}
