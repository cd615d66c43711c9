/*
 * Lets a user choose how to insert a chosen file into content, as a link, image, media or flash
 * object, and hands the resulting HTML back to the opening window by script. The file path arrives
 * in the "file" query string, is decoded through CryptographyHelper and cached in SelectedFile. On
 * first load, Page_Load fills the type dropdown from the extension lists the file matches, then
 * calls ddlType_SelectedIndexChanged to show the matching settings section. On OK, btnOK_Click
 * picks one Generate*HTML method by the selected type. Each of these builds a handler URL from the
 * path that GetUserResourcesPath makes relative to the UserResources folder.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Drawing;
using EvbeDex.Common.XSS;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.HelperClasses.Resources;
using BridaNix.Data;
using System.Web.Security;

namespace BridaNix.MRS.Modals
{
    /// <summary>
    /// frmInsertFile class.
    /// </summary>
    public partial class frmInsertFile : HelperClasses.CustomPage
    {
        /// <summary>
        /// Cache for SelectedFile, filled the first time a non-empty query value is decoded, so
        /// later reads in the same request reuse the same FileInfo.
        /// </summary>
        FileInfo _SelectedFile = null;
        public FileInfo SelectedFile
        {
            // A null result is not cached, so with no "file" parameter every read repeats the
            // query-string check and returns null again.
            get
            {
                if (_SelectedFile != null)
                    return _SelectedFile;

                // The ?? turns a missing parameter into an empty string, so the single
                // IsNullOrEmpty check covers both cases.
                string filePath = Request.QueryString["file"] ?? "";
                
                if (!filePath.IsNullOrEmpty())
                    return _SelectedFile = new FileInfo(CryptographyHelper.DecodeFromBase64(0, "00000000-0000-0000-0000-000000000000", filePath));

                return null;
            }
        }

        /// <summary>
        /// Returns the proportion of the image.
        /// </summary>
        /// <returns>the proportion of the image.</returns>
        public double ImageProportion
        {
            get
            {
                // The catch also covers a null SelectedFile, because reading Extension on null
                // throws, so callers get 0 instead of an exception.
                try
                {
                    if (UserResourcesHelper.ValidImageExtensions.Contains(SelectedFile.Extension))
                    {
                        System.Drawing.Image img = System.Drawing.Image.FromFile(SelectedFile.FullName);
                        // Casting to double before dividing avoids integer division: an 800x600
                        // image gives 1.333 here, where integer division would give 1.
                        return img.Size.Width / (double)img.Size.Height;
                    }
                }
                catch { }
                // Reached for non-image extensions and after any caught failure, such as an
                // unreadable file.
                return 0;
            }
        }

        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(System.EventArgs e)
        {
            // Handlers are attached before base.OnInit so they are in place before later page
            // events raise them.
            this.btnOK.Click += new System.EventHandler(btnOK_Click);
            ddlType.SelectedIndexChanged += new EventHandler(ddlType_SelectedIndexChanged);

            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Title = GlobalStrings.Insert;

            // Runs on every request, postbacks included, so the file name box always reflects the
            // current query string.
            txtFile.Text = (SelectedFile != null) ? SelectedFile.Name : GlobalStrings.NA;
            
            if (!IsPostBack)
            {
                // Lowercased so the lookup compares against the extension lists
                // case-insensitively; it is empty when no file is selected.
                string extension = (SelectedFile != null) ? SelectedFile.Extension.ToLowerInvariant() : "";
                ddlType.Items.Clear();
                // The checks are independent, so an extension found in more than one list adds one
                // type option per list.
                if (UserResourcesHelper.ValidDocumentExtensions.Contains(extension))
                {
                    txtLinkText.Text = SelectedFile.Name;
                    ddlType.Items.Add(GlobalStrings.Link, "link");
                }
                if (UserResourcesHelper.ValidImageExtensions.Contains(extension))
                {
                    ddlType.Items.Add(GlobalStrings.Image, "image");
                    // Opens the image only to prefill its natural size; the using block disposes
                    // it so the file is released.
                    using (System.Drawing.Image img = System.Drawing.Image.FromFile(SelectedFile.FullName))
                    {
                        txtImageHeight.Text = img.Size.Height.ToString();
                        txtImageWidth.Text = img.Size.Width.ToString();
                    }
                }
                if (UserResourcesHelper.ValidMediaExtensions.Contains(extension))
                    ddlType.Items.Add(GlobalStrings.Media, "media");

                if (UserResourcesHelper.ValidFlashExtensions.Contains(extension))
                    ddlType.Items.Add(GlobalStrings.Flash, "flash");
                
                // With no matching type, a single placeholder with an empty value is shown and
                // locked, and btnOK_Click then produces no HTML.
                if (ddlType.Items.Count == 0)
                {
                    ddlType.Items.Add(GlobalStrings.NA, "");
                    ddlType.ReadOnly = true;
                }
                
                // Called directly with null arguments, which the handler never reads, so the
                // visible settings section matches the initial selection.
                ddlType_SelectedIndexChanged(null, null);

                ddlQuality.Items.Clear();
                ddlQuality.Items.Add(GlobalStrings.High, "high");
                ddlQuality.Items.Add(GlobalStrings.Medium, "medium");
                ddlQuality.Items.Add(GlobalStrings.Low, "low");

                ddlTarget.Items.Clear();
                ddlTarget.Items.Add(GlobalStrings.Blank, "_blank");
                ddlTarget.Items.Add(GlobalStrings.Self, "_self");
                ddlTarget.Items.Add(GlobalStrings.ParentSub, "_parent");
                ddlTarget.Items.Add(GlobalStrings.TopUnder, "_top");

                // Media and flash sizes default to 150 by 150, and the text is written unchanged
                // into the width and height attributes.
                txtMediaHeight.Text = "150";
                txtMediaWidth.Text = "150";

                txtFlashHeight.Text = "150";
                txtFlashWidth.Text = "150";
            }
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnOK_Click(object sender, EventArgs e)
        {
            string html = "";
            // If no branch matches, for example with the empty placeholder value, html stays
            // empty.
            if (ddlType.SelectedValue.EqualsInvariant("link"))
                html = GenerateLinkHTML();
            else if (ddlType.SelectedValue.EqualsInvariant("image"))
                html = GenerateImageHTML();
            else if (ddlType.SelectedValue.EqualsInvariant("flash"))
                html = GenerateFlashHTML();
            else if (ddlType.SelectedValue.EqualsInvariant("media"))
                html = GenerateMediaHTML();

            // The HTML is placed inside a single-quoted script string. With empty html the script
            // only closes the popup.
            string script = html.IsNullOrEmpty() ? "" : "ReturnData('" + html + "');";
            script += "ClosePopup();";
            // The final true makes the script manager wrap the code in script tags. The
            // "CloseWindow" key identifies this registration.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", script, true);
        }

        /// <summary>
        /// Generates a link HTML string
        /// </summary>
        /// <returns></returns>
        public string GenerateLinkHTML()
        {
            // Placeholders are the handler URL, an optional title attribute that is omitted
            // entirely when the tooltip is empty, the chosen target, and the sanitized link text.
            return String.Format(@"<a href=""{0}""{1} target=""{2}"">{3}</a>", WebPath.VirtualAppPath + "AvatarHandler.ashx?radfile=" + XSSHelper.SanitizeForAHref(GetUserResourcesPath()), 
                                                                                   (txtTooltip.Text.IsNullOrEmpty()) ? "" : " title=\"" + XSSHelper.SanitizeForHtml(txtTooltip.Text) + "\"",
                                                                                   ddlTarget.SelectedValue,
                                                                                   XSSHelper.SanitizeForHtml(txtLinkText.Text));
        }

        /// <summary>
        /// Generates an image HTML string
        /// </summary>
        /// <returns></returns>
        public string GenerateImageHTML()
        {
            // Width and height text get "px" appended inside the inline style, so "800" becomes
            // "width: 800px".
            return String.Format(@"<img src=""{0}""{1}{2} style=""width: {3}; height: {4};"" />", WebPath.VirtualAppPath + "AvatarHandler.ashx?radfile=" + XSSHelper.SanitizeForAHref(GetUserResourcesPath()), 
                                                                                                           (txtAltText.Text.IsNullOrEmpty()) ? "" : " alt=\"" + XSSHelper.SanitizeForHtml(txtAltText.Text) + "\"",
                                                                                                           txtDescription.Text.IsNullOrEmpty() ? "" : " longdesc=\"" + XSSHelper.SanitizeForHtml(txtDescription.Text) + "\"",
                                                                                                           txtImageWidth.Text + "px",
                                                                                                           txtImageHeight.Text + "px");
        }

        public string GenerateFlashHTML()
        {
            // The transparent checkbox feeds two placeholders: {8} adds a wmode attribute on the
            // embed tag and {9} adds a wmode param inside the object. A new Guid is generated on
            // every call.
            return String.Format(@"<object classid=""clsid={0}"" width=""{1}"" height=""{2}""><param name=""Movie"" value=""{3}""><param name=""play"" value=""{4}""><param name=""quality"" value=""{5}"">{9}<param name=""loop"" value=""{6}""><param name=""menu"" value=""{7}""><embed src=""{3}"" width=""{1}"" height=""{2}"" type=""application/x-shockwave-flash"" pluginspage=""http://www.macromedia.com/go/getflashplayer"" quality=""{5}""{8} loop=""{6}"" menu=""{7}""></object>",
                                                                                 Guid.NewGuid(), txtFlashWidth.Text, txtFlashHeight.Text, WebPath.VirtualAppPath + "AvatarHandler.ashx?radfile=" + XSSHelper.SanitizeForAHref(GetUserResourcesPath()), chkPlay.Checked ? "true" : "false", ddlQuality.SelectedValue, 
                                                                                 chkLoop.Checked ? "true" : "false", chkFlashMenu.Checked ? "true" : "false", chkTransparent.Checked ? " wmode=\"transparent\"" : "", chkTransparent.Checked ? "<param name=\"wmode\" value=\"transparent\">" : "");
        }

        public string GenerateMediaHTML()
        {
            // The same handler URL fills both the URL param and the embed src, so either element
            // can load the file.
            return String.Format(@"<object classid=""clsid:{0}"" width=""{1}"" height=""{2}"" type=""application/x-oleobject""><param name=""URL"" value=""{3}""><embed src=""{3}"" width=""{1}"" height=""{2}"" type=""application/x-mplayer2"" pluginspage=""http://www.microsoft.com/Windows/MediaPlayer""></object>", 
                                                                 Guid.NewGuid(), txtMediaWidth.Text, txtMediaHeight.Text, WebPath.VirtualAppPath + "AvatarHandler.ashx?radfile=" + XSSHelper.SanitizeForAHref(GetUserResourcesPath()));
        }

        public string GetUserResourcesPath()
        {
            // Starts from the bare file name and prepends each parent folder name while walking
            // upward.
            string filePath = SelectedFile.Name;
            DirectoryInfo dirInfo = SelectedFile.Directory;
            while (dirInfo != null && !dirInfo.Name.EqualsInvariant("UserResources"))
            {
                filePath = Path.Combine(dirInfo.Name, filePath);
                dirInfo = dirInfo.Parent;
            }
            if (!filePath.StartsWithInvariant("\\"))
                filePath = "\\" + filePath;
            return filePath;
        }

        protected void ddlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // At most one section is visible, the one matching the selected value. With the empty
            // placeholder value, none are shown.
            scLinkSettings.Visible = ddlType.SelectedValue.EqualsInvariant("link");
            scImageSettings.Visible = ddlType.SelectedValue.EqualsInvariant("image");
            scFlashSettings.Visible = ddlType.SelectedValue.EqualsInvariant("flash");
            scMediaSettings.Visible = ddlType.SelectedValue.EqualsInvariant("media");
        }
    }
}
