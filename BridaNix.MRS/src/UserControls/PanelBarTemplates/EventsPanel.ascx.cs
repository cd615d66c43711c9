/*
 * Builds the event-attachments navigation tree for a panel, with a user branch for everyone and a
 * matching system branch only for system administrators. Each branch holds an "all" link, a folder
 * per event group and a folder per category, all linking to the alerts page with level, bygroup or
 * bycat query values. Page_Load sets up the tree, adds three mini-button-bar buttons that call
 * client script, then builds the nodes. When the tree is complete, shared helpers expand the node
 * for the current page, adjust URLs for the frame and apply the toggle state kept in session under
 * "Evts".
 */
namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
    using System;
    using EvbeDex.Web;
    using EvbeDex.Web.Controls;
    using BridaNix.Data;
    using BridaNix.Data.Events;
    using BridaNix.MRS.HelperClasses;
    using BridaNix.HelperClasses;
    using System.Web;
    using Telerik.Web.UI;

    public class EventsPanel : SmarterPanelItem
    {
        protected ScriptBlock ScriptBlock1;
        protected MiniButtonBar MBB;
        protected RadTreeView EventsTV;

        /// <summary>
        /// The add, rename and delete folder properties all return the same popup page under the
        /// application's virtual path.
        /// </summary>
        public string AddFolderLocation
        {
            get { return WebPath.VirtualAppPath + "UserControls/Popups/frmEventGroup.aspx"; }
        }

        public string RenameFolderLocation
        {
            get { return WebPath.VirtualAppPath + "UserControls/Popups/frmEventGroup.aspx"; }
        }

        public string DeleteFolderLocation
        {
            get { return WebPath.VirtualAppPath + "UserControls/Popups/frmEventGroup.aspx"; }
        }

        /// <summary>
        /// Runs on every request, postbacks included, so the buttons and the whole tree are rebuilt
        /// each time rather than kept from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            STRadHelper.Setup(EventsTV, Page);
            LoadMBB();
            LoadNodes();
        }

        private void LoadNodes()
        {
            // Create new TreeViewContextMenu
            RadTreeViewContextMenu TreeViewContextMenu = new RadTreeViewContextMenu() { ID = "NormalContext" };
            STRadHelper.Setup(TreeViewContextMenu, Page);
            EventsTV.ContextMenus.Add(TreeViewContextMenu);

            RadMenuItemCollection menuItems = TreeViewContextMenu.Items;
            menuItems.Add(new RadMenuItem(Strings.ButtonBar.NewFolder) { Value = "NewFolder" });
            menuItems = TreeViewContextMenu.Items;
            menuItems.Add(new RadMenuItem(GlobalStrings.Edit) { Value = "Edit" });
            menuItems = TreeViewContextMenu.Items;
            menuItems.Add(new RadMenuItem(GlobalStrings.Delete) { Value = "Delete" });

            // Fixed nodes pass canEdit false so they are marked as neither editable nor deletable,
            // and an empty path leaves them without a link, acting only as containers.
            RadTreeNode usersEvents = AddNode(GlobalStrings.MyEventAttachments, "userGreen.gif", false, "", EventsTV.Nodes);
            usersEvents.Expanded = true;
            AddNode(GlobalStrings.AllEventAttachments, "allarticles.gif", false, WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=user", usersEvents.Nodes);
            RadTreeNode usersFolders = AddNode(Data.Strings.Menu.ByEventGroup, "folders.gif", false, "", usersEvents.Nodes);
            LoadUsersEventGroups(usersFolders);
            RadTreeNode usersCategories = AddNode(Data.Strings.Menu.ByCategory, "categories.gif", false, "", usersEvents.Nodes);
            LoadUsersCategories(usersCategories);

            // The system branch and its lookups are skipped entirely for users who are not system
            // administrators.
            if (UserHelper.ManagementUser.IsSysAdmin)
            {
                RadTreeNode systemEvents = AddNode(GlobalStrings.SystemEventAttachments, "domain.gif", false, "", EventsTV.Nodes);
                systemEvents.Expanded = true;
                AddNode(GlobalStrings.AllEventAttachments, "allarticles.gif", false, WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=system", systemEvents.Nodes);
                RadTreeNode systemFolders = AddNode(Data.Strings.Menu.ByEventGroup, "folders.gif", false, "", systemEvents.Nodes);
                LoadSystemEventGroups(systemFolders);
                RadTreeNode systemCategories = AddNode(Data.Strings.Menu.ByCategory, "categories.gif", false, "", systemEvents.Nodes);
                LoadSystemCategories(systemCategories);
            }

            // These steps must follow all node creation, because finding the current node,
            // rewriting URLs and restoring toggle state each walk the finished tree.
            RadTreeNode nodeWasFound;
            STRadHelper.FindAndExpandCurrentNode(EventsTV.Nodes, PageURL, out nodeWasFound);
            STRadHelper.SetupURLsForFrame(EventsTV.Nodes);
            STRadHelper.PerformTreeToggle(EventsTV, Session, "Evts");
        }

        /// <summary>
        /// Turns a resource key into its localized text. It is used for category names and for
        /// group names that begin with "@".
        /// </summary>
        private static string GlobalString(string str)
        {
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(str);
        }

        /// <summary>
        /// Creates a node with the given text and image and adds it to the parent collection. It
        /// returns the node so the caller can hang children under it. When canEdit is false, both
        /// canEdit and canDelete attributes are set to "false"; when true, neither attribute is
        /// set. A null or empty path leaves NavigateUrl unset.
        /// </summary>
        private RadTreeNode AddNode(string text, string image, bool canEdit, string path, RadTreeNodeCollection parent)
        {
            RadTreeNode node = new RadTreeNode()
            {
                Text = text,
                ImageUrl = ImagePath(image)
            };

            if (!canEdit)
            {
                node.Attributes["canEdit"] = "false";
                node.Attributes["canDelete"] = "false";
            }

            if (!String.IsNullOrEmpty(path))
            {
                node.NavigateUrl = path;
            }

            parent.Add(node);
            return node;
        }

        /// <summary>
        /// Adds one non-editable folder per user-level category. The display text is localized, but
        /// the node value and URL use the raw category, encoded, so "Low Disk" becomes
        /// bycat=Low+Disk. On an exception the problem is reported and the rest of the tree still
        /// loads, keeping any folders already added.
        /// </summary>
        private void LoadUsersCategories(RadTreeNode parent)
        {
            try
            {
                RadTreeNode categoryFolder;
                foreach (string category in EventRoot.GetEventCategories(false))
                {
                    categoryFolder = new RadTreeNode(GlobalString(category), category, WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=user&bycat=" + HttpUtility.UrlEncode(category));
                    categoryFolder.ImageUrl = ImagePath("folder.gif");
                    categoryFolder.Attributes["canEdit"] = "false";
                    categoryFolder.Attributes["canDelete"] = "false";

                    parent.Nodes.Add(categoryFolder);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Could not load user event categories", true, false);
            }
        }

        private void LoadSystemCategories(RadTreeNode parent)
        {
            try
            {
                RadTreeNode categoryFolder;
                // Passing true selects system-level categories, where the user loader passes
                // false.
                foreach (string category in EventRoot.GetEventCategories(true))
                {
                    categoryFolder = new RadTreeNode(GlobalString(category), category, WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=system&bycat=" + HttpUtility.UrlEncode(category));
                    categoryFolder.ImageUrl = ImagePath("folder.gif");
                    categoryFolder.Attributes["canEdit"] = "false";
                    categoryFolder.Attributes["canDelete"] = "false";
                    parent.Nodes.Add(categoryFolder);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Could not load system event categories", true, false);
            }
        }

        /// <summary>
        /// System event groups are those stored with a null user ID.
        /// </summary>
        private void LoadSystemEventGroups(RadTreeNode parent)
        {
            try
            {
                System.Collections.Generic.List<EventGroupEntity> egel = EventGroupEntity.GetByUserID(null);
                // With no groups stored, a default group is saved and shown, so the branch always
                // has at least one folder after this runs.
                if (egel.Count == 0)
                {
                    EventGroupEntity childSetting = new EventGroupEntity()
                    {
                        EventGroupName = "@DefaultEventGroup",
                        UserID = null
                    };
                    childSetting.Save();
                    egel.Add(childSetting);
                }
                string folderName;
                string value;
                RadTreeNode folder;
                foreach (EventGroupEntity egec in egel)
                {
                    folderName = egec.EventGroupName;
                    // A leading "@" marks the name as a resource key, so only those names are
                    // localized; other names display exactly as stored.
                    if (folderName.StartsWith("@"))
                        folderName = GlobalString(folderName);
                    // The link and node value use the stored name rather than the localized one,
                    // so the query value matches the group in the data regardless of display
                    // language.
                    value = WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=system&bygroup=" + HttpUtility.UrlEncode(egec.EventGroupName);
                    folder = new RadTreeNode(folderName, egec.EventGroupName, value);
                    folder.ImageUrl = ImagePath("folder.gif");
                    // The folder and level attributes carry the raw group name and its branch.
                    // Group folders get no canEdit or canDelete attributes, unlike the fixed nodes
                    // and category folders.
                    folder.Attributes["folder"] = egec.EventGroupName;
                    folder.Attributes["level"] = "system";

                    parent.Nodes.Add(folder);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Could not load system event groups", true, false);
            }
        }

        private void LoadUsersEventGroups(RadTreeNode parent)
        {
            try
            {
                // Same flow as the system loader, but filtered by the current user's ID, with any
                // default group saved under that user.
                System.Collections.Generic.List<EventGroupEntity> egel = EventGroupEntity.GetByUserID(UserHelper.ManagementUser.UserID);
                if (egel.Count == 0)
                {
                    EventGroupEntity childSetting = new EventGroupEntity()
                    {
                        EventGroupName = "@DefaultEventGroup",
                        UserID = UserHelper.ManagementUser.UserID
                    };
                    childSetting.Save();
                    egel.Add(childSetting);
                }
                string folderName;
                string value;
                RadTreeNode folder;
                foreach (EventGroupEntity egec in egel)
                {
                    folderName = egec.EventGroupName;
                    if (folderName.StartsWith("@"))
                        folderName = GlobalString(folderName);
                    value = WebPath.VirtualAppPath + "Alerts/frmAlerts.aspx?level=user&bygroup=" + HttpUtility.UrlEncode(egec.EventGroupName);
                    folder = new RadTreeNode(folderName, egec.EventGroupName, value);
                    folder.ImageUrl = ImagePath("folder.gif");
                    folder.Attributes["folder"] = egec.EventGroupName;
                    folder.Attributes["level"] = "user";

                    parent.Nodes.Add(folder);
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Could not load user event groups", true, false);
            }
        }

        /// <summary>
        /// Each button is given a name, enabled and disabled images, localized tooltip text, and
        /// the client script function it calls when clicked.
        /// </summary>
        private void LoadMBB()
        {
            MBB.AddButton("Add", "Add.png", "Add_Disabled.png", Data.Strings.ButtonBar.NewFolder, "AddFolder();");
            MBB.AddButton("Edit", "Edit.png", "Edit_Disabled.png", GlobalStrings.EditFolder, "EditFolder();");
            MBB.AddButton("Delete", "Delete.png", "Delete_Disabled.png", GlobalStrings.DeleteFolder, "DeleteFolder();");
        }
    }
}
