/*
 * Renders a survey as a web control and processes its submission. OnInit adds each question's web
 * control, followed by a bar holding the submit button. The button's click handler validates every
 * question control, then looks up the offered-survey record by its GUID. It then saves one answer
 * per control, rates the survey and saves that rating on the record. Submission stops before
 * saving anything if a question fails validation or the record is missing. The outcome goes out
 * through FailedSubmit, with an error message, or SuccessfulSubmit, with the record's identifiers
 * and the rating; with no subscribers nothing is reported.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Surveys.WebControls
{
    /// <summary>
    /// Control for handling the Survey Web Controls
    /// </summary>
    public class SurveyControl : WebControl
    {
        /// <summary>
        /// Event triggered when the Survey has been successfully submitted
        /// </summary>
        public event EventHandler<SuccessfulSubmitEventArgs> SuccessfulSubmit;
        /// <summary>
        /// Event triggered when the Survey submission has failed
        /// </summary>
        public event EventHandler<FailedSubmitEventArgs> FailedSubmit;

        #region Survey Properties
        public Survey Survey { get; set; }

        public SimpleButton SubmitButton { get; set; }
        #endregion
        #region members
        /// <summary>
        /// GUID of the offered-survey record that answers attach to. It is fixed at construction
        /// and looked up again on each submit.
        /// </summary>
        private readonly Guid surveyOfferedGuid;
        #endregion
        #region Constructors
        public SurveyControl(Survey survey, Guid surveyOfferedGuid)
        {
            this.surveyOfferedGuid = surveyOfferedGuid;

            this.Survey = survey;
        }
        #endregion
        #region Methods
        #region Override Methods
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            foreach (Question question in Survey.Questions)
            {
                // Each control gets its Question before it is added, because validation and answer
                // saving read the question from the control.
                question.WebControl.Question = question;
                Controls.Add(question.WebControl);
            }

            // The button and its Click handler are created in OnInit on every request, so both
            // exist when postback events are raised.
            SubmitButton = new SimpleButton();
            SubmitButton.Text = GlobalStrings.Submit;

            HtmlGenericControl buttonBar = new HtmlGenericControl("div");
            buttonBar.Attributes["class"] = "contentPadButtonBar";

            buttonBar.Controls.Add(SubmitButton);
            buttonBar.Controls.Add(new LiteralControl("&nbsp;"));
            Controls.Add(buttonBar);
            
            SubmitButton.Click += new System.EventHandler(SubmitButton_Click);
        }
        #endregion
        /// <summary>
        /// Handler for when the Submit Button Is Clicked
        /// </summary>
        void SubmitButton_Click(object sender, EventArgs e)
        {
            // The query is deferred, so each of the two foreach loops below evaluates it again.
            var questionControls = from c in this.Controls.All()
                                   where c is QuestionControl 
                                   select c;
            AnswerFactory factory = new AnswerFactory();
            foreach (QuestionControl qC in questionControls)
            {
                // Validation stops at the first invalid control. Only that control's message is
                // reported and no answer is saved.
                QuestionValidationResult result = qC.IsValid();
                if (!result.IsValid)
                {
                    if (FailedSubmit != null)
                    {
                        FailedSubmit(sender, new FailedSubmitEventArgs(result.ErrorMessage));
                    }
                    return;
                }
            }
            //ensure that the surveyoffered is in the database - if not return a collection error
            SurveyOfferedEntity surveyOffered = SurveyOfferedEntity.GetBySurveyGuid(surveyOfferedGuid);
            if (surveyOffered == null)
            {
                if (FailedSubmit != null)
                {
                    FailedSubmit(sender, new FailedSubmitEventArgs(GlobalStrings.SurveyOfferNotAvailable));
                }
                return;
            }
            foreach (QuestionControl qC in questionControls)
            {
                // The answer's Question is set before SaveAnswer because saving reads the question
                // text from it. Each answer is also kept in Survey.Answers so the rating step
                // below can use it.
                QuestionAnswer questionAnswer = factory.GetAnswerFromControlValue(qC);
                questionAnswer.Question = qC.Question;
                Survey.Answers.Add(questionAnswer);
                questionAnswer.SaveAnswer(surveyOffered);
            }
            ISurveyRatingMethod ratingMethod = new WeightedAverageFiveStarRating();
            double rating = ratingMethod.RateSurvey(this.Survey);
            surveyOffered.Rating = rating;
            // A NaN rating is stored as 0. The event raised below still carries the value returned
            // by the rating method.
            if (surveyOffered.Rating.HasValue && double.IsNaN(surveyOffered.Rating.Value))
            {
                surveyOffered.Rating = 0;
            }
            surveyOffered.Save();

            if (SuccessfulSubmit != null)
                SuccessfulSubmit(sender,
                    new SuccessfulSubmitEventArgs()
                    {
                        Rating = rating,
                        SurveyDefinitionID = surveyOffered.SurveyDefinitionID,
                        SurveyOfferedGuid = surveyOffered.SurveyGuid,
                        SurveyOfferedID = surveyOffered.SurveyOfferedID,
                        SurveyName = Survey.SurveyName,
                        SurveyOfferedUserContextID = surveyOffered.SurveyOfferedUserContextID
                    });
        }
        #endregion
    }

    /// <summary>
    /// Event Arguments triggered when a Survey is Submitted Successfully
    /// </summary>
    public class SuccessfulSubmitEventArgs : EventArgs
    {
        public int SurveyDefinitionID { get; set; }
        public int SurveyOfferedID { get; set; }
        public Guid SurveyOfferedGuid { get; set; }
        public double Rating { get; set; }
        public string SurveyName { get; set; }
        public int SurveyOfferedUserContextID { get; set; }
    }

    /// <summary>
    /// Event Arguments triggered when a Survey submission fails, with the message to show
    /// </summary>
    public class FailedSubmitEventArgs : EventArgs
    {
        public string ErrorMessage { get; private set; }

        public FailedSubmitEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
