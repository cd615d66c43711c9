/*
 * Lets an administrator view and edit site-wide settings held in Global.Settings: currency locale,
 * business days and hours, allowed document extensions, default time zone, map provider,
 * spell-check dictionary, skin and agent chat options. On the first request Page_Load fills the
 * lists, then SetValues copies the stored values into them; the fills must come first, because
 * selecting a value needs its item to exist. Business hours are stored in UTC and shown in the
 * default time zone. SaveIcon_Click reloads settings from file and database, copies the controls
 * back, saves to both stores, and reloads the browser page when the skin or agent chat options
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using System.IO;
using BridaNix.HelperClasses;
using System.Globalization;
using BridaNix.Data;
using EvbeDex.Web;
using EvbeDex.Common.TimeZone;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// General settings web form.
    /// </summary>
    public partial class frmGeneralSettings : CustomPage
    {
        #region Properties
        // No relevant properties
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the initialization of the class
        /// </summary>
        /// <param name="e">Parameters</param>
        protected override void OnInit(EventArgs e)
        {
            // Tell the tabstrip which multipage it controls
            TabStrip.MultiPageID = MP1.UniqueID;

            // AutoPostBack makes a provider change post back at once, so MapApiChanged can swap
            // the shared URL and key boxes to the newly chosen provider's values.
            this.ddlMapProvider.AutoPostBack = true;
            this.ddlMapProvider.SelectedIndexChanged += new EventHandler(this.MapApiChanged);

            // The handler is wired in Init on every request, post-backs included, because event
            // subscriptions are not kept in view state.
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Page Load event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Parameters</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Setup date/time pickers
            STRadHelper.Setup(DateTimeBusinessHoursStart.TimePicker, this);
            // The pickers are set up on every request, while the lists below are filled only on
            // the first load and then survive post-backs through view state.
            STRadHelper.Setup(DateTimeBusinessHoursStop.TimePicker, this);
            if (!IsPostBack)
            {
                #region Business Day Checklist
                // Item values are DayOfWeek numbers, Sunday 0 to Saturday 6, which SetValues and
                // SaveIcon_Click parse back with int.Parse; the text is the current culture's
                // abbreviated day name.
                chklistBusinessDays.Items.Clear();
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Sunday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Monday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Tuesday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Wednesday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Thursday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Friday));
                chklistBusinessDays.Items.Add(CreateDayNameListItem(DayOfWeek.Saturday));
                #endregion

                // Set default cutoff
                chkBusinessHoursEnabled.Checked = Global.Settings.DB_BusinessHoursEnabled;

                // Load values
                try
                {
                    // Fill currency locales
                    FillLocalesForCurrency();

                    // Fill time zones
                    FillTimeZones();

                    // Set values
                    SetValues();
                }
                catch (Exception ex)
                {
                    // Disable settings
                    ProblemHandler.ReportProblem(ex, "Failed to load global settings", true, true);
                    // Hiding the save icon stops a form that failed to load from being saved over
                    // the stored settings.
                    ResultFailure = GlobalStrings.FailedToLoad;
                    SaveIcon.Visible = false;
                }

                // Load available dictionaries
                LoadDictionaries();
                // Unlike the calls above, these run outside the try block, so an exception from
                // them is not reported through ProblemHandler here.
                LoadSkins();
                chkEnableAgentChatRooms.Checked = Global.Settings.DB_EnableAgentChatRooms;
                chkEnableAgentIM.Checked = Global.Settings.DB_EnableAgentInstantMessenger;

                // Load map APIs
                LoadMapApi();
            }
        }

        /// <summary>
        /// Lists every specific culture, sorted by display name, with 1000 formatted as currency in
        /// that culture so the user can see its symbol and separators; for example the en-US entry
        /// reads "English (United States) ($1,000.00)". The item value is the culture name, and the
        /// item matching DB_LocaleForCurrency under EqualsInvariant is marked selected.
        /// </summary>
        private void FillLocalesForCurrency()
        {
            ddlLocaleForCurrency.Items.Clear();
            double val = 1000;
            string FakeDollarValue;
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures).OrderBy(p => p.DisplayName))
            {
                FakeDollarValue = string.Format(ci, "{0:C}", val);
                ddlLocaleForCurrency.Items.Add(string.Format("{0} ({1})", ci.DisplayName, FakeDollarValue), ci.ToString()).Selected = Global.Settings.DB_LocaleForCurrency.EqualsInvariant(ci.ToString());
            }
        }

        /// <summary>
        /// Creates a list item that contains a day name
        /// </summary>
        /// <param name="wd">Day to create list item for</param>
        /// <returns>List item with day name</returns>
        private static ListItem CreateDayNameListItem(DayOfWeek wd)
        {
            return new ListItem(DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName(wd), ((int)wd).ToString());
        }

        /// <summary>
        /// Fills the time zones drop down
        /// </summary>
        private void FillTimeZones()
        {
            ddlTimeZone.Items.Clear();
            ListItem li;
            // Item values are the importer's Index numbers as strings; SetValues selects by
            // DB_DefaultTimeZoneIndex and SaveIcon_Click parses the selected value back into it.
            foreach (EvbeDex.Common.TimeZone.TimeZoneInfo tz in TimeZoneImporter.ImportDefaults())
            {
                li = new ListItem(tz.DisplayName, tz.Index.ToString());
                ddlTimeZone.Items.Add(li);
            }
        }

        /// <summary>
        /// Sets the default values for the settings
        /// </summary>
        private void SetValues()
        {
            txtBaseUrl.Text = Global.Settings.HttpAbsolutePath;
            if (txtBaseUrl.Text.Trim().Length == 0)
            {
                string strAbsoluteUrl = WebPath.HttpAbsoluteRootPath;
                if (strAbsoluteUrl.IndexOf("127.0.0.1") == -1 &&
                    strAbsoluteUrl.IndexOfInvariant("//localhost") == -1)
                {
                    txtBaseUrl.Text = strAbsoluteUrl;
                }
            }

            try
            {
                // Setting SelectedValue to a value that is not in the list throws; the empty catch
                // keeps whatever selection FillLocalesForCurrency made.
                ddlLocaleForCurrency.SelectedValue = Global.Settings.DB_LocaleForCurrency;
            }
            catch { }

            // Check correct checkboxes for valid business days
            foreach (ListItem li in chklistBusinessDays.Items)
            {
                // Each item value is a DayOfWeek number, so a stored list of 1, 2, 3, 4 and 5
                // checks Monday through Friday.
                li.Selected = Global.Settings.DB_BusinessDays.Contains(int.Parse(li.Value));
            }

            // Show valid document extensions
            StringBuilder sb = new StringBuilder();
            // Extensions are joined with newlines, with none after the last: "pdf" and "doc" give
            // "pdf\ndoc"; SaveIcon_Click splits on '\n' to reverse this.
            for (int i = 0; i < Global.Settings.DB_ValidDocumentExtensions.Count; i++)
            {
                string s = Global.Settings.DB_ValidDocumentExtensions[i];
                sb.Append(s);
                if (i + 1 != Global.Settings.DB_ValidDocumentExtensions.Count)
                {
                    sb.Append("\n");
                }
            }
            txtSupportedFileExts.Text = sb.ToString();

            // Set business hours
            if (Global.Settings.DB_BusinessHoursStart.HasValue)
            {
                // The stored value supplies only hour and minute, read as UTC; they are placed on
                // today's UTC date and converted to the default time zone, so in a zone at UTC+2 a
                // stored 07:00 shows as 09:00.
                DateTimeBusinessHoursStart.SelectedDate = UserHelper.GetDefaultTimeZone().ConvertFromUtc(
                    new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, Global.Settings.DB_BusinessHoursStart.Value.Hour, Global.Settings.DB_BusinessHoursStart.Value.Minute, 0)
                    );
            }
            if (Global.Settings.DB_BusinessHoursStop.HasValue)
            {
                DateTimeBusinessHoursStop.SelectedDate = UserHelper.GetDefaultTimeZone().ConvertFromUtc(
                    new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, Global.Settings.DB_BusinessHoursStop.Value.Hour, Global.Settings.DB_BusinessHoursStop.Value.Minute, 0)
                    );
            }

            // Time Zone display
            if (Global.Settings.DB_DefaultTimeZoneIndex != -1)
            {
                // -1 means no default zone is stored; an index missing from the imported list
                // makes SelectedValue throw, which the empty catch ignores.
                try { this.ddlTimeZone.SelectedValue = Global.Settings.DB_DefaultTimeZoneIndex.ToString(); }
                catch { } // Time zone wasn't found
            }

            // ddlMapProvider holds both the maps-enabled Checked state and the provider list.
            this.ddlMapProvider.Checked = Global.Settings.DB_MapsEnabled;

            //Set current active tab to the first one
            TabStrip.SelectedIndex = 0;

            //Load the two map API options and set the selected one
            this.ddlMapProvider.Items.Add("Google Maps", "google maps");
            // Item order matters: index 0 is Google and index 1 is Bing.
            this.ddlMapProvider.Items.Add("Microsoft Bing Maps", "microsoft virtual earth");

            // Any stored value other than "google maps" selects index 1.
            this.ddlMapProvider.SelectedIndex = (Global.Settings.DB_SelectedMapApi == "google maps" ? 0 : 1);
        }

        /// <summary>
        /// This method loads the dictionaries from the filesystem.
        /// </summary>
        public void LoadDictionaries()
        {
            // Clear the list
            ddlDictionary.Items.Clear();
            
            // Get the list
            SpellCheckHelper.SpellCheckDictionaryInfo[] dictionaries = SpellCheckHelper.GetAvailableDictionaries();

            // Add the default
            ddlDictionary.Items.Add(new ListItem(BridaNix.Data.Strings.Settings.frmGeneralSettings.DictUseLanguageSetting, ""));

            // Add each dictionary
            foreach (SpellCheckHelper.SpellCheckDictionaryInfo scdi in dictionaries)
            {
                // Filenames are lowercased so that matching against
                // DictionaryFilePath.ToLowerInvariant ignores case; the default item added before
                // the loop has an empty value.
                ddlDictionary.Items.Add(new ListItem(scdi.Name, scdi.Filename.ToLowerInvariant()));
            }
            try
            {
                // Settings are reloaded from file before DictionaryFilePath is read; if the load
                // or the selection throws, the catch falls back to the empty-valued default item,
                // and a failure there is also swallowed.
                Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                // Select the correct one
                ddlDictionary.SelectedValue = Global.Settings.DictionaryFilePath.ToLowerInvariant();
            }
            catch
            {
                try
                {
                    ddlDictionary.SelectedValue = "";
                }
                catch
                {
                }
            }
        }

        private void LoadSkins()
        {
            // Each subdirectory of the skin path counts as one skin.
            string[] directories = Directory.GetDirectories(WebPath.PhysicalSkinPath);

            // Get the file names.  They are the skin names, and they should be the skin keys as well.
            foreach (string dir in directories)
            {
                // The skin name is the last path segment after the final path separator, and it is
                // used as both the text and the key.
                int filenameSeparator = dir.LastIndexOfAny(new[] { '\\', '/' });
                // For "Skins/Blue" the text after the last separator is "Blue"; with no separator
                // LastIndexOfAny returns -1 and the whole string is kept.
                string name = dir.Substring(filenameSeparator + 1);

                ddlSkin.Items.Add(new ListItem(name, name));
            }

            // Set the current skin as the selected one
            foreach (ListItem li in ddlSkin.Items)
            {
                // Matching is by text, which equals the value; with no match the list keeps its
                // default first-item selection.
                if (li.Text == Global.Settings.DB_SelectedSkin)
                {
                    ddlSkin.SelectedValue = li.Text;
                    break;
                }
            }
            chkAgentSkinOverride.Checked = Global.Settings.DB_AllowAgentSkinChanges;
        }
        #endregion

        #region Widget Event Handlers
        /// <summary>
        /// Handles the click for the autofill base url icon
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Parameters</param>
        public void btnAutofillUrl_Click(object sender, EventArgs e)
        {
            // The root URL is filled in without the loopback check that SetValues applies.
            txtBaseUrl.Text = WebPath.HttpAbsoluteRootPathNS;
        }

        #endregion

        /// <summary>
        /// Changes the fields to the proper API values
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Parameters</param>
        protected void MapApiChanged(object sender, EventArgs e)
        {
            LoadMapApi();
            // The startup script clears the inline display style of the MapKeyButtons element so
            // it is shown again after the post-back redraw.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "refreshtab", "$('#MapKeyButtons').css('display','');", true);
        }

        /// <summary>
        /// Loads API information
        /// </summary>
        protected void LoadMapApi()
        {
            // Chooses the fields by the selected item's value; a value matching neither case
            // leaves them unchanged. Each branch also sets DB_SelectedMapApi, but nothing is saved
            // here.
            switch (this.ddlMapProvider.Items[this.ddlMapProvider.SelectedIndex].Value.ToLowerInvariant())
            {
                // For Google the key box and the key sign-up link are shown; for Bing both are
                // hidden and only the URL is edited.
                case "google maps": txtMapUrl.Text = Global.Settings.DB_GoogleMapsUrl; txtMapKey.Text = Global.Settings.DB_GoogleMapKey; Global.Settings.DB_SelectedMapApi = "google maps"; GetMapKeyIcon.NavigateURL = "http://code.google.com/apis/maps/signup.html"; GetMapKeyIcon.Visible = true; txtMapKey.Visible = true; break;
                case "microsoft virtual earth": txtMapUrl.Text = Global.Settings.DB_VirtualEarthUrl; txtMapKey.Text = Global.Settings.DB_VirtualEarthKey; Global.Settings.DB_SelectedMapApi = "virtual earth"; GetMapKeyIcon.Visible = false; txtMapKey.Visible = false; break;
            }
        }

        /// <summary>
        /// Saves the current set of global settings
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Parameters</param>
        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            // Check page validity
            if (!ValidateSettings())
                return;

            // Save values
            try
            {
                // Reloading from both stores first means settings not on this form keep their
                // stored values, and only the fields below are overwritten before the saves.
                Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);

                Global.Settings.HttpAbsolutePath = txtBaseUrl.Text;
                Global.Settings.DB_LocaleForCurrency = ddlLocaleForCurrency.SelectedValue;

                List<int> businessDays = new List<int>();
                foreach (ListItem li in chklistBusinessDays.Items)
                {
                    // Only checked days are kept, as DayOfWeek numbers; with none checked an empty
                    // list is stored.
                    if (li.Selected) businessDays.Add(int.Parse(li.Value));
                }
                Global.Settings.DB_BusinessDays = businessDays;

                List<string> extensions = new List<string>();
                foreach (string s in txtSupportedFileExts.Text.Split('\n'))
                {
                    // Each line becomes one extension, trimmed so Windows line ends leave no
                    // trailing '\r'; blank lines are kept as empty strings.
                    extensions.Add(s.Trim());
                }
                Global.Settings.DB_ValidDocumentExtensions = extensions;
                // This converts back to UTC from the default time zone, mirroring the load in
                // SetValues; the zone chosen here is set first, as the hours were entered in it.
                // An empty picker stores null, which clears the setting.
                Int32.TryParse(ddlTimeZone.SelectedValue, out Global.Settings.DB_DefaultTimeZoneIndex);
                Global.Settings.DB_BusinessHoursStart = (DateTimeBusinessHoursStart.SelectedDate.HasValue ?
                    UserHelper.GetDefaultTimeZone().ConvertToUtc(DateTimeBusinessHoursStart.SelectedDate.Value) : (DateTime?)null);
                Global.Settings.DB_BusinessHoursStop = (DateTimeBusinessHoursStop.SelectedDate.HasValue ?
                    UserHelper.GetDefaultTimeZone().ConvertToUtc(DateTimeBusinessHoursStop.SelectedDate.Value) : (DateTime?)null);

                Global.Settings.DB_BusinessHoursEnabled = chkBusinessHoursEnabled.Checked;

                Global.Settings.DB_MapsEnabled = this.ddlMapProvider.Checked;
                // The same provider switch as LoadMapApi: the shared URL and key boxes are written
                // only to the selected provider's settings.
                switch (this.ddlMapProvider.Items[this.ddlMapProvider.SelectedIndex].Value.ToLowerInvariant())
                {
                    case "google maps":
                        Global.Settings.DB_GoogleMapsUrl = txtMapUrl.Text;
                        Global.Settings.DB_GoogleMapKey = txtMapKey.Text;
                        Global.Settings.DB_SelectedMapApi = "google maps";
                        break;
                    case "microsoft virtual earth":
                        Global.Settings.DB_VirtualEarthUrl = txtMapUrl.Text;
                        Global.Settings.DB_VirtualEarthKey = txtMapKey.Text;
                        Global.Settings.DB_SelectedMapApi = "virtual earth";
                        break;
                }

                #region Settings
                // set some custom settings
                Global.Settings.DictionaryFilePath = ddlDictionary.SelectedValue;
                // This save covers file and database; the skin and chat options are handled
                // afterwards and written by a second database save.
                Global.Settings.Save(GlobalSettings.SettingsLocation.File);
                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);

                // Check if skin got changed
                bool needsReload = false;
                // The comparison uses the stored values before they are overwritten below, to
                // decide whether navigation and the page must be reloaded.
                if (Global.Settings.DB_SelectedSkin != ddlSkin.SelectedItem.Text ||
                    Global.Settings.DB_EnableAgentChatRooms != chkEnableAgentChatRooms.Checked ||
                    Global.Settings.DB_EnableAgentInstantMessenger != chkEnableAgentIM.Checked)
                {
                    needsReload = true;
                }

                Global.Settings.DB_SelectedSkin = ddlSkin.SelectedItem.Text;
                Global.Settings.DB_AllowAgentSkinChanges = chkAgentSkinOverride.Checked;
                Global.Settings.DB_EnableAgentChatRooms = chkEnableAgentChatRooms.Checked;
                Global.Settings.DB_EnableAgentInstantMessenger = chkEnableAgentIM.Checked;
                Global.Settings.Save(GlobalSettings.SettingsLocation.Database);
                // The session theme entry is cleared, and ApplySkin below applies the skin for the
                // management user.
                Session["Theme"] = null;

                if (needsReload)
                {
                    // LoadNavigation rebuilds navigation, and the script reloads the parent window
                    // so the frame around this page picks up the new skin and chat options.
                    Global.LoadNavigation();
                    ResultSuccess = GlobalStrings.SettingsSaved + ". " + BridaNix.Data.Strings.Settings.frmGeneralSettings.SkinChanged;
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "reloadskin", "parent.location.reload();", true);
                }
                else
                {
                    ResultSuccess = GlobalStrings.SettingsSaved;
                }

                UserHelper.ApplySkin(UserHelper.ManagementUser.UserID);
                // When the fourth tab is selected, the same script as in MapApiChanged shows the
                // MapKeyButtons element again.
                if (TabStrip.SelectedIndex == 3)
                {
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "refreshtab", "$('#MapKeyButtons').css('display','');", true);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A failure anywhere in loading, saving or reloading is reported and shown;
                // whatever was saved before the failure stays saved.
                ProblemHandler.ReportProblem(ex, "Failed to save global settings", true, true);
                ResultFailure = GlobalStrings.FailedToSave;
            }
        }
    }
}
