/*
 * Turns a question's web control into an answer that can be saved. Each concrete type captures the
 * control's value when it is constructed and writes it out in SaveAnswer. TextAnswer stores a text
 * control's value as one SurveyQuestionAnswerEntity. The Question property must be set before
 * SaveAnswer runs, because the saved row copies its text.
 */
using BridaNix.Data;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.HelperClasses.Surveys
{
    public abstract class QuestionAnswer
    {
        public Question Question { get; set; }
        protected readonly QuestionControl control;
        public abstract void SaveAnswer(SurveyOfferedEntity surveyOffered);
        protected QuestionAnswer(QuestionControl control)
        {
            this.control = control;
        }
    }

    public abstract class NonRatedAnswer : QuestionAnswer
    {
        protected NonRatedAnswer(QuestionControl control)
            :base(control)
        {}
    }

    public class TextAnswer : NonRatedAnswer
    {
        private readonly string answerValue;
        public TextAnswer(QuestionControl control)
            : base(control)
        {
            // Only text controls carry a value. For any other control the answer value stays
            // unset.
            TextQuestionControl textControl = this.control as TextQuestionControl;
            if (textControl == null) return;

            this.answerValue = textControl.AnswerValue;
        }
        public override void SaveAnswer(SurveyOfferedEntity surveyOffered)
        {
            // Answers that are empty or only whitespace produce no row. For example, "   " trims
            // to empty and nothing is saved.
            if (this.answerValue.Trim() == string.Empty) return;
            // The question ID is read from the control's Question, while the asked text is read
            // from this answer's Question. SurveyControl assigns both from the same question.
            SurveyQuestionAnswerEntity entity = new SurveyQuestionAnswerEntity
                                                    {
                                                        SurveyOfferedID = surveyOffered.SurveyOfferedID,
                                                        SurveyQuestionID = control.Question.QuestionID,
                                                        TextAnswerValue = answerValue,
                                                        QuestionAsAsked = Question.QuestionText
                                                    };
            entity.Save();
        }
    }
}
