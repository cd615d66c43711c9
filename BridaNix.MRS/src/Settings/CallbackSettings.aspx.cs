/*
 * Loads the Who's Online timing, placement and page-history settings from the database into the
 * form controls, and writes them back on save. Page_Load fills the alignment lists, turns stored
 * millisecond values into minutes, seconds or time spans, and picks a starting tab from the query
 * string. btnSave_Click validates the input, reloads the database settings, converts the values
 * back to milliseconds and saves them. GenerateMenu_ItemClick rebuilds the tracking script for
 * HTTP or HTTPS. Each of these paths calls UpdatePageInfo so that the browser re-selects the
 * current tab after a partial postback.
 */
using System;
using System.Web.UI.WebControls;
using BridaNix.Data;
using TimeSpan = System.TimeSpan;

namespace BridaNix.MRS.Settings
{
  /// <summary>
  /// Displays advanced settings for the Who's Online
  /// </summary>
  public class frmWhosOnSettings : HelperClasses.CustomPage
  {
    protected System.Web.UI.UpdatePanel UpdatePanel2;
    protected EvbeDex.Web.Controls.ButtonBarIcon btnSave;
    protected Telerik.Web.UI.RadMenu GenerateMenu;
    protected Telerik.Web.UI.RadMenuItem GenerateMenuItem;
    protected Telerik.Web.UI.RadMenuItem RadMenuItem1;
    protected Telerik.Web.UI.RadMenuItem RadMenuItem2;
    protected EvbeDex.Web.Controls.ButtonBarIcon CopyIcon;
    protected Telerik.Web.UI.RadTabStrip TabStrip;
    protected Telerik.Web.UI.RadTab tabOptions;
    protected Telerik.Web.UI.RadTab tabPageHistory;
    protected Telerik.Web.UI.RadMultiPage MP1;
    protected Telerik.Web.UI.RadPageView PageViewOptions;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
    protected EvbeDex.HyperControls.NumberSetting txtCallbackSeconds;
    protected EvbeDex.HyperControls.NumberSetting txtPurgeIdleMinutes;
    protected EvbeDex.HyperControls.TimeFrameSetting tfPurgeRemoved;
    protected EvbeDex.HyperControls.TimeFrameSetting tfPurgePending;
    protected EvbeDex.HyperControls.TimeFrameSetting tfInvitationTimeout;
    protected EvbeDex.HyperControls.DropDownSetting ddlHorizontalAlign;
    protected EvbeDex.HyperControls.NumberSetting txtHorizontalOffset;
    protected EvbeDex.HyperControls.DropDownSetting ddlVerticalAlignment;
    protected EvbeDex.HyperControls.NumberSetting txtVerticalOffset;
    protected EvbeDex.HyperControls.CheckBoxSetting chkEnableAbsolutePosition;
    protected EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
    protected EvbeDex.HyperControls.SettingsHeader header1;
    protected EvbeDex.HyperControls.TextSetting txtVirtualPage;
    protected EvbeDex.HyperControls.MultiLineTextSetting txtTrackingScript;
    protected Telerik.Web.UI.RadPageView PageViewHistory;
    protected System.Web.UI.UpdatePanel UpdatePanel7;
    protected EvbeDex.HyperControls.NumberSetting txtPageHistoryLimit;
    protected EvbeDex.HyperControls.NumberSetting txtFirstPages;
    protected EvbeDex.HyperControls.NumberSetting txtLastPages;
    protected EvbeDex.HyperControls.CheckBoxSetting chkEnableTruncating;

    /// <summary>
    /// Wires up the control events and raises the Init event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected override void OnInit(EventArgs e)
    {
      // The handlers are attached during Init so they exist before the page raises postback events
      // later in its lifecycle.
      GenerateMenu.ItemClick += GenerateMenu_ItemClick;
      btnSave.Click += btnSave_Click;
      base.OnInit(e);
    }

    /// <summary>
    /// The page load event.
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event Args</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      Title = GlobalStrings.WhosOnSettings;
      // Linking the tab strip to the multipage by its UniqueID lets a tab click switch the
      // matching page view.
      TabStrip.MultiPageID = MP1.UniqueID;

      // Controls are filled only on the first request, so a postback keeps the values the user
      // entered instead of reloading the stored ones.
      if (!IsPostBack)
      {
        ddlHorizontalAlign.Items.Add(GlobalStrings.Left, "Left");
        ddlHorizontalAlign.Items.Add(GlobalStrings.Center, "Center");
        ddlHorizontalAlign.Items.Add(GlobalStrings.Right, "Right");
        // These default selections apply only until the stored alignment values are assigned
        // further down.
        ddlHorizontalAlign.SelectedIndex = 1;

        ddlVerticalAlignment.Items.Add(GlobalStrings.Top, "Top");
        ddlVerticalAlignment.Items.Add(GlobalStrings.Center, "Center");
        ddlVerticalAlignment.Items.Add(GlobalStrings.Bottom, "Bottom");
        ddlVerticalAlignment.SelectedIndex = 0;

        // Load database settings
        Global.Settings.Load(HelperClasses.GlobalSettings.SettingsLocation.Database);

        // Integer division truncates, so a stored 90000 ms shows as 1 minute.
        txtPurgeIdleMinutes.Text = (Global.Settings.DB_WhosOnlineEmptyIdleMS / 60000).ToString();
        // A stored 2500 ms shows as 2 seconds, because the remainder is dropped.
        txtCallbackSeconds.Text = (Global.Settings.DB_WhosOnlineCallbackIntervalMS / 1000).ToString();
        // The TimeSpan constructor gets days, hours, minutes and seconds as zero and takes only
        // milliseconds, so 300000 becomes a five-minute span.
        tfPurgeRemoved.Value = new TimeSpan(0, 0, 0, 0, Global.Settings.DB_WhosOnlineEmptyRemovedMS);
        tfPurgePending.Value = new TimeSpan(0, 0, 0, 0, Global.Settings.DB_WhosOnlineEmptyPendingMS);
        tfInvitationTimeout.Value = new TimeSpan(0, 0, 0, 0, Global.Settings.DB_ChatAbandonTimeMS);
        
        // Update tracking script
        txtTrackingScript.Text = BridaNix.HelperClasses.Tracking.TrackScriptFactory.GenerateScript(txtVirtualPage.Text, false, false);

        // The stored alignment string has to match one of the item values added above ("Left",
        // "Center", "Right", "Top" or "Bottom").
        ddlHorizontalAlign.SelectedValue = Global.Settings.DB_WhosOnlineHorizontalAlign;
        ddlVerticalAlignment.SelectedValue = Global.Settings.DB_WhosOnlineVerticalAlign;
        txtHorizontalOffset.Text = Global.Settings.DB_WhosOnlineHorizontalOffset.ToString();
        txtVerticalOffset.Text = Global.Settings.DB_WhosOnlineVerticalOffset.ToString();
        
        txtPageHistoryLimit.Text = Global.Settings.DB_WhosOnlineTotalPageLimit.ToString();
        txtFirstPages.Text = Global.Settings.DB_WhosOnlineFirstXPagesToView.ToString();
        txtLastPages.Text = Global.Settings.DB_WhosOnlineLastXPagesToView.ToString();
        chkEnableTruncating.Checked = Global.Settings.DB_WhosOnlineHistoryEnableTruncating;
        chkEnableAbsolutePosition.Checked = Global.Settings.DB_WhosOnlineAbsolutePosition;

        // Load query strings
        string selectTab = Request.QueryString["selectTab"] ?? "";
        if (selectTab.Length > 0)
        {
          // Select Specific Tab
          int tabIndex = 0;
          // A selectTab value that isn't numeric is ignored. A numeric one sets both the tab strip
          // and the multipage, which keeps the visible tab and its page view in step.
          if (int.TryParse(selectTab, out tabIndex))
          {
            TabStrip.SelectedIndex = tabIndex;
            MP1.SelectedIndex = tabIndex;
          }
        }
      }

      // Load postback argument
      string eventArg = Request.Form["__EVENTARGUMENT"] ?? "";
      // This check runs on every request, including postbacks. It reads the argument a client-side
      // postback sent and shows the failure or success message that matches it.
      if (eventArg.Length > 0 && eventArg.EqualsInvariant("SHOWCOPYERROR"))
      {
        ResultFailure = GlobalStrings.TrackAutoCopyError;
        // UpdatePageInfo is called after the message is set so the tab that was showing stays
        // selected.
        UpdatePageInfo();
      }
      else if (eventArg.Length > 0 && eventArg.EqualsInvariant("SHOWSUCCESS"))
      {
        ResultSuccess = GlobalStrings.TrackAutoCopySuccess;
        UpdatePageInfo();
      }
    }

    /// <summary>
    /// Saves the advanced settings
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event Args</param>
    protected void btnSave_Click(object sender, EventArgs e)
    {
      // Validate settings
      if (!ValidateSettings())
        return;

      // Validate settings
      if ((txtFirstPages.IntegerValue ?? 0) + (txtLastPages.IntegerValue ?? 0) > (txtPageHistoryLimit.IntegerValue ?? 0))
      {
        // Empty fields count as 0 here. For example, first 10 + last 15 = 25 is more than a limit
        // of 20, so nothing is saved.
        ResultFailure = Strings.Settings.frmWhosOnSettings.LimitExceeded;
        UpdatePageInfo();
        return;
      }

      // Load database settings in case a setting is saved to that location
      Global.Settings.Load(HelperClasses.GlobalSettings.SettingsLocation.Database);

      // Minutes are stored as milliseconds, so an entry of 5 becomes 300000. An empty field is
      // stored as 0.
      Global.Settings.DB_WhosOnlineEmptyIdleMS = (txtPurgeIdleMinutes.IntegerValue ?? 0) * 60000;
      Global.Settings.DB_WhosOnlineCallbackIntervalMS = (txtCallbackSeconds.IntegerValue ?? 0) * 1000;
      // TotalMilliseconds is a double, and the cast drops any fraction of a millisecond.
      Global.Settings.DB_WhosOnlineEmptyRemovedMS = (int)tfPurgeRemoved.Value.TotalMilliseconds;
      // Each of the three ...Index settings is set to 1 whenever its millisecond value is written.
      Global.Settings.DB_WhosOnlineEmptyRemovedIndex = 1;
      Global.Settings.DB_WhosOnlineEmptyPendingMS = (int)tfPurgePending.Value.TotalMilliseconds;
      Global.Settings.DB_WhosOnlineEmptyPendingIndex = 1;
      Global.Settings.DB_ChatAbandonTimeMS = (int)tfInvitationTimeout.Value.TotalMilliseconds;
      Global.Settings.DB_ChatAbandonIntervalIndex = 1;

      Global.Settings.DB_WhosOnlineAbsolutePosition = chkEnableAbsolutePosition.Checked;
      Global.Settings.DB_WhosOnlineHistoryEnableTruncating = chkEnableTruncating.Checked;
      Global.Settings.DB_WhosOnlineTotalPageLimit = txtPageHistoryLimit.IntegerValue ?? 0;
      Global.Settings.DB_WhosOnlineFirstXPagesToView = txtFirstPages.IntegerValue ?? 0;
      Global.Settings.DB_WhosOnlineLastXPagesToView = txtLastPages.IntegerValue ?? 0;
      Global.Settings.DB_WhosOnlineHorizontalAlign = ddlHorizontalAlign.SelectedValue;
      Global.Settings.DB_WhosOnlineVerticalAlign = ddlVerticalAlignment.SelectedValue;
      Global.Settings.DB_WhosOnlineHorizontalOffset = txtHorizontalOffset.IntegerValue ?? 0;
      Global.Settings.DB_WhosOnlineVerticalOffset = txtVerticalOffset.IntegerValue ?? 0;

      // The save goes to the same Database location that was loaded just before, so database
      // settings this page doesn't edit are written back as they were loaded.
      Global.Settings.Save(HelperClasses.GlobalSettings.SettingsLocation.Database);

      UpdatePageInfo();
      ResultSuccess = GlobalStrings.SettingsSaved;
    }

    /// <summary>
    /// Handles the ItemClick event of the GenerateMenu control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="Telerik.Web.UI.RadMenuEventArgs"/> instance containing the event data.</param>
    protected void GenerateMenu_ItemClick(object sender, Telerik.Web.UI.RadMenuEventArgs e)
    {
      try
      {
        // Upper-casing makes the match ignore case. The third argument of GenerateScript is true
        // only for the HTTPS item. Any other item value leaves the script text as it is, but the
        // tab is still re-selected.
        switch (e.Item.Value.ToUpperInvariant())
        {
          case "*HTTPSCRIPT":
            txtTrackingScript.Text = BridaNix.HelperClasses.Tracking.TrackScriptFactory.GenerateScript(txtVirtualPage.Text, false, false);
            break;
          case "*HTTPSSCRIPT":
            txtTrackingScript.Text = BridaNix.HelperClasses.Tracking.TrackScriptFactory.GenerateScript(txtVirtualPage.Text, false, true);
            break;
        }
        UpdatePageInfo();
      }
      catch
      { }
    }

    /// <summary>
    /// Calls the client side javascript function on the page that updates all of the tabs
    /// </summary>
    private void UpdatePageInfo()
    {
      // ScriptManager registration makes the call run after partial (UpdatePanel) postbacks as
      // well. With tab 2 selected, the emitted script is "SelectTab(2);".
      System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateTabs", "SelectTab(" + TabStrip.SelectedIndex + ");", true);
    }
  }
}
