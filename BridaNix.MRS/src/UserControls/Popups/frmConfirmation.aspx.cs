using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls; using EvbeDex.HyperControls;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// A confirmation page that optionally performs an action before/after a confirmation
    /// </summary>
    public partial class frmConfirmation : BridaNix.MRS.HelperClasses.CustomPage
    {
        /// <summary>
        /// Confirmation types
        /// </summary>
        public enum ConfirmationTypeEnum
        {
            /// <summary>
            /// Null/empty
            /// </summary>
            Null = 0,
            /// <summary>
            /// Live chat
            /// </summary>
            LiveChat
        }

        /// <summary>
        /// Parent window types
        /// </summary>
        public enum WindowTypeEnum
        {
            /// <summary>
            /// Null/empty
            /// </summary>
            Null = 0,
            /// <summary>
            /// Popup window
            /// </summary>
            Popup,
            /// <summary>
            /// Inline window
            /// </summary>
            Inline
        }

        ConfirmationTypeEnum _ConfirmationType = ConfirmationTypeEnum.Null;
        WindowTypeEnum _ParentWindowType = WindowTypeEnum.Null;

        protected override void OnInit(EventArgs e)
        {
            this.btnOK.Click += new EventHandler(btnOK_Click);
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Close the popup if it isn't one
            if (ParentWindowType == WindowTypeEnum.Null || ConfirmationType == ConfirmationTypeEnum.Null)
            {
                // A missing confirmation type means the page has nothing to confirm, so the client
                // closes the popup. The rest of the load still runs.
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "CloseWindow", "ClosePopup();", true);
            }

            PopupStyle = PopupType.Fixed;
            Title = GlobalStrings.Message;

            switch (ConfirmationType)
            {
                case ConfirmationTypeEnum.LiveChat:
                    // Popup and inline parents get different wording because OK closes the browser
                    // window in one case and navigates it in the other.
                    if (ParentWindowType == WindowTypeEnum.Popup)
                    {
                        lblConfirmation.Text = GlobalStrings.LiveChatConfirmationPopup;
                    }
                    else if (ParentWindowType == WindowTypeEnum.Inline)
                    {
                        lblConfirmation.Text = GlobalStrings.LiveChatConfirmationInline;
                    }
                    break;
                default:     
                    break;
            }
        }

        /// <summary>
        /// Fires when the OK button is clicked
        /// </summary>
        /// <param name="sender">Object firing the event</param>
        /// <param name="e">Arguments associated with the event</param>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            switch (ConfirmationType)
            {
                case ConfirmationTypeEnum.LiveChat :
                    if (ParentWindowType == WindowTypeEnum.Popup)
                    {
                        // OK closes the dialog and then the whole hosting browser window, which
                        // ends the chat window.
                        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "CloseWindow", "ClosePopup();GetRadWindow().BrowserWindow.close();", true);
                    }
                    else
                    {
                        // For an inline parent, the hosting window is sent to the chat list
                        // instead of being closed. It relies on VirtualAppPath for the base path.
                        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "NavigateWindow", "ClosePopup();GetRadWindow().BrowserWindow.location = \"" + WebPath.VirtualAppPath + "Chat/frmChats.aspx?lastview=1\";", true);
                    }
                    break;
                default:     
                    break;
            }
        }

        /// <summary>
        /// Fires when the Cancel button is clicked
        /// </summary>
        /// <param name="sender">Object firing the event</param>
        /// <param name="e">Arguments associated with the event</param>
        protected void btnCancel_Click(object sender, EventArgs e)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Gets the confirmation type from the querystring
        /// </summary>
        public ConfirmationTypeEnum ConfirmationType
        {
            get
            {
                // Null is the "not yet read" marker, so an unrecognised type is re-read from the
                // query string on every access. It is not cached.
                if (_ConfirmationType != ConfirmationTypeEnum.Null)
                {
                    return _ConfirmationType;
                }

                //Default to null
                ConfirmationTypeEnum type = ConfirmationTypeEnum.Null;

                //Error check and setup
                string qsType = (Request.QueryString["type"] ?? string.Empty);

                // The match ignores case and surrounding whitespace. Any other value stays Null,
                // and Page_Load then closes the popup.
                switch (qsType.ToLowerInvariant().Trim())
                {
                    case "livechat":
                        type = ConfirmationTypeEnum.LiveChat;
                        break;
                    default:     
                        break;
                }

                _ConfirmationType = type;
                return _ConfirmationType;
            }
        }

        /// <summary>
        /// Gets the parent window type from the querystring
        /// </summary>
        public WindowTypeEnum ParentWindowType
        {
            get
            {
                // The result is always Popup or Inline and never Null, so after the first call it
                // is cached and the query string is read only once.
                if (_ParentWindowType != WindowTypeEnum.Null)
                {
                    return _ParentWindowType;
                }

                //Default to inline
                WindowTypeEnum type = WindowTypeEnum.Inline;

                //If popup -> setup to notify
                bool isPopup = ((Request.QueryString["popup"] ?? string.Empty).ToLowerInvariant().Trim() == "true");
                if (isPopup)
                {
                    type = WindowTypeEnum.Popup;
                }

                _ParentWindowType = type;
                return _ParentWindowType;
            }
        }
   }
}
