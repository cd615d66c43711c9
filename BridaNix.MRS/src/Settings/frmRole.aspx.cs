using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using S = BridaNix.MRS.HelperClasses;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Page to view/edit a role
    /// </summary>
    public partial class frmRole : HelperClasses.CustomPage
    {
        /// <summary>
        /// Id of the role to edit (0 if new)
        /// </summary>
        private int RoleId { get; set; }

        /// <summary>
        /// Events to load on loading of the page (before page_load)
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            // The role id comes from the query string on every request, because nothing else
            // carries it across postbacks. A value of 0 means a new role. Saving replaces it with
            // the id of the stored role.
            RoleId = Request.QueryInt("roleid", 0);

            //Each drop down that controls the RolePageActionPermissionType needs to have the onchange event
            ReportPermissions.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'Reports')";
            KbArticlePermissions_User.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'KBArticles')";
            KbArticlePermissions_Employee.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'KBArticles')";
            NewsItemPermissions_User.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'NewsItems')";
            NewsItemPermissions_Employee.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'NewsItems')";
            TicketPermissions.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'Tickets')";
            ManagePermissions.DropDownList.Attributes["onchange"] = "Dropdown_Changed(this, 'ManagementArea')";
            // A change of category shows and hides the employee-only tabs and dropdowns, and
            // disables the actions customers may not hold.
            RoleCategory.SelectedIndexChanged += new EventHandler(RoleCategory_SelectedIndexChanged);

            // The click handler is wired in OnInit so it is attached before ASP.NET raises
            // postback events.
            SaveIcon.Click += new EventHandler(SaveIcon_Click);

            // The checkbox lists are rebuilt here on every request, including postbacks, and the
            // KB lists are created as dynamic controls. They must exist before view state and
            // posted values are applied. If they were built later, the ticked boxes would be lost
            // on postback and SaveKbPermissions would find no KB controls.
            InitReports();
            InitKbArticles();
            InitNewsItems();
            InitTickets();
            InitManagementArea();
            
            base.OnInit(e);
        }

        private void RoleCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowAndHidePageObjects();
        }

        /// <summary>
        /// Shows or hides different page objects to differentiate what parts of the page should be visible when a role category is customer
        /// or employee
        /// </summary>
        private void ShowAndHidePageObjects()
        {
            // Only the Employee category counts as employee. Any other value, including no
            // selection, is treated as customer.
            bool showEverything = RoleCategory.SelectedValueInt == RoleEntity.RoleCategory_Employee ? true : false;

            TicketPermissions.Visible = showEverything;
            ReportPermissions.Visible = showEverything;
            KbArticlePermissions_Employee.Visible = showEverything;
            NewsItemPermissions_Employee.Visible = showEverything;
            ManagePermissions.Visible = showEverything;

            KbArticlePermissions_User.Visible = !showEverything;
            NewsItemPermissions_User.Visible = !showEverything;

            tabReports.Visible = showEverything;
            // The KB and News tabs are the only tabs customers can use, so they stay visible for
            // both categories.
            tabKBArticles.Visible = true;
            tabNewsItems.Visible = true;
            tabTickets.Visible = showEverything;
            tabManagementArea.Visible = showEverything;

            // A tab can be used only when its area's level is Custom. The KB and News tabs read
            // whichever dropdown variant matches the current category.
            string customPermission = ((int)PagePermissionType.Custom).ToString();

            tabReports.Enabled = ReportPermissions.SelectedValue.EqualsInvariant(customPermission);
            tabKBArticles.Enabled = (showEverything && KbArticlePermissions_Employee.SelectedValue.EqualsInvariant(customPermission)) ||
                              (!showEverything && KbArticlePermissions_User.SelectedValue.EqualsInvariant(customPermission));
            tabNewsItems.Enabled = (showEverything && NewsItemPermissions_Employee.SelectedValue.EqualsInvariant(customPermission)) ||
                              (!showEverything && NewsItemPermissions_User.SelectedValue.EqualsInvariant(customPermission));
            tabTickets.Enabled = TicketPermissions.SelectedValue.EqualsInvariant(customPermission);
            tabManagementArea.Enabled = ManagePermissions.SelectedValue.EqualsInvariant(customPermission);

            // The cast assumes every child of scKbArticles is a CheckBoxListSetting, which is all
            // InitKbArticles adds.
            foreach (var setting in scKbArticles.Controls)
            {
                CheckBoxListSetting kbCheckBoxListSetting = (CheckBoxListSetting)setting;
                foreach (ListItem item in kbCheckBoxListSetting.Items)
                {
                    // A customer may only hold the View action. Every other action is disabled and
                    // unticked here, so a later save cannot store it for a customer role.
                    item.Enabled = showEverything || item.Value == ((int)RolePageActionPermissionTypes.KbArticle_View).ToString();

                    if (!showEverything && !item.Enabled)
                    {
                        item.Selected = false;
                    }
                }
            }
            foreach (ListItem item in chkNewsItems.Items)
            {
                item.Enabled = showEverything || item.Value == ((int)RolePageActionPermissionTypes.NewsItem_View).ToString();

                if (!showEverything && !item.Enabled)
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// Binds the tab strip and multipage, if this is the first time the page is loaded loads in the data
        /// from the database
        /// </summary>        
        protected void Page_Load(object sender, EventArgs e)
        {
            // The tab strip is linked to the multipage on every request, because the link is not
            // kept between postbacks.
            TabStrip.MultiPageID = MP1.UniqueID;
            
            if (!IsPostBack)
            {
                FillDropdowns();
                
                // Initially disable all of the tabs
                tabReports.Enabled = false;
                tabKBArticles.Enabled = false;
                tabNewsItems.Enabled = false;
                tabTickets.Enabled = false;
                tabManagementArea.Enabled = false;
                
                // A new role has no stored data, so it keeps the first option of each dropdown.
                if (RoleId != 0)
                    LoadAll();

                // This runs for new roles too, so a new role starts with the customer layout,
                // because End Users is the first category.
                RoleCategory_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Gets the list of pages from the report engine and puts them into the report permissions checkboxlist
        /// </summary>
        private void InitReports()
        {
            // The list is cleared first because this runs on every request and would otherwise add
            // the reports again.
            chkReports.Items.Clear();

            //Get a list of report lookup values from the ReportEngine.  This allows role permissions to automatically be updated for new reports that are created.
            List<ListItem> reports = ReportingEngine.GetReportListItems(true, "reportLevel", "System", "");
            foreach (ListItem report in reports)
                chkReports.Items.Add(report);           
        }

        /// <summary>
        /// Initializes the Knowledge Base articles setting
        /// </summary>
        private void InitKbArticles()
        {
            // One checkbox list is built per KB category, in tree order. Each list offers every KB
            // action type.
            List<KBCategoryWithChildren> cats = KBCategoryWithChildren.GetHeirarchy();
            
            int rootId = BridaNix.HelperClasses.Caching.KBCategoryCache.GetRoot().KbCategoryID;
            List<RolePageActionPermissionTypeEntity> types = RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(RolePermissionsArea.KbArticles);

            List<KbArticleDisplay> displays = new List<KbArticleDisplay>();

            // Passing "Root\" as the prefix puts top-level categories under the root label. For
            // example, with a root label of "Root", a child "Billing" becomes "Root\Billing\".
            AddKbCategory(displays, cats, rootId, BridaNix.Data.Strings.Settings.frmRole.Root + @"\");

            foreach (KbArticleDisplay display in displays)
            {
                string name = display.CategoryPath;
                // The trailing separator is dropped for display, so "Root\Billing\Refunds\" is
                // shown as "Root\Billing\Refunds".
                if (name.EndsWithInvariant(@"\"))
                    name = name.Substring(0, name.Length - 1);

                CheckBoxListSetting setting = new CheckBoxListSetting();
                // The id embeds the category id after the only underscore. LoadKBPermissions and
                // SaveKbPermissions both parse it back out, so the id format must stay as it is.
                setting.ID = "chkKbPermissions_" + display.KbCategoryID.ToString();
                setting.colLabel.Text = name;

                setting.Items.Clear();
                foreach (RolePageActionPermissionTypeEntity type in types)
                {
                    setting.Items.Add(new ListItem()
                    {
                        Text = GlobalString(type.DisplayName),
                        Value = type.RolePageActionPermissionTypeID.ToString()
                    });
                }
                
                setting.RepeatDirection = RepeatDirection.Horizontal;
                setting.RepeatLayout = RepeatLayout.Table;
                setting.CssClass = "CheckBoxList";

                scKbArticles.Controls.Add(setting);
            }
        }

        /// <summary>
        /// Adds the kb categories to the check box list
        /// </summary>
        /// <param name="displays">Pass in an empty list</param>
        /// <param name="cats">Pass in top level cats</param>
        /// <param name="rootId">The Id of the Root cat</param>
        /// <param name="pathDisplay">Pass in blank or a path that goes before the name of the cat</param>
        private void AddKbCategory(List<KbArticleDisplay> displays, List<KBCategoryWithChildren> cats, int rootId, string pathDisplay)
        {
            // Siblings are sorted by name without regard to case, using the current culture, so
            // the list order can differ between server cultures. Each category is followed
            // directly by its descendants (depth-first).
            foreach (KBCategoryWithChildren cat in cats.OrderBy(c => c.CategoryName, StringComparer.CurrentCultureIgnoreCase))
            {
                string path;

                // The root category is always placed at index 0 and its path is reset to the root
                // label, wherever it is met in the tree.
                if (cat.KbCategoryID != rootId)
                {
                    path = pathDisplay + cat.CategoryName + @"\";
                    displays.Add(new KbArticleDisplay(cat.KbCategoryID, path));
                }

                else
                {
                    path = BridaNix.Data.Strings.Settings.frmRole.Root + @"\";
                    displays.Insert(0, new KbArticleDisplay(rootId, path));
                }

                // Children inherit this category's path as their prefix. For example,
                // "Root\Billing\" gives "Root\Billing\Refunds\".
                AddKbCategory(displays, cat.Children, rootId, path);
            }
        }

        /// <summary>
        /// Initializes the News Items Setting
        /// </summary>
        private void InitNewsItems()
        {
            chkNewsItems.Items.Clear();

            var types = RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(RolePermissionsArea.NewsItems);
            foreach (var type in types)
            {
                chkNewsItems.Items.Add(new ListItem()
                {
                    Text = GlobalString(type.DisplayName),
                    Value = type.RolePageActionPermissionTypeID.ToString()
                });
            }

            // The news list has one set of actions, not one per category, so its label is the root
            // label.
            chkNewsItems.LabelResourceID = BridaNix.Data.Strings.Settings.frmRole.Root;
            chkNewsItems.ShortLabelColumn = true;
        }

        /// <summary>
        /// Initialized the Tickets Setting
        /// </summary>
        private void InitTickets()
        {
            chkTickets.Items.Clear();

            List<RolePageActionPermissionTypeEntity> types = RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(RolePermissionsArea.Tickets);
            ListItem item;
            foreach (RolePageActionPermissionTypeEntity type in types)
            {
                item = new ListItem()
                {
                    Text = GlobalString(type.DisplayName),
                    Value = type.RolePageActionPermissionTypeID.ToString()
                };
                chkTickets.Items.Add(item);
            }
        }

        /// <summary>
        /// Initializes the management area setting
        /// </summary>
        private void InitManagementArea()
        {
            chkManagementArea.Items.Clear();

            List<RolePageActionPermissionTypeEntity> types = RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(RolePermissionsArea.ManagementArea);
            ListItem item;
            foreach (RolePageActionPermissionTypeEntity type in types)
            {
                item = new ListItem()
                {
                    Text = GlobalString(type.DisplayName),
                    Value = type.RolePageActionPermissionTypeID.ToString()
                };
                chkManagementArea.Items.Add(item);
            }
        }

        /// <summary>
        /// Fills up all of the dropdowns on the page excluding the dropdowns that are dependant on the role type (IE: Create and Delete Ability will depend on employee vs. customer)
        /// </summary>
        private void FillDropdowns()
        {
            // Which options each dropdown offers is decided by FillDropdown, based on which
            // control is passed in.
            FillDropdown(KbArticlePermissions_Employee);
            FillDropdown(KbArticlePermissions_User);

            FillDropdown(NewsItemPermissions_Employee);
            FillDropdown(NewsItemPermissions_User);

            FillDropdown(ReportPermissions);
            FillDropdown(TicketPermissions);
            FillDropdown(ManagePermissions);

            // End Users is added first, so it is the default category for a new role.
            RoleCategory.Items.Add(GlobalStrings.EndUsers, RoleEntity.RoleCategory_EndUser);
            RoleCategory.Items.Add(GlobalStrings.Employees, RoleEntity.RoleCategory_Employee);
        }

        /// <summary>
        /// Called when the save button is clicked, saves all of the information about the roles
        /// </summary>        
        private void SaveIcon_Click(object sender, EventArgs e)
        {
            //get existing role or create the new one
            RoleEntity role = RoleEntity.Get(Convert.ToInt16(RoleId));
            if (role == null)
            {
                role = new RoleEntity();
                // The new role goes after all existing roles in display order. For example, if the
                // highest order is 7, the new role gets 8.
                role.DisplayOrder = RoleEntity.GetAll().Max(r => r.DisplayOrder) + 1;
                role.IsCustomRole = true;
            }

            // Only custom roles can be renamed. Built-in roles keep their name, and only their
            // description is updated.
            if (role.IsCustomRole)
            {
                role.RoleName = this.RoleName.Text;
            }
            role.Description = RoleName.Text;
            role.ApplyParentKbCategoryPermissions = ApplyParentKbCategoryPermissions.Checked;
            role.RoleCategory = RoleCategory.SelectedValueInt.GetValueOrDefault();

            //save role before applying the permissions
            role.Save();

            // The Save methods below read RoleId, so it must hold the id of the stored role before
            // they run.
            this.RoleId = role.RoleID;

            //save role permissions
            SaveReportPermissions();
            SaveNewsPermissions();
            SaveKbPermissions();
            SaveTicketPermissions();
            SaveManagePermissions();

            // Cached effective permissions are cleared so the changed role takes effect without
            // waiting for the cache to expire.
            BridaNix.HelperClasses.Security.EffectiveRolePermissions.Clear();

            // The page redirects only when no failure message was set, so any errors stay visible
            // on the page.
            if (ResultFailure.Length == 0)
                Response.Redirect("frmRoles.aspx?pagesrc=" + Request.QueryString["pagesrc"]);
        }

        /// <summary>
        /// Loads In all of the data from the database
        /// </summary>
        private void LoadAll()
        {
            RoleEntity role = RoleEntity.Get(Convert.ToInt16(RoleId));
            List<RoleAreaPermissionEntity> rolePermissions = RoleAreaPermissionEntity.GetByRoleID(role.RoleID);

            // The description is shown, not the name, and it can be edited only for custom roles.
            RoleName.Text = role.DisplayDescription;
            RoleName.ReadOnly = !role.IsCustomRole;

            RoleCategory.SelectedValue = role.RoleCategory.ToString();

            ApplyParentKbCategoryPermissions.Checked = role.ApplyParentKbCategoryPermissions;

            foreach (RoleAreaPermissionEntity p in rolePermissions)
            {
                // Each stored area record sets its dropdown level. It also enables the tab only
                // when that level is Custom.
                switch ((RolePermissionsArea)p.RolePermissionsArea)
                {
                    // KB
                    case RolePermissionsArea.KbArticles:
                        // KB and News levels go into the dropdown that matches the role's
                        // category, because only that one is visible and saved.
                        if (role.RoleCategory == RoleEntity.RoleCategory_Employee)
                        {
                            KbArticlePermissions_Employee.SelectedValue = p.PagePermissionType.ToString();
                            tabKBArticles.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        }
                        else
                        {
                            KbArticlePermissions_User.SelectedValue = p.PagePermissionType.ToString();
                            tabKBArticles.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        }
                        break;

                    //News
                    case RolePermissionsArea.NewsItems:
                        if (role.RoleCategory == RoleEntity.RoleCategory_Employee)
                        {
                            NewsItemPermissions_Employee.SelectedValue = p.PagePermissionType.ToString();
                            tabNewsItems.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        }
                        else
                        {
                            NewsItemPermissions_User.SelectedValue = p.PagePermissionType.ToString();
                            tabNewsItems.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        }
                        break;

                    //Reports
                    case RolePermissionsArea.Reports:
                        ReportPermissions.SelectedValue = p.PagePermissionType.ToString();
                        tabReports.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        break;

                    //Tickets
                    case RolePermissionsArea.Tickets:
                        TicketPermissions.SelectedValue = p.PagePermissionType.ToString();
                        tabTickets.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        break;

                    //Management
                    case RolePermissionsArea.ManagementArea:
                        ManagePermissions.SelectedValue = p.PagePermissionType.ToString();
                        tabManagementArea.Enabled = p.PagePermissionType == (int)PagePermissionType.Custom;
                        break;

                    default: break;
                }
            }

            // Cannot change the permissions for the roles of System or Database Administrators.
            if (RoleId == RoleEntity.Role_DatabaseAdministrator ||
                RoleId == RoleEntity.Role_SystemAdministrator)
            {
                KbArticlePermissions_Employee.ReadOnly = true;
                KbArticlePermissions_Employee.LabelForReadOnlyMode.Text = GlobalStrings.FullControl;

                NewsItemPermissions_Employee.ReadOnly = true;
                NewsItemPermissions_Employee.LabelForReadOnlyMode.Text = GlobalStrings.FullControl;

                ReportPermissions.ReadOnly = true;
                ReportPermissions.LabelForReadOnlyMode.Text = GlobalStrings.FullControl;

                TicketPermissions.ReadOnly = true;
                TicketPermissions.LabelForReadOnlyMode.Text = GlobalStrings.FullControl;

                ManagePermissions.ReadOnly = true;
                ManagePermissions.LabelForReadOnlyMode.Text = GlobalStrings.FullControl;
            }


            //The default groups are locked, show that they need to be this category
            if (!role.IsCustomRole)
            {
                RoleCategory.SelectedValue = role.RoleCategory.ToString();
                RoleCategory.ReadOnly = true;
                RoleCategory.LabelForReadOnlyMode.Text = role.RoleCategoryName;
            }

            // The individual checkboxes are loaded after the dropdowns. Their values are shown
            // even when the area is not Custom.
            LoadReportPermissions();
            LoadNewsItemPermissions();
            LoadKBPermissions();
            LoadTicketPermissions();
            LoadManagePermissions();
        }

        /// <summary>
        /// Loads the permissions for all the reports
        /// </summary>
        private void LoadReportPermissions()
        {
            List<RolePermissionEntity> rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, RolePermissionsArea.Reports);
            foreach (ListItem li in chkReports.Items)
            {
                // An item is ticked if any stored row for this report GUID is allowed. Duplicate
                // rows make no difference.
                li.Selected = rolePermissions.Count(p => p.ReportItemGuid.EqualsInvariant(li.Value) && p.IsAllowed) > 0;
            }
        }

        /// <summary>
        /// Loads the permissions for the news items
        /// </summary>
        private void LoadNewsItemPermissions()
        {
            List<RolePermissionEntity> rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, RolePermissionsArea.NewsItems);
            foreach (ListItem li in chkNewsItems.Items)
            {
                li.Selected = rolePermissions.Count(p => p.RolePageActionPermissionTypeID.ToString().EqualsInvariant(li.Value) && p.IsAllowed) > 0;
            }
        }

        /// <summary>
        /// Loads the permissions for the tickets
        /// </summary>
        private void LoadTicketPermissions()
        {
            List<RolePermissionEntity> rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, RolePermissionsArea.Tickets);
            foreach (ListItem li in chkTickets.Items)
            {
                li.Selected = rolePermissions.Count(p => p.RolePageActionPermissionTypeID.ToString().EqualsInvariant(li.Value) && p.IsAllowed) > 0;
            }
        }

        /// <summary>
        /// Loads the permissions for the management area
        /// </summary>
        private void LoadManagePermissions()
        {
            List<RolePermissionEntity> rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, RolePermissionsArea.ManagementArea);
            foreach (ListItem li in chkManagementArea.Items)
            {
                li.Selected = rolePermissions.Count(p => p.RolePageActionPermissionTypeID.ToString().EqualsInvariant(li.Value) && p.IsAllowed) > 0;
            }
        }

        /// <summary>
        /// Loads the permissions for the kb articles
        /// </summary>
        private void LoadKBPermissions()
        {
            List<RolePermissionEntity> rolePermissions = RolePermissionEntity.GetByRoleIDAndRolePermissionsArea(RoleId, RolePermissionsArea.KbArticles);

            //Go through every control, each KB control has an id like "chkKbPermissions_{id}"
            //Parse the ID out and see if it is an integer.  If it is, then the control must be a KB permissions checkbox list.
            foreach (CheckBoxListSetting kbCheckBoxList in scKbArticles.Controls)
            {
                try
                {
                    int catid;
                    // An id whose suffix is not an integer is skipped. The empty catch also skips
                    // any control whose id is shorter than the prefix.
                    if (!int.TryParse(kbCheckBoxList.ID.Substring("chkKbPermissions_".Length), out catid))
                        continue;

                    foreach (ListItem li in kbCheckBoxList.Items)
                    {
                        // A match needs the action type, the allowed flag and the category, so the
                        // same action is kept separately for each category.
                        li.Selected = rolePermissions.Count(p => p.RolePageActionPermissionTypeID.ToString().EqualsInvariant(li.Value) && p.IsAllowed && p.KbCategoryID == catid) > 0;
                    }
                }
                catch { }
            }
        }
 
        /// <summary>
        /// Fills in a dropdown with the appropriate values
        /// </summary>
        /// <param name="setting">The setting the dropdown belongs to</param>
        private void FillDropdown(DropDownSetting setting)
        {
            DropDownList dropDown = setting.DropDownList;
            dropDown.Items.Clear();

            // Options by dropdown. Customer KB and News: Read Only, None and Custom. Employee KB
            // and News: all five levels. Reports and Management: Full Control, None and Custom.
            // Tickets: Full Control, Modify and Custom.
            if (setting != KbArticlePermissions_User && setting != NewsItemPermissions_User)
                dropDown.Items.Add(GlobalStrings.FullControl, (int)PagePermissionType.Full_Control);

            if (setting != KbArticlePermissions_User && setting != NewsItemPermissions_User &&
                setting != ReportPermissions && setting != ManagePermissions)
                dropDown.Items.Add(GlobalStrings.Modify, (int)PagePermissionType.Modify);

            if (setting != ReportPermissions && setting != TicketPermissions && setting != ManagePermissions)
                dropDown.Items.Add(GlobalStrings.ReadOnly, (int)PagePermissionType.ReadOnly);

            if (setting != TicketPermissions)
                dropDown.Items.Add(GlobalStrings.None, (int)PagePermissionType.None);

            // Custom is always offered, and it is always the last option.
            dropDown.Items.Add(GlobalStrings.Custom, (int)PagePermissionType.Custom);
        }

        #region Save Permissions

        /// <summary>
        /// Saves the report permissions
        /// </summary>
        private void SaveReportPermissions()
        {
            RolePermissionsArea permissionsArea = RolePermissionsArea.Reports;
            //get the main role permission area
            RoleAreaPermissionEntity roleAreaPermission = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(this.RoleId, permissionsArea);

            // this is how we save the items in the db with the role permissions
            List<RolePageActionPermissionTypeEntity> roleTypes = RolePageActionPermissionTypeEntity.GetByRolePermisisonsArea(permissionsArea);

            // find out which access dropdown value is selected
            PagePermissionType selectedRoleAreaPermission = (PagePermissionType)ReportPermissions.SelectedValueInt.Value;

            // The area level is stored for every choice. The individual rows below are replaced
            // only when the level is Custom. For any other level, the existing rows are left in
            // the database.
            roleAreaPermission = SetRoleAreaPermission(permissionsArea, roleAreaPermission, selectedRoleAreaPermission);
            
            //if there is a role associated with and its custom, get saving
            if (selectedRoleAreaPermission != PagePermissionType.Custom)
                return;

            //delete all existing ones
            RolePermissionEntity.DeleteAllForRoleIDAndRolePermissionArea(this.RoleId, permissionsArea);

            foreach (ListItem li in chkReports.Items)
            {
                if (li.Selected)
                {
                    RolePermissionEntity rolepermission = new RolePermissionEntity
                        {
                            RoleAreaPermissionsID = roleAreaPermission.RoleAreaPermissionsID,
                            RoleID = (short)RoleId,
                            RolePageActionPermissionTypeID = roleTypes.First().RolePageActionPermissionTypeID,
                            ReportItemGuid = li.Value,
                            IsAllowed = li.Selected
                        };
                    rolepermission.Save();
                }
            }
        }

        /// <summary>
        /// Saves the role area permissions
        /// </summary>
        /// <param name="permissionsArea">The area in which the permission belongs</param>
        /// <param name="roleAreaPermission">The permission to save</param>
        /// <param name="selectedRoleAreaPermission">The permission type being saved</param>
        /// <returns>role Area Permission that was saved</returns>
        private RoleAreaPermissionEntity SetRoleAreaPermission(RolePermissionsArea permissionsArea, RoleAreaPermissionEntity roleAreaPermission, PagePermissionType selectedRoleAreaPermission)
        {
            // if one doesn't exist, create one
            if (roleAreaPermission == null)
            {
                roleAreaPermission = new RoleAreaPermissionEntity
                    {
                        RoleID = (short)RoleId,
                        RolePermissionsArea = (int)permissionsArea,
                        PagePermissionType = (int)selectedRoleAreaPermission
                    };
                roleAreaPermission.Save();
            }
                // if it is different than what it was, then update it
            else if (roleAreaPermission.PagePermissionType != (int)selectedRoleAreaPermission)
            {
                roleAreaPermission.PagePermissionType = (int)selectedRoleAreaPermission;
                roleAreaPermission.Save();
            }
            return roleAreaPermission;
        }

        /// <summary>
        /// Saves the ticket permissions
        /// </summary>
        private void SaveTicketPermissions()
        {
            //get the main role permission area
            RoleAreaPermissionEntity roleAreaPermission = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(RoleId, RolePermissionsArea.Tickets);

            // find out which access dropdown value is selected
            PagePermissionType selectedRoleAreaPermission = (PagePermissionType)TicketPermissions.SelectedValueInt.Value;

            roleAreaPermission = SetRoleAreaPermission(RolePermissionsArea.Tickets, roleAreaPermission, selectedRoleAreaPermission);
            
            //if there is a role associated with and its custom, get saving
            if (selectedRoleAreaPermission != PagePermissionType.Custom)
                return;

            //delete all existing ones
            RolePermissionEntity.DeleteAllForRoleIDAndRolePermissionArea(this.RoleId, RolePermissionsArea.Tickets);

            foreach (ListItem li in chkTickets.Items)
            {
                if (li.Selected)
                {
                    RolePermissionEntity rolepermission = new RolePermissionEntity
                        {
                            RoleAreaPermissionsID = roleAreaPermission.RoleAreaPermissionsID,
                            RoleID = (short)RoleId,
                            RolePageActionPermissionTypeID = Convert.ToInt32(li.Value),
                            IsAllowed = li.Selected
                        };
                    rolepermission.Save();
                }
            }
        }

        /// <summary>
        /// Saves the management area permissions
        /// </summary>
        private void SaveManagePermissions()
        {
            //get the main role permission area
            RoleAreaPermissionEntity roleAreaPermission = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(RoleId, RolePermissionsArea.ManagementArea);

            // find out which access dropdown value is selected
            PagePermissionType selectedRoleAreaPermission = (PagePermissionType)ManagePermissions.SelectedValueInt.Value;

            roleAreaPermission = SetRoleAreaPermission(RolePermissionsArea.ManagementArea, roleAreaPermission, selectedRoleAreaPermission);
            //if there is a role associated with and its custom, get saving
            if (selectedRoleAreaPermission != PagePermissionType.Custom)
                return;

            //delete all existing ones
            RolePermissionEntity.DeleteAllForRoleIDAndRolePermissionArea(this.RoleId, RolePermissionsArea.ManagementArea);

            foreach (ListItem li in chkManagementArea.Items)
            {
                if (li.Selected)
                {
                    RolePermissionEntity rolepermission = new RolePermissionEntity
                    {
                        RoleAreaPermissionsID = roleAreaPermission.RoleAreaPermissionsID,
                        RoleID = (short)RoleId,
                        RolePageActionPermissionTypeID = Convert.ToInt32(li.Value),
                        IsAllowed = li.Selected
                    };
                    rolepermission.Save();
                }
            }
        }

        /// <summary>
        /// Saves the news permissions
        /// </summary>
        private void SaveNewsPermissions()
        {
            //get the main role permission area
            RoleAreaPermissionEntity roleAreaPermission = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(RoleId, RolePermissionsArea.NewsItems);

            // find out which access dropdown value is selected
            PagePermissionType selectedRoleAreaPermission;
            // The dropdown matching the chosen category supplies the level. This mirrors LoadAll.
            if (RoleCategory.SelectedValueInt.GetValueOrDefault() == RoleEntity.RoleCategory_Employee)
                selectedRoleAreaPermission = (PagePermissionType)NewsItemPermissions_Employee.SelectedValueInt.Value;
            else
                selectedRoleAreaPermission = (PagePermissionType)NewsItemPermissions_User.SelectedValueInt.Value;

            roleAreaPermission = SetRoleAreaPermission(RolePermissionsArea.NewsItems, roleAreaPermission, selectedRoleAreaPermission);
            
            //if there is a role associated with and its custom, get saving
            if (selectedRoleAreaPermission != PagePermissionType.Custom)
                return;

            //delete all existing ones
            RolePermissionEntity.DeleteAllForRoleIDAndRolePermissionArea(RoleId, RolePermissionsArea.NewsItems);

            foreach (ListItem li in chkNewsItems.Items)
            {
                if (li.Selected)
                {
                    RolePermissionEntity rolepermission = new RolePermissionEntity
                        {
                            RoleAreaPermissionsID = roleAreaPermission.RoleAreaPermissionsID,
                            RoleID = (short)RoleId,
                            RolePageActionPermissionTypeID = Convert.ToInt32(li.Value),
                            IsAllowed = li.Selected
                        };
                    rolepermission.Save();
                }
            }
        }

        /// <summary>
        /// Saves the KB permissions
        /// </summary>
        private void SaveKbPermissions()
        {
            //get the main role permission area
            RoleAreaPermissionEntity roleAreaPermission = RoleAreaPermissionEntity.GetByRolePermissionsAreaAndRoleID(this.RoleId, RolePermissionsArea.KbArticles);

            // find out which access dropdown value is selected
            PagePermissionType selectedRoleAreaPermission;
            // The KB level comes from the dropdown that matches the category, as in
            // SaveNewsPermissions.
            if (RoleCategory.SelectedValueInt.GetValueOrDefault() == RoleEntity.RoleCategory_Employee)
                selectedRoleAreaPermission = (PagePermissionType)KbArticlePermissions_Employee.SelectedValueInt.Value;
            else
                selectedRoleAreaPermission = (PagePermissionType)KbArticlePermissions_User.SelectedValueInt.Value;

            roleAreaPermission = SetRoleAreaPermission(RolePermissionsArea.KbArticles, roleAreaPermission, selectedRoleAreaPermission);
            
            //if there is a role associated with and its custom, get saving
            if (selectedRoleAreaPermission != PagePermissionType.Custom)
                return;

            //delete all existing ones
            RolePermissionEntity.DeleteAllForRoleIDAndRolePermissionArea(this.RoleId, RolePermissionsArea.KbArticles);

            // OfType skips any non-list child, unlike the casts in the load and show methods.
            IEnumerable<CheckBoxListSetting> kbCheckBoxSettings = scKbArticles.Controls.OfType<CheckBoxListSetting>();
            foreach (CheckBoxListSetting kbCheckBoxList in kbCheckBoxSettings)
            {
                // The category id is the text after the first underscore of
                // "chkKbPermissions_{id}". A second underscore in the prefix would break this
                // parse.
                int catid = Convert.ToInt32((kbCheckBoxList.ID.Split('_'))[1]);

                foreach (ListItem li in kbCheckBoxList.Items)
                {
                    if (li.Selected)
                    {
                        RolePermissionEntity rolepermission = new RolePermissionEntity
                            {
                                RoleAreaPermissionsID = roleAreaPermission.RoleAreaPermissionsID,
                                RoleID = (short)RoleId,
                                RolePageActionPermissionTypeID = Convert.ToInt32(li.Value),
                                IsAllowed = li.Selected,
                                KbCategoryID = catid
                            };
                        rolepermission.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a KB category id with its display path, used only while building the checkbox
        /// lists.
        /// </summary>
        private class KbArticleDisplay
        {
            public KbArticleDisplay(int kbCategoryId, string categoryPath)
            {
                this.KbCategoryID = kbCategoryId;
                this.CategoryPath = categoryPath;
            }

            public int KbCategoryID { get; set; }

            public string CategoryPath { get; set; }
        }

        #endregion
    }
}
