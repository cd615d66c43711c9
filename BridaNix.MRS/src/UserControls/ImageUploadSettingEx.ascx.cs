using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// Template setting which allows for uploading and resetting images
    /// </summary>
    public class ImageUploadSettingEx : BaseSetting
    {
        /// <summary>
        /// The button is created in the constructor, so ResetImageUrl can be set before the child
        /// controls are built.
        /// </summary>
        private readonly ImageButton ResetImage;
        /// <summary>
        /// Delegate for the reset image being clicked event
        /// </summary>
        public EventHandler ResetImageClicked;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ImageUploadSettingEx()
        {
            // The button is out of the tab order and out of view state, and its URL is set again
            // on each construction.
            ResetImage = new ImageButton
            {
                ImageAlign = ImageAlign.AbsMiddle,
                EnableViewState = false,
                AlternateText = GlobalStrings.Reset,
                TabIndex = -1
            };
            // Clicks are forwarded to ResetImageClicked; with no subscriber, a click does nothing.
            ResetImage.Click += ResetImage_Click;

            // The default URL depends on the user's selected skin, and ResetImageUrl can replace
            // it.
            ResetImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Recurring.gif";

            // Both controls exist from construction, so UploadWidth, HasFile and Image work before
            // CreateControls runs.
            FileUpload = new FileUpload();
            Image = new Image();
        }

        /// <summary>
        /// Gets the file upload control
        /// </summary>
        public FileUpload FileUpload { get; private set; }

        /// <summary>
        /// Gets the image control
        /// </summary>
        public Image Image { get; private set; }

        /// <summary>
        /// Gets or sets whether to show the reset image button
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public bool ShowResetImage { get; set; }

        /// <summary>
        /// Gets whether a file has been uploaded.
        /// </summary>
        public bool HasFile
        {
            get { return FileUpload.HasFile; }
        }

        /// <summary>
        /// Gets or sets the URL of the reset image
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        public string ResetImageUrl
        {
            get { return ResetImage.ImageUrl; }
            set { ResetImage.ImageUrl = value; }
        }

        /// <summary>
        /// Gets or sets the resource ID of a help string that displays the restrictions
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        public string UploadRestrictionsResourceID { get; set; }

        /// <summary>
        /// Gets or sets the width of the file upload control (i.e. 300px for 300 pixels)
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("250px")]
        public string UploadWidth
        {
            get { return FileUpload.Width.ToString(); }
            // Unit.Parse accepts forms such as "300px" or "50%" and throws on text it cannot
            // parse.
            set { FileUpload.Width = Unit.Parse(value); }
        }

        /// <summary>
        /// Reset the image
        /// </summary>
        protected void ResetImage_Click(object sender, ImageClickEventArgs e)
        {
            if (ResetImageClicked != null)
                ResetImageClicked(sender, e);
        }

        /// <summary>
        /// Called as controls are being created in the tree
        /// </summary>
        protected override void CreateControls()
        {
            // With the label column, the label gets its own cell. Without it, the label is written
            // inside the setting cell, which then spans both columns.
            if (ShowLabelColumn)
            {
                colLabel.ID = ID + "_Label";
                colLabel.CssClass = "Indent Fixed";
                colLabel.Text = GlobalString(LabelResourceID);
                Controls.Add(colLabel);
            }

            // Child IDs derive from this control's ID. For example, "Logo" gives "Logo_TheImage",
            // "Logo_SettingText" and "Logo_Setting".
            Image.ID = ID + "_TheImage";
            Image.CssClass = "text";
            Image.ImageAlign = ImageAlign.AbsMiddle;


            FileUpload.ID = ID + "_SettingText";
            FileUpload.CssClass = "text";

            colSetting.ID = ID + "_Setting";
            if (!ShowLabelColumn)
            {
                colSetting.CssClass = "Indent Setting";
                colSetting.ColumnSpan = 2;

                colSetting.Controls.Add(new LiteralControl("<span class='Label'>" + GlobalString(LabelResourceID)));
                colSetting.Controls.Add(new LiteralControl("<br /></span>"));
            }
            else
                colSetting.CssClass = "Setting";

            // Add the switcher control
            colSetting.Controls.Add(new Literal{ Mode = LiteralMode.PassThrough, Text = "<table class='MultiLineTextSettingBar'>"});

            // The reset button row is rendered only when ShowResetImage is set.
            if (ShowResetImage)
            {
                colSetting.Controls.Add(new Literal { Mode = LiteralMode.PassThrough, Text = "<tr><td class='Buttons'>" });
                colSetting.Controls.Add(ResetImage);
                colSetting.Controls.Add(new Literal { Mode = LiteralMode.PassThrough, Text = "</td></tr>" });
            }

            colSetting.Controls.Add(new Literal { Mode = LiteralMode.PassThrough, Text = "<tr><td class='MultilineImage'><div class='MultilineImageDiv'>" });
            colSetting.Controls.Add(Image);
            colSetting.Controls.Add(new Literal { Mode = LiteralMode.PassThrough, Text = "</div></td></tr><tr><td class='MultilineUpload'>" + GlobalStrings.NewImage + ": " });
            colSetting.Controls.Add(FileUpload);

            // This literal closes the upload cell and opens a restrictions cell. The final literal
            // closes whichever cell is open, so the table markup balances either way.
            if (!string.IsNullOrEmpty(UploadRestrictionsResourceID))
                colSetting.Controls.Add(new Literal{ Mode = LiteralMode.PassThrough, Text = "</td></tr><tr><td class='Variables'>" + GlobalString(UploadRestrictionsResourceID)});

            colSetting.Controls.Add(new Literal { Mode = LiteralMode.PassThrough, Text = "</td></tr></table>" });

            Controls.Add(colSetting);
        }

        /// <summary>
        /// Focuses this setting
        /// </summary>
        public override void Focus()
        {
            base.Focus();
            // The upload box receives focus after the base call.
            FileUpload.Focus();
        }

        /// <summary>
        /// Validates the contents of the setting
        /// </summary>
        /// <param name="validationGroup">
        /// The validation group being used for the validation session
        /// </param>
        /// <param name="reason">
        /// The reason the setting could not be validated (only used when the setting is invalid)
        /// </param>
        public override bool Validate(string validationGroup, out string reason)
        {
            // The reason is always empty and the result always true, so this setting never fails
            // validation.
            reason = string.Empty;
            
            return true;
        }

        /// <summary>
        /// Render the control
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            // Visibility is set at render time, so a ReadOnly change made after CreateControls
            // still hides the upload box; the image stays visible.
            FileUpload.Visible = !ReadOnly;

            base.Render(output);
        }

        /// <summary>
        /// Registers the client modules for the setting
        /// </summary>
        /// <param name="settings">the ValidationSettings class object used to register the setting</param>
        protected override void RegisterClientModules(EvbeDex.HyperControls.ValidationSettings settings)
        {
        }
    }
}
