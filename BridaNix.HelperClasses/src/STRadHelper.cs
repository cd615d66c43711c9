using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.Providers;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// Sets up the Telerik controls of a page in one place: the site's own skin (the page theme)
    /// instead of the embedded one, and for the navigation trees the translation of their texts,
    /// their links into the content frame, the node of the current page and the expanded state
    /// kept from the visitor's last toggles.
    /// </summary>
    public static class STRadHelper
    {
        private static void SetSkin(SkinnedControl control, Page page)
        {
            if (control == null)
                return;
            control.EnableEmbeddedSkins = false;
            control.Skin = page != null && !string.IsNullOrEmpty(page.Theme) ? page.Theme : UserHelper.SelectedSkin;
        }

        /// <summary>
        /// The first tab and page view are selected on the first request, and the tab captions
        /// translated, by RadHelper's tab strip setup; then the site's skin is set.
        /// </summary>
        public static void Setup(RadTabStrip tabStrip, RadMultiPage multiPage, Page page)
        {
            if (tabStrip == null)
                return;
            RadHelper.SetupInternal(tabStrip, multiPage, page);
            SetSkin(tabStrip, page);
        }

        public static void Setup(RadCalendar control, Page page) { SetSkin(control, page); }
        /// <summary>
        /// The menu's captions are translated, and its links and client commands set, by RadHelper's
        /// menu setup on the first request; the items keep them in their view state, and a second
        /// setup would put the application path before the links again.
        /// </summary>
        public static void Setup(RadMenu control, Page page)
        {
            if (control == null)
                return;
            if (page == null || !page.IsPostBack)
                RadHelper.SetupInternal(control, page);
            SetSkin(control, page);
        }
        public static void Setup(RadPanelBar control, Page page) { SetSkin(control, page); }
        public static void Setup(RadTreeView control, Page page) { SetSkin(control, page); }
        public static void Setup(RadSplitter control, Page page) { SetSkin(control, page); }
        public static void Setup(RadWindowManager control, Page page) { SetSkin(control, page); }
        public static void Setup(RadDatePicker control, Page page) { SetupPicker(control, page); }
        public static void Setup(RadDateTimePicker control, Page page)
        {
            SetupPicker(control, page);
            if (control != null)
                SetupTimeView(control.TimeView);
        }

        public static void Setup(RadTimePicker control, Page page)
        {
            SetupPicker(control, page);
            if (control != null)
                SetupTimeView(control.TimeView);
        }

        private static void SetupPicker(DatePickerBase picker, Page page)
        {
            if (picker == null)
                return;
            SetSkin(picker, page);
            // The lower bound is the earliest date a user can enter.
            picker.MinDate = new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Business hours: 07:00 to 19:00 every 15 minutes, in 4 columns.
        /// </summary>
        private static void SetupTimeView(RadTimeView timeView)
        {
            timeView.StartTime = new TimeSpan(7, 0, 0);
            timeView.EndTime = new TimeSpan(19, 0, 0);
            timeView.Interval = new TimeSpan(0, 15, 0);
            timeView.Columns = 4;
        }

        public static void Setup(RadEditor editor, Page page, HttpBrowserCapabilities browser)
        {
            SetSkin(editor, page);
        }

        /// <summary>
        /// The spell checker checks in the user's own language.
        /// </summary>
        public static void Setup(UserEntity user, RadSpell spell, Page page)
        {
            SetSkin(spell, page);
            if (user != null && !string.IsNullOrEmpty(user.Language))
                spell.DictionaryLanguage = user.Language;
        }

        /// <summary>
        /// Lets the editor's image manager browse the common files, the user's own files and those of
        /// the user's departments, through <see cref="STRadFileBrowserProvider"/>.
        /// </summary>
        public static void AddUserResourceControls(RadEditor editor)
        {
            UserEntity user = UserHelper.ManagementUser.UserData;
            var paths = new List<string> { "/Common/" };
            if (user != null)
            {
                paths.Add(string.Format("/Users/{0}/", user.UserID));
                foreach (var group in GroupCache.GetByUser(user.UserID))
                {
                    string deptPath = string.Format("/Departments/{0}/", group.DepartmentID);
                    if (!paths.Contains(deptPath))
                        paths.Add(deptPath);
                }
            }
            editor.ImageManager.ContentProviderTypeName = typeof(STRadFileBrowserProvider).AssemblyQualifiedName;
            editor.ImageManager.ViewPaths = paths.ToArray();
            editor.ImageManager.UploadPaths = paths.ToArray();
            editor.ImageManager.DeletePaths = paths.ToArray();
        }

        #region Navigation trees

        /// <summary>
        /// Translates the node texts ("@key" and "#key" are global resources, "$key" a page string)
        /// and hides the nodes whose "Requires" features are off ("Roles" are checked by
        /// SetupURLsForFrame).
        /// </summary>
        public static void TranslateTree(RadTreeView tree, CustomPage page)
        {
            TranslateNodes(tree.Nodes, page);
        }

        private static void TranslateNodes(RadTreeNodeCollection nodes, CustomPage page)
        {
            foreach (RadTreeNode node in nodes)
            {
                string text = node.Text;
                if (text.Length > 1)
                {
                    if (text[0] == '@')
                        node.Text = ResourceManager.GetGlobalResourceString(text);
                    else if (text[0] == '$' && page != null)
                        node.Text = page.PageString(text.Substring(1));
                    else if (text[0] == '#')
                        node.Text = ResourceManager.GetGlobalResourceString(text.Substring(1));
                }

                string requires = node.Attributes["Requires"];
                if (!string.IsNullOrEmpty(requires))
                {
                    foreach (string single in requires.Split(','))
                    {
                        switch (single.Trim().ToLowerInvariant())
                        {
                            case "customfieldsenabled":
                                if (!GlobalSettings.Settings.CustomFieldsEnabled)
                                    node.Visible = false;
                                break;
                            case "enterprise":
                                if (!CustomPage.HasEnterpriseFunctionality)
                                    node.Visible = false;
                                break;
                            case "nohostedservicerestrictions":
                                if (GlobalSettings.WebConfigOption_HostedServiceRestrictions)
                                    node.Visible = false;
                                break;
                        }
                    }
                }

                if (node.Nodes.Count > 0)
                    TranslateNodes(node.Nodes, page);
            }
        }

        /// <summary>
        /// True when the management user holds one of the roles listed ("Agent", "SysAdmin",
        /// "DBAdmin"); the primary administrator counts as both administrators.
        /// </summary>
        private static bool HasOneOfRoles(string roles)
        {
            UserBase user = UserHelper.ManagementUser;
            foreach (string single in roles.Split(','))
            {
                switch (single.Trim().ToLowerInvariant())
                {
                    case "agent":
                        if (user.IsAgent) return true;
                        break;
                    case "sysadmin":
                        if (user.IsSysAdmin || user.IsPrimaryAdmin) return true;
                        break;
                    case "dbadmin":
                        if (user.IsDBAdmin || user.IsPrimaryAdmin) return true;
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes the tree's links open in the content frame of the main window (UpdateFrame), runs a
        /// node's "ClientSideCommand" when it has one, puts the application path in for "%VPath%",
        /// and hides the nodes the user holds none of the "Roles" for.
        /// </summary>
        public static void SetupURLsForFrame(RadTreeNodeCollection nodes)
        {
            foreach (RadTreeNode node in nodes)
            {
                string roles = node.Attributes["Roles"];
                if (!string.IsNullOrEmpty(roles) && !HasOneOfRoles(roles))
                    node.Visible = false;

                string command = node.Attributes["ClientSideCommand"];
                string url = node.NavigateUrl;
                if (!string.IsNullOrEmpty(command))
                    node.NavigateUrl = "javascript:" + command.Replace("%VPath%", WebPath.VirtualAppPathNS);
                else if (!string.IsNullOrEmpty(url) && !url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
                    node.NavigateUrl = string.Format("javascript:parent.UpdateFrame('{0}');", url.Replace("%VPath%", WebPath.VirtualAppPathNS).Replace("'", "\\'"));

                if (node.Nodes.Count > 0)
                    SetupURLsForFrame(node.Nodes);
            }
        }

        /// <summary>
        /// Selects the node that links to the given page and expands the nodes above it; found is
        /// null when no node links there.
        /// </summary>
        public static void FindAndExpandCurrentNode(RadTreeNodeCollection nodes, string pageUrl, out RadTreeNode found)
        {
            found = null;
            if (string.IsNullOrEmpty(pageUrl))
                return;
            found = FindNode(nodes, NormalizeUrl(pageUrl));
            if (found == null)
                return;
            found.Selected = true;
            for (RadTreeNode parent = found.ParentNode; parent != null; parent = parent.ParentNode)
                parent.Expanded = true;
        }

        private static RadTreeNode FindNode(RadTreeNodeCollection nodes, string url)
        {
            foreach (RadTreeNode node in nodes)
            {
                if (!string.IsNullOrEmpty(node.NavigateUrl) && NormalizeUrl(node.NavigateUrl) == url)
                    return node;
                RadTreeNode child = FindNode(node.Nodes, url);
                if (child != null)
                    return child;
            }
            return null;
        }

        /// <summary>
        /// The page part of a link, relative to the application and in lower case:
        /// "%VPath%/Tickets/frmTickets.aspx?mode=queue" and "/app/Tickets/frmTickets.aspx?mode=queue"
        /// both give "tickets/frmtickets.aspx?mode=queue".
        /// </summary>
        private static string NormalizeUrl(string url)
        {
            url = url.Replace("%VPath%", "");
            string appPath = WebPath.VirtualAppPath;
            if (appPath.Length > 1 && url.StartsWith(appPath, StringComparison.OrdinalIgnoreCase))
                url = url.Substring(appPath.Length);
            return url.TrimStart('/').ToLowerInvariant();
        }

        /// <summary>
        /// Restores the expanded state the visitor last gave the tree's nodes, kept in the session by
        /// CookieParser.ParseTreeToggle under "{prefix}_{node value}".
        /// </summary>
        public static void PerformTreeToggle(RadTreeView tree, HttpSessionState session, string prefix)
        {
            var state = session["TreeToggleState"] as Dictionary<string, bool>;
            if (state != null)
                ToggleNodes(tree.Nodes, state, prefix);
        }

        private static void ToggleNodes(RadTreeNodeCollection nodes, Dictionary<string, bool> state, string prefix)
        {
            foreach (RadTreeNode node in nodes)
            {
                bool expanded;
                if (!string.IsNullOrEmpty(node.Value) && state.TryGetValue(prefix + "_" + node.Value, out expanded))
                    node.Expanded = expanded;
                if (node.Nodes.Count > 0)
                    ToggleNodes(node.Nodes, state, prefix);
            }
        }

        #endregion
    }
}
