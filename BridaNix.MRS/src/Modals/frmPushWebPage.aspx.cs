/*
 * Validates a URL typed into a popup, adds an http scheme when neither http nor https is given,
 * records the push as two chat messages when the query string names an existing chat, and then
 * closes the popup. OnInit wires the buttons, Page_Load sets focus and the Enter-key shortcut, and
 * btnSend_Click does the checking and logging before calling RegisterClose. The chat is looked up
 * again from the chatNumber query value on each send.
 */
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace BridaNix.MRS.Modals
{
    public partial class frmPushWebPage : BridaNix.MRS.HelperClasses.CustomPage
    {
        /// <summary>
        /// The click handlers are attached on every request, postbacks included, which is what lets
        /// Send and Cancel clicks reach their methods.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnSend.Click += new EventHandler(btnSend_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);

            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Focus and the key handler are set on every load, postbacks included, so the URL box
            // keeps focus after a send that fails validation.
            txtUrl.Focus();
            PopupStyle = PopupType.Popup;
            // Pressing Enter in the URL box triggers the same postback as the Send button.
            txtUrl.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSend, "") + "});");
            Title = GlobalStrings.PushWebPage;
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            RegisterClose();
        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            // An empty box and text that Uri.TryCreate rejects both show the same message.
            // Surrounding spaces are only removed afterwards, for the URL that is logged.
            if (txtUrl.Text.Length == 0)
            {
                ResultFailure = GlobalStrings.UrlMustHaveValue;
                return;
            }

            Uri uri;
            if (!Uri.TryCreate(txtUrl.Text, UriKind.RelativeOrAbsolute, out uri))
            {
                ResultFailure = GlobalStrings.UrlMustHaveValue;
                return;
            }

            UserTrackingParameters empty = new UserTrackingParameters();
            string url = txtUrl.Text.Trim();
            if (!url.StartsWithInvariant("http://") && !url.StartsWithInvariant("https://"))
            {
                url = "http://" + url;
            }

            // Without a chat number, or when no chat matches it, nothing is logged but the popup
            // still closes.
            string chatNumber = Request.QueryString["chatNumber"] ?? "";

            if (chatNumber.Trim() != string.Empty)
            {
                var chatEntity = ChatEntity.GetFromNumber(chatNumber);
                if (chatEntity != null)
                {
                    // IsHTML is true, so the URL and names are HTML-encoded before they are
                    // formatted into the message. Both messages are saved with the chat's assigned
                    // user as the changing user.
                    var senderChatMessage = new ChatMessageEntity
                    {
                        ChatID = chatEntity.ChatID,
                        ChatSenderType = 1,
                        DateSubmittedUTC = DateTime.UtcNow,
                        IsHTML = true,
                        TextSubmitted = string.Format(GlobalStrings.WebPagePushed, HttpUtility.HtmlEncode(url), HttpUtility.HtmlEncode(chatEntity.CustomerDisplayName), HttpUtility.HtmlEncode(UserHelper.ManagementUser.UserData.DisplayNameForChat)),
                        UserID = 0,
                        ViewRestriction = ChatViewRestriction.VisibleInChat
                    };
                    var changedByUserID = chatEntity.UserID;
                    senderChatMessage.Save(changedByUserID, true);

                    // This second entry, with only the URL, is marked VisibleInChat, like
                    // the first entry.
                    var visitorChatMessage = new ChatMessageEntity
                    {
                        ChatID = chatEntity.ChatID,
                        ChatSenderType = 1,
                        DateSubmittedUTC = DateTime.UtcNow,
                        IsHTML = true,
                        TextSubmitted = string.Format(GlobalStrings.WebPagePushedClient, HttpUtility.HtmlEncode(url)),
                        UserID = 0,
                        ViewRestriction = ChatViewRestriction.VisibleInChat
                    };
                    var changeByUserID = chatEntity.UserID;
                    visitorChatMessage.Save(changeByUserID, true);
                }
            }

            RegisterClose();
        }
        public void RegisterClose()
        {
            // The close script is registered under a fixed key, so registering it more than once
            // in one request emits ClosePopup() only once.
            ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "CloseWindow", "ClosePopup();", true);
        }
    }

}
