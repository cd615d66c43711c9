/*
 * Prepares a Telerik tree view for a page: Setup points the tree at the current theme's skin and
 * 16x16 image folders, and TranslateTree then walks every node recursively. That walk translates
 * prefixed texts, puts the theme folder in front of image names, hides nodes whose Requires or
 * Roles attributes fail, and turns ClientSideCommand scripts into javascript links. Only after the
 * walk are placeholder nodes, found by value, filled with the management user's favorite and
 * custom reports and a diagnostic entry. Nodes added by those fill methods never pass through the
 * walk, so their texts and image names are left as given.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Common;
using BridaNix.Data;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using Telerik.WebControls;
using static BridaNix.Data.Strings.About;

namespace BridaNix.HelperClasses
{
	/// <summary>
	/// Helper functions for the Telerik TreeView.
	/// </summary>
    public class STRadTreeViewHelper
	{
        /// <summary>
        /// Performs the initial preparation for the TreeView
        /// </summary>
        /// <param name="RadTV">Telerik TreeView</param>
        public static void Setup(RadTreeView RadTV, CustomPage thePage)
        {
            // Both paths are built from the page theme, so thePage must not be null here, unlike
            // in the recursive walk.
            RadTV.SkinsPath = WebPath.VirtualSkinPath + thePage.Theme + "/Controls/";
            RadTV.Skin = "Treeview";
            RadTV.ImagesBaseDir = WebPath.VirtualSkinPath + thePage.Theme + "/Images/16x16/";
        }


		public static void TranslateTree(RadTreeView RTNC, CustomPage thePage)
		{
			// The walk runs first, so each FillTreeItem method adds children to nodes that are
			// already translated and filtered.
			TranslateTreeSubItems(RTNC.Nodes, thePage);

			//FavoriteReports
            if (RTNC.FindNodeByValue("ReportFavorites") != null)
			{
                // Each fill method looks the placeholder up again by value; this check is what
                // keeps those lookups from returning null.
                FillTreeItem_ReportFavorites(RTNC);
			}

			//Custom Reports
            if (RTNC.FindNodeByValue("ReportCustom") != null)
			{
                FillTreeItem_ReportCustom(RTNC);
			}
            
            if (RTNC.FindNodeByValue("SysActivation") != null)
            {
                FillTreeItem_SysActivation(RTNC);
            }

            //Cost reports
            if (CustomPage.HasEnterpriseFunctionality == false && RTNC.FindNodeByValue("CostReportsSummary") != null) {
                var node = RTNC.FindNodeByValue("CostReportsSummary");
                node.Visible = false;
            }

            if (CustomPage.HasEnterpriseFunctionality == false && RTNC.FindNodeByValue("CostReportsTrend") != null) {
                var node = RTNC.FindNodeByValue("CostReportsTrend");
                node.Visible = false;
            }
		}

        private static void FillTreeItem_SysActivation(RadTreeView RTNC)
        {
            RadTreeNode SysActivation = RTNC.FindNodeByValue("SysActivation");
            RadTreeNode newRow = new RadTreeNode(frmCheckup.Title);

            // Because this node is added after the walk, no %VPath% replacement happens and no
            // NavigateUrl is set; the path is built directly with VirtualAppPath.
            newRow.Attributes["ClientSideCommand"] = "OpenDiagnostic('" + WebPath.VirtualAppPath + "About/frmCheckUp.aspx');";
            newRow.ImageUrl = "Status_Diagnostic.gif";
            SysActivation.Nodes.Add(newRow);
        }

		/// <summary>
		/// Recursive
		/// </summary>
        private static void TranslateTreeSubItems(RadTreeNodeCollection RTNC, CustomPage thePage)
		{
			// Fallback theme for image paths when no page is given; the '$' translation is also
			// skipped then.
			string packageName = "NewLook";

			if (thePage != null)
			{
				packageName = thePage.Theme;
			}

			// for each mainnode
			foreach (RadTreeNode rtncSingle in RTNC)
			{
                // Do translation
                if (rtncSingle.Text != null && rtncSingle.Text.Length > 1)
                {
                    // Has prefix - translate the whole text
                    if (rtncSingle.Text[0] == '@')
                    {
                        // The '@' text is looked up with its prefix kept, while '$' and '#' drop
                        // the first character, e.g. "#Reports" becomes the key "Reports". Texts of
                        // one character are never translated, and '$' without a page leaves the
                        // text unchanged.
                        rtncSingle.Text = ResourceManager.GetGlobalResourceString(rtncSingle.Text);
                    }
                    // Has prefix - is page specific use CustomPage translate
                    else if (rtncSingle.Text[0] == '$' && thePage != null)
                    {
                        rtncSingle.Text = thePage.PageString(rtncSingle.Text.Substring(1));
                    }
                    else if (rtncSingle.Text[0] == '#')
                    {
                        rtncSingle.Text = ResourceManager.GetGlobalResourceString(rtncSingle.Text.Substring(1));
                    }
                }

				if (string.IsNullOrEmpty(rtncSingle.ImageUrl) == false)
				{
					// For example, theme "NewLook" and "Folder.gif" give VirtualSkinPath +
					// "NewLook/Folder.gif".
					rtncSingle.ImageUrl = WebPath.VirtualSkinPath + packageName + "/" + rtncSingle.ImageUrl;
				}

				string strRequires = rtncSingle.Attributes["Requires"];
				string strScript = rtncSingle.Attributes["ClientSideCommand"];

                #region Requires
				// Check Requires
				if (string.IsNullOrEmpty(strRequires) == false)
				{
					// Requires acts as an AND: any failing token hides the node. Unknown tokens
					// are ignored, and tokens are lowercased but not trimmed, so " enterprise"
					// with a leading space matches nothing.
					bool requiresDisplay = true;
					foreach (string single in strRequires.Split(','))
					{
						switch (single.ToLowerInvariant())
						{
							case "customfieldsenabled":
								{
									if (GlobalSettings.Settings.CustomFieldsEnabled == false)
									{
										requiresDisplay = false;
									}
								}
								break;
                            case "enterprise":
                                {
                                    if (CustomPage.HasEnterpriseFunctionality == false)
                                    {
                                        requiresDisplay = false;
                                    }
                                }
                                break;
                            case "nohostedservicerestrictions":
                                {
                                    if (GlobalSettings.WebConfigOption_HostedServiceRestrictions == true)
                                    {
                                        requiresDisplay = false;
                                    }
                                }
                                break;
						}
					}
					if (requiresDisplay == false)
					{
						// Visibility is only ever set to false here and in the role check, so a
						// node hidden by Requires stays hidden whatever its roles.
						rtncSingle.Visible = false;
					}
				}
                #endregion

                #region Roles
                // Check Role
                string strRoles = rtncSingle.Attributes["Roles"];
                if (string.IsNullOrEmpty(strRoles) == false)
                {
                    // Roles acts as an OR: the first matching role shows the node. For
                    // "agent,dbadmin", a primary admin who is neither agent nor DB admin is still
                    // shown through the fallback branch below.
                    bool roleDisplay = false;

                    foreach (string single in strRoles.Split(','))
                    {
                        string checkRole = single.ToLowerInvariant();
                        if (checkRole == "agent" && UserHelper.ManagementUser.IsAgent)
                        {
                            roleDisplay = true;
                            break;
                        }
                        else if (checkRole == "sysadmin" && UserHelper.ManagementUser.IsSysAdmin)
                        {
                            roleDisplay = true;
                            break;
                        }
                        else if (checkRole == "dbadmin" && UserHelper.ManagementUser.IsDBAdmin)
                        {
                            roleDisplay = true;
                            break;
                        }
                        // Again for SysAdmin or DBAdmin if they are the PrimaryAdmin
                        else if (checkRole == "sysadmin" || checkRole == "dbadmin")
                        {
                            if (UserHelper.ManagementUser.IsPrimaryAdmin)
                            {
                                roleDisplay = true;
                                break;
                            }
                        }
                    }

                    if (roleDisplay == false)
                    {
                        rtncSingle.Visible = false;
                    }
                }
                #endregion

                #region ClientSideCommand
                // ClientSideCommand
				if (strScript != null)
				{
					// The replaced script is stored back in the attribute and also used as a
					// javascript: link, so clicking the node runs it.
					rtncSingle.Attributes["ClientSideCommand"] =
						strScript.Replace("%VPath%", WebPath.VirtualAppPathNS);
                    rtncSingle.NavigateUrl = "javascript:" + strScript.Replace("%VPath%", WebPath.VirtualAppPathNS);
				}
                #endregion

                #region Recursive
                // has submenu items
				if (rtncSingle.Nodes.Count > 0)
				{
					// Child nodes are processed even when their parent has just been hidden.
					TranslateTreeSubItems(rtncSingle.Nodes, thePage);
				}
                #endregion
			}
		}

        private static void FillTreeItem_ReportCustom(RadTreeView RadTVFavoriteReports)
        {
            RadTreeNode CustomReports = RadTVFavoriteReports.FindNodeByValue("ReportCustom");
            // One child is added per custom report; an empty list leaves the placeholder with no
            // children, unlike the favorites placeholder.
            List<CustomReportEntity> customReports = CustomReportEntity.GetByUser(UserHelper.ManagementUser.UserID);
            
            foreach (CustomReportEntity customReport in customReports)
            {
                // The report id goes into both the link's customId query value and the node Value.
                RadTreeNode newRow = new RadTreeNode(customReport.DisplayName, "", string.Format("{0}/Reports/ViewReport.aspx?customId={1}", WebPath.VirtualAppPathNS, customReport.CustomReportID));
                newRow.Value = customReport.CustomReportID.ToString();
                newRow.ImageUrl = "Article.gif";
                CustomReports.Nodes.Add(newRow);
            }
        }

        private static void FillTreeItem_ReportFavorites(RadTreeView RadTVFavoriteReports)
        {
            // The results are loaded for the current management user, so the list differs per
            // signed-in user.
            RadTreeNode FavoriteFolders = RadTVFavoriteReports.FindNodeByValue("ReportFavorites");
            List<FavoriteReportEntity> favoriteReports = FavoriteReportEntity.GetByUser(UserHelper.ManagementUser.UserID);

            if (favoriteReports.Count > 0)
            {
                foreach (FavoriteReportEntity favoriteReport in favoriteReports)
                {
                    RadTreeNode newRow = new RadTreeNode(favoriteReport.DisplayName, "", string.Format("{0}/Reports/ViewReport.aspx?favoriteId={1}", WebPath.VirtualAppPathNS, favoriteReport.FavoriteReportID));
                    newRow.Value = favoriteReport.FavoriteReportID.ToString();
                    newRow.ImageUrl = "Article.gif";
                    
                    FavoriteFolders.Nodes.Add(newRow);
                }
            }
            else
            {
                // When there are no favorites, a single entry with the NoItems text and image
                // "s.gif" is added instead, with no link.
                RadTreeNode newRow = new RadTreeNode(GlobalStrings.NoItems, "");
                newRow.ImageUrl = "s.gif";
                FavoriteFolders.Nodes.Add(newRow);
            }
        }
	}
}
