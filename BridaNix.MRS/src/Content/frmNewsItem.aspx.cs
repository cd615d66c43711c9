/*
 * Code-behind for a popup page that creates or edits a news item, including its body, summary,
 * event date, language, flags, brands and linked translations. Page_Load runs on every request. It
 * checks permissions, sets which buttons show and decides whether the translation grid or an
 * "already linked" notice appears. Stored values are loaded into the form only on the first
 * request. The linked translation IDs are kept in ViewState through LinkedArticleTranslations.
 * LoadItem seeds that list, the add and remove handlers edit it, and GenerateTranslationGrid shows
 * it. Only SaveButton_Click writes the list to the database, after the item and its brand
 * mappings, and then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using EvbeDex.Web.ValidatedControls;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Content
{
	/*
	 * Code for screen fields:
	 * 
	 * RadText 				(Message Body for HTML-capable browsers)
	 * SubjectBox			(Message Subject Line)
	 * SummaryTextBox		(Short summary of the item)
	 * chkDraft				(Item will be saved as a draft if checked)
	 * lstLanguage			(Lanugage that this item is for)
	 * txtResponseBodyPlain (Message Body for non-HTML-capable browsers)
	 */

    public class frmNewsItem : CustomPage
    {

		/// <summary>
		/// Row shape pairing a search string with a count; the string starts empty rather than
		/// null.
		/// </summary>
		protected class SearchGridItem
		{
            private string _SearchString = "";
			public string SearchString
			{
				get { return _SearchString;  }
				set { _SearchString = value; }
			}

			public int Count { get; set; }
		}
		/// <summary>
		/// Row shape for one statistic counted over the last 7, 30 and 90 days and over all time;
		/// the name starts empty rather than null.
		/// </summary>
		protected class StatsGridItem
		{
            private string _Statistic = "";
			public string Statistic
			{
				get { return _Statistic;  }
				set { _Statistic = value; }
			}

			public int Last7 { get; set; }
			public int Last30 { get; set; }
			public int Last90 { get; set; }
			public int AllTime { get; set; }
		}
		/// <summary>
		/// Row shape pairing a description with a summary; both start empty rather than null.
		/// </summary>
		protected class SummaryGridItem
		{
            private string _Description = "";
            private string _Summary = "";
			public string Summary
			{
				get { return _Summary; }
				set { _Summary    = value; }
			}
			public string Description
			{
				get { return _Description; }
				set { _Description    = value; }
			}
		}

        /// <summary>
        /// Zero means a new item. It is read from the query string on every load, and
        /// SaveButton_Click replaces it with the ID the saved item receives.
        /// </summary>
        protected int NewsItemID = 0;
        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon DeleteIcon;
		protected ButtonBarIcon AddTranslationIcon;
        protected ButtonBarDeleteIcon DeleteTranslationIcon;
        protected ButtonBarIcon CancelIcon;
        protected RadTabStrip TabStrip;
        protected RadTab tabCompose;
        protected RadTab tabOptions;
        protected RadTab tabStats;
        protected RadTab tabBranding;
        protected RadTab tabTranslations;
        protected RadWindowManager RadWindowManager1;
        protected RadWindow GenericWindow;
        protected BridaNix.MRS.UserControls.DeleteConfirmation DC1;
        protected RadMultiPage MP1;
        protected RadPageView PageViewCompose;
        protected GlobalizedLabel GlobalizedLabel2;
        protected VTextBox SubjectBox;
        protected GlobalizedLabel GlobalizedLabel3;
        protected System.Web.UI.WebControls.DropDownList lstLanguage;
        protected GlobalizedLabel GlobalizedLabel1;
        protected RadDateTimePicker EventDatePicker;
        protected GlobalizedLabel SummaryLabel;
        protected VTextBox SummaryTextBox;
        protected System.Web.UI.WebControls.TextBox txtResponseBodyPlain;
        protected RadEditor RadText;
        protected RadPageView PageViewOptions;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected SettingsContainer HCSC1;
        protected CheckBoxSetting chkPrivate;
        protected CheckBoxSetting chkDraft;
        protected CheckBoxSetting chkNeedsReview;
        protected SettingsHeader txtNeedsAttnNote;
        protected RadPageView PageViewStats;
        protected System.Web.UI.UpdatePanel UpdatePanel3;
        protected BridaNix.MRS.Content.Controls.NewsStatisticsPanel NewsStatisticsPanel1;
        protected RadPageView PageViewBranding;
        protected BridaNix.MRS.UserControls.ChooseBrandsList BrandList;
        protected RadPageView PageViewTranslations;
        protected System.Web.UI.UpdatePanel UpdatePanel4;
        protected System.Web.UI.WebControls.Panel TranslationAlreadyLinkedPanel;
        protected SettingsContainer SettingsContainer4;
        protected TextSetting txtAlreadyLinked;
        protected System.Web.UI.WebControls.Panel TranslationCanBeLinkedPanel;
        protected HyperGrid HyperGridTranslations;
        protected System.Web.UI.WebControls.HiddenField TranslationToAddField;
        protected System.Web.UI.WebControls.LinkButton RefreshHiddenField;

        /// <summary>
        /// Only the cancel handler is attached here in code.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            CancelIcon.Click += CancelIcon_Click;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
			NewsItemID = GetQueryInt("NewsItemID");
            // Response.Redirect with a URL alone ends the response, so users without view
            // permission never reach the code below.
            if (!UserHelper.GetCurrentUser(Context).HasPermission(Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_View))
                Response.Redirect("~/default.aspx");

            if (NewsItemID == 0)
            {
                if (!UserHelper.GetCurrentUser(Context).HasPermission(Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_Create))
                {
                    SaveIcon.Visible = false;
                    AddTranslationIcon.Visible = false;
                    DeleteTranslationIcon.Visible = false;
                }
            }
            else if (!UserHelper.GetCurrentUser(Context).HasPermission(Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_Modify))
            {
                    SaveIcon.Visible = false;
                    AddTranslationIcon.Visible = false;
                    DeleteTranslationIcon.Visible = false;
            }

            // The disabled state is reused by SaveButton_Click as the test for whether the user
            // may set the review flag.
            if (!UserHelper.GetCurrentUser(Context).HasPermission(Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_MarkReviewed))
                chkNeedsReview.Enabled = false;

			((EvbeDex.MasterPages.V5.Inner)Master).HideTitleBar = true;
			((EvbeDex.MasterPages.V5.Inner)Master).ShouldPadContents = false;
            STRadHelper.Setup(TabStrip, MP1, this);
            HideTabStripBreak = true;
            TabStrip.MultiPageID = MP1.UniqueID;

            // Runs on every request and before LoadItem, so the right body control is visible
            // before content is put into it.
            SetupComposeArea();

            if (!IsPostBack)
            {
                // The language list must be filled before LoadItem so that its selection finds a
                // matching entry.
                FillLanguages();

                // Set Focus on first text box
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "Focus", "function InitialFocus() { " + "document.getElementById('" + SubjectBox.ClientID + "').focus(); }", true);
                AddTranslationIcon.ClientSideScriptOnClick = "javascript:AddTranslationPopup('" + NewsItemID + "');";

                if (NewsItemID != 0)
                {
                    // Load the existing item
                    LoadItem();

                    // Security
                    if (UserHelper.GetCurrentUser(Context).HasPermission(Data.Enums.RolePermissionsArea.NewsItems, Data.Enums.RolePageActionPermissionTypes.NewsItem_Delete))
                        DeleteIcon.Visible = true;
                    // The delete script is attached whether or not the icon is shown.
                    DeleteIcon.ClientSideScriptOnClick = "javascript:DeleteReportPopup('" + NewsItemID + "');";
                }
                else
                {
                    // New item
                    GenerateTranslationGrid();
                    // A new item defaults its event date to the current time in the user's own
                    // time zone.
                    EventDatePicker.SelectedDate = UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(DateTime.UtcNow);
                    DeleteIcon.Visible = false;
                    BrandList.SetDefaultChecks(NewsItemID == 0);
                }
            }

            // Runs on postbacks too. If this item is itself a translation of another item, the
            // parent's subject is shown and linking is hidden. Otherwise stored children are bound
            // to the grid; postback handlers run after Page_Load and rebind from the ViewState
            // list, so their result is what renders.
            bool translationAlreadyLinked = false;
            if (NewsItemID != 0)
            {
                var translation = Data.NewsItemTranslationEntity.GetParent(NewsItemID);
                if (translation != null)
                {
                    translationAlreadyLinked = true;
                    txtAlreadyLinked.Text = string.Format("{0}<br/></br>{1}", PageString("TranslationAlreadyLinked"), Data.NewsItemEntity.Get(translation.Value).Subject);
                }
            }

            if (!translationAlreadyLinked)
            {
                if (NewsItemID != 0)
                    HyperGridTranslations.QuickBind(Data.NewsItemTranslationEntity.GetChildren(NewsItemID));
            }

            TranslationAlreadyLinkedPanel.Visible = translationAlreadyLinked;
            TranslationCanBeLinkedPanel.Visible = !translationAlreadyLinked;
			// Translation buttons appear only when the item has no parent link and the user can
			// save.
			DeleteTranslationIcon.Visible = (!translationAlreadyLinked && SaveIcon.Visible);
            AddTranslationIcon.Visible = (!translationAlreadyLinked && SaveIcon.Visible);
        }

		/// <summary>
		/// Set page up for content changes
		/// </summary>
		private void SetupComposeArea()
		{
            // Browsers that can run the rich editor get it with the user's resource controls;
            // others get a plain multi-line box.
            if (IsRichCapableBrowser())
            {
                STRadHelper.Setup(RadText, this, Request.Browser);
                RadText.Visible = true;
                txtResponseBodyPlain.Visible = false;

                STRadHelper.AddUserResourceControls(RadText);
            }
            else
			{
                RadText.Visible = false;
                txtResponseBodyPlain.Visible = true;
            }
		}

		/// <summary>
		/// Locate the language
		/// </summary>
        private void FillLanguages()
        {
            // Fill the language dropdown
            lstLanguage.Items.Clear();
            // The first entry, with value 0, stands for all languages and stays selected when
            // nothing else matches.
            lstLanguage.Items.Add(Data.GlobalStrings.AllLanguages, 0);
            IList<Data.LanguageEntity> items = Data.LanguageEntity.GetAll(true);
            foreach (Data.LanguageEntity item in items)
                lstLanguage.Items.Add(item.DisplayName, item.LanguageID);
            // If the item cannot be loaded, or its LanguageID is missing from the list (for
            // example a deleted language), the exception is swallowed and the first entry stays
            // selected.
            try
            {
                if (NewsItemID != 0)
                {
	                //if a language had been deleted then this item will not be able
					//to be found so set the language to all languages

	                Data.NewsItemEntity item;
					try
					{
	                	item = Data.NewsItemEntity.Get(NewsItemID);
                		lstLanguage.SelectedValue = item.LanguageID.ToString();
					}
					catch{}
                }
            }
            catch { }
        }

        private void LoadItem()
        {
            // Subject and summary are HTML-encoded when saved, so they are decoded here for
            // editing.
            Data.NewsItemEntity item = Data.NewsItemEntity.Get(NewsItemID);
            SubjectBox.Text = Server.HtmlDecode(item.Subject);
            EventDatePicker.SelectedDate = UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(item.EventDateUTC);
            SummaryTextBox.Text = Server.HtmlDecode(item.SummaryShort);
            chkPrivate.Checked = item.IsPrivate;
            chkDraft.Checked = item.IsDraft;
			chkNeedsReview.Checked = item.IsFlaggedForReview;
            // Brand checkboxes are restored from the all-brands flag plus the brand IDs of the
            // stored mappings.
            BrandList.CheckSelectedBrands(item.DisplayInAllBrands, Data.NewsItemBrandEntity.GetAllForNewsItem(item.NewsItemID).Select(n => n.BrandID).ToList());
            // The selection is made only when the value exists, since selecting an absent value
            // throws.
            if (lstLanguage.Items.FindByValue(item.LanguageID.ToString()) != null)
                lstLanguage.SelectedValue = item.LanguageID.ToString();

            if (IsRichCapableBrowser())
            {
                // Set content of editor
                RadText.Content = item.Body;
            }
            else
			{
                // Plain-text browsers edit the body after conversion from HTML; saving converts it
                // back with encoding and line-break tags.
                txtResponseBodyPlain.Text = EvbeDex.Web.HtmlConverter.HtmlToPlainText(item.Body).Trim();
            }

			// Seeds the ViewState list from stored child translations; later edits change only
			// ViewState until a save.
			LinkedArticleTranslations = Data.NewsItemTranslationEntity.GetChildrenIDs(NewsItemID).ToArray();

			NewsStatisticsPanel1.TheNewsItem = item;
			NewsStatisticsPanel1.GenerateGrids();

			GenerateTranslationGrid();
        }

		/// <summary>
		/// Save the news item
		/// </summary>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            Data.NewsItemEntity item = new Data.NewsItemEntity();
            if (NewsItemID != 0)
                item = Data.NewsItemEntity.Get(NewsItemID);
            // A missing date stops the save with a message before anything is written.
            if (EventDatePicker.SelectedDate == null)
            {
                ResultFailure = Data.Strings.Content.frmNewsItem.ErrorInvalidDateFormat;
                return;
            }

            // The limit is checked on the raw, untrimmed text, so up to 255 characters pass. The
            // stored value is the trimmed, HTML-encoded text, which can be longer, because a
            // character such as & becomes &amp;.
            if (SummaryTextBox.Text.Length >= 256)
            {
                ResultFailure = Data.GlobalStrings.SummaryTooLarge;
                return;
            }

            // The picker holds the user's local time; it is stored as UTC and converted back in
            // LoadItem.
            item.EventDateUTC = UserHelper.GetCurrentUser(Context).TimeZone.ConvertToUtc(EventDatePicker.SelectedDate.Value);
            item.Subject = Server.HtmlEncode(SubjectBox.Text.Trim());
            item.SummaryShort = Server.HtmlEncode(SummaryTextBox.Text.Trim());
            item.IsPrivate = chkPrivate.Checked;
            item.IsDraft = chkDraft.Checked;
            item.DisplayInAllBrands = BrandList.AllBrandsChecked;
            item.LanguageID = Convert.ToInt32(lstLanguage.SelectedValue);

            // Users with the permission set the flag directly. For anyone else, saving calls
            // MarkReviewed with their user data, clears the checkbox and reports their name and
            // current local time.
            if (chkNeedsReview.Enabled) //then the user has permission to set it
                item.IsFlaggedForReview = chkNeedsReview.Checked;
            else
            {
                item.MarkReviewed(UserHelper.GetCurrentUser(Context).UserData);
				//issue a message for the user
                chkNeedsReview.Checked = false;
				ResultSuccess = string.Format(Data.GlobalStrings.ReviewOkay, UserHelper.GetCurrentUser(Context).UserData.DisplayName, UserHelper.GetCurrentUser(Context).TimeZone.ConvertFromUtc(DateTime.UtcNow));
            }

            if (IsRichCapableBrowser())
            {
                item.Body = RadText.Content;
            }
            else
            {
            	// Plain text is encoded, then each CRLF becomes a tag, so "a\r\nb" is saved as
            	// "a<br>b".
            	item.Body = Server.HtmlEncode(txtResponseBodyPlain.Text.Trim()).Replace("\r\n", "<br>");
            }
            item.Save(UserHelper.GetCurrentUser(Context).UserID);
            // For a new item the ID exists only after Save, and the brand and translation writes
            // below need it.
            NewsItemID = item.NewsItemID;

            // Brand mappings are written after the item so they reference its final ID.
            BrandList.SaveSelectedBrands(l => Data.NewsItemBrandEntity.SaveNewMappingsForNewsItem(item, l));

			// Translation links are replaced as a whole: all existing child rows are deleted, then
			// one row is saved for each ID in the ViewState list. Nothing changes when the item
			// cannot have children.
			if (Data.NewsItemTranslationEntity.CanHaveChildren(NewsItemID))
			{
				Data.NewsItemTranslationEntity.DeleteChildren(NewsItemID);
				foreach (var id in LinkedArticleTranslations)
				{
					var translation = new Data.NewsItemTranslationEntity()
					{
						NewsItemID_Primary = NewsItemID,
						NewsItemID_Secondary = id
					};
					translation.Save();
				}
			}

            Cache.Remove("{118264DC-03AD-4d52-819F-803FD1E66EEC}");
            RegisterCloseWindow();
        }

        public void RegisterCloseWindow()
        {
            // Asks the opener to refresh its grid if it defines UpdateGrid, ignores any script
            // error from that call and then closes the popup.
            string js = "try { if (window.opener && window.opener.UpdateGrid) window.opener.UpdateGrid(); } catch(err) {} window.close();";
            ClientScript.RegisterClientScriptBlock(this.GetType(), "CloseWindow", js, true);
        }

        private bool IsRichCapableBrowser()
        {
            // The page counts a browser as rich-capable exactly when the editor does not report
            // downlevel mode for it.
            return !EvbeDex.Web.RadHelper.EditorDownlevel(Request.Browser);
        }

        protected void CancelIcon_Click(object sender, EventArgs e)
        {
            RegisterCloseWindow();
        }

        private void GenerateTranslationGrid()
        {
            // Columns are cleared first, so repeated calls in one request do not duplicate them.
            HyperGridTranslations.Columns.Clear();

            // The checkbox column keyed on NewsItemID supplies CheckedRowIntegers to
            // DeleteTranslationIcon_Click.
            HyperGridTranslations.AddColumn(new HGCheckBoxColumn("NewsItemID"));
            HyperGridTranslations.AddColumn(new HGDataColumn("Subject", Data.GlobalStrings.Subject));
            HyperGridTranslations.AddColumn(new HGDataColumn("LanguageDisplayName", Data.GlobalStrings.Language));

            var allItems = new List<Data.NewsItemEntity>();
            // IDs that load as null are skipped, deleted items are filtered out and the rest are
            // sorted by subject, then by language name.
            foreach (var id in LinkedArticleTranslations)
            {
                var item = Data.NewsItemEntity.Get(id);
                if (item != null)
                    allItems.Add(item);
            }

            var items = allItems.OrderBy(a => a.Subject)
                            .ThenBy(a => a.LanguageDisplayName)
							.Where(a => !a.IsDeleted);

            HyperGridTranslations.DataSource = items;
            HyperGridTranslations.DataBind();
        }

        protected void DeleteTranslationIcon_Click(object sender, EventArgs e)
        {
            // Only the ViewState list changes here; stored links are replaced at the next save.
            // List.Remove drops only the first match, which is enough because the add handler
            // never stores duplicates.
            List<int> currentTranslations = new List<int>(LinkedArticleTranslations);
            foreach (int intstring in HyperGridTranslations.CheckedRowIntegers)
                currentTranslations.Remove(intstring);
            LinkedArticleTranslations = currentTranslations.ToArray();

            GenerateTranslationGrid();
        }

        protected void RefreshHiddenField_Click(object sender, EventArgs e)
        {
            string translations = TranslationToAddField.Value;

            var currentTranslations = new List<int>(LinkedArticleTranslations);

            // Entries that are not integers, or that are already linked, are ignored. For example,
            // "5,7,x,5" with [7] already stored gives [7,5].
            foreach (var str in translations.Split(','))
            {
                int id;
                if (int.TryParse(str, out id) && !currentTranslations.Contains(id))
                {
                    currentTranslations.Add(id);
                }
            }

            LinkedArticleTranslations = currentTranslations.ToArray();

            GenerateTranslationGrid();
        }

		/// <summary>
		/// Linked translation IDs are stored in ViewState as one comma-separated string.
		/// </summary>
		private int[] LinkedArticleTranslations
		{
			get
			{
				var toReturn = new List<int>();
				// A missing entry becomes an empty string. It splits into one empty piece that
				// fails to parse, so the result is an empty array.
				string value = (ViewState["LinkedArticleTranslations"] ?? "").ToString();
				int temp;
				foreach (string str in value.Split(','))
				{
					if (int.TryParse(str, out temp))
					{
						toReturn.Add(temp);
					}
				}
				// Each read builds a new array, so callers must assign the changed list back for
				// it to persist across postbacks.
				return toReturn.ToArray();
			}
			set
			{
				ViewState["LinkedArticleTranslations"] = EvbeDex.Common.TextHelper.JoinStrings(value, ",");
			}
		}
	}
}
