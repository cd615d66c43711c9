/*
 * Edits one chat channel and its list of permission rules, holding both in a session across
 * postbacks and across visits to the permission page. On first load the channel comes from the
 * channelId query string, or is created new, unless an sguid parameter shows the page is being
 * revisited for an existing session. Edit and Add copy the form into the session before
 * redirecting, so typed values survive the round trip. Save checks the form, copies it into the
 * session and writes the channel and its permissions. It posts a system message when the enabled
 * flag changes, then clears the session.
 */
namespace BridaNix.MRS.Settings
{
    using EvbeDex.HyperControls;
    using EvbeDex.Web;
    using EvbeDex.Web.Controls;
    using BridaNix.Business;
    using BridaNix.Data;
    using BridaNix.MRS.HelperClasses;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Telerik.Web.UI;

    public class frmChatChannelSettings : BridaNix.HelperClasses.SessionPage<BridaNix.Data.ChatChannelEntity, BridaNix.Data.ChatChannelPermissionEntity>
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnAddPermission;
        protected EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDelete;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabDetails;
        protected Telerik.Web.UI.RadTab tabPermissions;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PageViewDetails;
        protected EvbeDex.HyperControls.TextSetting txtChatChannel;
        protected EvbeDex.HyperControls.CheckBoxSetting chkIsEnabled;
        protected Telerik.Web.UI.RadPageView PageViewPermissions;
        protected EvbeDex.HyperControls.HyperGrid HyperGrid1;
        protected System.Web.UI.WebControls.LinkButton RefreshHiddenField;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected EvbeDex.HyperControls.HyperPager HyperPager1;

        /// <summary>
        /// Handlers are attached before base.OnInit. Without enterprise functionality or the agent
        /// chat rooms setting, the request is redirected to Default.aspx before any session work
        /// runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnAddPermission.Click += new EventHandler(btnAddPermission_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnEdit.Click += new EventHandler(btnEdit_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            RefreshHiddenField.Click += new EventHandler(RefreshHiddenField_Click);
            HyperPager1.PageChanged += new HyperPager.PageChangedEventHandler(HyperPager1_PageChanged);

            if (!CustomPage.HasEnterpriseFunctionality || !Global.Settings.DB_EnableAgentChatRooms)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
            }

            base.OnInit(e);

            TabStrip.MultiPageID = MP1.UniqueID;
        }

        public string EditButtonPostbackScript
        {
            // Returns client script that posts back as if btnEdit had been clicked.
            get { return ClientScript.GetPostBackEventReference(btnEdit, string.Empty); }
        }

        public override void LoadSessionChildren(ChatChannelEntity entity)
        {
            // Each stored permission for the channel is added as a session child before the base
            // loads its own session state.
            foreach (ChatChannelPermissionEntity perm in ChatChannelPermissionEntity.GetByChatChannelID(entity.ChatChannelID))
            {
                base.AddChild(perm, false);
            }

            base.LoadSessionChildren(entity);
        }

        public override void CommitSession()
        {
            // The cached copy is read before Save so that isEnabled holds the state prior to this
            // edit. A channel not found in the cache, such as a new one, leaves it null and no
            // status message is posted.
            ChatChannelEntity oldEntity = BridaNix.Data.Caching.ChatChannelCache.Get(base.SessionInstance.ChatChannelID);
            bool? isEnabled = oldEntity == null ? null : (bool?)oldEntity.IsEnabled;
            
            base.SessionInstance.Save();

            // Save children
            foreach (KeyValuePair<int, ChatChannelPermissionEntity> pair in base.SessionChildren)
            {
                // Delete only if it's not new
                if (!pair.Value.SessionNew && pair.Value.SessionDeleted)
                {
                    ChatChannelPermissionEntity.DeleteChatChannelPermission(pair.Value.ChatChannelPermissionID);
                }
                else if (!pair.Value.SessionDeleted)
                {
                    // The channel ID is assigned only after the channel has been saved, so
                    // permissions added to a new channel point at its fresh ID.
                    pair.Value.ChatChannelID = base.SessionInstance.ChatChannelID;
                    pair.Value.Save();
                }
            }

            // Chat room deactivation messages
            if (isEnabled.HasValue)
            {
                // For example, previously enabled and now unchecked posts ChatRoomDeactivated.
                // Previously disabled and now checked posts ChatRoomRestarted. An unchanged flag
                // posts nothing.
                if (!base.SessionInstance.IsEnabled && isEnabled.Value)
                {
                    ChatChannelMessageEntity chatMess = new ChatChannelMessageEntity()
                    {
                        ChatChannelID = base.SessionInstance.ChatChannelID,
                        IsHTML = false,
                        DateSubmittedUTC = DateTime.UtcNow,
                        UserID = null,
                        TextSubmitted = GlobalStrings.ChatRoomDeactivated,
                        ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem
                    };
                    chatMess.Save();
                }
                else if (base.SessionInstance.IsEnabled && !isEnabled.Value)
                {
                    ChatChannelMessageEntity chatMess = new ChatChannelMessageEntity()
                    {
                        ChatChannelID = base.SessionInstance.ChatChannelID,
                        IsHTML = false,
                        DateSubmittedUTC = DateTime.UtcNow,
                        UserID = null,
                        TextSubmitted = GlobalStrings.ChatRoomRestarted,
                        ChatSenderType = (int)ChatChannelMessageEntity.ChatSenderTypes.FromSystem
                    };
                    chatMess.Save();
                }
            }
            
            base.CommitSession();
        }

        public override void SaveSession()
        {
            // Set values

            base.SessionInstance.ChatChannelName = txtChatChannel.Text;
            // StartedBy is overwritten on every save with the system administrator string, whoever
            // edits.
            base.SessionInstance.StartedBy = GlobalStrings.SystemAdministrator;
            base.SessionInstance.IsEnabled = chkIsEnabled.Checked;

            if (!ChannelID.HasValue)
            {
                // The creation date is set only when no channelId was given, so edits keep their
                // original date.
                base.SessionInstance.DateCreatedUTC = DateTime.UtcNow;
            }
            
            base.SessionInstance.DateModifiedUTC = DateTime.UtcNow;
            // The deleted, inactive and ended dates are reset to null on every save.
            base.SessionInstance.DateDeletedUTC = null;
            base.SessionInstance.DateInactiveUTC = null;
            base.SessionInstance.DateEndedUTC = null;

            base.SaveSession();
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            ((EvbeDex.MasterPages.V5.Inner)Master).HideTitleBar = true;

            HyperContextMenu1.CreateMenu(HyperGrid1, null, new object[] { btnEdit, btnDelete });

            Title = GlobalStrings.ChatChannels;

            HyperPager1.ItemsPerPage = DefaultPageSize;

            if (!IsPostBack)
            {
                // A present sguid means the session already exists, so loading from the database
                // is skipped and the permissions tab is shown. This keeps unsaved edits made
                // before visiting the permission page.
                if (Request.QueryString["sguid"] != null)
                {
                    MP1.SelectedIndex = 1;
                    TabStrip.SelectedIndex = 1;
                }
                else
                {
                    // Default session
                    ChatChannelEntity entity = new ChatChannelEntity();

                    // If available, load information from the database
                    if (ChannelID != null)
                    {
                        entity = ChatChannelEntity.Get(ChannelID.Value);
                    }

                    base.LoadSession(entity);
                }

                // Form fields are filled from the session in both branches, so a returning visit
                // shows the values saved before the redirect.
                if (base.SessionInstance != null)
                {
                    txtChatChannel.Text = base.SessionInstance.ChatChannelName;
                    chkIsEnabled.Checked = base.SessionInstance.IsEnabled;
                }

                GenerateGrid();
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // Check that we have items to work with
            if (HyperGrid1.CheckedRows == null || HyperGrid1.CheckedRows.Count == 0)
            {
                GenerateGrid();
                return;
            }

            SaveSession();

            // Redirect
            string url = string.Format("{0}Settings/frmChatChannelPermission.aspx?sguid=" + SessionGUID + "&scid={1}",
                WebPath.VirtualAppPath, HyperGrid1.CheckedRows[0]);
            Response.Redirect(url);
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (ValidateSettings() == false)
            {
                GenerateGrid();
                return;
            }

            // A name starting with "@" is rejected after trimming, so " @room" is refused too.
            if (txtChatChannel.Text.Trim().StartsWith("@"))
            {
                ResultFailure = BridaNix.Data.Strings.Settings.frmChatChannelSettings.ErrorReservedSymbol;
                return;
            }

            // At least one criteria must be allowed
            bool atLeastOneAllowed = false;
            // Deleted children are skipped. One allowed, non-deleted rule is enough, so the loop
            // stops at the first one found.
            foreach (KeyValuePair<int, ChatChannelPermissionEntity> pair in base.SessionChildren)
            {
                if (!pair.Value.SessionDeleted)
                {
                    if (pair.Value.IsAllowed)
                    {
                        atLeastOneAllowed = true;
                    }

                    if (atLeastOneAllowed)
                    {
                        break;
                    }
                }
            }

            if (!atLeastOneAllowed)
            {
                ResultFailure = GlobalStrings.RequiresOnePermission;
                GenerateGrid();
                return;
            }

            // A chat channel name is required
            if (string.IsNullOrEmpty(txtChatChannel.Text.Trim()))
            {
                ResultFailure = GlobalStrings.RequiresChatChannelName;
                GenerateGrid();
                return;
            }

            SaveSession();
            CommitSession();
            // The session is cleared only after both save steps, so a failing commit leaves the
            // edits in the session.
            ClearSession();

            // Add script to close the window, update parent windows manually if false
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CloseWindow", 
                "if (parent.UpdateGrid) {{ parent.UpdateGrid(); }} if (parent.parent.UpdateGrid) {{ parent.parent.UpdateGrid(); }} window.close();", true);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                // Removals act only on the session children; nothing reaches the database until
                // CommitSession.
                base.RemoveChild(id);
            }

            GenerateGrid();
        }

        protected void btnAddPermission_Click(object sender, EventArgs e)
        {
            // The form is copied into the session first so the channel name and enabled flag
            // survive the trip to the permission page.
            SaveSession();
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmChatChannelPermission.aspx?sguid=" + SessionGUID);

            GenerateGrid();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards the session without writing anything, then closes the window the same way
            // Save does.
            ClearSession();
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CloseWindow", 
                "if (parent.UpdateGrid) {{ parent.UpdateGrid(); }} if (parent.parent.UpdateGrid) {{ parent.parent.UpdateGrid(); }} window.close();", true);
        }

        protected void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
        {
            // The pager numbers pages from 1 but its index counts from 0; the zero-based index
            // goes to the session.
            HyperPager1.CurrentPageIndex = args.PageNumber - 1;
            SavedPageNum = args.PageNumber - 1;
            GenerateGrid();

            // Register script to update form
            ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "UpdateTabs", "TabChanged();", true);
        }

        protected void RefreshHiddenField_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        private void GenerateGrid()
        {
            // The Key column carries the session child key. It is used for the checkbox, for the
            // double-click URL's {0} placeholder and, through CheckedRows, for Edit and Delete.
            HGUrlColumn idDoubleClickCol = new HGUrlColumn("Key", WebPath.VirtualAppPath + "Settings/frmChatChannelPermission.aspx?sguid=" + SessionGUID + "&scid={0}");
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Key"));
            HyperGrid1.Columns.Add(idDoubleClickCol);
            HyperGrid1.DoubleClickUrlColumn = idDoubleClickCol;
            HyperGrid1.DoubleClickCallback = "DoubleClickBehavior";
            
            HyperGrid1.Columns.Add(new HGDataColumn("Criteria", GlobalStrings.Criteria));
            HyperGrid1.Columns.Add(new HGDataColumn("Value", GlobalStrings.Value));
            HyperGrid1.LastColumn.DashOnEmpty = true;
            HyperGrid1.Columns.Add(new HGDataColumn("AllowedText", GlobalStrings.Access));
            HyperGrid1.LastColumn.HorizontalAlign = HorizontalAlign.Center;

            List<PermissionGridItem> itemList = new List<PermissionGridItem>();
            foreach (KeyValuePair<int, ChatChannelPermissionEntity> perm in base.SessionChildren)
            {
                // Children marked deleted are hidden here but stay in the session until commit.
                if (!perm.Value.SessionDeleted)
                {
                    itemList.Add(new PermissionGridItem().FromPermissionEntity(perm));
                }
            }

            // The saved zero-based page index is restored before the limits are set. For example,
            // a stored 2 shows the third page of the list.
            HyperPager1.CurrentPageIndex = SavedPageNum;
            HyperPager1.SetupPageLimits(HyperPager1.ItemsPerPage, itemList.Count);
            HyperPager1.HyperGridControl = "HyperGrid1";

            HyperGrid1.DataSource = itemList;
            HyperGrid1.DataBind();
        }

        private int SavedPageNum
        {
            get
            {
                // The index is shared by every instance of this page in the user's session,
                // because the session key is fixed; it defaults to page 0.
                if (Session["LastChatChannelPermissionSavedPageNum"] == null)
                {
                    return 0;
                }
                else
                {
                    return (int)Session["LastChatChannelPermissionSavedPageNum"];
                }
            }

            set
            {
                Session["LastChatChannelPermissionSavedPageNum"] = value;
            }
        }

        /// <summary>
        /// Flat row for the permission grid; its property names match the grid's data column
        /// fields.
        /// </summary>
        private struct PermissionGridItem
        {
            public int Key { get; set; }
            public string Criteria { get; set; }
            public string Value { get; set; }
            public string AllowedText { get; set; }

            /// <summary>
            /// Builds a new item from the pair and ignores the instance it is called on. The
            /// session key becomes Key.
            /// </summary>
            public PermissionGridItem FromPermissionEntity(KeyValuePair<int, ChatChannelPermissionEntity> perm)
            {
                PermissionGridItem item = new PermissionGridItem();

                item.Key = perm.Key;

                // Department wins over group, and group over user. A rule with both a GroupID and
                // a UserID shows as ByGroup with the group name. A rule with none of the three
                // means All, with an empty value that the grid renders as a dash.
                if (perm.Value.DepartmentID != null)
                {
                    item.Criteria = GlobalStrings.ByDepartment;
                    item.Value = perm.Value.DepartmentName;
                }
                else if (perm.Value.GroupID != null)
                {
                    item.Criteria = GlobalStrings.ByGroup;
                    item.Value = perm.Value.GroupName;
                }
                else if (perm.Value.UserID != null)
                {
                    item.Criteria = GlobalStrings.ByUser;
                    item.Value = perm.Value.UserName;
                }
                else
                {
                    item.Criteria = GlobalStrings.All;
                    item.Value = string.Empty;
                }

                item.AllowedText = perm.Value.IsAllowed ? GlobalStrings.Allow : GlobalStrings.Deny;

                return item;
            }
        }

        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        public string FooterClientID
        {
            get { return ((EvbeDex.MasterPages.V5.Inner)this.Master).FooterClientID; }
        }

        private bool hasCheckedChannelQS = false;

        /// <summary>
        /// Gets the channelId query string.
        /// </summary>
        /// <value>The channelId query string.</value>
        public int? ChannelID
        {
            get
            {
                // The result is cached after the first read, including a null result, so later
                // calls skip the query string.
                if (hasCheckedChannelQS)
                {
                    return _ChannelID; // so we don't have to check for the channelId query string again
                }

                int? id = null;
                int paramsId = -1;

                string stringId = Request.QueryString["channelId"] ?? string.Empty;

                // A missing or non-numeric value gives null. For example, channelId=12 gives 12,
                // while channelId=abc gives null and the page treats the channel as new.
                if (!string.IsNullOrEmpty(stringId) && int.TryParse(stringId, out paramsId))
                {
                    id = paramsId;
                }

                hasCheckedChannelQS = true;
                return _ChannelID = id;
            }
        }

        private int? _ChannelID = null;
    }
}
