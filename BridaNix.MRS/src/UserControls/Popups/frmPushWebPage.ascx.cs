using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Chat;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmPushWebPage : CustomPage
    {
        protected UpdatePanel UpdatePanel1;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnSend;
        protected UpdatePanel UpdatePanel2;
        protected EvbeDex.HyperControls.TextSetting txtUrl;
        protected Literal InjectScript;

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit, so they are in place before postback
            // events are raised.
            btnSend.Click += new EventHandler(btnSend_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            base.OnInit(e);
        }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            txtUrl.Focus();
            PopupStyle = PopupType.Overflow;
            // Pressing Enter in the URL box calls EnterHandler with a function that performs the
            // same postback as clicking Send.
            txtUrl.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnSend, "") + "});");
            Title = GlobalStrings.PushWebPage;
        }


        protected void btnCancel_Click(object sender, System.EventArgs e)
        {
            RegisterClose();
        }

        protected void btnSend_Click(object sender, System.EventArgs e)
        {
            if (txtUrl.Text.Length == 0)
            {
                ResultFailure = GlobalStrings.UrlMustHaveValue;
                return;
            }
            Uri url;
            // RelativeOrAbsolute accepts text without a scheme; one is added below.
            if (!Uri.TryCreate(txtUrl.Text, UriKind.RelativeOrAbsolute, out url))
            {
                ResultFailure = GlobalStrings.UrlMustHaveValue;
                return;
            }

            var trackingParameters = new UserTrackingParameters();


            string strUrl = txtUrl.Text.Trim();
            if (!strUrl.StartsWithInvariant("http://") && !strUrl.StartsWithInvariant("https://"))
                strUrl = "http://" + strUrl;

            string chatnum = Request.QueryString["chatNumber"] ?? "";
            string type = Request.QueryString["type"] ?? "";
            string sendFrom = Request.QueryString["sendFrom"] ?? "";
            string pushedTos = Request.QueryString["pushedIds"] ?? "";

            // pushedIds is a pipe-separated list, and a blank value yields null. Only the first id
            // is recorded, and only when sendFrom is "chat" in any letter case.
            string[] ids = HttpUtility.HtmlDecode(pushedTos).Trim() == "" ? null : HttpUtility.HtmlDecode(pushedTos).Split('|');

            if (ids != null && sendFrom.Trim().ToUpperInvariant() == "CHAT" && ids.Length > 0)
            {
                PushedWebPageTracking.PushPage(ids[0], strUrl);
            }

            if (chatnum.Trim() != string.Empty)
            {
                // An unknown chat number gives null, so nothing is posted, but the popup still
                // closes.
                ChatSession cs = ChatManager.GetSessionByNumber(chatnum);
                if (cs != null)
                {
                    //separate entries are submitted for the agent view and the customer view
                    string text = string.Format(GlobalStrings.WebPagePushed, HtmlEncodeValue(strUrl), HtmlEncodeValue(cs.CustomerDisplayName), HtmlEncodeValue(UserHelper.ManagementUser.UserData.DisplayNameForChat));

                    var entry = new ChatEntry("", text, ChatMessageEntity.ChatSenderTypes.FromSystem)
                    {
                        viewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Agent,
                        IsHtml = true,
                        userType = ChatEntryUserType.Agent
                    };

                    ChatManager.SubmitChatEntry(UserHelper.ManagementUser.UserID, "", cs.ChatNumber, entry, ChatParticpantType.Automatic);

                    text = string.Format(GlobalStrings.WebPagePushedClient, HtmlEncodeValue(strUrl));
                    entry = new ChatEntry("", text, ChatMessageEntity.ChatSenderTypes.FromSystem)
                    {
                        viewRestriction = BridaNix.Data.HelperClasses.ChatViewRestriction.Customer,
                        IsHtml = true,
                        userType = ChatEntryUserType.Agent
                    };

                    ChatManager.SubmitChatEntry(UserHelper.ManagementUser.UserID, "", cs.ChatNumber, entry, ChatParticpantType.Automatic);
                }
            }

            RegisterClose();
        }

        public void RegisterClose()
        {
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// A null value passes through unchanged. Apostrophes are also encoded, so a value cannot
        /// end a single-quoted string in the surrounding markup.
        /// </summary>
        private static string HtmlEncodeValue(string value)
        {
            if (value == null)
                return null;
            return HttpUtility.HtmlEncode(value).Replace("'", "&#39;");
        }
    }
}
