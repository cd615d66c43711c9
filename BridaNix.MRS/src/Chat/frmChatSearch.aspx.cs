using System;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Searching;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using SearchStrings = BridaNix.Data.Strings.Chat.frmChatSearch;

namespace BridaNix.MRS.Chat
{
    /// <summary>
    /// The advanced chat search of the chat trees (ChatNodeContext with AdvancedSearch): its criteria go
    /// into ChatSearchParameters.LocalInstance and the results are shown by frmChats in its search mode.
    /// </summary>
    public class frmChatSearch : CustomPage
    {
        protected ButtonBarIcon SearchIcon;
        protected SettingsHeader CriteriaNote;
        protected TextSetting txtChatNumber;
        protected TextSetting txtCustomerName;
        protected TextSetting txtSearchString;
        protected DropDownSetting ddlDepartment;
        protected DropDownSetting ddlStatus;
        protected DropDownSetting ddlSortOrder;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.AdvancedSearchChats;
            CriteriaNote.Text = SearchStrings.CriteriaNote;
            txtCustomerName.LabelText = SearchStrings.CustomerName;
            ddlSortOrder.LabelText = SearchStrings.SortResults;
            txtSearchString.LabelText = Strings.Chat.frmChats.FullText;
            if (IsPostBack)
                return;

            ddlDepartment.Items.Add(new ListItem(GlobalStrings.All, ""));
            foreach (DepartmentEntity department in DepartmentCache.GetAll())
                if (department.ChatEnabled && !department.IsDeleted && !department.IsInternal)
                    ddlDepartment.Items.Add(new ListItem(TranslationHelper.GetTranslation(department.DisplayName), department.DepartmentID.ToString()));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.All, ""));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Active, "1"));
            ddlStatus.Items.Add(new ListItem(GlobalStrings.Inactive, "0"));
            ddlSortOrder.Items.Add(new ListItem(SearchStrings.NewestFirst, "SS.DateStartedUTC desc, SS.ChatID desc"));
            ddlSortOrder.Items.Add(new ListItem(SearchStrings.OldestFirst, "SS.DateStartedUTC, SS.ChatID"));
        }

        protected void SearchIcon_Click(object sender, EventArgs e)
        {
            string text = txtSearchString.Text.Trim();
            var search = new ChatSearchParameters
            {
                ChatNumber = NullIfEmpty(txtChatNumber.Text),
                CustomerDisplayName = NullIfEmpty(txtCustomerName.Text),
                SearchString_StorageOnly = NullIfEmpty(text),
                SearchStringTokenList = text.Length == 0 ? null : SearchHelper.GetTokenList(text, false).Trim(),
                DepartmentID = ddlDepartment.SelectedValue.Length == 0 ? (int?)null : int.Parse(ddlDepartment.SelectedValue),
                IsActive = ddlStatus.SelectedValue.Length == 0 ? (bool?)null : ddlStatus.SelectedValue == "1",
                IsDeleted = false,
                SortOrder = ddlSortOrder.SelectedValue,
                DateStartUTC = null,
                DateEndUTC = null
            };
            ChatSearchParameters.LocalInstance = search;
            Response.Redirect("frmChats.aspx?mode=1&source=m");
        }

        private static string NullIfEmpty(string value)
        {
            return string.IsNullOrEmpty(value) || value.Trim().Length == 0 ? null : value.Trim();
        }
    }
}
