/*
 * Master page for the mobile login screens. During init it adds head links for a stylesheet, a
 * touch icon, an optional script and a splash image, each chosen from the user agent. Before
 * rendering it writes the pending success or failure message into the tip literal. A page can set
 * ResultSuccess or ResultFailure at any point before prerender. Each non-blank value clears the
 * other, so the last one set is the one shown.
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

using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.MasterPages
{
    public class MobileLogin : System.Web.UI.MasterPage
    {
        protected System.Web.UI.HtmlControls.HtmlHead headerSection;
        protected System.Web.UI.WebControls.ContentPlaceHolder HPH;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.Label lblPageTitle;
        protected System.Web.UI.WebControls.Literal lblTipText;
        protected System.Web.UI.WebControls.ContentPlaceHolder MPH;

        /// <summary>
        /// The setter also sets Page.Title, so the visible heading and the browser title match. The
        /// getter reads only the label.
        /// </summary>
        public string PageTitleText
        {
            get { return lblPageTitle.Text; }
            set { lblPageTitle.Text = value; Page.Title = value; }
        }

        /// <summary>
        /// Success takes precedence over failure, and an empty string is returned when neither is
        /// set. For example, after ResultFailure = "  Bad  " this returns &lt;p class="tiptext
        /// failure"&gt;Bad&lt;/p&gt;.
        /// </summary>
        public string TipText
        {
            get
            {
                string successString = (ResultSuccess == null ? string.Empty : ResultSuccess);
                string failureString = (ResultFailure == null ? string.Empty : ResultFailure);
                if (successString.Length > 0)
                    return string.Format("<p class=\"tiptext success\">{0}</p>", successString);
                else if (failureString.Length > 0)
                    return string.Format("<p class=\"tiptext failure\">{0}</p>", failureString);
                return "";
            }
        }

        /// <summary>
        /// After any set this field holds a trimmed string, never null, because the setter stores
        /// null as empty.
        /// </summary>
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
                // Only a value that is non-blank after trimming clears the failure message.
                // Setting "   " empties the success message but keeps an earlier failure.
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
                // Mirrors ResultSuccess: a non-blank failure clears the success message, while a
                // blank one leaves it alone.
                _resultFailure = value.Trim();
                if (value.Trim().Length > 0)
                    _resultSuccess = string.Empty;
            }
        }

        #region IsWebKit and ManifestDefinition
        /// <summary>
        /// Null means the user agent has not been checked yet. After the first read, the result is
        /// reused for the life of this master instance.
        /// </summary>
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
        public string ManifestDefinition
        {
            get
            {
                // iPad and iPhone user agents get a manifest attribute fragment, with a leading
                // space, that points at Mobile/Manifest.aspx. All other agents get an empty
                // string.
                if (Request.UserAgent.ContainsInvariant("ipad") ||
                    Request.UserAgent.ContainsInvariant("iphone"))
                    return " manifest=\"" + WebPath.VirtualAppPath + "Mobile/Manifest.aspx\"";
                else
                    return "";
            }
        }
        #endregion
        #region OnInit
        protected override void OnInit(EventArgs e)
        {
            // The head links are added during init, before base.OnInit and before any Load handler
            // runs. The stylesheet choice depends on IsWebKit, which is read here for the first
            // time.
            SetStyleSheet();
            this.Load += new System.EventHandler(this.Page_Load);

            base.OnInit(e);
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #region OnPreRender
        protected override void OnPreRender(EventArgs e)
        {
            // This runs at prerender, so messages set by the page during load or in event handlers
            // are included.
            lblTipText.Text = TipText;
        }
        #endregion
        #region SetStyleSheet
        /// <summary>
        /// Adds links to the head in a fixed order: the stylesheet, the touch icon, the script for
        /// WebKit only, and then a splash image.
        /// </summary>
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
                // The script tag is added as raw markup, with line breaks around it.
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
    }
}
