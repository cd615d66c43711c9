using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.HyperControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// Setting that can show a dropdown list for setting which action to take and a text box for content
    /// </summary>
    public class ContentFilterSetting : TextSetting
    {

        /// <summary>
        /// Determines the number of rows visibile in the TextBox.
        /// </summary>
        [Category("Appearance")]
        [Bindable(true)]
        [DefaultValue(12)]
        public int Rows { get { return TextBox.Rows; } set { TextBox.Rows = value; } }

        /// <summary>
        /// Provides access to the DropDownList within the setting.
        /// </summary>
        public DropDownList DropDownList = new DropDownList();


        /// <summary>
        /// Create a new <see cref="ContentFilterSetting"/> with a multi-line text box.
        /// </summary>
        public ContentFilterSetting()
            : base()
        {
            // Fixed width and four rows override the Rows default of 12 shown on the property.
            TextBox.Style["width"] = "375px";
            TextBox.Rows = 4;
            TextBox.TextMode = TextBoxMode.MultiLine;

            // The label is drawn inside the setting cell, so the separate label column is turned
            // off.
            ShowLabelColumn = false;
        }
        
        protected override void CreateControls()
        {
            // The whole layout lives in one cell that spans both columns, in place of the base
            // label and value cells.
            colSetting.ID = this.ID + "_Setting";

            var div = new HtmlGenericControl();
            div.Attributes["class"] = "ContentFilterContainer";

            colSetting.Controls.Add(div);

            colSetting.ColumnSpan = 2;

            DropDownList.CssClass = "ContentDropDown";

            div.Controls.Add(DropDownList);
            // The span opened here is closed after the optional right labels, so those labels
            // share its styling.
            div.Controls.Add(new LiteralControl("<span class='Label'>" + GlobalString(LabelResourceID)));

            if (RightLabelResourceID.HasValue())
                div.Controls.Add(new LiteralControl(" " + GlobalString(RightLabelResourceID)));

            if (RightLabelResourceID2.HasValue())
                div.Controls.Add(new LiteralControl(" " + GlobalString(RightLabelResourceID2)));

            div.Controls.Add(new LiteralControl("<br /></span>"));

            TextBox.ID = this.ID + "_SettingText";
            TextBox.CssClass = "text";

            div.Controls.Add(TextBox);

            // Both the text box and read-only label are added; which one shows is left to the base
            // class.
            LabelForReadOnlyMode.ID = this.ID + "_ReadOnlyLabel";
            div.Controls.Add(LabelForReadOnlyMode);
            Controls.Add(colSetting);
        }


        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Chosen at prerender so the final ShortLabelColumn value applies.
            colSetting.CssClass = (ShortLabelColumn) ? "Setting" : "Indent Setting";

        }

    }

}
