/*
 * Renders a side panel of action links for a knowledge base article, such as print, bookmark,
 * edit, review and back to search results. GetItemList turns the ItemsToShow comma list into a
 * filtered list based on whether the user is a local agent, the user's permissions on the
 * article's category and whether the query string has a KBSearchID. OnPreRender and RenderChildren
 * each call it, so the same filtered list decides which client scripts are registered and which
 * table rows are written. The back-to-results row rebuilds a search URL from the pipe-separated
 * session value that KBSearch stores.
 */
#pragma warning disable 1591

namespace BridaNix.MRS.Main.KBPanels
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

	using BridaNix.Data;
	using BridaNix.Data.Enums;
	using BridaNix.HelperClasses.Security;
	using BridaNix.MRS.HelperClasses;
	using BridaNix.MRS.UserControls.Common;

	using EvbeDex.Licensing;
	using EvbeDex.Web;
	using EvbeDex.Web.Controls;
	using EvbeDex.Common.ExtensionMethods;

	public class KBActionsPanel : KBArticleSideControlBase
	{
		/// <summary>
		/// Default list; RenderChildren walks the filtered list in order, so the order of names
		/// here is the order of the rendered rows.
		/// </summary>
		private string _ItemsToShow = "print,email,addbookmark,addcomment,edit,markreviewed,flagforreview,backtoresults";

		[Browsable(true), Category("Functionality"), Personalizable(), Bindable(true), WebBrowsable(), Description("Comma separated list - can contain edit, markreviewed, flagforreview, print, email, addbookmark, addcomment,backtoresults")]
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
			// Javascript for printing
			if (itemList.Contains("print"))
			{
				// Defines the function that the print links call. Scripts are keyed by control
				// type plus "print", so several instances on one page emit it only once.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "print", @"function f2AFB3BD445C5432c9EDB9DCC9A585F0E() { window.focus(); window.print(); }", true);
			}

			// Javascript for bookmarking
			if (itemList.Contains("addbookmark"))
			{
				// Defines the function that the bookmark links call, using window.sidebar.addPanel
				// when it exists and otherwise window.external.AddFavorite when document.all
				// exists. The subject is placed inside double-quoted script strings, so it goes
				// through SubjectOfBookmark first.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), "addbookmark", @"function fB65FAA141D124aab92B01BB55279B126() { if (window.sidebar) window.sidebar.addPanel(""" + SubjectOfBookmark() + @""", window.location, """"); else if( document.all ) window.external.AddFavorite(window.location, """ + SubjectOfBookmark() + @"""); }", true);
			}

			// Tests the raw property rather than the filtered list, so the panel stays visible
			// when every item is filtered out; RenderChildren then writes nothing.
			this.Visible = !string.IsNullOrEmpty(ItemsToShow);

			base.OnPreRender(e);
		}

		private string SubjectOfBookmark()
		{
			// Double quotes become single quotes and backslashes become hyphens so the subject
			// fits in a script string literal. Example: `Fix "A|B": C?` becomes `Fix 'A-B' - C`,
			// because ? is removed, ":" becomes " -" and | becomes "-".
			return TheArticle.Subject.Replace('\"', '\'').Replace('\\', '-').Replace("*", "").Replace("?", "").Replace("<", " ").Replace(">", " ").Replace(":", " -").Replace("|", "-");
		}

		private List<string> GetItemList()
		{
			List<string> list = new List<string>();
			// RemoveEmptyEntries drops entries such as the gap in ",,", but an entry of only
			// spaces trims to "" and is still added. Names are lower-cased, so "Print" matches.
			// Duplicates and unknown names pass through, and unknown names render nothing.
			foreach (string s in ItemsToShow.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string itemName = s.Trim().ToLowerInvariant();
				if (itemName == "edit" || itemName == "markreviewed" || itemName == "flagforreview")
				{
					// Edit and both review actions are offered only to local agents. Other users
					// skip them before any permission lookup.
					if (UserHelper.GetCurrentUser(this.Context).IsLocalAgent == false)
						continue;
				}
				if (itemName == "backtoresults")
				{
					// Only the presence of a numeric KBSearchID is checked here. The link itself
					// is built from the session value in RenderChildren.
					int? searchId = this.Page.Request.QueryInt("KBSearchID");
					if (searchId == null)
						continue;
				}

				if (itemName == "edit" || itemName == "flagforreview")
				{
					// Permission is checked against the article's own category, so the same user
					// may see edit in one folder but not another.
					if (UserHelper.GetCurrentUser(this.Context).HasPermission(RolePageActionPermissionTypes.KbArticle_Modify, this.TheArticle.KbCategoryID) == false)
						continue;
				}
				if (itemName == "markreviewed")
				{
					if (UserHelper.GetCurrentUser(this.Context).HasPermission(RolePageActionPermissionTypes.KbArticle_MarkReviewed, this.TheArticle.KbCategoryID) == false)
						continue;
				}

				list.Add(itemName);
			}
			return list;
		}

		/// <summary>
		/// Gets the url string to use when opening the edit or flag for review page based on the current page context
		/// </summary>
		public string UserContext
		{
			get
			{
				// A missing "manage" value becomes empty and gives "&portal=true". The leading "&"
				// assumes the URL it is appended to already has a "?".
				if ((Context.Request.QueryString["manage"] ?? string.Empty).EqualsInvariant("true"))
					return "&manage=true";
				else
					return "&portal=true";
			}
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
						// Opens the editor through the page's OpenNewMessage script in an 800x600
						// window, passing the article ID and the current context.
						pageName = "javascript:OpenNewMessage(\"" + EvbeDex.Web.WebPath.VirtualAppPath + "Content/frmKBArticle.aspx" + "?articleid=" + this.TheArticle.KbArticleID + UserContext + "\", 800, 600);";
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.KBPanels.KBActionsPanel.EditArticle, UserHelper.SelectedSkinVPath + "Images/16x16/ArticleDraft.gif");
						break;
					case "markreviewed":
						pageName = BridaNix.HelperClasses.UrlFactory.KBArticlePage(this.TheArticle.KbArticleID, this.TheArticle.Subject) + "?reviewed=true" + UserContext;
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.KBPanels.KBActionsPanel.MarkAsReviewed, UserHelper.SelectedSkinVPath + "Images/16x16/userGreen.gif");
						break;
					case "flagforreview":
						// The flag link is written only while the article is not yet flagged.
						// Mark-as-reviewed above is written regardless of the flag state.
						if (!this.TheArticle.IsFlaggedForReview)
						{
							pageName = BridaNix.HelperClasses.UrlFactory.KBArticlePage(this.TheArticle.KbArticleID, this.TheArticle.Subject) + "?needsreview=true" + UserContext;
							writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, Strings.Main.KBPanels.KBActionsPanel.FlagForReview, UserHelper.SelectedSkinVPath + "Images/16x16/MajorReview.gif");
						}
						break;
					case "print":
						writer.Write("<tr><td><a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Print.gif");
						writer.Write("<a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'>{0}</a></td></tr>", GlobalStrings.PrintThisPage);
						break;
					case "email":
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", "#", Strings.Main.KBPanels.KBActionsPanel.Email, UserHelper.SelectedSkinVPath + "Images/16x16/ForwardedMessage.gif");
						break;
					case "addbookmark":
						writer.Write("<tr><td><a href='javascript:fB65FAA141D124aab92B01BB55279B126()'><img src='{0}' align='absmiddle' /></a> &nbsp;", UserHelper.SelectedSkinVPath + "Images/16x16/Favorites.gif");
						writer.Write("<a href='javascript:fB65FAA141D124aab92B01BB55279B126()'>{0}</a></td></tr>", GlobalStrings.AddToFavorites);
						break;
					case "addcomment":
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", "#", Strings.Main.KBPanels.KBActionsPanel.AddComment, UserHelper.SelectedSkinVPath + "Images/16x16/Article.gif");
						break;
					case "backtoresults":
						// Get the query string parameters from the session var
						string[] qsParams = (Context.Session["KBSearchSessionReturn"] != null ? Context.Session["KBSearchSessionReturn"].ToString().Split('|') : new string[0]);

						// Build the query string
						string queryString = string.Empty;
						foreach (string s in qsParams)
						{
							// The first piece gets "?" and the rest get "&", giving
							// "?categoryid=3&search=abc&type=0". With no session value the string
							// stays empty and the link opens a blank search page.
							queryString += (queryString == string.Empty ? "?" : "&") + s;
						}

						// Set the page url
						pageName = WebPath.VirtualAppPath + "Main/frmKBSearch.aspx" + queryString;

						// Write out the control markup
						writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", pageName, GlobalStrings.BackToResults, UserHelper.SelectedSkinVPath + "Images/16x16/search.gif");
						break;
				}
			}
			writer.Write("</table>");
		}
	}
}
