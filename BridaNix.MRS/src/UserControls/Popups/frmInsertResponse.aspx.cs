/*
 * Shows a popup listing the current user's canned replies for tickets or chats, filtered by folder
 * and language, and pastes the chosen one into the opening window. On the first request the
 * language filter is filled, preselecting the department's language when "did" names one.
 * LoadResponses then builds the grid rows and, on that first run only, the folder filter from the
 * folders it saw. Picking a row reloads this page with ResponseId. That request finds the reply,
 * escapes its body into a JavaScript string and registers a script that calls DoPaste and closes
 * the popup. Changing a filter posts back and rebuilds the grid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmInsertResponse : CustomPage
    {
        protected Label InjectScript;
        protected DropDownList FilterFor;
        protected DropDownList FilterOn;
        protected ButtonBarIcon CloseIcon;
        protected HyperGrid HyperGrid2;

        /// <summary>
        /// Wraps one reply as a grid row. The id and subject are read from the reply, while
        /// Category and Owner are filled in by LoadResponses.
        /// </summary>
        protected class gridItem
        {
            private readonly CannedReplyEntity reply;

            public gridItem(CannedReplyEntity r) { reply = r; }

            public int CannedReplyID
            {
                get { return reply.CannedReplyID; }
            }

            public string Subject
            {
                get { return reply.Subject; }
            }

            public string Category { get; set; }
            public string Owner { get; set; }
        }

        /// <summary>
        /// The body is kept as HTML when returnAsHtml is set and converted to plain text otherwise.
        /// It is then escaped for a single-quoted JavaScript literal. Backslashes go first so later
        /// escapes are not doubled: a'b, a line break and c become a\'b\nc.
        /// </summary>
        private static string GetResponseText(CannedReplyEntity response, bool returnAsHtml)
        {
            string customText = returnAsHtml ? response.Body : HtmlConverter.HtmlToPlainText(response.Body);
            return customText.Trim().Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r\n", "\\r\\n").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.CannedReplies;
            PopupStyle = PopupType.WithoutBottomButtons;

            AddNoCacheHeadItems();

            // A ResponseId that is not numeric makes int.Parse throw. The reply is searched only
            // among those GetByUser returns. If the user has no UserData or the id is not found,
            // nothing is registered, and the grid is not loaded on this request either.
            if (Request.QueryString["ResponseId"] != null)
            {
                //this is a pseudo postback that was done to make paste work
                int responseId = int.Parse(Request.QueryString["ResponseId"]);
                CannedReplyEntity response = UserHelper.ManagementUser.UserData == null ? null : CannedReplyEntity.GetByUser(UserHelper.ManagementUser.UserID, true).Find(r => r.CannedReplyID == responseId);
                if (response != null)
                {
                    string customText = GetResponseText(response, Global.Settings.UseNiceBox);
                    string innerScript = "GetRadWindow().BrowserWindow.DoPaste('" + customText + "','" + responseId + "'); ClosePopup();";
                    ClientScript.RegisterStartupScript(GetType(), "Startup", innerScript, true);
                }
            }
            else
            {
                if (!IsPostBack)
                {
                    FillLanguages();
                    LoadResponses();
                }
            }
        }

        private void FillLanguages()
        {
            List<LanguageEntity> languages = LanguageEntity.GetAll(true);
            FilterOn.Items.Clear();
            // "All languages" sits at index 0 with value 0. LoadResponses checks SelectedIndex
            // against 0 to skip language filtering.
            FilterOn.Items.Add(GlobalStrings.AllLanguages, 0);
            foreach (LanguageEntity lang in languages)
            {
                FilterOn.Items.Add(lang.DisplayName, lang.LanguageID);
            }

            // QueryInt falls back to 0 when "did" is absent. A department's language is
            // preselected only when its LanguageID is positive.
            DepartmentEntity department = DepartmentCache.Get(Request.QueryInt("did", 0));
            if (department != null && department.LanguageID > 0)
            {
                FilterOn.SelectedValue = department.LanguageID.ToString();
            }
        }

        private void LoadResponses()
        {
            SetupGrid();

            Dictionary<string, int> categories = new Dictionary<string, int>();
            List<CannedReplyEntity> objs;
            Hashtable htDepts = new Hashtable();

            List<gridItem> data = new List<gridItem>();

            // With no user data or no "type" parameter the grid is empty. A reply marked for both
            // tickets and chats is added once, because of the else-if.
            if (UserHelper.ManagementUser.UserData == null || Request.QueryString["type"] == null)
            {
                objs = new List<CannedReplyEntity>();
            }
            else
            {
                List<CannedReplyEntity> replies = new List<CannedReplyEntity>();
                objs = CannedReplyEntity.GetByUser(UserHelper.ManagementUser.UserID, true);
                foreach (CannedReplyEntity response in objs)
                {
                    if (response.IsForTickets && Request.QueryString["type"].EqualsInvariant("TICKET"))
                    {
                        replies.Add(response);
                    }
                    else if (response.IsForChats && Request.QueryString["type"].EqualsInvariant("CHAT"))
                    {
                        replies.Add(response);
                    }
                }
                objs = replies;
            }

            foreach (CannedReplyEntity response in objs)
            {
                // The empty value belongs to "All folders". Any other value is compared as text
                // with the reply's category id.
                if (FilterFor.SelectedItem != null && FilterFor.SelectedValue.Trim().Length > 0)
                {
                    int cannedCategoryId = response.CannedCategoryID;
                    if (cannedCategoryId.ToString() != FilterFor.SelectedValue.Trim())
                        continue;
                }

                if (response.IsDraft || response.IsDeleted) continue;
                // Replies with LanguageID 0 pass every language filter. Others must match the
                // chosen language unless index 0 is selected.
                if (response.LanguageID > 0 && FilterOn.SelectedIndex != 0 && response.LanguageID != Convert.ToInt32(FilterOn.SelectedValue))
                    continue;

                gridItem item = new gridItem(response);
                data.Add(item);

                item.Owner = GetOwnerName(htDepts, response);
                // The folder list keeps one entry per name. If two folders with different ids
                // share a name, the later id replaces the earlier one.
                if (response.CannedCategoryID != 0)
                {
                    CannedCategoryEntity cannedCategory = CannedCategoryEntity.Get(response.CannedCategoryID);
                    string catName = cannedCategory.CategoryName;
                    item.Category = catName;

                    if (!categories.ContainsValue(response.CannedCategoryID))
                    {
                        categories[catName] = response.CannedCategoryID;
                    }
                }
                else
                {
                    item.Category = "-";
                }
            }

            HyperGrid2.QuickBind(data);

            // Only load categories on 1st load, otherwise it removes what was selected.
            if (FilterFor.Items.Count == 0)
            {
                FilterFor.Items.Clear();
                FilterFor.Items.Add(new ListItem(GlobalStrings.AllFolders, ""));

                // Folder names are sorted before listing. Since this runs only on the first load,
                // the list holds just the folders of replies that passed the preselected language
                // filter.
                List<string> cats = new List<string>(categories.Keys);
                cats.Sort();
                foreach (string catName in cats)
                {
                    FilterFor.Items.Add(new ListItem(catName, categories[catName].ToString()));
                }
            }
        }

        /// <summary>
        /// Department replies show the department name, which is cached per LoadResponses call in
        /// htDepts; a missing department is cached as "" so it is not looked up again. Replies with
        /// neither a department nor a user show Everyone. Others show the user's name in
        /// parentheses, or "" when the user is not found.
        /// </summary>
        private static string GetOwnerName(Hashtable htDepts, CannedReplyEntity resp)
        {
            string display = "";
            if (resp.DepartmentID != 0)
            {
                object department = htDepts[resp.DepartmentID];
                if (department == null)
                {
                    DepartmentEntity obj = DepartmentCache.Get(resp.DepartmentID);
                    department = obj != null ? obj.DisplayName : "";
                    htDepts[resp.DepartmentID] = department;
                }

                display = (string) department;
            }
            else if (resp.DepartmentID == 0 && resp.UserID == 0)
            {
                display = GlobalStrings.Everyone;
            }
            else
            {
                UserEntity user = UserCache.GetByUserID(resp.UserID);
                if (user != null)
                {
                    display = "(" + user.UserName + ")";
                }
            }

            return display;
        }

        private void SetupGrid()
        {
            // The URL column points back to this page with ResponseId, which triggers the paste
            // branch of Page_Load.
            HyperGrid2.Columns = new List<HGDataColumn>()
	            {
		            new HGUrlColumn("CannedReplyID", "~/UserControls/Popups/frmInsertResponse.aspx?ResponseId={0}"),
		            new HGDataColumn("Subject", GlobalStrings.CannedReplyTitle),
		            new HGDataColumn("Category", GlobalStrings.Folder)
	            };

            HyperGrid2.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid2.Columns[0];
        }

        /// <summary>
        /// Both filters rebuild the whole grid. The folder list is left alone because it already
        /// has items.
        /// </summary>
        protected void FilterFor_SelectedIndexChanged(object sender, EventArgs e) { LoadResponses(); }
        protected void FilterOn_SelectedIndexChanged(object sender, EventArgs e) { LoadResponses(); }
    }
}
