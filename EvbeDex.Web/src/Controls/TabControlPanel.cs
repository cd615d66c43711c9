using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Writes the tab frame and the client script. The tab area and body are empty divs that the
	/// script fills in the browser.
	/// </summary>
	public class TabControlPanel : System.Web.UI.WebControls.WebControl
	{        
		/// <summary>
		/// A list DropDown control that represents the tab list.
		/// </summary>
		public DropDownList WebPageList = new DropDownList();
		/// <summary>
		/// The button that closes the current page.
		/// </summary>
		public TabControlButton ClosePageButton = new TabControlButton();
		/// <summary>
		/// The update panel that receives the tab postbacks.
		/// </summary>
		public UpdatePanel UpdateItem = new UpdatePanel();

		public bool ShowSpacer = true;

		private string removeImageScript = "";

		protected override void OnInit(EventArgs e)
		{
			// The child IDs come from this control's ID and are written into the script, so the
			// panel needs its ID before init.
			WebPageList.ID = this.ID + "_WebPageList";
			// The page must provide the client functions ChangeTabDropDown and RemoveTabDropDown.
			WebPageList.Attributes["onChange"] = "ChangeTabDropDown()";
			ClosePageButton.ID = this.ID + "_ClosePageButton";
			ClosePageButton.ImageID = ClosePageButton.ID + "_CloseImage";
			// This holds only the theme folder; TabControlButton appends
			// "Images/Misc/CloseBtn_Enabled.gif". For theme "Blue" that is app path +
			// "App_Themes/Blue/Images/Misc/CloseBtn_Enabled.gif".
			ClosePageButton.ImageUrl = WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/";
			ClosePageButton.Attributes["onClick"] = "RemoveTabDropDown()";
			base.OnInit(e);
		}
		
		#region "Render"

		protected override void Render(HtmlTextWriter writer)
		{
			if ((RemoveImageUrl != null) && RemoveImageUrl != "")
			{
				// Only single quotes are used, because this text is placed inside a double-quoted
				// script string.
				removeImageScript = "<img src='" + WebPath.VirtualSkinPath + Page.Theme + "/Images/16x16/" + RemoveImageUrl + "' alt='Close Tab' />";
			}
			else
			{
				removeImageScript = "X";
			}

			string widthStyle = "";
			// Only a positive size is written. Percentage gives "%", and every other unit type is
			// written as px, e.g. 50% gives "width: 50%;" and 300pt gives "width: 300px;".
			if (Width.Value > 0)
			{
				widthStyle = "width: " + Width.Value + (Width.Type == System.Web.UI.WebControls.UnitType.Percentage ? "%;" : "px;");
			}

			string heightStyle = "";
			if (Height.Value > 0)
			{
				heightStyle = "height: " + Height.Value + (Height.Type == System.Web.UI.WebControls.UnitType.Percentage ? "%;" : "px;");
			}
			
			StringBuilder Renderer = new StringBuilder();
			// Drop-down mode builds a real control tree and renders it at once. The list and close
			// button are output here, before the script block that looks them up.
			if (RenderMethod == RenderStyle.DropDownList)
			{
				HtmlTable baseTable = new HtmlTable();
				baseTable.Attributes["style"] = widthStyle;
				baseTable.Attributes["cellpadding"] = "0";
				baseTable.Attributes["cellspacing"] = "0";
				
				HtmlTableRow baseRow1 = new HtmlTableRow();
				HtmlTableCell baseCell1 = new HtmlTableCell();

				HtmlTable controlTable = new HtmlTable();
				// In this mode the control's own ID sits on the inner table, which is what PanelID
				// in the script points to.
				controlTable.ID = this.ID;
				controlTable.Attributes["class"] = "DDControlPanel";
				controlTable.Attributes["style"] = widthStyle;
				controlTable.Attributes["cellpadding"] = "0";
				controlTable.Attributes["cellspacing"] = "0";

				HtmlTableRow controlTableRow1 = new HtmlTableRow();

				HtmlTableCell controlTableCell1 = new HtmlTableCell();
				controlTableCell1.ID = this.ID + "_DDControlNavigator";
				controlTableCell1.Attributes["class"] = "DDControlNavigator";
				
				// Read-only mode stretches the list to full width and leaves out the close cell.
				if (RenderMode == RenderType.ReadOnly)
				{
					WebPageList.Width = new Unit(100, UnitType.Percentage);
				}

				WebPageList.Attributes["class"] = "DDWebPageList";
				controlTableCell1.Controls.Add(WebPageList); //Add the web page tab selector

				HtmlTableCell controlTableCell2 = new HtmlTableCell();

				if (RenderMode != RenderType.ReadOnly)
				{
					controlTableCell2.ID = this.ID + "_DDControlNavigator_CloseArea";
					controlTableCell2.Attributes["class"] = "DDControlNavigator_CloseArea";
					ClosePageButton.CssClass = "DDClosePageButton";
					controlTableCell2.Controls.Add(ClosePageButton); //Add the close page button
				}

				controlTableRow1.Cells.Add(controlTableCell1);
				if (controlTableCell2 != null && RenderMode != RenderType.ReadOnly)
				{
					controlTableRow1.Cells.Add(controlTableCell2);
				}
				controlTable.Rows.Add(controlTableRow1);

				HtmlTableRow controlTableRow3 = new HtmlTableRow();
				HtmlTableCell controlTableCell3 = new HtmlTableCell();

				controlTableCell3.ID = this.ID + "_HeightSpacerCell";
				controlTableCell3.Attributes["style"] = "height: 6px; width: 100%;";

				controlTableRow3.Cells.Add(controlTableCell3);

				// Hiding the row stops it rendering at all, removing the 6px gap.
				if (!ShowSpacer)
				{
					controlTableRow3.Visible = false;
				}
				
				controlTable.Rows.Add(controlTableRow3);

				baseCell1.Controls.Add(controlTable);
				baseRow1.Cells.Add(baseCell1);
				baseTable.Rows.Add(baseRow1);
				
				baseTable.RenderControl(writer); //Render the controls as a replacement for the tabbing area

				// This opens the outer table of the body only. The shared lines below close it.
				Renderer.AppendLine("<table id=\"" + bodyContainerTbl + "\" style=\"" + widthStyle + heightStyle + "\" cellpadding='0' cellspacing='0'><tr>");
			}
			else
			{
				// In tab mode the navigation div starts empty; the script adds the tabs into it.
				Renderer.AppendLine("<table id=\"" + this.ID + "\" class=\"TabControlPanel\" style=\"" + widthStyle + heightStyle + "\" cellpadding=\"0\" cellspacing=\"0\"><tr>");

				Renderer.AppendLine("<td id=\"" + tabContainer + "\" class=\"TabControlNavigator\" style=\"" + widthStyle + "\"><table cellpadding=\"0\" cellspacing=\"0\"><tr>");
				Renderer.AppendLine("<td><div id=\"" + navID + "\"></div></td></tr></table></td></tr><tr>");
			}

			Renderer.AppendLine("<td id=\"" + bodyContainer + "\" class=\"TabControlBody\" style=\"" + widthStyle + heightStyle + "\"><table id=\"" + bodyTblContainer + "\" style=\"width: 100%;height: 100%;\" cellpadding=\"0\" cellspacing=\"0\"><tr>");
			Renderer.AppendLine("<td style=\"width: 100%;height: 100%;\"><div id=\"" + bodID + "\" class=\"BodyContainer\"></div></td></tr></table></td></tr></table>");

			Renderer.AppendLine("<script language=\"javascript\" type=\"text/javascript\">");

			//Add in the javascript functions
			if (LoadJSFunctions)
			{
				// The script file is read from disk on every render and copied inline. Without
				// LoadJSFunctions, the functions called below must already be on the page.
				StreamReader sr = new StreamReader(WebPath.PhysicalAppPath + "App_Data/Javascript/TabControlPanel.js");

				try
				{
					while (sr.Peek() >= 0)
					{
						Renderer.AppendLine(sr.ReadLine());
					}

					sr.Close();
					sr.Dispose();
				}
				finally
				{
					if (sr != null)
					{
						((IDisposable)(sr)).Dispose();
					}
				}
			}

			// A bool is written through ToString, so the script gets the string "True" or "False",
			// not a boolean.
			Renderer.AppendLine("IsDropDownRendering = \"" + (RenderMethod == RenderStyle.DropDownList) + "\";");
			Renderer.AppendLine("var WebPageList = document.getElementById(\"" + this.WebPageList.ClientID + "\");");
			Renderer.AppendLine("var CloseButtonID = \"" + this.ClosePageButton.ID + "\";");
			Renderer.AppendLine("var CloseImageID = \"" + ClosePageButton.ImageID + "\";");
			Renderer.AppendLine("var CloseImageUrl = \"" + ClosePageButton.ImageUrl + "\";");
			Renderer.AppendLine("var IsReadOnlyMode = \"" + (RenderMode == RenderType.ReadOnly) + "\";");
			// This is written as a number, unlike the quoted values around it.
			Renderer.AppendLine("var MaxTabs = " + MaxTabs + ";");
			Renderer.AppendLine("var RemoveImageScript = \"" + removeImageScript + "\";");
			Renderer.AppendLine("var PanelID = \"" + this.ID + "\";");
			Renderer.AppendLine("var HideLastRemove = \"" + HideLastRemove + "\";");
			Renderer.AppendLine("var RemoverPrefix = \"" + this.removerPrefix + "\";");
			Renderer.AppendLine("var TabHeaderPrefix = \"" + this.tabHeaderPrefix + "\";");
			Renderer.AppendLine("var TabFramePrefix = \"" + this.tabFramePrefix + "\";");

			Renderer.AppendLine("NavArea = document.getElementById(\"" + navID + "\");");
			Renderer.AppendLine("BodArea = document.getElementById(\"" + bodID + "\");");
			Renderer.AppendLine("TabPrefix = \"" + this.navTabPrefix + "\";");
			Renderer.AppendLine("BodPrefix = \"" + this.bodAreaPrefix + "\";");
			// Checking self.name first makes the call a no-op when the page defines no such
			// function.
			Renderer.AppendLine("function FireOnClientAddTabEvent() { if (self." + OnClientAddTab + " != null) { " + OnClientAddTab + "(); } }");
			Renderer.AppendLine("function FireOnClientCloseLastTab() { if (self." + OnClientCloseLastTab + " != null) { " + OnClientCloseLastTab + "(); } }");

			string fireServerCloseTabFunc = "function FireServerCloseTab(tabNum) { ";
			// Close and change reach the server only in FullControl. In read-only mode these
			// functions have empty bodies. The argument looks like
			// "ActionName=ClosedTab|Index=3|AvailableIndex=1".
			if (UpdateItem != null && RenderMode == RenderType.FullControl)
			{				
				fireServerCloseTabFunc += "__doPostBack(\"" + UpdateItem.ClientID + "\", \"ActionName=ClosedTab|Index=\"+tabNum+\"|AvailableIndex=\"+GetFirstAvailableTab());";
			}
			fireServerCloseTabFunc += " }";

			Renderer.AppendLine(fireServerCloseTabFunc);

			string fireServerChangeTabFunc = "function FireServerChangeTab(changedToTab) { ";
			if (UpdateItem != null && RenderMode == RenderType.FullControl)
			{
				fireServerChangeTabFunc += "__doPostBack(\"" + UpdateItem.ClientID + "\", \"ActionName=ChangedTab|Index=\"+changedToTab);";
			}
			fireServerChangeTabFunc += " }";

			Renderer.AppendLine(fireServerChangeTabFunc);

			string fireServerUpdateTabsFunc = "function FireServerUpdateTabs() { ";
			// The update postback does not depend on RenderMode.
			if (UpdateItem != null)
			{
				fireServerUpdateTabsFunc += "__doPostBack(\"" + UpdateItem.ClientID + "\", \"ActionName=UpdateTabs|AvailableIndex=\"+GetCurrentTabNumber());";
			}
			fireServerUpdateTabsFunc += " }";
			Renderer.AppendLine(fireServerUpdateTabsFunc);

			Renderer.AppendLine("</script>");

			writer.Write(Renderer.ToString());
		}
		
		#endregion

		/// <summary>
		/// Gets the ID prefix for a tab
		/// </summary>
		private string navTabPrefix
		{
			get
			{
				// The prefixes below are joined to this control's ID, e.g. ID "Tabs1" gives
				// "Tabs1_Tab".
				return this.ID + "_Tab";
			}
		}

		/// <summary>
		/// Gets the ID for the navigation area of the control
		/// </summary>
		private string navID
		{
			get
			{
				return this.ID + "_NavDiv";
			}
		}

		/// <summary>
		/// Gets the ID for the tab container
		/// </summary>
		private string tabContainer
		{
			get
			{
				return this.ID + "_TabContainer";
			}
		}

		/// <summary>
		/// Gets the ID prefix for a tab's body area
		/// </summary>
		private string bodAreaPrefix
		{
			get
			{
				return this.ID + "_Body";
			}
		}

		/// <summary>
		/// Gets the ID for the body area of the control
		/// </summary>
		private string bodID
		{
			get
			{
				return this.ID + "_BodyDiv";
			}
		}

		/// <summary>
		/// Gets the ID for the body container
		/// </summary>
		private string bodyContainer
		{
			get
			{
				return this.ID + "_BodyContainer";
			}
		}

		/// <summary>
		/// Gets the ID for the table container within the body area of the control
		/// </summary>
		private string bodyTblContainer
		{
			get
			{
				return this.ID + "_BodyContainerTbl";
			}
		}

		/// <summary>
		/// Gets the ID for the body container table
		/// </summary>
		private string bodyContainerTbl
		{
			get
			{
				return this.ID + "_BodyContainerTbl";
			}
		}
		
		#region "Server-Side ID's"

		/// <summary>
		/// Gets the ID for a tab's remover button
		/// </summary>
		private string removerPrefix
		{
			get
			{
				return this.ID + "_Remover";
			}
		}

		/// <summary>
		/// Gets the server-side ID for a tab's header
		/// </summary>
		private string tabHeaderPrefix
		{
			get
			{
				return this.ID + "_TabHeader";
			}
		}

		/// <summary>
		/// Gets the server-side ID for a tab's frame
		/// </summary>
		private string tabFramePrefix
		{
			get
			{
				return this.ID + "_iTab";
			}
		}
		#endregion

		#region "Properties"

		public enum RenderType
		{
			ReadOnly,
			FullControl
		}

		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue(RenderType.FullControl)]
		public RenderType RenderMode
		{
			get
			{
				// Unset means FullControl.
				if (ViewState["RenderMode"] != null)
				{
					return (RenderType)ViewState["RenderMode"];
				}
				else
				{
					return RenderType.FullControl;
				}
				
			}

			set
			{
				ViewState["RenderMode"] = value;
			}
		}
		
		public enum RenderStyle
		{
			Tabs,
			DropDownList
		}

		[DefaultValue(RenderStyle.DropDownList)]
		[Category("Appearance")]
		[Bindable(true)]
		public RenderStyle RenderMethod
		{
			get
			{
				// Unset state gives DropDownList.
				if (ViewState["RenderMethod"] != null)
				{
					return (RenderStyle)ViewState["RenderMethod"];
				}
				else
				{
					return RenderStyle.DropDownList;
				}
			}

			set
			{
				ViewState["RenderMethod"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the maximum tabs for the control, when coupled with the MaxTabsErrorString property
		/// allows the control to limit the amount of tabs that users can add to the control.
		/// </summary>
		/// <remarks>Defaults to 6 tabs.</remarks>
		[DefaultValue(6)]
		[Category("Appearance")]
		[Bindable(true)]
		public int MaxTabs
		{
			get
			{
				// Unset means 6.
				if (ViewState["MaxTabs"] == null) return 6;
				return (int)ViewState["MaxTabs"];
			}

			set
			{
				ViewState["MaxTabs"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Remove Image URL for a tab, this parameter is intended to set the URL for the remove icon
		/// used in the tab buttons.
		/// </summary>
		[Bindable(true)]
		[Category("Appearance")]
		[DefaultValue("")]        
		public string RemoveImageUrl
		{
			get
			{
				return (string)ViewState["RemoveImageUrl"];
			}

			set
			{
				ViewState["RemoveImageUrl"] = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the last remove button should be hidden when there is only one page.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Bindable(true)]
		public bool HideLastRemove
		{
			get
			{
				// Unset gives false.
				if (ViewState["HideLastRemove"] == null) return false;
				return (bool)ViewState["HideLastRemove"];
			}

			set
			{
				ViewState["HideLastRemove"] = value;
			}
		}

		/// <summary>
		/// Enables the TabControl to render the client-side portion of the script.
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue(false)]
		public bool LoadJSFunctions
		{
			get
			{
				if (ViewState["LoadJSFunctions"] == null) return false;
				return (bool)ViewState["LoadJSFunctions"];
			}

			set
			{
				ViewState["LoadJSFunctions"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name for the OnClientCloseLastTab script function.  The OnClientCloseLastTab
		/// script function runs on the client-side when the last tab is closed.
		/// </summary>
		[DefaultValue("")]
		[Category("Appearance")]
		[Bindable(true)]
		public string OnClientCloseLastTab
		{
			get
			{
				// Only the function name is kept: ";", "(" and ")" are removed, so "CloseAll();"
				// becomes "CloseAll". Unset gives the name "OnClientCloseLastTab".
				string fString = (string)ViewState["OnClientCloseLastTab"];
				if (fString != null)
				{
					fString = fString.Replace(";", "");
					fString = fString.Replace(")", "");
					fString = fString.Replace("(", "");
				}
				else
				{
					fString = "OnClientCloseLastTab";
				}                
				return fString;
			}

			set
			{
				ViewState["OnClientCloseLastTab"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name for the OnClientAddTab script function.  The OnClientAddTab
		/// script function runs on the client-side when a tab is added.
		/// </summary>
		[DefaultValue("")]
		[Bindable(true)]
		[Category("Appearance")]
		public string OnClientAddTab
		{
			get
			{
				// Same stripping as OnClientCloseLastTab; unset gives "OnClientAddTab".
				string fString = (string)ViewState["OnClientAddTab"];
				if (fString != null)
				{
					fString = fString.Replace(";", "");
					fString = fString.Replace(")", "");
					fString = fString.Replace("(", "");
				}
				else
				{
					fString = "OnClientAddTab";
				}                
				return fString;
			}

			set
			{
				ViewState["OnClientAddTab"] = value;
			}
		}
		#endregion
	}
}
