/*
 * Edits one stored e-mail template. On the first load it reads the template named by the "edit"
 * query value and fills the name, subject and body fields. It shows either the rich editor or a
 * plain text box, depending on Global.Settings.UseNiceBox, and converts the body to suit that
 * editor. On save it looks the template up again by the name in the name field and checks that the
 * body holds the placeholders that name requires. It then always stores the body as HTML and
 * returns to the template list. The rich editor's variable menu is filled per template name from
 * TheTemplate, which only LoadEmailTemplate sets.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public class frmEmailTemplate : CustomPage
    {
        /// <summary>
        /// Set only by LoadEmailTemplate on the first, non-postback load. RadText_SetupVariables
        /// reads its DisplayName to choose the variables it offers.
        /// </summary>
        private EmailTemplateEntity TheTemplate;

        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon CancelIcon;
        protected EvbeDex.HyperControls.TextSetting txtTemplateName;
        protected EvbeDex.HyperControls.TextSetting txtSubject;
        protected RadEditorEx RadText;
        protected TextBox txtBodyPlain;

        #region Form Events
        /// <summary>
        /// Form loading process
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        protected void Page_Load( object sender, EventArgs e )
        {
            // Runs on every request, postbacks included, so the visible editor is already decided
            // when SaveButton_Click and CheckForVariable test RadText.Visible.
            SetupComposeArea();

            if( !IsPostBack )
            {
                string templateid = Request.QueryString["edit"];
				// The key is compared ignoring case, so "OfferSurveyAfterTicket" is also
				// redirected when enterprise functionality is off. Response.Redirect with one
				// argument ends the request, so the load below is not reached.
				if( !string.IsNullOrEmpty(templateid) && templateid.ToLowerInvariant().Equals("offersurveyafterticket") && !HasEnterpriseFunctionality)
				{
					Response.Redirect( "~/Default.aspx" );
				}
				// An absent or empty edit value leaves every field empty and TheTemplate null.
				if(!string.IsNullOrEmpty(templateid))
                {
                    LoadEmailTemplate( templateid );
                }
            }
        }

        private void SetupComposeArea()
        {
            if( Global.Settings.UseNiceBox )
            {
                STRadHelper.Setup( RadText, this, Request.Browser );
            }

            RadText.Visible = Global.Settings.UseNiceBox;
            txtBodyPlain.Visible = !Global.Settings.UseNiceBox;
        }

        #endregion

        #region Functions
        /// <summary>
        /// Gets the email template based on the templateID and fills the fields accordingly
        /// </summary>
        /// <param name="templateID">string</param>
        private void LoadEmailTemplate( string templateID )
        {
            EmailTemplateEntity template = EmailTemplateEntity.Get( templateID );
            TheTemplate = template;

            txtTemplateName.Text = template.DisplayName;
            txtSubject.Text = template.Subject;

            string body = template.Body;

            // Converts the stored body to the format of whichever editor SetupComposeArea made
            // visible.
            if( Global.Settings.UseNiceBox )
            {
                if( !template.IsHtml )
                {
                    // Plain text is encoded and each CRLF gets a <br> so line breaks survive in
                    // the HTML editor. For example "a<b\r\nc" becomes "a&lt;b<br>\r\nc".
                    body = HttpUtility.HtmlEncode( body ).Replace( "\r\n", "<br>\r\n" );
                }
                RadText.Content = body;
            }
            else
            {
                if( template.IsHtml )
                {
                    // HTML bodies are reduced to plain text for the text box, with surrounding
                    // whitespace trimmed.
                    body = EvbeDex.Web.HtmlConverter.HtmlToPlainText( body ).Trim();
                }
                txtBodyPlain.Text = body;
            }
        }
        #endregion

        protected void SaveButton_Click( object sender, EventArgs e )
        {
            // Looks the template up by the text in the name field rather than by the edit query
            // value. ValidateTemplate then checks the body against that template's DisplayName.
            EmailTemplateEntity template = EmailTemplateEntity.Get( txtTemplateName.Text );

            // When a required placeholder is missing, nothing is saved; CheckForVariable has
            // already set ResultFailure to the message.
            if( !ValidateTemplate( template ) )
                return;

            template.Subject = txtSubject.Text;
            // Every saved body is marked HTML whichever editor was used, so a plain-text body is
            // converted on the next line.
            template.IsHtml = true;
            // Plain input is trimmed and encoded, and each CRLF becomes <br>. For example "x &
            // y\r\nz" is stored as "x &amp; y<br>z".
            template.Body = RadText.Visible ? RadText.Content : HttpUtility.HtmlEncode( txtBodyPlain.Text.Trim() ).Replace( "\r\n", "<br>" );
            template.Save();

            Response.Redirect( "frmEmailTemplates.aspx" );
        }

        /// <summary>
        /// Maps the template's DisplayName, ignoring case, to the placeholders its body must
        /// contain. Names not listed need none and pass. Checking stops at the first missing key.
        /// </summary>
        private bool ValidateTemplate( EmailTemplateEntity template )
        {
            List<string> keys = new List<string>();

            switch( template.DisplayName.ToLowerInvariant() )
            {
                case "forgotlogin":
                    keys.Add( "USERNAME" );
                    keys.Add( "PASSWORD" );
                    break;
                case "customeremailverification":
                    keys.Add( "LINK" );
                    break;
                case "autoclose":
                    keys.Add( "TicketNumber" );
                    break;
                case "gettickets":
                    keys.Add( "TicketList" );
                    break;
            }

            foreach( string k in keys )
            {
                if( !CheckForVariable( k ) )
                    return false;
            }

            return true;
        }

        private bool CheckForVariable( string key )
        {
            // Tests the body as posted from the visible editor, not the stored template body.
            string body = RadText.Visible ? RadText.Content : txtBodyPlain.Text;

            // The search is case-sensitive, so for key LINK the body must contain exactly
            // "[%LINK%]"; "[%link%]" fails.
            if( body.IndexOf("[%" + key + "%]" ) == -1 )
            {
                ResultFailure = string.Format( Data.Strings.Settings.frmEmailTemplate.ErrorNeedVariableInBody, key );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fills the rich editor's variable menu with the placeholders that fit the loaded
        /// template; names not in the switch get no variables. It reads TheTemplate, so it depends
        /// on LoadEmailTemplate having run earlier in the same request.
        /// </summary>
        protected void RadText_SetupVariables( object sender, EventArgs e )
        {
            EvbeDex.Web.Controls.RadEditorEx editor = sender as EvbeDex.Web.Controls.RadEditorEx;
            if( editor == null ) return;

            switch( TheTemplate.DisplayName.ToLowerInvariant() )
            {
                case "forgotlogin":
                    editor.Variables.Add( "[%SITEURL%]", Data.Strings.Settings.frmEmailTemplate.Variables_BaseUrlSupportSite );
                    editor.Variables.Add( "[%USERNAME%]", Data.Strings.Settings.frmEmailTemplate.Variables_UsernameOfAccount );
                    editor.Variables.Add( "[%PASSWORD%]", Data.Strings.Settings.frmEmailTemplate.Variables_PasswordOfAccount );
                    editor.Variables.Add( "[%COMPANY%]", Data.Strings.Settings.frmEmailTemplate.Variables_CompanyNameInGeneralSettings );
                    break;
                case "customeremailverification":
                    editor.Variables.Add( "[%DATE%]", Data.Strings.Settings.frmEmailTemplate.Variables_CurrentDateOnServer );
                    editor.Variables.Add( "[%TIME%]", Data.Strings.Settings.frmEmailTemplate.Variables_CurrentTimeOnServer );
                    editor.Variables.Add( "[%USERNAME%]", Data.Strings.Settings.frmEmailTemplate.Variables_UsernameOfAccount );
                    editor.Variables.Add( "[%EMAIL%]", Data.Strings.Settings.frmEmailTemplate.Variables_EmailAddressOnAccount );
                    editor.Variables.Add( "[%LINK%]", Data.Strings.Settings.frmEmailTemplate.Variables_LinkNeedToClickToVerify );
                    break;
                case "autoclose":
                    editor.Variables.Add( "[%TicketNumber%]", Data.Strings.Settings.frmEmailTemplate.Variables_TicketNumberOfClosedTicket );
                    editor.Variables.Add( "[%Subject%]", Data.Strings.Settings.frmEmailTemplate.Variables_SubjectOfClosedTicket );
                    break;
                case "gettickets":
                    editor.Variables.Add( "[%TicketList%]", Data.Strings.Settings.frmEmailTemplate.Variables_AllTicketsBelongingToUser );
                    break;
                // These two template names share one set of variables.
                case "noemailsubmissions":
                case "messagerejectedpermaclosed":
                    editor.Variables.Add( "[%DATE%]", Data.Strings.Settings.frmEmailTemplate.Variables_CurrentDateOnServer );
                    editor.Variables.Add( "[%TIME%]", Data.Strings.Settings.frmEmailTemplate.Variables_CurrentTimeOnServer );
                    editor.Variables.Add( "[%SUBJECT%]", Data.Strings.Settings.frmEmailTemplate.Variables_SubjectOfEmailCameIn );
                    editor.Variables.Add( "[%EMAIL%]", Data.Strings.Settings.frmEmailTemplate.Variables_EmailAddressOfOriginalSender );
                    break;
            }
        }
    }
}
