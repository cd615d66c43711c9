/*
 * Edits one knowledge-base article. OnInit reads the category and article IDs from the query
 * string, and a value of 0 for the article means create mode. Page_Load checks permissions on
 * every request; on the first request it also fills the compose, options, branding and translation
 * tabs. Translation links are kept in ViewState as a comma-separated ID list, which the add and
 * delete handlers change and which is written to the database only when the article is saved.
 * Saving or cancelling registers client script that refreshes the opener's grid and closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Web.UI.HtmlControls;

using Telerik.Web.UI;

using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;
using EvbeDex.HyperControls;

using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content {
    public class frmKBArticle : CustomPage {
        /// <summary>
        /// Zero means create mode. After a successful save it holds the newly saved article's ID,
        /// so the brand and translation links that follow refer to that ID.
        /// </summary>
        private int KbArticleID;
        /// <summary>
        /// Starts as the query-string value. For an existing article, EnforcePermissions replaces
        /// it with the article's stored category, so FillCategories and the permission checks use
        /// that category.
        /// </summary>
        private int KbCategoryID;

        protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon DeleteIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon AddTranslationIcon;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteTranslationIcon;
        protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabCompose;
        protected Telerik.Web.UI.RadTab tabOptions;
        protected Telerik.Web.UI.RadTab tabStats;
        protected Telerik.Web.UI.RadTab tabBranding;
        protected Telerik.Web.UI.RadTab tabTranslations;
        protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
        protected Telerik.Web.UI.RadWindow GenericWindow;
        protected BridaNix.MRS.UserControls.DeleteConfirmation DC1;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PageViewCompose;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel3;
        protected EvbeDex.Web.ValidatedControls.VTextBox txtSubject;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected System.Web.UI.WebControls.DropDownList lstCategory;
        protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel2;
        protected System.Web.UI.WebControls.DropDownList lstLanguage;
        protected EvbeDex.Web.Controls.GlobalizedLabel OtherKeywordsLabel;
        protected EvbeDex.Web.ValidatedControls.VTextBox txtKeywords;
        protected EvbeDex.Web.Controls.GlobalizedLabel SummaryLabel;
        protected EvbeDex.Web.ValidatedControls.VTextBox SummaryTextBox;
        protected EvbeDex.Web.ValidatedControls.VTextBox txtResponseBodyPlain;
        protected EvbeDex.Web.Controls.RadEditorEx RadText;
        protected Telerik.Web.UI.RadPageView PageViewOptions;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer3;
        protected EvbeDex.HyperControls.CheckBoxSetting chkPrivate;
        protected EvbeDex.HyperControls.CheckBoxSetting chkDraft;
        protected EvbeDex.HyperControls.CheckBoxSetting chkNeedsReview;
        protected EvbeDex.HyperControls.SettingsHeader txtNeedsAttnNote;
        protected Telerik.Web.UI.RadPageView PageViewStats;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected BridaNix.MRS.Content.Controls.KBStatisticsPanel KBStatisticsPanel1;
        protected Telerik.Web.UI.RadPageView PageViewBranding;
        protected BridaNix.MRS.UserControls.ChooseBrandsList BrandList;
        protected Telerik.Web.UI.RadPageView PageViewTranslations;
        protected System.Web.UI.UpdatePanel UpdatePanel4;
        protected System.Web.UI.WebControls.Panel TranslationAlreadyLinkedPanel;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer4;
        protected EvbeDex.HyperControls.TextSetting txtAlreadyLinked;
        protected System.Web.UI.WebControls.Panel TranslationCanBeLinkedPanel;
        protected EvbeDex.HyperControls.HyperGrid HyperGridTranslations;
        /// <summary>
        /// Holds comma-separated article IDs chosen on the client; a postback from
        /// RefreshHiddenField merges them into the translation link list.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField TranslationToAddField;
        protected System.Web.UI.WebControls.LinkButton RefreshHiddenField;

        protected override void OnInit(EventArgs e) {
            // Both IDs are read here, during init, so that Page_Load, EnforcePermissions and the
            // click handlers all see them on every request.
            KbCategoryID = GetQueryInt("categoryid");
            KbArticleID = GetQueryInt("articleid");

            base.OnInit(e);
            CancelIcon.Click += new EventHandler(CancelIcon_Click);
        }

        protected void Page_Load(object sender, EventArgs e) {
            // Runs first on every request, postbacks included, so a user without access is
            // redirected before any article data is loaded into the controls.
            EnforcePermissions();

            (Master as EvbeDex.MasterPages.V5.Inner).HideTitleBar = true;
            (Master as EvbeDex.MasterPages.V5.Inner).ShouldPadContents = false;
            this.HideTabStripBreak = true;
            STRadHelper.Setup(TabStrip, MP1, this);
            TabStrip.MultiPageID = MP1.UniqueID;

            // Set on every request, not just the first, so the editor keeps its translation
            // language list across postbacks.
            RadText.TranslationCultures = BridaNix.HelperClasses.Translation.GoogleTranslation.GetGoogleTranslateList();

            if (!IsPostBack) {
                // All first-load filling of controls happens inside this DataLayerImpersonate
                // scope and ends with it.
                using (DataLayerImpersonate impersonate = new DataLayerImpersonate()) {
                    txtSubject.Focus();
                    SetupComposeArea();
                    FillCategories();
                    FillLanguages();

                    // The article ID is embedded in the client script; in create mode it is 0.
                    AddTranslationIcon.ClientSideScriptOnClick = "javascript:AddTranslationPopup('" + KbArticleID + "');";

                    if (KbArticleID != 0) {
                        // Besides filling the controls, LoadArticle seeds the ViewState
                        // translation list from the database and renders the translation grid.
                        var article = LoadArticle();

                        var manySelectedBrands = KbArticleBrandEntity.GetAllForKbArticle(article.KbArticleID);
                        // Reduces the brand mappings to plain brand IDs for the checklist.
                        var selectedBrands = manySelectedBrands.Select(b => b.BrandID).ToList();

                        BrandList.CheckSelectedBrands(article.DisplayInAllBrands, selectedBrands);
                        
                        // The delete icon is shown only with the delete permission; otherwise it
                        // keeps the visibility it already has.
                        if (UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePermissionsArea.KbArticles, Data.Enums.RolePageActionPermissionTypes.KbArticle_Delete))
                            DeleteIcon.Visible = true;

                        DeleteIcon.ClientSideScriptOnClick = "javascript:DeleteReportPopup('" + KbArticleID + "');";
                    } else {
                        // In this branch KbArticleID is always 0, so the argument is always true.
                        BrandList.SetDefaultChecks(KbArticleID == 0); // In create mode? Default to checking all brands
                        DeleteIcon.Visible = false; // Can't delete a non existant article
                    }
                }
            }

            //determine if translation linkage is allowed
            var hasExistingParent = false;
            // Runs on postbacks too, so the statistics panel is rebuilt on every request for an
            // existing article.
            if (KbArticleID != 0) {
                //pull statistics if available
                var theArticle = KbArticleEntityBase.Get(KbArticleID);
                KBStatisticsPanel1.TheArticle = theArticle;
                KBStatisticsPanel1.GenerateGrids();

                // A non-null result means this article is itself a translation of another article.
                // It then cannot have translations of its own, so the linking controls are hidden
                // below.
                var parentArticle = KbArticleTranslationEntity.GetParent(KbArticleID);
                if (parentArticle != null) {
                    hasExistingParent = true;
                    // Shows the page's message, then the parent article's subject.
                    txtAlreadyLinked.Text = string.Format("{0}<br/></br>{1}", PageString("TranslationAlreadyLinked"), KbArticleEntityBase.Get(parentArticle.Value).Subject);
                }
            }

            // On every request for an existing article that is not a child, the grid is bound to
            // the children stored in the database.
            if (!hasExistingParent && KbArticleID != 0) {
                //get current translations
                HyperGridTranslations.QuickBind(KbArticleTranslationEntity.GetChildren(KbArticleID), false, false);
            }

            TranslationAlreadyLinkedPanel.Visible = hasExistingParent;
            TranslationCanBeLinkedPanel.Visible = !hasExistingParent;
            DeleteTranslationIcon.Visible = !hasExistingParent;
            AddTranslationIcon.Visible = !hasExistingParent; ;

        }

        /// <summary>
        /// In create mode the create permission is checked without a category, and a user without
        /// it is redirected. In edit mode the view, modify and mark-reviewed permissions are
        /// checked against the article's category. Missing modify permission hides the save and
        /// translation buttons but leaves the page readable. Missing mark-reviewed permission
        /// disables the needs-review checkbox in both modes.
        /// </summary>
        private void EnforcePermissions() {
            if (KbArticleID == 0) {
                if (!UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePermissionsArea.KbArticles, Data.Enums.RolePageActionPermissionTypes.KbArticle_Create))
                    Response.Redirect("~/default.aspx");

                if (!UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePermissionsArea.KbArticles, Data.Enums.RolePageActionPermissionTypes.KbArticle_MarkReviewed))
                    chkNeedsReview.Enabled = false;
            } else {
                // If no article is found, the query-string category is kept for the checks below.
                var existingArticle = KbArticleEntityBase.Get(KbArticleID);
                if (existingArticle != null)
                    KbCategoryID = existingArticle.KbCategoryID;

                if (!UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_View, KbCategoryID))
                    Response.Redirect("~/default.aspx");

                if (!UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_Modify, KbCategoryID)) {
                    SaveIcon.Visible = false;
                    AddTranslationIcon.Visible = false;
                    DeleteTranslationIcon.Visible = false;
                }

                if (!UserHelper.GetCurrentUser(this.Context).HasPermission(Data.Enums.RolePageActionPermissionTypes.KbArticle_MarkReviewed, KbCategoryID))
                    chkNeedsReview.Enabled = false;
            }
        }

        protected void CancelIcon_Click(object sender, EventArgs e) {
            RegisterCloseWindow();
        }

        /// <summary>
        /// Shows exactly one of the rich editor and the plain textarea. LoadArticle and
        /// SaveButton_Click use the same IsRichCapableBrowser test, so they read and write the
        /// control that is visible.
        /// </summary>
        void SetupComposeArea() {
            if (IsRichCapableBrowser() == true) //Check to see if the browser supports a rich editor
            {
                Telerik.Web.UI.RadEditor rEditor = RadText;
                BridaNix.HelperClasses.STRadHelper.Setup(rEditor, this.Page as CustomPage, Request.Browser);
                rEditor.Visible = true;
                txtResponseBodyPlain.Visible = false;
                BridaNix.HelperClasses.STRadHelper.AddUserResourceControls(rEditor);
            } else {
                Telerik.Web.UI.RadEditor rEditor = RadText;
                rEditor.Visible = false;
                txtResponseBodyPlain.Visible = true;
            }
        }

        /// <summary>
        /// Subject and summary are HTML-decoded here because SaveButton_Click HTML-encodes them
        /// before storing. For the plain textarea, the stored HTML body is converted to text and
        /// trimmed.
        /// </summary>
        public Data.KbArticleEntity LoadArticle() {
            KbArticleEntity article = KbArticleEntityBase.Get(this.KbArticleID);
            lstCategory.SelectedValue = article.KbCategoryID.ToString();
            chkPrivate.Checked = article.IsPrivate;
            chkDraft.Checked = article.IsDraft;
            chkNeedsReview.Checked = article.IsFlaggedForReview;
            txtSubject.Text = System.Web.HttpUtility.HtmlDecode(article.Subject);
            txtKeywords.Text = article.OtherKeywords;

            SummaryTextBox.Text = System.Web.HttpUtility.HtmlDecode(article.ShortSummary);
            if (IsRichCapableBrowser()) {
                RadText.Content = article.Body;
            } else {
                txtResponseBodyPlain.Text = EvbeDex.Web.HtmlConverter.HtmlToPlainText(article.Body).Trim();
            }

            // Seeding ViewState here lets the add and delete handlers edit the list across
            // postbacks before it is saved.
            LinkedArticleTranslations = KbArticleTranslationEntity.GetChildrenIDs(KbArticleID).ToArray();
            GenerateGrids();
        
            return article;
        }

        protected void GenerateGrids() {
            GenerateTranslationGrid();
        }

        /// <summary>
        /// Clearing the columns first prevents duplicate columns, since this runs on load and after
        /// every add or delete. The checkbox column is keyed on KbArticleID, which is what
        /// CheckedRowIntegers returns to DeleteTranslationIcon_Click. Each linked ID is loaded one
        /// by one, and IDs with no article are skipped.
        /// </summary>
        private void GenerateTranslationGrid() {
            HyperGridTranslations.Columns.Clear();

            //columns
            HyperGridTranslations.AddColumn(new HGCheckBoxColumn("KbArticleID"));
            HyperGridTranslations.AddColumn(new HGDataColumn("Subject", GlobalStrings.Subject));
            HyperGridTranslations.AddColumn(new HGDataColumn("LanguageDisplayName", GlobalStrings.Language));

            //data
            var articles = new List<KbArticleEntity>();
            foreach (var id in LinkedArticleTranslations) {
                var article = KbArticleEntity.Get(id);
                if (article != null)
                    articles.Add(article);
            }

            // Deleted articles are hidden from the grid but remain in LinkedArticleTranslations.
            // For example, linked subjects "B" and "A" are listed A then B, with ties ordered by
            // language name.
            HyperGridTranslations.DataSource = from a in articles
                                               orderby a.Subject, a.LanguageDisplayName
                                               where !a.IsDeleted
                                               select a;

            HyperGridTranslations.DataBind();
        }

        /// <summary>
        /// Each top-level category is added at level 0 and its descendants are added under it. Any
        /// exception from selecting KbCategoryID is swallowed, which leaves the list's default
        /// selection.
        /// </summary>
        public void FillCategories() {
            lstCategory.Items.Clear();
            var catHeirarchy = KBCategoryWithChildren.GetHeirarchy();
            foreach (var cat in catHeirarchy) {
                FillCategoryRecursive(cat, 0);
            }

            try {
                if (KbCategoryID != 0)
                    lstCategory.SelectedValue = KbCategoryID.ToString();
            } catch {
                //nothing
            }
        }

        /// <summary>
        /// Adds the category, then its children depth-first, each with a deeper indent. Level 0 has
        /// no indent, level 1 gets the root marker plus one level marker, and level 2 gets the root
        /// marker plus two. The item's value is the category ID, which SaveButton_Click parses.
        /// </summary>
        public void FillCategoryRecursive(KBCategoryWithChildren cat, int level) {
            string indent = "";
            if (level > 0) {
                indent = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                    indent += GlobalString("Special_IndentListLevelN");
            }

            lstCategory.Items.Add(new ListItem(indent + " " + cat.CategoryName, cat.KbCategoryID.ToString()));

            foreach (var child in cat.Children) {
                FillCategoryRecursive(child, level + 1);
            }
        }

        /// <summary>
        /// The first entry, value 0, stands for all languages. For an existing article its stored
        /// language is selected, and any failure to load or select it is swallowed.
        /// </summary>
        void FillLanguages() {
            lstLanguage.Items.Clear();
            lstLanguage.Items.Add(GlobalStrings.AllLanguages, 0);

            var languages = LanguageEntity.GetAll(true);
            foreach (var language in languages) {
                lstLanguage.Items.Add(language.DisplayName, language.LanguageID);
            }
            try {
                if (KbArticleID != 0) {
                    var current = KbArticleEntity.Get(KbArticleID);
                    lstLanguage.SelectedValue = current.LanguageID.ToString();
                }
            } catch {
                //nothing
            }
        }

        protected void SaveButton_Click(object sender, EventArgs e) {
            // The subject must be non-empty after trimming.
            if (txtSubject.Text.Trim().Length == 0) {
                ResultFailure = Data.Strings.Content.frmKBArticle.ErrorNoSubject;
                return;
            }

            // Length is checked before trimming, so 257 characters including surrounding spaces
            // are rejected even though the stored, trimmed value would be shorter.
            if (SummaryTextBox.Text.Length > 256) {
                ResultFailure = BridaNix.Data.GlobalStrings.SummaryTooLarge;
                return;
            }
            
            // A new entity is used in create mode and the stored one in edit mode; only a new
            // article gets a creation date.
            KbArticleEntity article = new KbArticleEntity();
            if (KbArticleID != 0) {
                article = KbArticleEntity.Get(KbArticleID);
            } else {
                article.DateCreatedUTC = DateTime.UtcNow;
            }

            if (IsRichCapableBrowser()) {
                article.Body = RadText.Content;
            } else {
                //invert HTML encoding (since its been decoded to HTML for textarea)
                //and convert new lines to breaks for record storage.
                article.Body = HttpUtility.HtmlEncode(txtResponseBodyPlain.Text.Trim()).Replace("\r\n", "<br>");
            }
            // A value of 0 here means the all-languages entry was chosen.
            article.LanguageID = Convert.ToInt32(lstLanguage.SelectedValue);
            article.DateModifiedUTC = DateTime.UtcNow;
            article.KbCategoryID = int.Parse(this.lstCategory.SelectedValue);
            article.IsPrivate = this.chkPrivate.Checked;
            article.IsDraft = this.chkDraft.Checked;
            // Checked sets the flag. Unchecked on an existing, flagged article calls MarkReviewed
            // and reports who reviewed it and when, in the user's time zone. In any other
            // unchecked case the stored flag is left as it was.
            if (chkNeedsReview.Checked) {
                //only save this value if we're checked.
                article.IsFlaggedForReview = chkNeedsReview.Checked;
            } else if (!chkNeedsReview.Checked && KbArticleID != 0 && article.IsFlaggedForReview) {
                // the flag was cleared on an existing article, so mark it reviewed
                article.MarkReviewed(UserHelper.GetCurrentUser(Context).UserData);
                chkNeedsReview.Checked = false;
                ResultSuccess = string.Format(GlobalStrings.ReviewOkay, UserHelper.GetCurrentUser(Context).UserData.DisplayName, UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(DateTime.UtcNow));
            }

            // Stored HTML-encoded; LoadArticle decodes these two fields for display.
            article.Subject = HttpUtility.HtmlEncode(txtSubject.Text.Trim());
            article.ShortSummary = HttpUtility.HtmlEncode(SummaryTextBox.Text.Trim());
            article.OtherKeywords = txtKeywords.Text;
            article.DisplayInAllBrands = this.BrandList.AllBrandsChecked;
            
            article.Save(UserHelper.GetCurrentUser(this.Context).UserID);
            // Captured right after saving so that a newly created article's ID is used for the
            // links below.
            KbArticleID = article.KbArticleID;

            // The callback receives the assigned brands and writes the article's brand mappings.
            this.BrandList.SaveSelectedBrands(
                assignedBrands => {
                    KbArticleBrandEntity.SaveNewMappingsForKBArticle(article, assignedBrands);
                }
            );

            //Translation article linking
            if (KbArticleTranslationEntity.CanHaveChildren(KbArticleID)) {
                //delete any existing children link and then 
                //relink selected ones.
                KbArticleTranslationEntity.DeleteChildren(KbArticleID);

                foreach (var childID in LinkedArticleTranslations) {
                    var articleTranslation = new KbArticleTranslationEntity() {
                        KbArticleID_Primary = KbArticleID,
                        KbArticleID_Secondary = childID
                    };

                    articleTranslation.Save();
                }
            }

            //clear the KB cache
            KBCache.ClearAll();

            //trigger indexer
            Global.TriggerKBArticleIndexer();

            // Runs only after a successful save; the validation returns above leave the window
            // open with an error.
            RegisterCloseWindow();
        }

        public void RegisterCloseWindow() {
            // Asks the opener to refresh its grid, ignores any error from that, and then closes
            // the window.
            string jCodeVector = "try { if (window.opener && window.opener.UpdateGrid) window.opener.UpdateGrid(); } catch(err) {} window.close();";
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CloseWindow", jCodeVector, true);
        }

        /// <summary>
        /// Called separately by the compose setup, load and save, and it checks the same request's
        /// browser each time.
        /// </summary>
        bool IsRichCapableBrowser() {
            return !EvbeDex.Web.RadHelper.EditorDownlevel(Request.Browser);
        }

        /// <summary>
        /// Stored in ViewState as a comma-separated string. The getter skips any piece that is not
        /// an integer, including the single empty piece when nothing is stored; for example
        /// "12,,x,5" gives [12, 5]. The setter joins the IDs back with commas.
        /// </summary>
        private int[] LinkedArticleTranslations {
            get {
                //parse from viewstate
                var idList = new List<int>();
                var csvValues = (ViewState["LinkedArticleTranslations"] ?? "").ToString();
                foreach (var numberStr in csvValues.Split(',')) {
                    int val;
                    if (int.TryParse(numberStr, out val)) {
                        idList.Add(val);
                    }
                }

                return idList.ToArray();
            }
            set {
                //save to viewstate
                ViewState["LinkedArticleTranslations"] = EvbeDex.Common.TextHelper.JoinStrings(value, ",");
            }
        }

        /// <summary>
        /// Removes each checked ID once from the ViewState list and redraws the grid. Nothing is
        /// written to the database until the article is saved.
        /// </summary>
        protected void DeleteTranslationIcon_Click(object sender, EventArgs e) {
            //modify the linked translations list
            var currentLinks = new List<int>(LinkedArticleTranslations);
            foreach (var idToRemove in HyperGridTranslations.CheckedRowIntegers) {
                currentLinks.Remove(idToRemove);
            }

            //save
            LinkedArticleTranslations = currentLinks.ToArray();

            //show
            GenerateTranslationGrid();
        }

        /// <summary>
        /// Adds each integer from the hidden field that is not already linked. For example, an
        /// existing list [4] with the field "4,9,abc" becomes [4, 9]. As with delete, the change is
        /// only persisted by a later save.
        /// </summary>
        protected void RefreshHiddenField_Click(object sender, EventArgs e) {
            var userSelections = TranslationToAddField.Value;
            var currentLinks = new List<int>(LinkedArticleTranslations);
            foreach (var idToAdd in userSelections.Split(',')) {
                int val;
                if (int.TryParse(idToAdd, out val) && !currentLinks.Contains(val)) {
                    currentLinks.Add(val);
                }
            }

            //save
            LinkedArticleTranslations = currentLinks.ToArray();

            //show
            GenerateTranslationGrid();
        }
    }
}
