using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys
{
    /// <summary>
    /// Wrapper class around SurveyQuestionEntity, providing further information for building forms on the site.
    /// </summary>
    [System.Serializable()]
    public class SerializableSurveyQuestion
    {
        /// <summary>
        /// Readonly reference: the list can be edited in place but never replaced, so callers
        /// holding Answers always see the current collection.
        /// </summary>
        private readonly List<SerializablePredefinedAnswer> answers;

        #region Properties

        /// <summary>
        /// Gets or sets the survey question ID.
        /// </summary>
        public int SurveyQuestionID { get; set; }

        /// <summary>
        /// Gets or sets a reference to the Survey Definition this is associated with.
        /// </summary>
        public int SurveyDefinitionID { get; set; }

        /// <summary>
        /// Gets or sets the type of question this is
        /// </summary>
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Gets or sets the actual question asked by this particular entry.
        /// </summary>
        public string Question { get; set; }

        /// <summary>
        /// Gets or sets the % weighting this question is worth in the questionaire.
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// Gets or sets the date the question was added.
        /// </summary>
        public DateTime QuestionAdded { get; set; }

        /// <summary>
        /// Gets or sets the date the question was last edited, if applicable
        /// </summary>
        public DateTime? QuestionEdited { get; set; }

        /// <summary>
        /// Gets or sets whether or not this question is required to be asked / answered
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets option for rendering the widget -- optional, based on question type
        /// </summary>
        public int? RenderOption { get; set; }

        /// <summary>
        /// Gets or sets the question number (also optional)
        /// </summary>
        public int QuestionNumber { get; set; }

        /// <summary>
        /// Gets the temporary identifier used when adding a new question.
        /// </summary>
        public Guid TemporaryIdentifier { get; private set; }

        /// <summary>
        /// Gets the list of all (even inactive) answers.
        /// </summary>
        public List<SerializablePredefinedAnswer> Answers
        {
            get { return answers; }
        }

        /// <summary>
        /// Gets only those answers that haven't been marked for deletion.
        /// </summary>
        public List<SerializablePredefinedAnswer> NondeletedAnswers
        {
            // Builds a new list on each call, so adding to or removing from the result does not
            // change Answers.
            get { return answers.Where(a => !a.MarkedForDeletion).ToList(); }
        }

        /// <summary>
        /// Gets whether or not this particular question is marked for deletion when this is persisted.
        /// </summary>
        public bool MarkedForDeletion { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates an empty serializable survey question.
        /// </summary>
        public SerializableSurveyQuestion()
        {
            this.answers = new List<SerializablePredefinedAnswer>();
            // Gives a stable key to questions that have no database ID yet (SurveyQuestionID is 0
            // until first saved).
            this.TemporaryIdentifier = Guid.NewGuid();
        }
        #endregion

 
        /// <summary>
        /// Causes this question to get deleted upon persistence.
        /// </summary>
        public void MarkForDeletion()
        {
            this.MarkedForDeletion = true;
        }

        #region Fill/Persist
        /// <summary>
        /// Fills this entity's properties from a SurveyQuestionEntity
        /// object and populates the list of answers.
        /// </summary>
        /// <param name="questionEntity">The question entity to operate on.</param>
        public void Fill(SurveyQuestionEntity questionEntity)
        {
            this.SurveyQuestionID = questionEntity.SurveyQuestionID;
            this.SurveyDefinitionID = questionEntity.SurveyDefinitionID;
            this.QuestionType = (QuestionType)questionEntity.QuestionType;
            this.Question = questionEntity.Question;
            this.Weight = questionEntity.Weight;
            this.QuestionAdded = questionEntity.QuestionAdded;
            this.QuestionEdited = questionEntity.QuestionEdited;
            this.IsRequired = questionEntity.IsRequired;
            this.RenderOption = questionEntity.RenderOption;
            this.QuestionNumber = questionEntity.QuestionNumber;
            // Answers are appended, not replaced; calling Fill twice on one instance duplicates
            // them.
            var answerEntities = SurveyQuestionPredefinedAnswerEntity.GetBySurveyQuestionID(questionEntity.SurveyQuestionID);
            foreach (var answerEntity in answerEntities)
            {
                var serializableAnswer = new SerializablePredefinedAnswer();
                serializableAnswer.Fill(answerEntity);

                this.answers.Add(serializableAnswer);
            }
 

        }

        /// <summary>
        /// Saves (or adds, if a new question) the question, all answers, and similarity entries for the question and answer collection.
        /// </summary>
        public void Persist()
        {

            // A saved question marked for deletion is removed outright and its answers are not
            // persisted individually.
            if (this.SurveyQuestionID != 0 && this.MarkedForDeletion)
            {
                SurveyQuestionEntity.Delete(this.SurveyQuestionID);
                return;
            }

            // A new, never-saved question marked for deletion has nothing to delete, so it is
            // dropped without touching the database.
            if (this.MarkedForDeletion)
            {
                return;
            }

            // An ID of 0 means the question has never been saved and a new entity must be created.
            var isNew = this.SurveyQuestionID == 0;
            var questionEntity = isNew ? new SurveyQuestionEntity() : SurveyQuestionEntity.GetBySurveyQuestionID(this.SurveyQuestionID);
            questionEntity.SurveyDefinitionID = this.SurveyDefinitionID;
            questionEntity.QuestionType = (int)this.QuestionType;
            questionEntity.Question = this.Question;
            questionEntity.Weight = this.Weight;
            questionEntity.QuestionAdded = this.QuestionAdded;
            questionEntity.QuestionEdited = this.QuestionEdited;
            questionEntity.IsRequired = this.IsRequired;
            questionEntity.RenderOption = this.RenderOption;
            questionEntity.QuestionNumber = this.QuestionNumber;
            questionEntity.Save();
            // Must follow Save so that new questions have their generated ID before the answers
            // are linked to it.
            answers.Each(a => a.SurveyQuestionID = questionEntity.SurveyQuestionID);
            // All answers are persisted, including those marked for deletion, so each answer
            // handles its own removal.
            foreach (var answer in this.Answers)
            {
                answer.Persist();
            }
        }
        #endregion
    }
}
