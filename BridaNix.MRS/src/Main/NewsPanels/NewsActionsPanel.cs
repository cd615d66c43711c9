/*
 * Renders a side panel of action links for a news item, including print, bookmark, email, comment,
 * edit and review. GetItemList parses the ItemsToShow comma list and drops edit and review actions
 * for users who are not local agents or who lack the matching news item permission. The filtered
 * list drives both the scripts registered in OnPreRender and the rows written in RenderChildren.
 * Unlike the article panel, permissions are checked for the news area as a whole and there is no
 * back-to-results action.
 */
#pragma warning disable 1591

namespace BridaNix.MRS.Main.NewsPanels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;

	using BridaNix.Business;
	using BridaNix.Data;
	using BridaNix.Data.Enums;
	using BridaNix.HelperClasses.Security;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.MRS.UserControls.Common;

	using EvbeDex.Licensing;
	using EvbeDex.Web;

	using Telerik.Web.UI;

	public class NewsActionsPanel : NewsItemSideControlBase
	{
		/// <summary>
		/// Default set and order of links; rows are rendered in the order the names appear.
		/// </summary>
		private string _ItemsToShow = "print,email,addbookmark,addcomment,edit,markreviewed,flagforreview";
		
		[Browsable(true), Category("Functionality"), Personalizable(), Bindable(true), WebBrowsable(), Description("Comma separated list - can contain edit, markreviewed, flagforreview, print, email, addbookmark, addcomment")]
		public string ItemsToShow
		{
			get
			{
				return _ItemsToShow;
			}
			set
			{
				_ItemsToShow = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			this.Title = BridaNix.Data.GlobalStrings.Actions;

			base.OnLoad(e);
		}
		
		protected override void OnPreRender(EventArgs e)
		{
			List<string> itemList = GetItemList();
			if (itemList.Contains("print"))
			{
				// Defines the function called by the print links. The type-and-key pair ensures it
				// is emitted once per page.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "print", @"function f2AFB3BD445C5432c9EDB9DCC9A585F0E() { window.focus(); window.print(); }", true);
			}

			if (itemList.Contains("addbookmark"))
			{
				// Defines the bookmark function. The subject is cleaned by SubjectOfBookmark
				// because it is embedded in double-quoted script strings.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "addbookmark", @"function fB65FAA141D124aab92B01BB55279B126() { if (window.sidebar) window.sidebar.addPanel(""" + SubjectOfBookmark() + @""", window.location, """"); else if( document.all ) window.external.AddFavorite(window.location, """ + SubjectOfBookmark() + @"""); }", true);
			}
			
			// Visibility follows the raw setting, not the filtered list. An all-filtered list
			// leaves an empty but visible panel.
			this.Visible = !string.IsNullOrEmpty(ItemsToShow);

			base.OnPreRender(e);
		}

		private string SubjectOfBookmark()
		{
			// Replaces quotes and backslashes so the subject can sit inside a script string.
			// Example: `Q&A "x": y?` becomes `Q&A 'x' - y`.
			return TheNewsItem.Subject.Replace('\"', '\'').Replace('\\', '-').Replace("*", "").Replace("?", "").Replace("<", " ").Replace(">", " ").Replace(":", " -").Replace("|", "-");
		}

		private List<string> GetItemList()
		{
			List<string> list = new List<string>();
			// Entries are trimmed and lower-cased. Empty entries between commas are skipped, while
			// duplicates and unknown names are kept, and unknown names render nothing.
			foreach (string s in ItemsToShow.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string itemName = s.Trim().ToLowerInvariant();
				if (itemName == "edit" || itemName == "markreviewed" || itemName == "flagforreview")
				{
					// Edit and review actions need a local agent before any permission lookup.
					if (UserHelper.PortalUser.IsLocalAgent == false)
						continue;
				}

				if (itemName == "edit" || itemName == "flagforreview")
				{
					// Permission is checked for the whole news items area rather than per item.
					if (UserHelper.PortalUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_Modify) == false)
						continue;
				}
				if (itemName == "markreviewed")
				{
					if (UserHelper.PortalUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_MarkReviewed) == false)
						continue;
				}
				list.Add(itemName);
			}
			return list;
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			List<string> list = GetItemList();
			if (list.Count == 0)
				return;

			string pageName;
			writer.Write("<table class='cDataTable'>");
			foreach (string itemName in list)
			{
				switch (itemName)
				{
					case "edit":
						// The editor always opens in portal context. The article panel instead
						// chooses between manage and portal from the query string.
						pageName = "javascript:OpenNewMessage(\"" + EvbeDex.Web.WebPath.VirtualAppPath + "Content/frmNewsItem.aspx" + "?NewsItemID=" + this.TheNewsItem.NewsItemID + "&portal=true" + "\", 800, 600);";
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.NewsPanels.NewsActionsPanel.EditNewsItem, UserHelper.SelectedSkinVPath + "Images/16x16/ArticleDraft.gif");
						break;
					case "markreviewed":
						// Mark-as-reviewed appears only for flagged items and flag-for-review only
						// for unflagged ones, so at most one of the pair is written.
						if (this.TheNewsItem.IsFlaggedForReview)
						{
							pageName = BridaNix.HelperClasses.UrlFactory.NewsItemPage(this.TheNewsItem.NewsItemID, this.TheNewsItem.Subject) + "?reviewed=true";
							writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.NewsPanels.NewsActionsPanel.MarkAsReviewed, UserHelper.SelectedSkinVPath + "Images/16x16/userGreen.gif");
						}
						break;
					case "flagforreview":
						if (!this.TheNewsItem.IsFlaggedForReview)
						{
							pageName = BridaNix.HelperClasses.UrlFactory.NewsItemPage(this.TheNewsItem.NewsItemID, this.TheNewsItem.Subject) + "?needsreview=true";
							writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.NewsPanels.NewsActionsPanel.FlagForReview, UserHelper.SelectedSkinVPath + "Images/16x16/MajorReview.gif");
						}
						break;
					case "print":
						writer.Write("<tr><td><a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Print.gif");
						writer.Write("<a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'>{0}</a></td></tr>", GlobalStrings.PrintThisPage);
						break;
					case "email":						
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", "#", Strings.Main.NewsPanels.NewsActionsPanel.Email, UserHelper.SelectedSkinVPath + "Images/16x16/ForwardedMessage.gif");
						break;
					case "addbookmark":
						writer.Write("<tr><td><a href='javascript:fB65FAA141D124aab92B01BB55279B126()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Favorites.gif");
						writer.Write("<a href='javascript:fB65FAA141D124aab92B01BB55279B126()'>{0}</a></td></tr>", GlobalStrings.AddToFavorites);
						break;
					case "addcomment":
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", "#", Strings.Main.NewsPanels.NewsActionsPanel.AddComment, UserHelper.SelectedSkinVPath + "Images/16x16/Article.gif");
						break;
				}
			}
			writer.Write("</table>");
		}
	}
}
