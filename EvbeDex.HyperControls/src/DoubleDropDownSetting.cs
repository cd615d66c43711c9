/*
 * Combines two drop-down lists and a separator text into one setting row. Each list's items,
 * selected value, selected item and selected index are passed straight through as properties, so
 * callers never touch the lists directly. The lists exist from construction, so they can be filled
 * and given selections before CreateControls adds them. CreateControls adds them to colSetting
 * after the base class has set it up, with the separator text between them. Focus and the client
 * validation hook both target the first list.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    public class DoubleDropDownSetting : BaseSetting
    {
        /// <summary>
        /// Both lists are created with the setting, not in CreateControls, so Items1, Items2 and
        /// the selection properties work before the child controls join the page.
        /// </summary>
        public DropDownList DropDownList1 = new DropDownList();
        public DropDownList DropDownList2 = new DropDownList();

        public DoubleDropDownSetting() { }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public string SeperatorResourceID { get; set; } 

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public ListItemCollection Items1 { get { return DropDownList1.Items; } }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public ListItemCollection Items2 { get { return DropDownList2.Items; } }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public String SelectedValue1
        {
            get { return DropDownList1.SelectedValue; }
            set { DropDownList1.SelectedValue = value; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public String SelectedValue2
        {
            get { return DropDownList2.SelectedValue; }
            set { DropDownList2.SelectedValue = value; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public ListItem SelectedItem1
        {
            get { return DropDownList1.SelectedItem; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public ListItem SelectedItem2
        {
            get { return DropDownList2.SelectedItem; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public Int32 SelectedIndex1
        {
            get { return DropDownList1.SelectedIndex; }
            set { DropDownList1.SelectedIndex = value; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public Int32 SelectedIndex2
        {
            get { return DropDownList2.SelectedIndex; }
            set { DropDownList2.SelectedIndex = value; }
        }

        protected override void CreateControls()
        {
            // Runs first because colSetting, which receives the lists below, comes from the base
            // setup.
            base.CreateControls();
            // Child IDs are this setting's ID plus a fixed suffix, so with ID "age" the lists
            // become "age_SettingDropDown1" and "age_SettingDropDown2".
            DropDownList1.ID = this.ID + "_SettingDropDown1";
            colSetting.Controls.Add(DropDownList1);
            // Separator text is looked up by SeperatorResourceID and padded with one space on each
            // side; adding it between the two lists puts it between them in the output.
            colSetting.Controls.Add(new LiteralControl(" "+GlobalString(SeperatorResourceID)+" "));
            DropDownList2.ID = this.ID + "_SettingDropDown2";
            colSetting.Controls.Add(DropDownList2);
        }

        public override void Focus()
        {
            base.Focus();
            DropDownList1.Focus();
        }

        public override bool Validate(string validationGroup, out string reason)
        {
            reason = String.Empty;
            return (Visible && !ReadOnly && IsInValidationGroup(validationGroup)) || true;
        }

        protected override void RegisterClientModules(ValidationSettings settings)
        {
            // Client-side validation is tied to the first list only, the same list Focus moves to.
            settings.vcID = DropDownList1.ClientID;
        }
    }
}
