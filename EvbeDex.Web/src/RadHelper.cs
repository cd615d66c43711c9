/*
 * Gives Telerik controls one shared look and behaviour: each SetupInternal overload sets the
 * "EvbeDex" skin with embedded skins off. It then adjusts animations, date ranges, popup buttons
 * or combo-box behaviour on the control it is given. Menu, tree, panel and tab setups walk their
 * items and replace captions starting with '@', '#' or, outside panels, '$' with resource strings;
 * PageString builds the '$' keys from the page's code-behind type name. Menu and tree walks also
 * rewrite image and navigation URLs against the application path. ReadCookiedValues restores pane
 * sizes from cookies, and AddPanelTemplate hosts a loaded user control in new panel items.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Telerik.Web.UI;
using Telerik.Web;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;

namespace EvbeDex.Web
    {
    /// <summary>
    /// Static helpers that give each Telerik control the same "EvbeDex" skin and behaviour and
    /// translate its captions. Each SetupInternal overload mutates the control passed in and
    /// returns nothing.
    /// </summary>
    public class RadHelper
	{
		/// <summary>
		/// PageString strips this prefix from the front of a page's base type name. Because the
		/// field is public and writable, a change affects every resource key built after it.
		/// </summary>
		public static string BaseNamespace = "SMWeb05.";

		public static void SetupInternal(RadContextMenu RM, Page thePage)
			{
			// Defaults to translating captions.
			SetupInternal(RM, thePage, true);
			}

		/// <summary>
		/// Turns off the embedded skins and base stylesheet, so the "EvbeDex" skin must be supplied
		/// by the site's own CSS. When translate is false, captions are left as they are, but image
		/// and navigation URLs are still rewritten.
		/// </summary>
		public static void SetupInternal(RadContextMenu RM, Page thePage, bool translate)
			{
			// Same settings as the RadMenu overload; only the translate flag differs.
			RM.EnableScreenBoundaryDetection = true;
			RM.ExpandDelay = 0;
			RM.CollapseDelay = 200;
			foreach (RadMenuItem RMI in RM.Items)
				{
                // Only top-level items get the -1 vertical offset for their child groups; nested
                // groups keep their own setting.
                RMI.GroupSettings.OffsetY = -1;
				}
			RM.ExpandAnimation.Type = AnimationType.None;
			RM.CollapseAnimation.Type = AnimationType.None;
            RM.EnableEmbeddedSkins = false;
            RM.EnableEmbeddedBaseStylesheet = false;
            RM.Skin = "EvbeDex";
			// Run this once per item set, because TranslateMenu prepends the application path to
			// each non-empty NavigateUrl every time it runs.
			TranslateMenu(RM.Items, thePage, translate);
			}

        public static void SetupInternal(RadCalendar calendar, Page thePage, String SkinPath, String SkinImages)
            {
            calendar.Skin = "EvbeDex";
            calendar.EnableEmbeddedSkins = false;
            // SkinImages is joined to the file names directly, so it must end with a path
            // separator, e.g. "/Skins/Images/" + "misc/right.gif".
            calendar.RowHeaderImage = SkinImages + "misc/right.gif";
            calendar.ViewSelectorImage = SkinImages + "misc/right2.gif";
            // All four navigation texts are cleared, so those buttons carry no text caption.
            calendar.FastNavigationNextText = "";
            calendar.FastNavigationPrevText = "";
            calendar.NavigationNextText = "";
            calendar.NavigationPrevText = "";
            }

        public static void SetupInternal(RadDateTimePicker dtpick, Page thePage, String SkinPath, String SkinImages)
            {
            // Entry is limited to 1900-01-01 through 2100-01-01, while the date-only picker allows
            // 1800 to 2200.
            dtpick.MinDate = new DateTime(1900, 1, 1);
            dtpick.MaxDate = new DateTime(2100, 1, 1);

            dtpick.TimePopupButton.ImageUrl = SkinImages + "16x16/Upcoming.gif";
            dtpick.TimePopupButton.HoverImageUrl = SkinImages + "16x16/Upcoming.gif";
            dtpick.DatePopupButton.ImageUrl = SkinImages + "16x16/CalendarMonth.gif";
            dtpick.DatePopupButton.HoverImageUrl = SkinImages + "16x16/CalendarMonth.gif";
            RadDateInput RDI = dtpick.DateInput;
            RadTimeView RTV = dtpick.TimeView;

            RadCalendar RC = dtpick.Calendar;
            // The embedded calendar reuses the shared calendar setup, and its row headers are then
            // hidden for this picker.
            SetupInternal(RC, thePage, SkinPath, SkinImages);
            RC.ShowRowHeaders = false;
            // The time list runs from 07:00 to 19:00 in 15-minute steps, laid out in four columns
            // within 250 pixels.
            RTV.StartTime = new TimeSpan(7, 0, 0);
            RTV.EndTime = new TimeSpan(19, 0, 0);
            RTV.Interval = new TimeSpan(0, 15, 0);
            RTV.Columns = 4;
            RTV.Width = new Unit("250px");
            dtpick.EnableEmbeddedBaseStylesheet = false;
            dtpick.EnableEmbeddedSkins = false;
            dtpick.Skin = "EvbeDex";
            dtpick.CssClass = "DateTimePickerOverride";
            // Both popup buttons call the client function CalendarPopup with the picker's client
            // object, found by ClientID, and a mode string of 'cal' or 'time'. Whatever that
            // function returns is returned from onclick.
            dtpick.DatePopupButton.Attributes.Add("onclick", string.Format("return CalendarPopup($find('{0}'),'{1}');", dtpick.ClientID, "cal"));
            dtpick.TimePopupButton.Attributes.Add("onclick", string.Format("return CalendarPopup($find('{0}'),'{1}');", dtpick.ClientID, "time"));
            
            }

        public static void SetupInternal(RadTimePicker dtpick, Page thePage, String SkinPath, String SkinImages)
            {
            // Same date limits and time list as the date-time picker, but with no date popup
            // button.
            dtpick.MinDate = new DateTime(1900, 1, 1);
            dtpick.MaxDate = new DateTime(2100, 1, 1);

            dtpick.TimePopupButton.ImageUrl = SkinImages + "16x16/Upcoming.gif";
            dtpick.TimePopupButton.HoverImageUrl = SkinImages + "16x16/Upcoming.gif";
            RadDateInput RDI = dtpick.DateInput;
            dtpick.EnableEmbeddedBaseStylesheet = false;
            dtpick.EnableEmbeddedSkins = false;
            dtpick.Skin = "EvbeDex";
            dtpick.CssClass = "TimePickerOverride";
            RadTimeView RTV = dtpick.TimeView;
            RTV.StartTime = new TimeSpan(7, 0, 0);
            RTV.EndTime = new TimeSpan(19, 0, 0);
            RTV.Interval = new TimeSpan(0, 15, 0);
            RTV.Columns = 4;
            RTV.Width = new Unit("250px");
            dtpick.TimePopupButton.Attributes.Add("onclick", string.Format("return CalendarPopup($find('{0}'),'{1}');", dtpick.ClientID, "time"));
            }

        public static void SetupInternal(RadDatePicker dtpick, Page thePage, String SkinPath, String SkinImages)
            {
            // A wider range than the other pickers: 1800-01-01 to 2200-01-01.
            dtpick.MinDate = new DateTime(1800, 1, 1);
            dtpick.MaxDate = new DateTime(2200, 1, 1);

            dtpick.DatePopupButton.ImageUrl = SkinImages + "16x16/CalendarMonth.gif";
            dtpick.DatePopupButton.HoverImageUrl = SkinImages + "16x16/CalendarMonth.gif";
            RadCalendar RC = dtpick.Calendar;
            // This is set before the shared calendar setup, which does not touch ShowRowHeaders,
            // so the order does not matter here.
            RC.ShowRowHeaders = false;
            SetupInternal(RC, thePage, SkinPath, SkinImages);
            RadDateInput RDI = dtpick.DateInput;
            dtpick.EnableEmbeddedBaseStylesheet = false;
            dtpick.EnableEmbeddedSkins = false;
            dtpick.Skin = "EvbeDex";
            dtpick.CssClass = "DatePickerOverride";
            dtpick.DatePopupButton.Attributes.Add("onclick", string.Format("return CalendarPopup($find('{0}'),'{1}');", dtpick.ClientID, "cal"));
            }

        public static void SetupInternal(RadProgressArea RPA, Page thePage)
            {
            RPA.Skin = "EvbeDex";
            RPA.EnableEmbeddedBaseStylesheet = false;
            RPA.EnableEmbeddedSkins = false;
            RPA.DisplayCancelButton = false;
            // The progress area shows the total bar, the current file name, the estimated time and
            // the transfer speed, combined as flags, and has no cancel button.
            RPA.ProgressIndicators = Telerik.Web.UI.Upload.ProgressIndicators.TotalProgressBar | Telerik.Web.UI.Upload.ProgressIndicators.CurrentFileName | Telerik.Web.UI.Upload.ProgressIndicators.TimeEstimated | Telerik.Web.UI.Upload.ProgressIndicators.TransferSpeed;
            }

        public static void SetupInternal(RadFileExplorer FE, Page thePage)
            {
            FE.Skin = "EvbeDex";
            FE.EnableEmbeddedBaseStylesheet = false;
            FE.EnableEmbeddedSkins = false;
            }

        public static void SetupInternal(RadComboBox rcb, Page thePage)
            {
            rcb.Skin = "EvbeDex";
            rcb.EnableEmbeddedSkins = false;
            rcb.EnableEmbeddedBaseStylesheet = false;
            // Custom text, load on demand and ';' as the autocomplete separator let one box take
            // several typed entries. The dropdown opens from typing, not from a click in the text
            // box.
            rcb.AllowCustomText = true;
            rcb.EnableLoadOnDemand = true;
            rcb.AutoCompleteSeparator = ";";
            rcb.ShowToggleImage = false;
            rcb.EnableTextSelection = false;
            rcb.ChangeTextOnKeyBoardNavigation = true;
            rcb.CloseDropDownOnBlur = true;
            rcb.CollapseAnimation.Type = AnimationType.None;
            rcb.EnableVirtualScrolling = false;
            rcb.ExpandAnimation.Type = AnimationType.None;
            rcb.ShowDropDownOnTextboxClick = false;
            rcb.ShowMoreResultsBox = false;
            rcb.ItemRequestTimeout = 100;
            }

        public static void SetupInternal(RadWindowManager window, Page thePage)
            {
            // BlankTemplate puts a single space literal into each of the alert, confirm and prompt
            // templates.
            window.AlertTemplate = new BlankTemplate();
            window.ConfirmTemplate = new BlankTemplate();
            window.PromptTemplate = new BlankTemplate();
            window.Skin = "EvbeDex";
            window.EnableEmbeddedSkins = false;
            window.EnableEmbeddedBaseStylesheet = false;
            window.ShowContentDuringLoad = false;
            // Only windows already in Windows at the time of this call get the RadPopupLoaded
            // client handler, move and close as their only behaviours, and a hidden status bar.
            foreach (RadWindow RW in window.Windows)
                {
                RW.OnClientPageLoad = "RadPopupLoaded";
                RW.Behaviors = WindowBehaviors.Move | WindowBehaviors.Close;
                RW.VisibleStatusbar = false;
                RW.ShowContentDuringLoad = false;
                RW.VisibleStatusbar = false;
                }
            }
			
        public static void SetupInternal(RadSplitter splitter, Page thePage)
            {
            splitter.EnableEmbeddedSkins = false;
            splitter.EnableEmbeddedBaseStylesheet = false;
            splitter.Skin = "EvbeDex";
            }

        public static void ReadCookiedValuesSplit(RadPane RP, string Name, HttpRequest Request,bool rightSide)
            {
            // rightSide picks which cookie and dimension are restored: Name + "Size" sets the
            // width, otherwise Name + "Height" sets the height.
            if (rightSide == true)
                {
                string Value = CookieParser.GetCookieHashValue(Request, Name + "Size");
                if (!string.IsNullOrEmpty(Value))
                    {
                    int SplitterMainValue = 200;
                    // TryParse always overwrites the initial 200, so a value that will not parse
                    // returns and leaves the pane unchanged. A value of "320" gives a width of 320
                    // pixels.
                    if (!int.TryParse(Value, out SplitterMainValue)) return;
                    RP.Width = new Unit(SplitterMainValue);
                    }
                }
            else
                {
                string Value = CookieParser.GetCookieHashValue(Request, Name + "Height");
                if (!string.IsNullOrEmpty(Value))
                    {
                    int SplitterMainValue = 200;
                    if (!int.TryParse(Value, out SplitterMainValue)) return;
                    RP.Height = new Unit(SplitterMainValue);
                    }
                }
            }
        /// <summary>
        /// Restores both dimensions, Name + "Size" into the width and then Name + "Height" into the
        /// height. Each is skipped when its cookie value is empty or is not an integer.
        /// </summary>
        public static void ReadCookiedValues(RadPane RP, string Name, HttpRequest Request)
            {
            string Value = CookieParser.GetCookieHashValue(Request, Name + "Size");
            if (!string.IsNullOrEmpty(Value))
                {
                int SplitterMainValue = 200;
                if (int.TryParse(Value, out SplitterMainValue))
                    RP.Width = new Unit(SplitterMainValue);
                }
            Value = CookieParser.GetCookieHashValue(Request, Name + "Height");
            if (!string.IsNullOrEmpty(Value))
                {
                int SplitterMainValue = 200;
                if (!int.TryParse(Value, out SplitterMainValue)) return;
                RP.Height = new Unit(SplitterMainValue);
                }
            }

        public static void SetupInternal(RadTabStrip RTS, RadMultiPage MP1, Page thePage)
            {
            RTS.Skin = "EvbeDex";
            RTS.EnableEmbeddedSkins = false;
            RTS.EnableEmbeddedBaseStylesheet = false;
            // Index 0 is forced only on the first request, so a postback keeps the tab the user
            // selected.
            if (!thePage.IsPostBack) RTS.SelectedIndex = 0;
            if(MP1 != null)
                {
                if (!thePage.IsPostBack) MP1.SelectedIndex = 0;
                // The multipage is linked by its UniqueID, and each page view records the strip's
                // ClientID in a TabStripID attribute.
                RTS.MultiPageID = MP1.UniqueID;
                foreach (RadPageView RPV in MP1.PageViews)
                    {
                    RPV.Attributes["TabStripID"] = RTS.ClientID;
                    }
                }
            // Only top-level tabs are translated. '@' passes the whole text, marker included, as
            // the resource key; '#' drops the marker; '$' looks up a page-specific string. Texts
            // of one character are left as they are.
            foreach (RadTab RT in RTS.Tabs)
                {
				if(RT.Text != null && RT.Text.Length > 1)
					{
					if(RT.Text[0] == '@')
						RT.Text = ResourceManager.GetGlobalResourceString(RT.Text);
					else if(RT.Text[0] == '$')
						RT.Text = PageString(thePage, RT.Text.Substring(1));
					else if(RT.Text[0] == '#')
						RT.Text = ResourceManager.GetGlobalResourceString(RT.Text.Substring(1));
					}
                }
            }

        public static void SetupInternal(RadTreeView RadTV, Page thePage)
            {
            RadTV.Skin = "EvbeDex";
            RadTV.EnableEmbeddedSkins = false;
            RadTV.EnableEmbeddedBaseStylesheet = false;
            RadTV.EnableDragAndDrop = false;
            RadTV.ExpandAnimation.Type = AnimationType.None;
            RadTV.AllowNodeEditing = false;
            RadTV.CollapseAnimation.Type = AnimationType.None;
            TranslateTree(RadTV.Nodes, thePage);
            }

        public static void TranslateTree(RadTreeNodeCollection RTNC, Page thePage)
            {
			if(thePage != null)
				{
				string theTheme = thePage.Theme;
				}
				// Recurses into child nodes. '$' captions are translated only when a page is
				// given.
				foreach(RadTreeNode RNode in RTNC)
					{
					if(RNode.Text != null && RNode.Text.Length > 1)
						{
						if(RNode.Text[0] == '@')
							RNode.Text = ResourceManager.GetGlobalResourceString(RNode.Text);
						else if(RNode.Text[0] == '$' && thePage != null)
							RNode.Text = PageString(thePage, RNode.Text.Substring(1));
						else if(RNode.Text[0] == '#')
							RNode.Text = ResourceManager.GetGlobalResourceString(RNode.Text.Substring(1));
						}
					// The %VPath% placeholder is replaced by WebPath.VirtualAppPathNS in both the
					// javascript: NavigateUrl and the attribute itself, so a later pass finds
					// nothing left to replace.
					string clientSideCommand = RNode.Attributes["ClientSideCommand"];
					if (clientSideCommand != null)
                        {
                        RNode.NavigateUrl = "javascript:" + clientSideCommand.Replace("%VPath%", WebPath.VirtualAppPathNS);
                        RNode.Attributes["ClientSideCommand"] = clientSideCommand.Replace("%VPath%", WebPath.VirtualAppPathNS);
                        }
					if(RNode.Nodes.Count > 0)
						TranslateTree(RNode.Nodes, thePage);
					}
            }

        public static void SetupInternal(RadPanelBar PB, Page thePage)
            {
            PB.Skin = "EvbeDex";
            PB.EnableEmbeddedSkins = false;
            PB.EnableEmbeddedBaseStylesheet = false;
            PB.ExpandAnimation.Type = AnimationType.None;
            PB.CollapseAnimation.Type = AnimationType.None;
            TranslatePanel(PB.Items);
            }

        /// <summary>
        /// The master page is not used; the result is the same as with the Page overload.
        /// </summary>
        public static void SetupInternal(RadPanelBar PB, MasterPage thePage)
            {
            PB.Skin = "EvbeDex";
            PB.EnableEmbeddedSkins = false;
            PB.EnableEmbeddedBaseStylesheet = false;
            PB.ExpandAnimation.Type = AnimationType.None;
            PB.CollapseAnimation.Type = AnimationType.None;
            TranslatePanel(PB.Items);
            }

        /// <summary>
        /// Adds a header item with a single child item that hosts the loaded user control. Both
        /// items carry ID as their value, the header as its ID too (the panel bar keeps each item's
        /// state by it), and the header is added expanded and selected. Returns
        /// the loaded control so the caller can configure it.
        /// </summary>
        public static System.Web.UI.Control AddPanelTemplate(RadPanelBar PB, Page page, string templatePath, string title, string ID, string pageUrl)
            {
            System.Web.UI.Control ALE = page.LoadControl(templatePath);
            // A SmarterPanelItem receives the page URL before it is placed in the panel.
            if (ALE is SmarterPanelItem)
                ((SmarterPanelItem)ALE).SetPageURL(pageUrl);
            
            RadPanelItem RPI1 = new RadPanelItem();
            RadPanelItem RPI2 = new RadPanelItem();
            RPI1.ID = ID;
            PB.Items.Add(RPI1);
            RPI1.Items.Add(RPI2);
            RPI1.Text = title;
            RPI1.Expanded = true;
            RPI1.Selected = true;
            RPI1.Value = ID;
            RPI2.Value = ID;
            RPI2.Controls.Add(ALE);
            return ALE;
            }

        /// <summary>
        /// Unlike menus and trees, panel items support only '@' and '#' captions, since no page is
        /// passed in. Child items are handled recursively.
        /// </summary>
        private static void TranslatePanel(RadPanelItemCollection PIs)
            {
            foreach (RadPanelItem RPI in PIs)
                {
                if (RPI.Text != null && RPI.Text.Length > 1)
                    {
                    if (RPI.Text[0] == '@')
                        RPI.Text = ResourceManager.GetGlobalResourceString(RPI.Text);
                    else if (RPI.Text[0] == '#')
                        RPI.Text = ResourceManager.GetGlobalResourceString(RPI.Text.Substring(1));
                    }
                if (RPI.Items.Count > 0)
                    TranslatePanel(RPI.Items);
                }
            }

        public static string MakeUrlSafe(string url)
            {
            // TextHelper escapes the string first and the result is then URL-encoded, so the
            // encoded form is what reaches the URL.
            return HttpUtility.UrlEncode(TextHelper.EscapeString(url));
            }

        public static string GlobalString(string id)
            {
            return ResourceManager.GetGlobalResourceString(id);
            }
		public static string PageString(Page page, string ID)
			{
			string Namespace = BaseNamespace;
			// For a compiled page the base type is its code-behind class. With a base type of
			// BaseNamespace + "Admin.Users" and ID "Title", the key is "Admin.Users_Title" and
			// "Admin.Users_" is passed as the second argument.
			string Type = page.GetType().BaseType.ToString();
			if(Type.StartsWith(Namespace))
				Type = Type.Substring(Namespace.Length);
			return ResourceManager.GetGlobalResourceString(String.Format("{0}_{1}", Type, ID), String.Format("{0}_", Type));
			}
        public static bool EditorDownlevel(HttpBrowserCapabilities a)
            {
            // Ignores the browser capabilities and returns false for every request.
            return false;
            }

        /// <summary>
        /// A template that renders only a single space; it replaces the window manager's dialog
        /// templates.
        /// </summary>
        public class BlankTemplate : ITemplate
            {
            public void InstantiateIn(Control owner)
                {
                owner.Controls.Add(new LiteralControl(" "));
                }
            }
        public static void SetupInternal(RadEditor editor, Page thePage)
            {
            editor.EnableResize = false;
            // Editor tools come from the XML file in App_Data, and the dialog CSS comes from
            // CommonCssHandler for the "EditorDialogs;Telerik" list.
            editor.ToolsFile = "~/App_Data/Editor_ToolsFile.xml";

            editor.Skin = "EvbeDex";
            editor.EnableEmbeddedSkins = false;
            editor.EnableEmbeddedBaseStylesheet = false;
            editor.DialogsCssFile = CommonCssHandler.GetCommonCssFile(thePage, "EditorDialogs;Telerik");
            }

		/// <summary>
		/// Walks the menu items recursively, translating captions only when translate is true but
		/// rewriting URLs either way.
		/// </summary>
		public static void TranslateMenu(RadMenuItemCollection RMIC, Page thePage, bool translate)
			{
			string s = null;
			if(thePage != null)
				{
				string theTheme = thePage.Theme;
				}
			string VPath = WebPath.VirtualAppPath;
			foreach(RadMenuItem RNode in RMIC)
				{
				if(translate && RNode.Text != null && RNode.Text.Length > 1)
					{
					if(RNode.Text[0] == '@')
						RNode.Text = ResourceManager.GetGlobalResourceString(RNode.Text);
					else if(RNode.Text[0] == '$' && thePage != null)
						RNode.Text = PageString(thePage, RNode.Text.Substring(1));
					else if(RNode.Text[0] == '#')
						RNode.Text = ResourceManager.GetGlobalResourceString(RNode.Text.Substring(1));
					}
				if( !string.IsNullOrEmpty(RNode.ImageUrl) && RNode.ImageUrl.Length > 1)
					{
					// '~' images resolve against WebPath.VirtualAppPathNS and '#' images against
					// the current theme's Images folder under WebPath.VirtualSkinPath. For
					// example, "#/16x16/Home.gif" becomes VirtualSkinPath + theme +
					// "/Images/16x16/Home.gif".
					if(RNode.ImageUrl[0] == '~')
						RNode.ImageUrl = WebPath.VirtualAppPathNS + RNode.ImageUrl.Substring(1);
					else if(RNode.ImageUrl[0] == '#')
						RNode.ImageUrl = WebPath.VirtualSkinPath + thePage.Theme + "/Images" + RNode.ImageUrl.Substring(1);
					}
				// Every non-empty NavigateUrl gets WebPath.VirtualAppPath prepended, so it must be
				// given relative to the application root.
				if(RNode.NavigateUrl != null && RNode.NavigateUrl.Length > 0)
					RNode.NavigateUrl = VPath + RNode.NavigateUrl;
				// A ClientSideCommand attribute replaces the URL just built with a javascript:
				// URL, so the command takes precedence over NavigateUrl.
				s = RNode.Attributes["ClientSideCommand"];
				if(s != null)
					RNode.NavigateUrl = "javascript:" + s;
				if(RNode.Items.Count > 0)
					TranslateMenu(RNode.Items, thePage, translate);
				}
			}

        /// <summary>
        /// Same settings as the context-menu overload, but captions are always translated.
        /// </summary>
        public static void SetupInternal(RadMenu RM, Page thePage)
            {
            RM.EnableScreenBoundaryDetection = true;
            RM.ExpandDelay = 0;
            RM.CollapseDelay = 200;
            foreach (RadMenuItem RMI in RM.Items)
                {
                RMI.GroupSettings.OffsetY = -1;
                }
            RM.ExpandAnimation.Type = AnimationType.None;
            RM.CollapseAnimation.Type = AnimationType.None;
            RM.EnableEmbeddedSkins = false;
            RM.EnableEmbeddedBaseStylesheet = false;
            RM.Skin = "EvbeDex";
            TranslateMenu(RM.Items, thePage, true);
            }
        }
    }
