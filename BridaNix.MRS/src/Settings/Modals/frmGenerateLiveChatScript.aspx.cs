/*
 * Builds the HTML snippets that embed live chat for one chat image configuration: one for the page
 * head and one for where the chat image goes. The configuration ID comes from the query string or
 * else session state, and the host choices come from the brands' host headers. The snippets are
 * generated on the first load and again on each Generate click.
 */
using System;
using System.Web.UI.WebControls;

using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using EvbeDex.Web.HttpHandlers;
using EvbeDex.Web;

namespace BridaNix.MRS.Settings.Modals
{
    public partial class frmGenerateLiveChatScript : CustomPage
    {
        /// <summary>
        /// Not kept across requests, so Page_Load recomputes it every time, including on the
        /// postback that runs the Generate click.
        /// </summary>
        protected int ChatImageConfigID { get; set; }

        protected override void OnInit(EventArgs e)
        {
            Title = GlobalStrings.LiveChatLinks;
            // Filled only on the first request, so a postback does not reset the host selection to
            // Default.
            if (!IsPostBack)
            {
                FillDropDowns();
            }
            btnGenerate.Click += GenerateScripts;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing or zero query value falls back to the ID stored in session.
            ChatImageConfigID = GetQueryInt("chatconfigid");
            if (ChatImageConfigID == 0)
            {
                ChatImageConfigID = (int)(Session["ChatImageConfigIDForSpawn"]);
            }

            if (!IsPostBack)
            {            
                GenerateScripts(sender, e);
            }
        }

        private void FillDropDowns()
        {
            var brands = BridaNix.Data.Caching.BrandCache.GetAll();
            ddlBrands.Items.Clear();
            ddlBrands.Items.Add(GlobalStrings.Default, GlobalStrings.Default).Selected = true;
            foreach (BrandEntity brand in brands)
            {
                if (!string.IsNullOrEmpty(brand.HostHeaderValue))
                {
                    // A brand may list several hosts, one per line, with any line-ending style;
                    // blank lines are dropped. Two lines "a" and "b" add two items. Hosts listed
                    // by several brands are added once per brand.
                    var hosts = brand.HostHeaderValue.Split(new[] {"\r\n", "\n", "\r"}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var host in hosts)
                    {
                        if (host != GlobalStrings.AllUnassigned)
                        {
                            ddlBrands.Items.Add(host, host);
                        }
                    }
                }
            }
            ddlScriptType.Items.Clear();
            ddlScriptType.Items.Add(GlobalStrings.NormalScript, GlobalStrings.NormalScript);
            ddlScriptType.Items.Add(GlobalStrings.DeferredScript, GlobalStrings.DeferredScript);

        }

        protected void GenerateScripts(object sender, EventArgs e)
        {
            var isDeferred = ddlScriptType.SelectedValue == GlobalStrings.DeferredScript;
            var hostname = ddlBrands.SelectedValue;
            var ssl = chkUseSSL.Checked;
            GenerateHtml(isDeferred, hostname, ssl);

        }
        public void GenerateHtml(bool isDeferred, string hostname, bool ssl)
        {
            // Deferred output puts both scripts, with defer attributes, in the head and leaves
            // only a placeholder div named after the configuration ID. Normal output puts the
            // ChatScript.ashx script itself in the image box.
            if (isDeferred)
            {
                // The Default host uses the application's own absolute paths and ignores the SSL
                // box; any other host builds its URLs from the chosen scheme and host name.
                if (hostname == GlobalStrings.Default)
                {
                    txtHead.Text = string.Format("<script type=\"text/javascript\" src=\"{0}{1}&defer=true\" defer=\"defer\"></script>\r\n<script type=\"text/javascript\" src=\"{2}/ChatScript.ashx?config={3}&id=ControlID&defer=true\" defer=\"defer\"></script>"
                        , WebPath.HttpAbsoluteRootPathNoVirtualNS
                        , CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting")
                        , WebPath.HttpAbsoluteRootPathNS
                        , ChatImageConfigID);
                }
                else
                {
                    txtHead.Text = string.Format("<script type=\"text/javascript\" src=\"{4}{0}{1}&defer=true\" defer=\"defer\"></script>\r\n<script type=\"text/javascript\" src=\"{4}{2}/ChatScript.ashx?config={3}&id=ControlID&defer=true\" defer=\"defer\"></script>"
                        , hostname
                        , CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting")
                        , hostname + WebPath.VirtualAppPathNS
                        , ChatImageConfigID
                        , ssl ? "https://" : "http://");
                }
                txtImage.Text = string.Format("<div id=\"stlivechat{0}\"></div>", ChatImageConfigID);
            }
            else
            {
                if (hostname == GlobalStrings.Default)
                {
                    txtHead.Text = string.Format("<script type=\"text/javascript\" src=\"" + WebPath.HttpAbsoluteRootPathNoVirtualNS
                                                 + CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting")
                                                 + "\"></script>");

                    txtImage.Text = string.Format("<script type=\"text/javascript\" src=\"{0}/ChatScript.ashx?config={1}&id=ControlID\"></script>", WebPath.HttpAbsoluteRootPathNS, ChatImageConfigID);
                }
                else
                {
                    txtHead.Text = string.Format("<script type=\"text/javascript\" src=\"" + (ssl? "https://" : "http://") + hostname
                                                 + CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting")
                                                 + "\"></script>");

                    txtImage.Text = string.Format("<script type=\"text/javascript\" src=\"{2}{0}/ChatScript.ashx?config={1}&id=ControlID\"></script>", hostname, ChatImageConfigID, (ssl? "https://" : "http://"));
                }
            }
        }
    }
}
