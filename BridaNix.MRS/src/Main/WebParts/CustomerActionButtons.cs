/*
 * Builds the customer home page's grid of large action buttons and renders it as a two-column
 * table of image links. Each request, OnLoad picks built-in buttons from GetAllButtons by role and
 * permission, then appends the brand's enabled custom web actions that the user's role may see.
 * View state is off, so GridItems is rebuilt on every load. OnPreRender hides the part when the
 * list is empty, and RenderChildren writes each item with hover handlers that swap the CSS class
 * of the element whose id is the item's ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


using BridaNix.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Security;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses.Translation;
using System.Linq;
 
namespace BridaNix.MRS.Main.WebParts
{
	public class CustomerActionButtons : WebPart
	{
		/// <summary>
		/// Mono's WebPart leaves Direction unimplemented (it throws when the part's tag is
		/// written); the part keeps the page's direction.
		/// </summary>
		public override ContentDirection Direction { get { return ContentDirection.NotSet; } set { } }

		/// <summary>
		/// Null until OnLoad runs; OnPreRender treats null the same as empty.
		/// </summary>
		private List<gridItem> GridItems;

        public int CurrentBrandID
        {
            // Unboxes the session's CurrentBrand value, so the session must hold an int under that
            // key when this is read.
            get { return (int)HttpContext.Current.Session["CurrentBrand"]; }
        }

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			EnableViewState = false;
		}
		
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Title = GlobalStrings.News;
			GridItems = new List<gridItem>();
			
			// Get user value first
			bool isLoggedIn = UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserID != 0;
            bool showRegistration = false;
			
			// Get default images
			Dictionary<string, gridItem> allButtons = GetAllButtons();
			
            // Agents get knowledge base, news and new ticket only; the register and view-tickets
            // buttons are never offered to them.
            if (UserHelper.PortalUser.IsLocalAgent)
			{
                // The "kb" key exists only when a knowledge base root category was found in
                // GetAllButtons, so it is checked before use.
                if (allButtons.ContainsKey("kb"))
                {
                    if((UserHelper.PortalUser).HasPermission(RolePermissionsArea.KbArticles,RolePageActionPermissionTypes.KbArticle_View))
                    {
                        GridItems.Add(allButtons["kb"]);
                    }
                }
				if (IsNewsAvailable())
				{
					GridItems.Add(allButtons["news"]);
				}
				if (IsNewTicketAvailable())
				{
					GridItems.Add(allButtons["newticket"]);
				}
			
			}
			else
			{
				// Registration is offered only to visitors who are not logged in and only when the
				// internal login provider, portal login and registration are all enabled.
				showRegistration = IsRegistrationAvailable();
				if (!isLoggedIn)
				{
					if (showRegistration)
					{
						GridItems.Add(allButtons["register"]);
					}
					
				}
				if (allButtons.ContainsKey("kb"))
				{
                    if ((UserHelper.PortalUser).HasPermission(RolePermissionsArea.KbArticles, RolePageActionPermissionTypes.KbArticle_View))
                    {
					    GridItems.Add(allButtons["kb"]);
                    }
				}
				if (IsNewsAvailable())
				{
					GridItems.Add(allButtons["news"]);
				}
				if (IsNewTicketAvailable())
				{
					GridItems.Add(allButtons["newticket"]);
				}
				// Viewing tickets follows the same kind of role restriction setting as new
				// tickets, but no department check applies here.
				if (UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportViewTicketRestriction))
				{
					GridItems.Add(allButtons["viewtickets"]);
				}
			}
			
			// Custom action IDs continue from the number of built-in buttons, keeping every ID
			// unique. For example, with a knowledge base root the built-ins use suffixes 0 to 4,
			// so the first custom action gets suffix 5; without it they use 0 to 3 and custom
			// actions start at 4.
			int iconIndex = allButtons.Count;
            try
            {
                //Lookup all web actions available to this brand and add relevant ones
                BrandEntity brand = BrandCache.GetCurrentBrandFromContext(HttpContext.Current);
                List<WebCustomActionEntity> webActions = WebCustomActionCache.GetAllInBrand(brand);
                foreach (WebCustomActionEntity wc in webActions)
                {
                    // Disabled actions and those shown as tabs are left out of the button grid.
                    if (!wc.IsEnabled || wc.DisplayAsTab)
                        continue;

                    //determine if the user has the specific role (i.e. registered/agent/admin) to view this action
                    if ((wc.RoleID == RoleEntity.Role_RegisteredUser && !(UserHelper.PortalUser).IsRegisteredUser) ||
                        (wc.RoleID == RoleEntity.Role_Agent && !(UserHelper.PortalUser).IsLocalAgent) ||
                        (wc.RoleID == RoleEntity.Role_SystemAdministrator && !(UserHelper.PortalUser).IsSysAdmin))
                        continue;

                    // FE_Forums.png is the default image; a plain file name like this is resolved
                    // under the skin folder when rendered.
                    gridItem action = new gridItem(ClientID + "_" + iconIndex, "FE_Forums.png", TranslationHelper.GetTranslation(wc.Title), TranslationHelper.GetTranslation(wc.Description),
                                                   wc.LinkUrl);

                    if (wc.FileID_Icon != null)
                        action.ButtonImage = WebPath.VirtualAppPath + "AvatarHandler.ashx?fid=" + wc.FileID_Icon;

                    // "_self" is treated as no target, so the link opens in the same window
                    // without a target attribute.
                    if (wc.LinkTarget != "_self")
                        action.Target = wc.LinkTarget;

                    GridItems.Add(action);
                    iconIndex += 1;
                }
            }
            catch {}
		}

		private bool IsNewsAvailable()
		{
            if (UserHelper.PortalUser.HasPermission(RolePermissionsArea.NewsItems, RolePageActionPermissionTypes.NewsItem_View))
            {
                // Deleted and draft items never count; private items count only for agents, and
                // one qualifying item is enough.
                foreach (NewsItemEntity newsItem in NewsItemEntity.GetAll().Where(p => !p.IsDeleted && !p.IsDraft))
                {
                    if (UserHelper.PortalUser.IsLocalAgent || !newsItem.IsPrivate)
                        return true;
                }

            }
		    return false;
		}
		
		private bool IsNewTicketAvailable()
		{
			bool allowByRole = UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportNewTicketRestriction);
			
            // Both the role restriction and at least one department open to this user's
            // submissions in the current brand are needed.
            return allowByRole && DepartmentUtilities.GetDeptsForUserTicketSubmission(UserHelper.PortalUser, CurrentBrandID).Count > 0;
		}
		
		public static bool IsRegistrationAvailable()
		{
			return Global.Settings.DB_LoginProvider == "internal" && Global.Settings.DB_EnablePortalLogin && Global.Settings.DB_EnableRegistration;
			
		}

        protected Dictionary<string, gridItem> GetAllButtons()
        {
            KbCategoryEntity _kbRoot = KBCategoryCache.GetRoot();

            // Sized for the five built-in buttons; each ID suffix is the count of buttons added
            // before it.
            Dictionary<string, gridItem> buttons = new Dictionary<string, gridItem>(6);

            string registerSubTitle = Strings.Main.WebParts.CustomerActionButtons.RegisterSubTitleOptional;
            // When anonymous users may submit tickets, the subtitle switches from the
            // optional-registration text to the RegisterSubTitle text.
            if (GlobalSettings.Settings.DB_WebSupportNewTicketRestriction == RolePermissionTypes.Anonymous)
            {
                registerSubTitle = Strings.Main.WebParts.CustomerActionButtons.RegisterSubTitle;
            }

            buttons["register"] = new gridItem(ClientID + "_" + buttons.Count, "FE_Register.png", GlobalStrings.Register, registerSubTitle, "frmRegister.aspx");
            if ((_kbRoot != null))
                buttons["kb"] = new gridItem(ClientID + "_" + buttons.Count, "FE_KB.png", GlobalStrings.KnowledgeBase, Strings.Main.WebParts.CustomerActionButtons.KBSubTitle, UrlFactory.KBRoot());
            buttons["news"] = new gridItem(ClientID + "_" + buttons.Count, "FE_News.png", GlobalStrings.News, Strings.Main.WebParts.CustomerActionButtons.NewsSubTitle, UrlFactory.NewsRoot());
            buttons["newticket"] = new gridItem(ClientID + "_" + buttons.Count, "FE_Submit.png", Strings.Main.WebParts.CustomerActionButtons.SubmitTicketTitle, Strings.Main.WebParts.CustomerActionButtons.SubmitTicketSubTitle, "frmNewTicket.aspx");
            buttons["viewtickets"] = new gridItem(ClientID + "_" + buttons.Count, "FE_View.png", Strings.Main.WebParts.CustomerActionButtons.ViewTicketsTitle, Strings.Main.WebParts.CustomerActionButtons.ViewTicketsSubTitle, "frmTickets.aspx");
            return buttons;
        }
		
		private string GlobalString(string p)
		{
			return ResourceManager.GetGlobalResourceString(p);
		}
		
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Hides the whole web part, title included, when no button qualified.
			this.Visible = GridItems != null && GridItems.Count > 0;
			
		}
		
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			base.RenderChildren(writer);
			writer.Write("<div class='CustomerActionDataList'>");
			writer.Write("<table cellpadding=0 cellspacing=0 border=0 width=100%>");
			bool atStart = true;
			string img;
			foreach (gridItem item in GridItems)
			{
				// Names without a slash are taken as files in the selected skin's Images/Customer
				// folder; anything with a slash is already a path or URL.
				if (item.ButtonImage.IndexOf('/') == -1)
				{
					img = UserHelper.SelectedSkinVPath + "Images/Customer/" + item.ButtonImage;
				}
				else
				{
					img = item.ButtonImage;
				}
				
				if (atStart)
				{
                    writer.Write("<tr>");
				}
				// The first cell of each pair gets the CustomerActionRight class; items fill two
				// per row. With three items, row one holds items 1 and 2, row two holds item 3 and
				// a filler cell.
				writer.Write("<td style='width:50%'{0}>", atStart ? " class='CustomerActionRight'" : "");
				writer.Write("<a {1} href='{0}'", item.Url, !string.IsNullOrEmpty(item.Target) ? "target=\"" + item.Target + "\"" : "");
				writer.Write(" onmouseover='document.getElementById(\"{0}\").className=\"CustomerAction Over\"' ", item.ID);
				writer.Write(" onmouseout='document.getElementById(\"{0}\").className=\"CustomerAction\"' >", item.ID);
			    // Right-to-left layouts move the background image to the right and swap the
			    // padding so the text clears the icon.
			    if (UserHelper.IsRTL)
			    {
                    writer.Write("<div class='CustomerAction' id='{0}' style='background-image: url({1}); background-position: right center; padding-left: 10px; padding-right: 54px;'>", item.ID, img);
                    writer.Write("<div class='ActionHeader'>{0}</div><div class='ActionText'>{1}</div></div>", item.Title, item.Description);
			    }
			    else
			    {
                    writer.Write("<div class='CustomerAction' id='{0}' style='background-image: url({1});'>", item.ID, img);
                    writer.Write("<div class='ActionHeader'>{0}</div><div class='ActionText'>{1}</div></div>", item.Title, item.Description);
			    }
				writer.Write("</a></td>");
				if (!atStart)
					writer.Write("</tr>");
					
				// With the query parameter col=1, atStart never flips, so every item opens a new
				// row in a single column.
				if (this.Page.Request["col"] != "1")
					atStart = !atStart;
			}
			// An odd count leaves the last row half filled; the empty cell completes it.
			if (!atStart)
			{
				writer.Write("<td>&nbsp;</td></tr>");
			}
			writer.Write("</table>");
			writer.Write("</div>");
		}
		
		#region "Classes"
		protected class gridItem
		{
			public string Title;
			public string Description;
			public string ButtonImage;
			public string Url;
            /// <summary>
            /// Empty means no target attribute is written for the link.
            /// </summary>
            public string Target = "";
			public string ID;

			public gridItem(string id, string buttonImage, string title, string desc, string url)
			{
				ID = id;
				ButtonImage = buttonImage;
				Title = title;
				Description = desc;
				Url = url;
			}
		}
		#endregion
		
		
	}
}
