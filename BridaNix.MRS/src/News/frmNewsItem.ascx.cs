/*
 * Drives the popup page for creating or editing one news item. Page_Load checks the user's
 * permissions, and on the first request it fills the compose, options, statistics, history,
 * translation and broken-link tabs from the stored item. btnSave_Click then writes the item back,
 * together with its brand mappings and translation links. Between postbacks the linked translation
 * IDs exist only as a comma-separated list in view state. The link, unlink and hidden-field
 * handlers edit that list and redraw the grid from it, and saving replaces the stored child links
 * with it. Page_Load runs before the click handlers in the ASP.NET lifecycle, so NewsItemID is
 * already read from the query string when they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.HyperControls;
using System.Web;

using BridaNix.MRS.HelperClasses;

using BridaNix.Data;
using BridaNix.Data.Enums;

namespace BridaNix.MRS.News
{
    public class frmNewsItem : CustomPage
    {
        /// <summary>
        /// Zero stands for a new, unsaved item. It is re-read from the "NewsItemID" query value on
        /// every request, and after a save it is replaced with the saved entity's ID.
        /// </summary>
        protected int NewsItemID;
        protected BridaNix.MRS.Common.Controls.CommonScripts CommonScripts1;
        protected EvbeDex.Web.WebControls.MenuBar menuBarNewsItem;
        protected EvbeDex.Web.WebControls.MenuItem btnSave;
        protected EvbeDex.Web.WebControls.MenuItem btnFileManager;
        protected EvbeDex.Web.WebControls.MenuItem btnDelete;
        protected EvbeDex.Web.WebControls.MenuItem btnLinkTranslation;
        protected EvbeDex.Web.WebControls.MenuItem btnUnlinkTranslation;
        protected System.Web.UI.UpdatePanel UpdatePanel6;
        protected EvbeDex.HyperControls.HyperTabStrip TabStrip;
        protected EvbeDex.HyperControls.HyperTabItem tabCompose;
        protected EvbeDex.HyperControls.HyperTabItem tabOptions;
        protected EvbeDex.HyperControls.HyperTabItem tabBrokenLinks;
        protected EvbeDex.HyperControls.HyperTabItem tabTranslations;
        protected EvbeDex.HyperControls.HyperTabItem tabStats;
        protected EvbeDex.HyperControls.HyperTabItem tabHistory;
        protected EvbeDex.HyperControls.HyperMultiPage MP1;
        protected EvbeDex.HyperControls.HyperPageView PageViewCompose;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected EvbeDex.Web.ValidatedControls.VTextBox SubjectBox;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected EvbeDex.Web.WebControls.DateTimePicker EventDatePicker;
        protected EvbeDex.Web.Controls.GlobalizedLabel SummaryLabel;
        protected EvbeDex.Web.ValidatedControls.VTextBox SummaryTextBox;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel4;
        protected EvbeDex.Web.Controls.GlobalizedCheckbox chkIsPrivate;
        protected EvbeDex.Web.Controls.GlobalizedCheckbox chkIsDraft;
        protected EvbeDex.Web.Controls.GlobalizedCheckbox chkIsFlaggedForReview;
        protected System.Web.UI.WebControls.TextBox txtResponseBodyPlain;
        protected EvbeDex.Web.WebControls.Editor sTEditor;
        protected EvbeDex.HyperControls.HyperPageView PageViewBrokenLinks;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected System.Web.UI.WebControls.Literal LiteralBrokenLinks;
        protected EvbeDex.HyperControls.HyperGrid HyperGridBrokenLinks;
        protected EvbeDex.HyperControls.HyperPageView PageViewOptions;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.HyperControls.SettingsContainer HCSC1;
        protected EvbeDex.HyperControls.DropDownSetting ddlLanguage;
        protected BridaNix.MRS.Common.Controls.ChooseBrandsList BrandList;
        protected EvbeDex.HyperControls.HyperPageView PageViewStats;
        protected System.Web.UI.UpdatePanel UpdatePanel3;
        protected BridaNix.MRS.News.Controls.NewsStatisticsPanel NewsStatisticsPanel1;
        protected EvbeDex.HyperControls.HyperPageView PageViewHistory;
        protected System.Web.UI.UpdatePanel UpdatePanel5;
        protected BridaNix.MRS.News.Controls.NewsHistoryPanel NewsHistoryPanel1;
        protected EvbeDex.HyperControls.HyperPageView PageViewTranslations;
        protected System.Web.UI.UpdatePanel UpdatePanel4;
        protected System.Web.UI.WebControls.Panel TranslationAlreadyLinkedPanel;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer4;
        protected EvbeDex.HyperControls.TextSetting txtAlreadyLinked;
        protected System.Web.UI.WebControls.Panel TranslationCanBeLinkedPanel;
        protected EvbeDex.HyperControls.HyperGrid HyperGridTranslations;
        protected System.Web.UI.WebControls.HiddenField TranslationToAddField;
        protected System.Web.UI.WebControls.LinkButton RefreshHiddenField;
        #region Helper Methods

        /// <summary>
        /// Exposes the application's virtual root path as a public property.
        /// </summary>
        public string VR
        {
            get
            {
                return WebPath.VirtualAppPath;
            }
        }

        /// <summary>
        /// Lets script built on the server find the rich editor in the browser. SetScripts uses it
        /// for this.
        /// </summary>
        public string STEditorClientID
        {
            get
            {
                return this.sTEditor.ClientID;
            }
        }

        /// <summary>
        /// Registers a client function, DoPasteInternal, that looks up the editor by its client ID
        /// and passes the text to insertCannedReply. Any browser-side error is caught and ignored.
        /// The script is registered under a fixed type and key, so registering it again on the same
        /// page adds no second copy.
        /// </summary>
        private void SetScripts()
        {
            var script = new StringBuilder();
            script.AppendLine("function DoPasteInternal(txt) {");
            script.AppendLine(" try {");
            script.AppendLine("    var editor = $get(\"" + STEditorClientID + "\");");
            script.AppendLine("    if (editor != null) $(editor).editor().insertCannedReply(txt);");
            script.AppendLine("  } catch (err) { }");
            script.AppendLine("}");
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "DoPasteInternal", script.ToString(), true);
        }

        /// <summary>
        /// Keeps the translation IDs linked to this item in view state, joined by
        /// TextHelper.JoinStrings with a comma. The getter splits on commas and keeps only the
        /// parts that parse as integers, so a missing entry gives an empty array and "12,,7" gives
        /// [12, 7].
        /// </summary>
        private int[] LinkedArticleTranslations
        {
            get
            {
                List<int> translations = new List<int>();
                string value = (ViewState["LinkedArticleTranslations"] ?? "").ToString();
                foreach (string s in value.Split(','))
                {
                    int val;
                    if (int.TryParse(s, out val))
                    {
                        translations.Add(val);
                    }
                }

                return translations.ToArray();
            }
            set
            {
                ViewState["LinkedArticleTranslations"] = TextHelper.JoinStrings(value, ",");
            }
        }

        #endregion

        /// <summary>
        /// The click handlers are attached during init, so they are in place before postback events
        /// are raised for the link and unlink buttons.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            btnLinkTranslation.Click += new EventHandler(btnTranslation_CLICK);
            btnUnlinkTranslation.Click += new EventHandler(btnUnlinkTranslation_Click);
        }

        /// <summary>
        /// Emits a script that calls AddTranslationPopup with the current item ID, which is zero
        /// for an unsaved item.
        /// </summary>
        protected void btnTranslation_CLICK(object sender, System.EventArgs e)
        {
            string script = "AddTranslationPopup('" + NewsItemID + "');";
            ScriptManager.RegisterClientScriptBlock(this,
                this.GetType(), "addtranslationscript", script, true);
        }

        /// <summary>
        /// Runs on every request. Permission checks and the translation panel state are applied
        /// each time, while loading the item happens only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.NewNewsItem;

            EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this, "Popup/");

            NewsItemID = GetQueryInt("NewsItemID");

            var user = UserHelper.GetCurrentUser(Context);
            // Users without the add permission are sent to the default page. Response.Redirect
            // with one argument ends the response, so nothing below runs for them.
            if (!user.HasPermission(RolePermissionsArea.News, RolePageActionPermissionTypes.Content_Allowed_NewsAdd))
            {
                Response.Redirect("~/default.aspx");
            }

            (Master as EvbeDex.MasterPages.V5.Inner).HideTitleBar = true;

            HideTabStripBreak = true;

            TabStrip.Options.TabChanged = "TabChanged";

            // Creating and updating are checked against different permissions. Lacking the
            // relevant one hides save, link and unlink.
            if (NewsItemID == 0)
            {
                if (!user.HasPermission(RolePermissionsArea.News, RolePageActionPermissionTypes.Content_Allowed_NewsCreate))
                {
                    btnSave.Visible = false;
                    btnLinkTranslation.Visible = false;
                    btnUnlinkTranslation.Visible = false;
                }
            }
            else
            {
                if (!user.HasPermission(RolePermissionsArea.News, RolePageActionPermissionTypes.Content_Allowed_NewsUpdate))
                {
                    btnSave.Visible = false;
                    btnLinkTranslation.Visible = false;
                    btnUnlinkTranslation.Visible = false;
                }
            }
            // A disabled checkbox tells btnSave_Click to mark the item reviewed instead of copying
            // the checkbox value.
            if (!user.HasPermission(RolePermissionsArea.News, RolePageActionPermissionTypes.Content_Allowed_NewsMarkBroken))
            {
                chkIsFlaggedForReview.Enabled = false;
            }

            // Called on every request, so the rich editor is always the visible body field and the
            // plain text box stays hidden.
            SetupComposeArea();

            if (!IsPostBack)
            {
                NewsItemEntity item = NewsItemEntity.Get(NewsItemID);
                // A nonzero ID with no stored item means it cannot be loaded. The page shows a
                // message, hides the tabs and save, and returns early, which also skips the
                // translation panel setup and SetScripts below.
                if (item == null && NewsItemID != 0)
                {
                    Page.ClientScript.RegisterStartupScript(GetType(), "ShowPageNotAvailableMessage", "ShowPageNotAvailableMessage('" + GlobalStrings.PageNoLongerAvailable + "');", true);
                    TabStrip.Visible = false;
                    btnSave.Visible = false;
                    return;
                }

                // The item may be null here for a new item, but FillLanguages reads it only when
                // NewsItemID is nonzero.
                FillLanguages(item);

                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Focus", "function InitialFocus() { document.getElementById('" + this.SubjectBox.ClientID + "').focus(); }", true);
                if (NewsItemID != 0)
                {
                    LoadItem();

                    if (user.HasPermission(RolePermissionsArea.News, RolePageActionPermissionTypes.Content_Allowed_NewsDelete))
                    {
                        btnDelete.Visible = true;
                    }

                    // The delete command is set even when the button stays hidden for lack of the
                    // delete permission.
                    btnDelete.ClientSideCommand = "javascript:DeleteReportPopup('" + NewsItemID + "');";
                }
                else
                {
                    // New item: the view-state list is still empty on the first request, so the
                    // translation grid starts empty. The event date defaults to the current time
                    // in the user's time zone.
                    GenerateTranslationGrid();
                    EventDatePicker.StartDateTime = UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(DateTime.UtcNow);

                    btnDelete.Visible = false;
                    // NewsItemID is zero in this branch, so true is always passed.
                    BrandList.SetDefaultChecks(NewsItemID == 0);
                }
            }

            // If this item is itself a child translation of another item, it cannot take
            // translations of its own. The parent's subject is shown instead and the linking
            // controls are hidden.
            bool alreadyLinked = false;
            if (NewsItemID != 0)
            {
                int? parentID = NewsItemTranslationEntity.GetParent(NewsItemID);
                if (parentID != null)
                {
                    alreadyLinked = true;
                    txtAlreadyLinked.Text = string.Format("{0}<br/></br>{1}", PageString("TranslationAlreadyLinked"), NewsItemEntity.Get(parentID.Value).Subject);
                }
            }

            if(!alreadyLinked && NewsItemID != 0)
            {
                // Only an item that is not a child binds its stored children here, on postbacks
                // too.
                HyperGridTranslations.QuickBind<NewsItemEntity>(NewsItemTranslationEntity.GetChildren(NewsItemID));
            }

            TranslationAlreadyLinkedPanel.Visible = alreadyLinked;
            TranslationCanBeLinkedPanel.Visible = !alreadyLinked;
            // Link and unlink are tied to btnSave.Visible, so the permission checks above carry
            // over. These assignments override the earlier ones and must stay after them.
            btnUnlinkTranslation.Visible = !alreadyLinked && this.btnSave.Visible;
            btnLinkTranslation.Visible = !alreadyLinked && this.btnSave.Visible;

            SetScripts();
        }

        /// <summary>
        /// Shows the rich editor and hides the plain text field.
        /// </summary>
        private void SetupComposeArea()
        {
            sTEditor.Visible = true;
            this.txtResponseBodyPlain.Visible = false;
        }

        

        /// <summary>
        /// Returns "&amp;portal=true" when the "portal" query value is true, and an empty string
        /// otherwise. A missing value counts as false. The leading ampersand means it is appended
        /// to an existing query string.
        /// </summary>
        public string PortalQS
        {
            get
            {
                if (Request.QueryBool("portal") ?? false)
                {
                    return "&portal=true";
                }
                return "";
            }
        }

        /// <summary>
        /// Builds the language list with an "all languages" entry of value 0 first, then one entry
        /// per language returned by LanguageEntity.GetAll(true).
        /// </summary>
        private void FillLanguages(NewsItemEntity newsItem)
        {
            ddlLanguage.Items.Clear();
            ddlLanguage.Items.Add(GlobalStrings.AllLanguages, 0);
            var languages = LanguageEntity.GetAll(true);
            foreach (LanguageEntity l in languages)
            {
                ddlLanguage.Items.Add(l.DisplayName(false), l.LanguageID);
            }

            // Any exception from selecting the item's language is swallowed, so a language ID
            // missing from the list does not stop the page.
            try
            {
                if (NewsItemID != 0)
                {
                    ddlLanguage.SelectedValue = newsItem.LanguageID.ToString();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fetches the item again and copies it into the controls. Page_Load calls this only after
        /// confirming the item exists.
        /// </summary>
        private void LoadItem()
        {
            NewsItemEntity item = NewsItemEntity.Get(NewsItemID);

            // Subject and summary are HTML-decoded because btnSave_Click HTML-encodes them before
            // saving. Without this they would show up double-encoded on the next edit.
            this.SubjectBox.Text = HttpUtility.HtmlDecode(item.Subject);
            // Dates are stored in UTC and shown in the user's zone. btnSave_Click converts them
            // back with ConvertToUtc.
            this.EventDatePicker.StartDateTime = UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(item.EventDateUTC);
            this.SummaryTextBox.Text = HttpUtility.HtmlDecode(item.SummaryShort);
            this.chkIsPrivate.Checked = item.IsPrivate;
            this.chkIsDraft.Checked = item.IsDraft;
            this.chkIsFlaggedForReview.Checked = item.IsFlaggedForReview;
            BrandList.CheckSelectedBrands(item.DisplayInAllBrands,
                                            NewsItemsBrandEntity.GetAllForNewsItem(item.NewsItemID).Select(n => n.BrandID).ToList());
            try
            {
                ddlLanguage.SelectedValue = item.LanguageID.ToString();
            }
            catch
            {
            }

            sTEditor.Content = item.Body;

            // Seeds the view-state list with the stored child IDs, so later link and unlink edits
            // start from what is saved.
            LinkedArticleTranslations = NewsItemTranslationEntity.GetChildrenIDs(NewsItemID).ToArray();

            // Each panel needs its item assigned before GenerateGrids is called.
            NewsStatisticsPanel1.TheNewsItem = item;
            NewsStatisticsPanel1.GenerateGrids();

            NewsHistoryPanel1.TheNewsItem = item;
            NewsHistoryPanel1.GenerateGrids();

            GenerateTranslationGrid();

            GenerateBrokenLinksGrid();
        }

        /// <summary>
        /// Builds a new entity for ID zero, otherwise loads the existing one, then validates input,
        /// copies the controls onto it and saves.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            NewsItemEntity item = new NewsItemEntity();
            if (NewsItemID != 0)
            {
                item = NewsItemEntity.Get(NewsItemID);
            }

            DateTime? date = this.EventDatePicker.StartDateTime;
            if (date == null)
            {
                ResultFailure = BridaNix.Data.Strings.News.frmNewsItem.ErrorInvalidDateFormat;
                return;
            }
            // The limit applies to the trimmed text before HTML encoding. A 255-character summary
            // passes and a 256-character one is rejected, and the encoded value stored may be
            // longer than 255.
            if (this.SummaryTextBox.Text.Trim().Length >= 256)
            {
                ResultFailure = GlobalStrings.SummaryTooLarge;
                return;
            }

            item.EventDateUTC = UserHelper.GetCurrentUser(Context).TimeZone.ConvertToUtc(date.Value);
            item.Subject = HttpUtility.HtmlEncode(this.SubjectBox.Text.Trim());
            item.SummaryShort = HttpUtility.HtmlEncode(this.SummaryTextBox.Text.Trim());
            item.IsPrivate = this.chkIsPrivate.Checked;
            item.IsDraft = this.chkIsDraft.Checked;
            item.DisplayInAllBrands = BrandList.AllBrandsChecked;
            item.LanguageID = Convert.ToInt32(ddlLanguage.SelectedValue);

            // The flag is copied only when the user may change it. Otherwise the item is marked
            // reviewed by the current user, the box is cleared, and a success message shows the
            // user's name and current local time.
            if (chkIsFlaggedForReview.Enabled)
            {
                item.IsFlaggedForReview = this.chkIsFlaggedForReview.Checked;
            }
            else
            {
                item.MarkReviewed(UserHelper.GetCurrentUser(Context).UserData);
                chkIsFlaggedForReview.Checked = false;
                ResultSuccess = string.Format(GlobalStrings.ReviewOkay, UserHelper.GetCurrentUser(Context).UserData.DisplayName, UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(DateTime.UtcNow));
            }

            item.Body = this.sTEditor.Content.Trim();

            // Read before Save is called. The result decides below whether a link scan starts.
            bool bodyChanged = item.HasBodyChanged;

            item.Save(UserHelper.GetCurrentUser(Context).UserID);

            // Takes the ID from the saved entity, so for a new item the brand and translation rows
            // below refer to its newly assigned ID.
            NewsItemID = item.NewsItemID;
            BrandList.SaveSelectedBrands(l =>
                    {
                        NewsItemsBrandEntity.SaveNewMappingsForNewsItem(item, l);
                    });

            // Translation links are replaced as a whole: every stored child link is deleted, then
            // one row is inserted for each ID in the view-state list. Nothing is changed when
            // CanHaveChildren returns false.
            if (NewsItemTranslationEntity.CanHaveChildren(NewsItemID))
            {
                NewsItemTranslationEntity.DeleteChildren(NewsItemID);
                foreach (int id in LinkedArticleTranslations)
                {
                    var toSave = new NewsItemTranslationEntity { NewsItemID_Primary = NewsItemID, NewsItemID_Secondary = id };
                    toSave.Save();
                }
            }

            // A broken-link scan for this item starts only when the body text changed.
            if (bodyChanged)
            {
                BridaNix.HelperClasses.Threads.NewsItemsLinkCheckerThread linkcheck = new BridaNix.HelperClasses.Threads.NewsItemsLinkCheckerThread();
                linkcheck.StartSingleItemScan(NewsItemID);
            }

            // Removes a cache entry under a fixed key and reloads the brand availability tracker
            // after the save.
            Cache.Remove("{118264DC-03AD-4d52-819F-803FD1E66EEC}");
            BridaNix.HelperClasses.Tracking.NewsItemsAvailableForBrandsTracker.Reload();

            // Closes the popup once saving has finished. Validation failures return earlier and
            // leave it open.
            this.RegisterCloseWindow();
        }

        public void RegisterCloseWindow()
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "CloseWindow", "ClosePopup();", true);
        }

        /// <summary>
        /// Rebuilds the columns each time, then shows the view-state IDs. IDs that no longer
        /// resolve to an item are dropped, deleted items are filtered out, and rows are sorted by
        /// subject and then by language name.
        /// </summary>
        private void GenerateTranslationGrid()
        {
            HyperGridTranslations.Columns.Clear();
            HyperGridTranslations.AddColumn(new HGCheckBoxColumn("NewsItemID"));
            HyperGridTranslations.AddColumn(new HGDataColumn("Subject", GlobalStrings.Subject));
            HyperGridTranslations.AddColumn(new HGDateTimeColumn("EventDateUTC", GlobalStrings.Date) { NoWrap = true, DataFormatString = "{0:d}" });
            HyperGridTranslations.AddColumn(new HGDataColumn("LanguageDisplayName", GlobalStrings.Language) { NoWrap = true });

            List<NewsItemEntity> tempList;

            // Filtered items are hidden from the grid only. They remain in
            // LinkedArticleTranslations, which btnSave_Click saves in full.
            tempList = LinkedArticleTranslations.Select(NewsItemEntity.Get).Where(art => art != null).ToList();
            var results = tempList
                .OrderBy(a => a.Subject)
                .ThenBy(a => a.LanguageDisplayName)
                .Where(a => a.IsDeleted == false);

            var griditems = results.Select(result => new griddata(result.NewsItemID, result.Subject, result.EventDateUTC, result.LanguageDisplayName)).ToList();
            HyperGridTranslations.DataSource = griditems;
            HyperGridTranslations.DataBind();
        }

        /// <summary>
        /// Lists the item's recorded broken links and shows their count on the tab. Links open in a
        /// new window and the link text is HTML-encoded.
        /// </summary>
        public void GenerateBrokenLinksGrid()
        {
            var brokenLinks = NewsItemBrokenLinkEntity.GetByNewsItemID(NewsItemID, null);

            HyperGridBrokenLinks.Columns = new List<HGDataColumn>
            {
                new HGLinkColumn("Link", GlobalStrings.Link, "Link", "{0}") {NavigateTarget = "_blank"},
                new HGDataColumn("LinkText", GlobalStrings.LinkText) {HtmlEncode = true}
            };
            tabBrokenLinks.Count = brokenLinks.Count;
            HyperGridBrokenLinks.QuickBind<NewsItemBrokenLinkEntity>(brokenLinks);

            HyperGridBrokenLinks.IsStaticGrid = true;
        }

        /// <summary>
        /// Rebuilds the broken-links grid when the grid asks to be regenerated.
        /// </summary>
        protected void HyperGridBrokenLinks_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateBrokenLinksGrid();
        }

        /// <summary>
        /// Removes each checked row's ID from the view-state list and redraws the grid. Nothing is
        /// stored until Save, and List.Remove drops only the first matching entry.
        /// </summary>
        protected void btnUnlinkTranslation_Click(object sender, EventArgs e)
        {
            List<int> translations = new List<int>(LinkedArticleTranslations);
            foreach (int article in HyperGridTranslations.CheckedRowIntegers)
            {
                translations.Remove(article);
            }
            LinkedArticleTranslations = translations.ToArray();
            GenerateTranslationGrid();
        }

        /// <summary>
        /// Adds the comma-separated IDs from the hidden field to the view-state list, skipping
        /// parts that do not parse and IDs already present. With [9] held and "5,9,x,5" posted, the
        /// list becomes [9, 5].
        /// </summary>
        protected void RefreshHiddenField_Click(object sender, EventArgs e)
        {
            string articles = TranslationToAddField.Value;

            List<int> translations = new List<int>(LinkedArticleTranslations);

            foreach (string s in articles.Split(','))
            {
                int newValue;
                if (int.TryParse(s, out newValue) && !translations.Contains(newValue))
                {
                    translations.Add(newValue);
                }
            }

            LinkedArticleTranslations = translations.ToArray();
            GenerateTranslationGrid();
        }

        /// <summary>
        /// Row type with a search string and its count. The string starts as an empty string rather
        /// than null.
        /// </summary>
        protected class SearchGridItem
        {
            string _SearchString = "";
            public string SearchString
            {
                get { return _SearchString; }
                set { _SearchString = value; }
            }
            public int Count { get; set; }
        }

        /// <summary>
        /// Row type holding a statistic's counts over 7, 30 and 90 days and over all time.
        /// </summary>
        protected class StatsGridItem
        {
            string _Statistic = "";
            public string Statistic
            {
                get { return _Statistic; }
                set { _Statistic = value; }
            }
            public int Last7 { get; set; }
            public int Last30 { get; set; }
            public int Last90 { get; set; }
            public int AllTime { get; set; }
        }

        /// <summary>
        /// Row type pairing a description with a summary. Both start as empty strings.
        /// </summary>
        protected class SummaryGridItem
        {
            string _Description = "";
            string _Summary = "";
            public string Summary
            {
                get { return _Summary; }
                set { _Summary = value; }
            }
            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
        }
    }
}
