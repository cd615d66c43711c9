/*
 * Master page for signed-in mobile pages. It uses the same head links, tip text and mutually
 * exclusive result messages as the login master. On each load it sends unauthenticated visitors to
 * Mobile/Login.aspx, except on the login and license-error pages. It renders one of two back
 * buttons depending on whether the browser is WebKit. A click on either button follows
 * BackButtonUrl or else raises evtBackButtonClicked. Pages that need live chat call
 * SetupChatScript to register the chat web service with the script manager.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Common;


namespace BridaNix.MRS.MasterPages
{
    public class MobileMain : System.Web.UI.MasterPage
    {
        protected System.Web.UI.HtmlControls.HtmlHead headerSection;
        protected System.Web.UI.WebControls.ContentPlaceHolder HPH;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.Label lblPageTitle;
        protected System.Web.UI.WebControls.ContentPlaceHolder BLPH;
        protected System.Web.UI.WebControls.HyperLink lnkHome;
        protected System.Web.UI.WebControls.Image HomeImage;
        protected System.Web.UI.WebControls.LinkButton btnBack;
        protected System.Web.UI.WebControls.Button btnBack2;
        protected System.Web.UI.WebControls.ContentPlaceHolder BRPH;
        protected System.Web.UI.WebControls.Literal lblTipText;
        protected System.Web.UI.WebControls.ContentPlaceHolder MPH;

        #region public vars

        /// <summary>
        /// Kept in view state, so a URL set on the first request is still there when the back click
        /// posts back. A missing entry reads as "".
        /// </summary>
        public string BackButtonUrl
        {
            get { return (string)ViewState["BackButtonUrl"] ?? ""; }
            set { ViewState["BackButtonUrl"] = value; }
        }
        /// <summary>
        /// Assigned by content pages. It is called only when BackButtonUrl has no value and the
        /// field is not null.
        /// </summary>
        public BackButtonClickedDelegate evtBackButtonClicked;
        public string PageTitleText
        {
            get { return lblPageTitle.Text; }
            set { lblPageTitle.Text = value; Page.Title = value; }
        }

        /// <summary>
        /// Starts as true, and the getter also treats null as visible. Only an explicit false hides
        /// the back button.
        /// </summary>
        bool? _showBackButton = true;
        public bool HomeButtonVisible
        {
            get { return lnkHome.Visible; }
            set { lnkHome.Visible = value; }
        }
        /// <summary>
        /// Setting false hides both button variants at once. Setting true only records the flag;
        /// Page_Load then makes one variant visible.
        /// </summary>
        public bool BackButtonVisible
        {
            get
            {
                return !_showBackButton.HasValue || _showBackButton.Value == true;
            }
            set
            {
                _showBackButton = value;
                if (value == false)
                {
                    btnBack2.Visible = false;
                    btnBack.Visible = false;
                }
            }
        }

        bool? _isWebKit = null;
        public bool IsWebKit
        {
            get
            {
                if (!_isWebKit.HasValue)
                    _isWebKit = Request.UserAgent.ContainsInvariant("AppleWebKit");
                return _isWebKit.Value;
            }
        }

        /// <summary>
        /// Same precedence as the login master, success over failure, but the output uses div
        /// elements with TipTextSuccess or TipTextFailure classes.
        /// </summary>
        public string TipText
        {
            get
            {
                string successString = (ResultSuccess == null ? string.Empty : ResultSuccess);
                string failureString = (ResultFailure == null ? string.Empty : ResultFailure);
                if (successString.Length > 0)
                    return string.Format("<div class=\"TipTextSuccess\">{0}</div>", successString);
                else if (failureString.Length > 0)
                    return string.Format("<div class=\"TipTextFailure\">{0}</div>", failureString);
                return "";
            }
        }

        string _resultSuccess = string.Empty;
        public string ResultSuccess
        {
            get
            {
                if (_resultSuccess != null)
                    return _resultSuccess;
                return string.Empty;
            }
            set
            {
                if (value == null)
                {
                    _resultSuccess = string.Empty;
                    return;
                }
                // Trimmed before storing. A non-blank value clears ResultFailure, while a blank
                // one leaves it unchanged.
                _resultSuccess = value.Trim();
                if (value.Trim().Length > 0)
                    _resultFailure = string.Empty;
            }
        }

        string _resultFailure = string.Empty;
        public string ResultFailure
        {
            get
            {
                if (_resultFailure != null)
                    return _resultFailure;
                return string.Empty;
            }
            set
            {
                if (value == null)
                {
                    _resultFailure = string.Empty;
                    return;
                }
                // A non-blank failure clears ResultSuccess, so only one message type is ever
                // pending.
                _resultFailure = value.Trim();
                if (value.Trim().Length > 0)
                    _resultSuccess = string.Empty;
            }
        }
        #endregion
        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            // SetStyleSheet runs before base.OnInit. The click handlers are wired here, during
            // init, so they are attached before postback events are raised.
            SetStyleSheet();
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.btnBack2.Click += new System.EventHandler(this.btnBack2_Click);
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
        #endregion
        #region OnPreRender
        protected override void OnPreRender(EventArgs e)
        {
            lblTipText.Text = TipText;
            base.OnPreRender(e);
        }
        #endregion
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            HomeImage.ImageUrl = WebPath.VirtualAppPath + "Mobile/Images/home.png";
            HomeImage.AlternateText = GlobalStrings.Home;
            //Redirect to the login if not logged in.
            string currentPageUrl = Request.Url.AbsolutePath;
            // An unauthenticated request to, say, /Mobile/ActiveChat.aspx is redirected to
            // VirtualAppPath + Mobile/Login.aspx. The exemptions for login.aspx and
            // LicenseError.aspx prevent a redirect loop on those pages. Response.Redirect ends the
            // response, so the rest of this handler does not run.
            if (!UserHelper.IsAuthenticated && !currentPageUrl.ContainsInvariant("login.aspx") && !currentPageUrl.ContainsInvariant("LicenseError.aspx"))
                Response.Redirect(string.Format("{0}Mobile/Login.aspx", WebPath.VirtualAppPath));

            btnBack.Text = GlobalStrings.Back;
            btnBack2.Text = GlobalStrings.Back;

            HomeImage.AlternateText = GlobalStrings.Home;

            // When the back button is visible, exactly one variant shows: the LinkButton for
            // WebKit browsers and the plain Button for all others.
            if(BackButtonVisible)
            {
                btnBack2.Visible = !IsWebKit;
                btnBack.Visible = IsWebKit;
            }
        }
        #endregion
        #region SetupChatScript
        /// <summary>
        /// ActiveChat calls this on every load, postbacks included, so the service reference is
        /// added to ScriptManager1 on each request.
        /// </summary>
        public void SetupChatScript()
        {
            ScriptManager1.Services.Add(new ServiceReference("~/Services/svcLocalChat.asmx"));
        }
        #endregion
        #region btnBack_Click
        private void btnBack_Click(object sender, EventArgs e)
        {
            btnBackClicked();
        }
        #endregion
        #region btnBack2_Click
        private void btnBack2_Click(object sender, EventArgs e)
        {
            btnBackClicked();
        }
        #endregion
        #region btnBackClicked
        /// <summary>
        /// A non-empty BackButtonUrl takes precedence: the browser is redirected and the delegate
        /// is not called. With no URL and no delegate assigned, the click does nothing.
        /// </summary>
        private void btnBackClicked()
        {
            if (BackButtonUrl.HasValue())
                Response.Redirect(BackButtonUrl);
            else
                if (evtBackButtonClicked != null)
                    evtBackButtonClicked();
        }
        #endregion
        #region SetStyleSheet
        private void SetStyleSheet()
        {
            HtmlLink linkCssl = new HtmlLink();
            if (IsWebKit)
                linkCssl.Href = string.Format("{0}Mobile/Css/styleWebkit.css", WebPath.VirtualAppPath);
            else
                linkCssl.Href = string.Format("{0}Mobile/Css/style.css", WebPath.VirtualAppPath); 
            linkCssl.Attributes.Add("type", "text/css");
            linkCssl.Attributes.Add("rel", "stylesheet");
            //add the style css link to our header
            headerSection.Controls.Add(linkCssl);

            //add the apple = touch folder (the frone page images)
            linkCssl = new HtmlLink();
            linkCssl.Href = string.Format("{0}Mobile/Images/TrackMobile_iphone.png", WebPath.VirtualAppPath);
            linkCssl.Attributes.Add("rel", "apple-touch-icon-precomposed");
            headerSection.Controls.Add(linkCssl);

            if (IsWebKit)
            {
                //add our webkit js file
                string jsIncludeString = WebPath.VirtualAppPath + "Mobile/Javascript/functions.js";
                headerSection.Controls.Add(new LiteralControl("\r\n<script type=\"text/javascript\" src=\"" + jsIncludeString + "\"></script>\r\n"));
            }

            ///ipad the splash 1024X768(landscape) - 768X1004(portrait)
            ///iphone the splash ipad is 320X460
            if (Request.UserAgent.ContainsInvariant("iPad"))
            {
                linkCssl = new HtmlLink();
                linkCssl.Href = string.Format("{0}Mobile/Images/Splash1004x768.png", WebPath.VirtualAppPath);
                linkCssl.Attributes.Add("rel", "apple-touch-startup-image");
                headerSection.Controls.Add(linkCssl);
            }
            else
            {
                linkCssl = new HtmlLink();
                linkCssl.Href = string.Format("{0}Mobile/Images/Splash320x460.png", WebPath.VirtualAppPath);
                linkCssl.Attributes.Add("rel", "apple-touch-startup-image");
                headerSection.Controls.Add(linkCssl);
            }
        }
        #endregion
        #region manifest
        /// <summary>
        /// iPad and iPhone agents get a manifest attribute fragment. Others get an empty string.
        /// </summary>
        public string ManifestDefinition
        {
            get
            {
                if (Request.UserAgent.ContainsInvariant("ipad") ||
                    Request.UserAgent.ContainsInvariant("iphone"))
                    return " manifest=\"" + WebPath.VirtualAppPath + "Mobile/Manifest.aspx\"";
                else 
                    return "";
            }
        }
        #endregion
        #region public HelperClasses
        /// <summary>
        /// Event when back button is clicked
        /// </summary>
        public delegate void BackButtonClickedDelegate();
        #endregion
    }
}
