/*
 * Edits or adds a live chat link configuration: its title, refresh rate, online and offline
 * display (image or plain text, with text, CSS class, URL and image), and the departments it is
 * enabled for. On every request Page_Load reads ChatImageConfigID from the query string. A
 * non-zero value loads the entity and fills the two script snippets, and zero means adding.
 * Controls are filled only on first load, from the entity or from defaults. Save is shared by
 * three buttons; it writes the entity, replaces its department links and keeps ChatImageConfigID
 * current, and each button then redirects somewhere different.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using Telerik.Web.UI;
using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Page for editing a live chat link.
    /// </summary>
    public partial class frmLiveChatLink : CustomPage
    {
        protected int ChatImageConfigID;
        protected ChatImageConfigEntity TheChatImageConfig;

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached on every request, postbacks included, so drop-down changes and
            // the generate click reach their methods.
            ddlOnlineDisplayAs.SelectedIndexChanged += new EventHandler(ddlOnlineDisplayAs_SelectedIndexChanged);
            ddlOfflineDisplayAs.SelectedIndexChanged += new EventHandler(ddlOfflineDisplayAs_SelectedIndexChanged);
            btnGenerate.Click += new EventHandler(btnGenerate_Click);

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Set the page title
            Title = GlobalStrings.LiveChatLinks;
            // Links the tab strip to the multipage by its UniqueID so that switching tabs switches
            // page views.
            TabStrip.MultiPageID = MP1.UniqueID;
            // Get item id
            ChatImageConfigID = GetQueryInt("ChatImageConfigID");
            // Zero is treated as add mode; any other value loads that configuration for editing.
            if (ChatImageConfigID != 0)
            {
                // Editing
                TheChatImageConfig = ChatImageConfigEntity.Get(ChatImageConfigID);
                // GenerateHtml reads ChatImageConfigID, so it must run after the ID is read above.
                GenerateHtml();

                // ShowSuccess=true is added by the btnGenerate_Click redirect; a missing value
                // counts as false.
                bool showSuccess = (Request.QueryString["ShowSuccess"] ?? "false") == "true";
                if (showSuccess)
                {
                    ResultSuccess = GlobalStrings.ScriptGenerated;
                }
            }
            else
            {
                // Adding
                txtImage.Text = GlobalStrings.ScriptLoadedOnDemand;
                // With no ID yet there is nothing to embed, so both snippet boxes show placeholder
                // text.
                txtHead.Text = GlobalStrings.ScriptLoadedOnDemand;
            }

            // Filling only on first load keeps the user's posted values on postbacks.
            if (!IsPostBack)
            {
                // Add other events that should occur only on the first load of this page (not postbacks)
                ddlOnlineDisplayAs.Items.Clear();
                ddlOfflineDisplayAs.Items.Clear();

                // Bind drop-downs
                ddlOnlineDisplayAs.Items.Add(GlobalStrings.Image, "image");
                ddlOnlineDisplayAs.Items.Add(GlobalStrings.PlainText, "plain");
                ddlOnlineDisplayAs.SelectedIndex = 0;

                ddlOfflineDisplayAs.Items.Add(GlobalStrings.Image, "image");
                ddlOfflineDisplayAs.Items.Add(GlobalStrings.PlainText, "plain");
                ddlOfflineDisplayAs.SelectedIndex = 0;
                // load up checkboxes
                var deptList = new List<int>();
                if (TheChatImageConfig != null)
                {
                    // Collects the IDs of departments already linked to this configuration so
                    // their boxes can be pre-checked.
                    foreach (var dIChat in DepartmentInChatImageConfigEntity.GetByChatImageConfigID(TheChatImageConfig.ChatImageConfigID))
                        deptList.Add(dIChat.DepartmentID);
                }

                // Only non-internal, non-deleted departments are listed, ordered by DisplayName,
                // and each item's value is the department ID.
                foreach (var dept in DepartmentEntity.GetAll("DisplayName"))
                {
                    if (dept.IsInternal == false && dept.IsDeleted == false)
                    {
                        var item = new ListItem(GlobalStrings.EnableFor + " " + TranslationHelper.GetTranslation(dept.DisplayName), dept.DepartmentID.ToString());
                        // A new configuration starts with every listed department checked. An
                        // existing one checks only its linked departments; for example, links to 2
                        // of 5 departments give 2 checked boxes.
                        if (TheChatImageConfig == null || deptList.Contains(dept.DepartmentID))
                            item.Selected = true;
                        else
                            item.Selected = false;
                        chklistDepartments.Items.Add(item);
                    }
                }


                if (TheChatImageConfig != null)
                {
                    txtItemTitle.Text = TheChatImageConfig.Title;
                    // A null refresh rate leaves the box empty.
                    if (TheChatImageConfig.RefreshSeconds != null)
                        txtRefreshRate.Text = TheChatImageConfig.RefreshSeconds.Value.ToString();

                    txtOnlineDescription.Text = TheChatImageConfig.OnlineText;
                    txtOnlineCssClass.Text = TheChatImageConfig.OnlineCssTag;
                    txtOnlineUrl.Text = TheChatImageConfig.OnlineUrl;
                    txtOnlineImageUrl.Text = TheChatImageConfig.OnlineImageHref;

                    txtOfflineDescription.Text = TheChatImageConfig.OfflineText;
                    txtOfflineCssClass.Text = TheChatImageConfig.OfflineCssTag;
                    txtOfflineUrl.Text = TheChatImageConfig.OfflineUrl;
                    txtOfflineTarget.Text = TheChatImageConfig.OfflineTarget;
                    txtOfflineImageUrl.Text = TheChatImageConfig.OfflineImageHref;

                    ddlOnlineDisplayAs.SelectedValue = TheChatImageConfig.OnlineIsPlainText ? "plain" : "image";
                    // The handlers are called directly with null arguments, since they use
                    // neither, to apply the label and image-box visibility for the loaded choice.
                    ddlOnlineDisplayAs_SelectedIndexChanged(null, null);
                    ddlOfflineDisplayAs.SelectedValue = TheChatImageConfig.OfflineIsPlainText ? "plain" : "image";
                    ddlOfflineDisplayAs_SelectedIndexChanged(null, null);

                }
                else
                {
                    txtItemTitle.Text = "";
                    // New configurations default to a 30-second refresh rate.
                    txtRefreshRate.Text = "30";

                    txtOnlineDescription.Text = GlobalStrings.LiveChatOnline;
                    txtOnlineCssClass.Text = "";
                    txtOnlineUrl.Text = "";

                    txtOfflineDescription.Text = GlobalStrings.LiveChatOffline;
                    txtOfflineCssClass.Text = "";
                    txtOfflineUrl.Text = "";
                    txtOfflineTarget.Text = "";


                    // The base URL is the request's scheme and host, then the port only when it is
                    // not the default, then the application's virtual path; on port 8443, for
                    // example, ":8443" follows the host.
                    string BaseUrl = (Request.IsSecureConnection) ? "https://" :"http://";
                    if (Request.Url.IsDefaultPort)
                        BaseUrl = BaseUrl + Request.Url.Host + WebPath.VirtualAppPath;
                    else
                        BaseUrl = BaseUrl + Request.Url.Host + ":" + Request.Url.Port + WebPath.VirtualAppPath;

                    // Default images come from the currently selected skin's customer image
                    // folder.
                    txtOnlineImageUrl.Text = BaseUrl + "App_Themes/" + UserHelper.SelectedSkin + "/Images/Customer/LiveChatOnline.PNG";
                    txtOfflineImageUrl.Text = BaseUrl + "App_Themes/" + UserHelper.SelectedSkin + "/Images/Customer/LiveChatOffline.PNG";
                }
            }

            // Client script may post SHOWCOPYERROR or SHOWSUCCESS as the event argument to show a
            // copy-result message. This runs on every request, after the fields are filled.
            string eventArg = Request.Form["__EVENTARGUMENT"] ?? "";
            if (eventArg.Length > 0)
            {
                if (eventArg.EqualsInvariant("SHOWCOPYERROR"))
                {
                    ResultFailure = GlobalStrings.TrackAutoCopyError;
                    return;
                }
                else if (eventArg.EqualsInvariant("SHOWSUCCESS"))
                {
                    ResultSuccess = GlobalStrings.AutoCopySuccess;
                    return;
                }
            }
        }

        protected void ddlOfflineDisplayAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Plain-text mode relabels the description as text and hides the image URL, which
            // image mode shows again.
            if (ddlOfflineDisplayAs.SelectedValue.EqualsInvariant("plain"))
            {
                txtOfflineDescription.LabelResourceID = "@Text";
                txtOfflineImageUrl.Visible = false;
            }
            else
            {
                txtOfflineDescription.LabelResourceID = "@Description";
                txtOfflineImageUrl.Visible = true;
            }
        }

        protected void ddlOnlineDisplayAs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlOnlineDisplayAs.SelectedValue.EqualsInvariant("plain"))
            {
                txtOnlineDescription.LabelResourceID = "@Text";
                txtOnlineImageUrl.Visible = false;
            }
            else
            {
                txtOnlineDescription.LabelResourceID = "@Description";
                txtOnlineImageUrl.Visible = true;
            }            
        }

        protected void btnGenerate_Click(object sender, EventArgs e)
        {
            // Save returns false when validation fails, leaving the user on the page.
            if (Save() == true)
            {
                // ChatImageConfigID has been updated by Save, so a newly added configuration
                // reopens in edit mode with its scripts and a success message.
                Response.Redirect("~/Settings/frmLiveChatLink.aspx?ShowSuccess=true&ChatImageConfigID=" + ChatImageConfigID);
            }
        }

        public void GenerateHtml()
        {
            // The head snippet is a script tag that loads the optional chat scripting bundle from
            // the site's absolute root.
            txtHead.Text = String.Format("<script type=\"text/javascript\" src=\"" + WebPath.HttpAbsoluteRootPathNoVirtualNS + CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting") + "\"></script>");


            // Render Image
            txtImage.Text = String.Format("<script src=\"{0}/ChatScript.ashx?config={1}&id=ControlID\" type=\"text/javascript\"></script>", WebPath.HttpAbsoluteRootPathNS, ChatImageConfigID);
        }

        protected void HtmlTextImageButton_Click(object sender, EventArgs e)
        {
            // Saves first so that the HTML page always receives a saved ID.
            if (Save() == true)
                Response.Redirect("frmLiveChatLinkHtml.aspx?ChatImageConfigID=" + ChatImageConfigID);
        }

        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            if (Save() == true)
                Response.Redirect("frmLiveChatLinks.aspx");
        }

        protected bool Save()
        {
            if (!ValidateSettings())
                return false;

            // A null entity means add mode, so a new one is created and filled like an existing
            // one.
            if (TheChatImageConfig == null)
                TheChatImageConfig = new ChatImageConfigEntity();
            TheChatImageConfig.Title = txtItemTitle.Text;
            int refreshSec;
            // Empty or non-numeric input is stored as a null refresh rate instead of failing.
            if (Int32.TryParse(txtRefreshRate.Text, out refreshSec))
                TheChatImageConfig.RefreshSeconds = refreshSec;
            else
                TheChatImageConfig.RefreshSeconds = null;

            TheChatImageConfig.OnlineText = txtOnlineDescription.Text;
            TheChatImageConfig.OnlineCssTag = txtOnlineCssClass.Text;
            TheChatImageConfig.OnlineUrl = txtOnlineUrl.Text;
            TheChatImageConfig.OnlineIsPlainText = ddlOnlineDisplayAs.SelectedValue.EqualsInvariant("plain");
            TheChatImageConfig.OnlineImageHref = txtOnlineImageUrl.Text;

            TheChatImageConfig.OfflineText = txtOfflineDescription.Text;
            TheChatImageConfig.OfflineCssTag = txtOfflineCssClass.Text;
            TheChatImageConfig.OfflineUrl = txtOfflineUrl.Text;
            TheChatImageConfig.OfflineTarget = txtOfflineTarget.Text;
            TheChatImageConfig.OfflineIsPlainText = ddlOfflineDisplayAs.SelectedValue.EqualsInvariant("plain");
            TheChatImageConfig.OfflineImageHref = txtOfflineImageUrl.Text;

            TheChatImageConfig.Save();
            // Read back after Save so that redirects and department links use the ID of a newly
            // added configuration.
            ChatImageConfigID = TheChatImageConfig.ChatImageConfigID;

            //save the checkboxes
            DepartmentInChatImageConfigEntity.DeleteForChatImageConfig(TheChatImageConfig.ChatImageConfigID);

            foreach (ListItem item in chklistDepartments.Items)
            {
                if (item.Selected)
                {
                    new DepartmentInChatImageConfigEntity()
                    {
                        // The item value holds the department ID set when the list was built, so
                        // it parses as an integer.
                        DepartmentID = Int32.Parse(item.Value),
                        ChatImageConfigID = TheChatImageConfig.ChatImageConfigID,
                    }.Save();
                }
            }

            return true;
        }
    }
}
