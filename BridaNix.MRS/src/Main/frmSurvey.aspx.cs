/*
 * Shows one survey to a respondent and records what happens to it, using the GUID in query string
 * "s" to find the survey. OnInit looks up the survey, sets the titles, adds the survey control
 * built by SurveyFactory and attaches its submit handlers. OnLoad then deals with a missing or
 * already answered survey and marks a first view. A successful submit shows the thank-you panel,
 * marks the survey answered and fires a SurveyAnswered event. That event carries text built from
 * separate lookups of the survey offer's user context. Every error message goes through SetError
 * into ResultFailure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Text;

using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Events;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Interface;
using BridaNix.HelperClasses.Surveys;
using BridaNix.HelperClasses.Surveys.WebControls;

namespace BridaNix.MRS.Main
{
    /// <summary>
    /// This form displays the take a survey page
    /// </summary>
    public class frmSurvey : CustomPage
    {
        /// <summary>
        /// The survey that we are taking
        /// </summary>
        private Survey theSurvey;
        /// <summary>
        /// The guid that accesses the survey
        /// </summary>
        private Guid? surveyGuid;

        protected ScriptManager SM1;
        protected Label TitleLabel;
        protected BridaNix.MRS.Main.WebParts.TipTextPanel TipText1;
        protected Panel SurveyPanel;
        protected Literal IntroLiteral;
        protected PlaceHolder SurveyPlaceHolder;
        protected Panel ThankYouPanel;
        protected Label ThankYouLabel;
        protected Label lblPoweredByStatement;

        #region Base Method Overloads

        /// <summary>
        /// Sets up the controls and attempts to retrieve survey information
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // The base initialisation runs first, before the CSS is registered and the survey is
            // looked up.
            base.OnInit(e);

            // Register the common CSS files for the survey page.
            CommonCssHandler.RegisterCommonCssFile(this, "Portal/Survey");
            CommonCssHandler.RegisterCommonCssFile(this, "Portal/Cust");

            // When no GUID comes back, theSurvey stays null and the method returns early, so no
            // survey control is added; OnLoad then sees the null survey and hides both panels.
            surveyGuid = this.Request.QueryGuid("s");
            if (!surveyGuid.HasValue)
            {
                this.SetError(Data.Strings.Main.frmSurvey.UnknownSurvey);
                return;
            }

            // One factory instance serves both the survey lookup and, further down, the creation
            // of the survey control.
            var factory = new SurveyFactory();
            this.theSurvey = factory.GetExistingSurvey(surveyGuid.Value);
            if (this.theSurvey == null)
            {
                this.SetError(Data.Strings.Main.frmSurvey.UnknownSurvey);
                // The page title falls back to the generic survey string because there is no
                // survey name to show.
                base.Title = Data.GlobalStrings.Survey;
                return;
            }

            //Update the titles.
            base.Title = this.theSurvey.SurveyName;
            this.TitleLabel.Text = this.theSurvey.SurveyName;

            // The control is added during OnInit so that it is in the control tree before postback
            // data and events are processed; its submit events are raised after OnLoad, so the
            // handlers can change what OnLoad set.
            SurveyControl surveyControl = factory.GetSurveyControl(theSurvey, surveyGuid.Value);
            this.SurveyPlaceHolder.Controls.Add(surveyControl);
            surveyControl.SuccessfulSubmit += new EventHandler<SuccessfulSubmitEventArgs>(this.surveyControl_Submit);
            surveyControl.FailedSubmit += new EventHandler<FailedSubmitEventArgs>(this.surveyControl_FailedSubmit);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The footer text is set before any of the early returns below, so it appears on error
            // pages too.
            this.lblPoweredByStatement.Text = InterfaceItems.GetPipedContentLinks();

            // If there's an error, it has to be hidden here, because the form control as well as the thank you panel will override the visiblity of the error label.
            if (this.theSurvey == null)
            {
                // This assigns ResultFailure again after the UnknownSurvey message set in OnInit,
                // whenever theSurvey is null.
                this.SetError(Data.GlobalStrings.SurveyOfferNotAvailable);
                base.Title = Data.GlobalStrings.Survey;

                this.SurveyPanel.Visible = false;
                this.ThankYouPanel.Visible = false;
                return;
            }

            // The answered check runs only on the first GET; on a postback the page goes on so the
            // control can process the submit.
            if (!this.IsPostBack && this.theSurvey.Answered)
            {
                this.SetError(Data.Strings.Main.frmSurvey.TakenAlready);                

                this.SurveyPanel.Visible = false;
                this.ThankYouPanel.Visible = false;
                return;
            }

            if (!this.IsPostBack && this.theSurvey != null)
            {
                // Viewing is recorded with a UTC time on each non-postback request, so reloading
                // the page calls MarkAsViewed again.
                this.theSurvey.MarkAsViewed(DateTime.UtcNow, this.surveyGuid.Value);
                this.IntroLiteral.Text = this.theSurvey.HeaderText;
            }
        }

        #endregion

        /// <summary>
        /// Shows the error so we can clean up our page load
        /// </summary>
        private void SetError(string errorMessage)
        {
            // Every error route, including failed submits from the survey control, funnels through
            // this one assignment.
            this.ResultFailure = errorMessage;
        }

        private void surveyControl_FailedSubmit(object sender, FailedSubmitEventArgs e)
        {
            // The message shown is whatever the survey control supplied in the event arguments.
            this.SetError(e.ErrorMessage);
        }

        private void surveyControl_Submit(object sender, SuccessfulSubmitEventArgs e)
        {
            // The thank-you text is shown before the survey is marked answered; once this postback
            // ends, a later GET hits the Answered check in OnLoad.
            this.ShowThankYou();
            this.theSurvey.MarkAsAnswered(DateTime.UtcNow, this.surveyGuid.Value);
            this.FireSurveyAnsweredEvent(e);
        }

        private void ShowThankYou()
        {
            this.ThankYouLabel.Text = this.theSurvey.ThankYouText;
            this.ThankYouPanel.Visible = true;
            this.SurveyPanel.Visible = false;
        }

        private void FireSurveyAnsweredEvent(SuccessfulSubmitEventArgs e)
        {
            // Each of the three context helpers fetches SurveyOfferedUserContextEntity on its own,
            // so one submit looks up the same context three times; every helper returns an empty
            // string rather than null when data is absent.
            var eventArguments = new List<EvbeDex.Events.EventArgument>();
            eventArguments.Add(new EvbeDex.Events.EventArgumentDouble("surveyrating", e.Rating));
            eventArguments.Add(new EvbeDex.Events.EventArgumentInt("surveyid", e.SurveyDefinitionID));
            eventArguments.Add(new EvbeDex.Events.EventArgumentString("surveyname", e.SurveyName));
            eventArguments.Add(new EvbeDex.Events.EventArgumentString("contextinformation", this.GetContextInformationString(e.SurveyOfferedUserContextID)));
            eventArguments.Add(new EvbeDex.Events.EventArgumentString("agentusername", this.GetAgentUsernameFromContext(e.SurveyOfferedUserContextID)));
            eventArguments.Add(new EvbeDex.Events.EventArgumentString("customeremail", this.GetCustomerEmail(e.SurveyOfferedUserContextID)));
            // The offered-survey GUID, as a string, identifies the event source, with an empty
            // third argument and the argument list built above.
            EventRoot.FireEvent(e.SurveyOfferedGuid.ToString(), EvbeDex.Events.EvreRaEventTypes.SurveyAnswered, string.Empty, eventArguments);
        }

        /// <summary>
        /// Gets the customer's email address from the context object
        /// </summary>
        private string GetCustomerEmail(int surveyOfferedUserContextID)
        {
            // A missing context and an empty email address both give string.Empty.
            var surveyOfferUserContext = Data.SurveyOfferedUserContextEntity.Get(surveyOfferedUserContextID);
            if (surveyOfferUserContext == null)
                return string.Empty;

            if (!string.IsNullOrEmpty(surveyOfferUserContext.EmailAddress))
                return surveyOfferUserContext.EmailAddress;

            return string.Empty;
        }

        /// <summary>
        /// Gets the agent's username from the context object
        /// </summary>
        private string GetAgentUsernameFromContext(int surveyOfferedUserContextID)
        {
            var surveyOfferUserContext = Data.SurveyOfferedUserContextEntity.Get(surveyOfferedUserContextID);
            if (surveyOfferUserContext == null)
                return string.Empty;

            // The username comes from the agent cache here; an unset UserID or an agent not found
            // in the cache gives an empty string.
            if (surveyOfferUserContext.UserID != null)
            {
                var currUser = UserCache.GetSpecificAgent(surveyOfferUserContext.UserID.Value);
                if (currUser == null)
                    return string.Empty;
                return currUser.UserName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Creates the context information string given a user context id
        /// </summary>
        private string GetContextInformationString(int surveyOfferedContextId)
        {
            var surveyOfferUserContext = Data.SurveyOfferedUserContextEntity.Get(surveyOfferedContextId);
            if (surveyOfferUserContext == null)
                return string.Empty;

            // Each present item adds one line of the form "label: value", because the format puts
            // argument {1} (the label) before {0} (the value). For example, chat number 42 gives
            // the ChatNumber label, then ": 42\r\n". Lines appear in the order chat, email,
            // ticket, user, and a context with none of them set gives an empty string.
            StringBuilder contextInformationStr = new StringBuilder();
            if (surveyOfferUserContext.ChatID != null)
            {
                Data.ChatEntity theChatEnt = Data.ChatEntity.Get(surveyOfferUserContext.ChatID.Value);
                contextInformationStr.AppendFormat("{1}: {0}\r\n", theChatEnt.ChatNumber, Data.GlobalStrings.ChatNumber);
            }
            if (!string.IsNullOrEmpty(surveyOfferUserContext.EmailAddress))
                contextInformationStr.AppendFormat("{1}: {0}\r\n", surveyOfferUserContext.EmailAddress, Data.GlobalStrings.EmailAddress);
            if (surveyOfferUserContext.TicketID != null)
            {
                Data.TicketEntity theTicketEnt = Data.TicketEntity.Get(surveyOfferUserContext.TicketID.Value);
                contextInformationStr.AppendFormat("{1}: {0}\r\n", theTicketEnt.TicketNumber, Data.GlobalStrings.TicketNumber);
            }
            if (surveyOfferUserContext.UserID != null)
            {
                // Unlike GetAgentUsernameFromContext, this reads the user through UserEntity.Get
                // instead of UserCache.
                Data.UserEntity theUserEnt = Data.UserEntity.Get(surveyOfferUserContext.UserID.Value);
                contextInformationStr.AppendFormat("{1}: {0}\r\n", theUserEnt.UserName, Data.GlobalStrings.Username);
            }

            return contextInformationStr.ToString();
        }
    }
}
