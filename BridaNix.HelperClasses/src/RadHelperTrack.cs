/*
 * Configures controls from a third-party web control suite on a page. It sets a time picker's
 * limits, icons, skin and time grid, sets a panel bar's skin, and adds panel-bar items whose
 * content is a user control loaded at run time. Skin paths are built from the site's virtual skin
 * path plus the page's theme, so both setup methods need the page whose theme applies.
 */
using System;
using Telerik.WebControls;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using System.Web.UI;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses
{
    public class RadHelperTrack
    {
        public static void Setup(RadTimePicker dtpick, CustomPage thePage)
        {
            dtpick.MinDate = new System.DateTime(1900,1,1);
            dtpick.TimePopupButton.ImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Upcoming.gif";
            dtpick.TimePopupButton.HoverImageUrl = UserHelper.SelectedSkinVPath + "Images/16x16/Upcoming.gif";

            // Main datetime picker settings
            RadDateInput dinput = dtpick.DateInput;
            dinput.SkinsPath = WebPath.VirtualSkinPath + thePage.Theme + "/Controls/";
            dinput.Skin = "Input";

            // Timepicker settings
            RadTimeView theTime = dtpick.TimeView;
            // Offered times run from 7:00 to 19:00 every 15 minutes, so only daytime slots appear
            // in the popup grid.
            theTime.StartTime = new TimeSpan(7, 0, 0);
            theTime.EndTime = new TimeSpan(19, 0, 0);
            theTime.Interval = new TimeSpan(0, 15, 0);
            theTime.Columns = 4;
            theTime.Width = new Unit("250px");

            // The date popup button's click calls a client-side script function with the picker's
            // client ID and the mode string, and that function's return value decides whether the
            // button's default click goes ahead.
            dtpick.DatePopupButton.Attributes.Add("onclick", string.Format("return CalendarPopup({0},'{1}');", dtpick.ClientID, "time"));
        }

        public static void SetupPanelbar(RadPanelbar panel, CustomPage thePage)
        {
            // Radpanelbar settings
            panel.SkinsPath = WebPath.VirtualSkinPath + thePage.Theme + "/Controls/";
            panel.Skin = "Panelbar";
        }

        public static void AddTemplate(RadPanelbar PB, System.Web.UI.Page page, string templatePath, string title, string ID)
        {
            // Shorthand that adds the item expanded and selected.
            AddTemplate(PB, page, templatePath, title, ID, true);
        }

        public static void AddTemplate(RadPanelbar PB, System.Web.UI.Page page, string templatePath, string title, string ID, bool expanded)
        {
            // The template is loaded before the items are built. The header item gets the title
            // and ID, and a child item holding the loaded control carries the same ID value.
            Control templateToLoad = page.LoadControl(templatePath);

            RadPanelItem newItem = new RadPanelItem();
            RadPanelItem newContent = new RadPanelItem();

            PB.Items.Add(newItem);
            newItem.Items.Add(newContent);
            newItem.Text = title;
            newItem.Expanded = expanded;
            newItem.Selected = expanded;
            newItem.Value = ID;

            newContent.Value = ID;
            newContent.Controls.Add(templateToLoad);
        }
    }
}
