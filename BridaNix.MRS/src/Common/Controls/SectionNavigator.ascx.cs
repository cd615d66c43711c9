/*
 * Builds a side-navigation tree from an XML file named after the current section, then fills fixed
 * nodes with the user's favorite and custom reports. Page_Load gets the section name from the
 * request and confines the file path to App_Data\Navigation. It then parses the file with a
 * recursive reader walk, where each node element becomes a tree node whose attributes set value,
 * text, links, visibility and selection. After loading, the saved report lists are filled and
 * PerformTreeToggle is run; when enterprise functionality is licensed, a survey root is added for
 * the UserReports section. Any exception in that sequence drops to a fallback that, when a
 * TopBarSection hash value exists, expires a hash cookie and redirects to the root page.
 */
using System;
using System.IO;
using System.Xml;
using EvbeDex.Common.XSS;
using EvbeDex.Web;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses.Licensing;
using BridaNix.HelperClasses.Tree.Menus;
using BridaNix.MRS.HelperClasses;
using System.Web;
using EvbeDex.Common;

namespace BridaNix.MRS.Common.Controls
{
    public class SectionNavigator : SmarterPanelItem
    {
        protected System.Web.UI.WebControls.Literal HeaderText;
        protected HyperTreeView treeView;
        protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;

        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = PanelText;

            // SE-5181 - Preserve tree expanded state
            treeView.Options.ClientExpanded = "RecordTreeExpanded";
            treeView.Options.ClientCollapsed = "RecordTreeCollapsed";

            try
            {
                // always reload from the xml file so that favorites doesn't become stale
                string sectionName = NavigationSection.GetCurrentSectionName(Request);

                //pull data (from folder relative to the physical root of THIS APPLICATION)
                LoadTreeFromFile(GetNavigationFilePath(sectionName));

                //load
                LoadSavedNodes();

                // Runs only after the XML nodes and the saved report nodes are in the tree,
                // passing "NAV" as its key.
                PerformTreeToggle(treeView, this.Session, "NAV");
                
                if (LicensingHelper.HasEnterpriseFunctionality)
                {
                    // The survey root is added only when both the licensing flag holds and the
                    // section is UserReports.
                    if (sectionName.EqualsInvariant("UserReports"))
                        SurveyMenu.CreateTreeRoot(Page, treeView);
                }
            }
            catch
            {
                //treeView is null. the section name is invalid
                string sectionName = CookieParser.GetCookieHashValue(Request, "TopBarSection");

                // Reached from any exception above, such as the ArgumentException from
                // GetNavigationFilePath, a missing file, or a bad boolean attribute. Without a
                // TopBarSection hash value, the exception is swallowed and the panel renders with
                // whatever nodes were added before the failure.
                if (!sectionName.IsNullOrEmpty())
                {
                    HttpCookie hashCookie = Request.Cookies.Get("STHashCookie");
                    if (hashCookie != null)
                    {
                        //expired
                        hashCookie.Expires = DateTime.UtcNow.AddYears(-5);

                        Response.Cookies.Set(hashCookie);

                        // With the default endResponse behaviour, Redirect ends the current
                        // request at this point.
                        Response.Redirect("~/root.aspx");
                    }
                }
            }
        }


        private static string GetNavigationFilePath(string sectionName)
        {
            // GetFullPath canonicalizes the folder, keeping the trailing separator, so the prefix
            // test below compares normalized paths.
            string baseFolder = Path.GetFullPath(EvbeDex.Web.WebPath.PhysicalAppPath + "\\App_Data\\Navigation\\");
            // Example: "TrackTickets" gives <app>\App_Data\Navigation\TrackTickets.xml and passes.
            // "..\Web" normalizes to <app>\App_Data\Web.xml, which fails the prefix test and
            // throws.
            string fullPath = Path.GetFullPath(baseFolder + sectionName + ".xml");
            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid section name.", "sectionName");
            return fullPath;
        }

        private void LoadSavedNodes()
        {
            // Matches the value attribute read from the XML, so a report list is filled only when
            // the file declares a node with that exact value.
            HyperTreeViewNode savedChildren = treeView.Nodes.FindNodeByValue("ReportFavorites");
            if (savedChildren != null)
                FillTreeItem_ReportFavorites(savedChildren);

            savedChildren = treeView.Nodes.FindNodeByValue("ReportCustom");
            if (savedChildren != null)
                FillTreeItem_ReportCustom(savedChildren);
        }


        /// <summary>
        /// Fills the side nav tree with the custom reports
        /// </summary>
        /// <param name="node">The node that will be filled with items</param>
        private static void FillTreeItem_ReportCustom(HyperTreeViewNode node)
        {
            // Unlike favorites, an empty result adds no placeholder, so the parent node is left
            // with no children.
            var customReports = CustomReportEntity.GetByUser(UserHelper.ManagementUser.UserID);

            foreach (var customReport in customReports)
            {
                // The URL is escaped for a single-quoted script string before being placed in
                // UpdateFrame. The display name passes through SanitizeForHtml before becoming
                // node text.
                var url = string.Format("{0}/Reports/ViewReport.aspx?customId={1}", WebPath.VirtualAppPathNS, customReport.CustomReportID);
                var item = new HyperTreeViewNode
                {
                    Text = customReport.DisplayName.SanitizeForHtml(),
                    Value = customReport.CustomReportID.ToString(),
                    ImageName = "",
                    ClientSideCommand = "UpdateFrame('" + url.SanitizeForScript() + "');"
                };

                node.Nodes.Add(item);
            }
        }

        /// <summary>
        /// Fills the side nav tree with the favorite reports
        /// </summary>
        /// <param name="node">The node that will be filled with items</param>
        private static void FillTreeItem_ReportFavorites(HyperTreeViewNode node)
        {
            var favorites = FavoriteReportEntity.GetByUser(UserHelper.ManagementUser.UserID);
            // An empty favorites list gets one non-link "no items" entry with the s.gif image
            // instead of report links.
            if (favorites.Count > 0)
            {
                foreach (var favorite in favorites)
                {
                    var url = string.Format("{0}/Reports/ViewReport.aspx?favoriteId={1}", WebPath.VirtualAppPathNS, favorite.FavoriteReportID);
                    var item = new HyperTreeViewNode
                                   {
                                       Text = favorite.DisplayName.SanitizeForHtml(),
                                       Value = favorite.FavoriteReportID.ToString(),
                                       ImageName = "",
                                       ClientSideCommand = "UpdateFrame('" + url.SanitizeForScript() + "');"
                                   };

                    node.Nodes.Add(item);
                }
            }
            else
            {
                var item = new HyperTreeViewNode
                               {
                                   Text = GlobalStrings.NoItems,
                                   ImageName = "s.gif"
                               };
                node.Nodes.Add(item);
            }
        }

        /// <summary>Loads a NavigationMenu.xml config file. Assumes the file name matches the BridaNix section name i.e. TrackTickets.xml</summary>
        /// <param name="filename">The full path to the navigation menu file</param>
        private void LoadTreeFromFile(string filename)
        {
            //assumes the file name matches the SmartertTrack section name i.e. TrackTickets.xml
            using (XmlTextReader reader = new XmlTextReader(filename))
            {
                // A null resolver stops the reader from fetching external resources, such as DTDs
                // or entities, that the file references.
                reader.XmlResolver = null;
                // Load_Node consumes each node element through its matching end tag, so this loop
                // only meets node elements that are not nested in another node. Other element
                // names are read past.
                while (reader.Read()) // read to first element node.
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name.ToLowerInvariant())
                        {
                            case "node":
                                string currentSection = NavigationSection.GetCurrentSectionName(Request);
                                // The selected node comes from a cookie hash value keyed "t_" plus
                                // the section name. It is looked up once per top-level node and
                                // passed down the recursion.
                                string selectedNodeId = CookieParser.GetCookieHashValue(Request, "t_" + currentSection);

                                Load_Node(reader, treeView.Nodes, selectedNodeId);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the current user meets the comma separated requirements of a tree node
        /// </summary>
        /// <param name="requirements">Requirements to check</param>
        /// <returns>A true value is permission was found</returns>
        public bool HasPermissions(string requirements)
        {
            // Example: "A,B" becomes ["A","B"]. Entries are not trimmed, so "A, B" yields " B".
            string[] requirementSplit = requirements.Split(new[] { ',' });

            if (requirementSplit.Length == 0)
                return true;

            return Global.CheckTreeRequirements(requirementSplit);
        }

        private void Load_Node(XmlTextReader reader, HyperTreeViewNodeCollection collection, string selectedNodeID)
        {
            HyperTreeViewNode node = new HyperTreeViewNode();
            // The node joins its parent collection before attributes are read. Its position
            // therefore follows document order, and it stays in the tree even if a later attribute
            // fails to parse.
            collection.Add(node);
            node.ImageName = null;

            bool isDefault = false;

            for (int i = 0; i < reader.AttributeCount; i++)
            {
                reader.MoveToAttribute(i);
                switch (reader.Name.ToLowerInvariant())
                {
                    case "value":
                        node.Value = reader.Value;
                        break;
                    case "expanded":
                        // bool.Parse accepts "true" or "false" in any case and throws
                        // FormatException otherwise, which ends loading through Page_Load's catch.
                        node.Expanded = bool.Parse(reader.Value);
                        break;
                    case "imageurl":
                        node.ImageName = reader.Value;
                        break;
                    case "default":
                        isDefault = bool.Parse(reader.Value);
                        break;
                    case "navigateurl":
                        string url = reader.Value.Replace("%VPath%", WebPath.VirtualAppPathNS);
                        node.NavigateUrl = url;
                        // Attributes are handled in document order, so whichever of navigateurl
                        // and clientsidecommand comes last decides ClientSideCommand.
                        node.ClientSideCommand = string.Format("UpdateFrame('{0}','{1}');", url.SanitizeForScript(), node.ClientID);
                        break;
                    case "clientsidecommand":
                        node.ClientSideCommand = reader.Value.Replace("%VPath%", WebPath.VirtualAppPathNS);
                        break;
                    case "text":
                        var text = reader.Value;
                        // Example: "@Title" is looked up with the @ kept, while "#Title" is looked
                        // up as "Title". An empty text attribute throws at text[0].
                        if (text[0] == '@')
                            text = ResourceManager.GetGlobalResourceString(text);
                        else if (text[0] == '#')
                            text = ResourceManager.GetGlobalResourceString(text.Substring(1));
                        node.Text = text;
                        break;
                    case "requires":
                        node.Attributes["Requires"] = reader.Value;
                        break;
                    case "selectable":
                        node.IsSelectable = bool.Parse(reader.Value);
                        break;
                    default:
                        // Unrecognized attributes are copied under their original name. "requires"
                        // is stored under the fixed key "Requires" so the check below finds it.
                        node.Attributes[reader.Name] = reader.Value;
                        break;
                }
            }

            if (node.Attributes.ContainsKey("Requires"))
                node.Visible = HasPermissions(node.Attributes["Requires"]);

            // A cookie value takes precedence over the default flag. When a cookie value exists,
            // only the node whose ClientID matches it is selected, and the default flag is
            // ignored.
            if (!selectedNodeID.IsNullOrEmpty())
            {
                if (node.ClientID == selectedNodeID)
                    node.Selected = true;
            }
            else
                if (isDefault)
                    node.Selected = true;


            // The attribute loop leaves the reader on the last attribute. IsEmptyElement only
            // reports correctly once the reader is back on the element.
            reader.MoveToElement(); //Moves the reader back to the element node.
            // A self-closing node has no end tag. Without this return, the loop below would read
            // on into sibling elements and adopt them as children.
            if (reader.IsEmptyElement)
                return;

            // Each nested call consumes through its own end tag, so the first end node seen here
            // closes this node.
            while (reader.Read())
            {
                // Check for the end Node element to terminate the method
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name.ToLowerInvariant() == "node")
                    return;

                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name.ToLowerInvariant())
                    {
                        case "node":
                            Load_Node(reader, node.Nodes, selectedNodeID);
                            break;
                    }

                }
            }
        }
    }

}
