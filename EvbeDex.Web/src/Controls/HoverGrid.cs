using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Data grid with hover highlighting and clickable rows
	/// </summary>
	[DefaultProperty("ClassSetName"), ToolboxData("<{0}:HoverGrid runat=server></{0}:HoverGrid>")]
	public class HoverGrid : DataGrid
	{
		/// <summary>
		/// Default Constructor
		/// </summary>
		public HoverGrid()
		{
		}

		/// <summary>Sets classes to *header, *footer, *item, and *altitem</summary>
		[Description("Sets classes to *header, *footer, *item, and *altitem"), Category("HoverGrid"), Bindable(true), DefaultValue("DataGrid")]
		public string HG_ClassSetName { get { string s = (string)ViewState["_HG_ClassSetName"]; if(s == null || s.Length == 0) return "DataGrid"; return s; } set { if(value == null || value.Length == 0) value = "DataGrid"; ViewState["_HG_ClassSetName"] = value; } }
		/// <summary>Each hovergrid on a page must have a unique instance ID</summary>
		[Description("Each hovergrid on a page must have a unique instance ID"), Category("HoverGrid"), Bindable(true), DefaultValue("a")]
		public string HG_InstanceName { get { string s = (string)ViewState["_HG_InstanceName"]; if(s == null || s.Length == 0) return "a"; return s; } set { if(value == null || value.Length == 0) value = "a"; ViewState["_HG_InstanceName"] = value; } }
		/// <summary>If the hovergrid contains clickable rows, this column in the dataset represents the URL </summary>
		[Description("If the hovergrid contains clickable rows, this column in the dataset represents the URL"), Category("HoverGrid"), Bindable(true), DefaultValue("")]
		public string HG_EditURLField { get { string s = (string)ViewState["_HG_EditURLField"]; if(s == null || s.Length == 0) return ""; return s; } set { ViewState["_HG_EditURLField"] = value; } }
		/// <summary>Text displayed when no items are available</summary>
		[Description("Text displayed when no items are available"), Category("HoverGrid"), Bindable(true), DefaultValue("@NoItemsInThisView")]
		public string HG_NoItemsInThisViewResourceKey { get { string s = (string)ViewState["_HG_NoItemsInThisViewResourceKey"]; if(s == null || s.Length == 0) return "@NoItemsInThisView"; return s; } set { ViewState["_HG_NoItemsInThisViewResourceKey"] = value; } }
		/// <summary>Column indexes that are ignored (comma separated)</summary>
		[Description("Column indexes that are ignored (comma separated)"), Category("HoverGrid"), Bindable(true), DefaultValue("")]
		public string HG_ColumnExclusionIndexes { get { object o = ViewState["_HG_ColumnExclusionIndexes"]; if(o == null) return ""; return (string)o; } set { ViewState["_HG_ColumnExclusionIndexes"] = value; } }
		/// <summary>
		/// Parses HG_ColumnExclusionIndexes into cell indexes, e.g. "0, 3" gives {0, 3}; an empty
		/// or blank string gives an empty array. Any entry that is not an integer makes int.Parse
		/// throw.
		/// </summary>
		private int[] HG_ColumnExclusionIndexesVal
		{
			get
			{
				if(HG_ColumnExclusionIndexes == null || HG_ColumnExclusionIndexes.Trim().Length == 0) return new int[0];
				string[] indexes = HG_ColumnExclusionIndexes.Split(',');
				int[] ret = new int[indexes.Length];
				for(int x = 0;x < indexes.Length;x++) ret[x] = int.Parse(indexes[x], System.Globalization.CultureInfo.InvariantCulture);
				return ret;
			}
		}
		/// <summary>If the hovergrid contains clickable rows, this is the window name of the target</summary>
		[Description("If the hovergrid contains clickable rows, this is the window name of the target"), Category("HoverGrid"), Bindable(true), DefaultValue("")]
		public string HG_EditURLTarget { get { string s = (string)ViewState["_HG_EditURLTarget"]; if(s == null || s.Length == 0) return ""; return s; } set { ViewState["_HG_EditURLTarget"] = value; } }
		/// <summary>Text displayed in status bar on hover</summary>
		[Description("Text displayed in status bar on hover"), Category("HoverGrid"), Bindable(true), DefaultValue("@ClickToEditItem")]
		public string HG_HoverMessageResourceKey { get { string s = (string)ViewState["_HG_HoverMessageResourceKey"]; if(s == null || s.Length == 0) return "@ClickToEditItem"; return s; } set { ViewState["_HG_HoverMessageResourceKey"] = value; } }
		/// <summary>a 'true' value will set border, padding, etc.</summary>
		[Description("a 'true' value will set border, padding, etc."), Category("HoverGrid"), Bindable(true), DefaultValue("True")]
		public bool HG_StandardSettings { get { object o = ViewState["_HG_StandardSettings"]; if(o == null) return true; return (bool)o; } set { ViewState["_HG_StandardSettings"] = value; } }
		/// <summary>a 'true' value will show a selection hover bar under cursor</summary>
		[Description("a 'true' value will show a selection hover bar under cursor"), Category("HoverGrid"), Bindable(true), DefaultValue("True")]
		public bool HG_HoverEnabled { get { object o = ViewState["_HG_HoverEnabled"]; if(o == null) return true; return (bool)o; } set { ViewState["_HG_HoverEnabled"] = value; } }

		/// <summary>
		/// Resets the record flag and binds the data
		/// </summary>
		public override void DataBind()
		{
			// Cleared before binding so that only items created by this bind can set it again
			// through _grid_ItemCreated.
			hasrecords = false;
			base.DataBind();
		}

		/// <summary>
		/// OnInit Overrides the default init, hooks our events
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			// The handler is attached before base.OnInit so it is in place before any items are
			// created.
			hasrecords = false;
			ItemCreated += new DataGridItemEventHandler(this._grid_ItemCreated);
			base.OnInit(e);
		}
		
		/// <summary>
		/// Render writes the table to the output stream.  We override render
		/// so that an empty grid is output as a single table structure
		/// showing the "no items" message.
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer) 
		{
			// override the normal table output so that 
			// a stylized table can be output...not the normal HTML table tags

			CellPadding = CellSpacing = 0;

			// If there are rows to show, just use the standard rendering
			if(hasrecords)
			{
				// Rows exist, so the normal DataGrid table is rendered and the single-cell "no
				// items" table below is skipped.
				base.Render(writer);
				return;
			}

			// Create the table
			writer.WriteBeginTag("TABLE");
			writer.WriteAttribute("class", CssClass);
			writer.WriteAttribute("style", "border-collapse: collapse;");
			// CellSpacing was just set to 0, so this attribute always writes "0".
			writer.WriteAttribute("cellspacing", this.CellSpacing.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(!this.BorderWidth.IsEmpty)
				writer.WriteAttribute("border", this.BorderWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if(!this.Width.IsEmpty)
				writer.WriteAttribute("width", this.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
			writer.Write(HtmlTextWriter.TagRightChar);
			
			// Display the header row
			if( ShowHeader == true )
			{
				writer.WriteBeginTag("TR");
				writer.WriteAttribute("class", HG_ClassSetName + "Header");
				writer.WriteAttribute("align", "Left");
				writer.Write(HtmlTextWriter.TagRightChar);

				writer.WriteBeginTag("TD");
				writer.WriteAttribute("style", "border: solid 0px white;");
				writer.Write(HtmlTextWriter.TagRightChar);
				writer.Write("&nbsp");
				writer.WriteEndTag("TD");

				writer.WriteEndTag("TR");
			}
			

			// display the item row - noitemsinthisview
			writer.WriteBeginTag("TR");
			writer.WriteAttribute("class", HG_ClassSetName + "AltItem");
			writer.WriteAttribute("align", "Center");
			writer.Write(HtmlTextWriter.TagRightChar);

			writer.WriteBeginTag("TD");
			writer.WriteAttribute("style", "border: solid 0px white;");
			writer.WriteAttribute("align", "Center");
			writer.Write(HtmlTextWriter.TagRightChar);

			// The message is written as returned, without HTML encoding, so the resource text may
			// contain markup.
			writer.Write(EvbeDex.Common.ResourceManager.GetGlobalResourceString(HG_NoItemsInThisViewResourceKey));
			writer.WriteEndTag("TD");

			writer.WriteEndTag("TR");
			

			// display the footer row
			if( ShowFooter == true || AllowPaging == true || AllowCustomPaging == true )
			{
				writer.WriteBeginTag("TR");
				writer.WriteAttribute("class", HG_ClassSetName + "Footer");
				writer.WriteAttribute("align", "Left");
				writer.Write(HtmlTextWriter.TagRightChar);

				writer.WriteBeginTag("TD");
				writer.Write(HtmlTextWriter.TagRightChar);
				writer.Write("&nbsp");
				writer.WriteEndTag("TD");

				writer.WriteEndTag("TR");
			}

			// close out the whole thing
			writer.WriteEndTag("TABLE");
		}

		#region Private Functions

		/// <summary>
		/// Escapes text for use inside a single-quoted JavaScript string in a script block
		/// </summary>
		private static string EncodeJsString(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			foreach(char c in s)
			{
				switch(c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\'': sb.Append("\\'"); break;
					case '"': sb.Append("\\\""); break;
					default:
						if(c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
							sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\\u{0:x4}", (int)c);
						else
							sb.Append(c);
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Standard Render Routines
		/// </summary>
		private void ManualRender()
		{
			// With standard settings on, these values replace any GridLines and CellPadding set in
			// markup.
			if( HG_StandardSettings == true )
			{
				// standard rendering, after the control is loaded
				GridLines = GridLines.None;
				CellPadding = 3;
				CellSpacing = 0;
			}

			// Get styleswitcher option
			Boolean blAnimate = true;

			// Any failure while reading the session, such as no session or a value that is not a
			// bool, leaves animations on.
			try
			{
				Object oTemp = HttpContext.Current.Session["enableAnimations"];
				if(oTemp != null) blAnimate = (bool)oTemp;
			}
			catch { }

			// The shared script block is registered once per page type and key, so several grids
			// share navNoEdit and SetClasses.
			if( HG_HoverEnabled == true )
			{
				// Register the root scripts.
				Page.ClientScript.RegisterClientScriptBlock(GetType(), 
					"EvbeDex.Web.Controls.HoverGrid_RootScripts",
					string.Format(System.Globalization.CultureInfo.InvariantCulture, "<script language=\"javascript\"><!--\r\n" +
					"\tvar nav982764 = false;\r\n" +
					"\tfunction navNoEdit()\r\n" +
					"\t{{\r\n" +
					"\t\tif (!nav982764) {{\r\n" +
					"\t\t\talert('{0}');\r\n" +
					"\t\t\tnav982764 = true;\r\n" +
					"\t\t}}\r\n" +
					"\t}}\r\n" +
					"\tfunction SetClasses(node, classname) {{\r\n" +
					"\t\tif (node.className != classname)\r\n" +
					"\t\t\tnode.className = classname;\r\n" +
					"\t}}\r\n" +
					"\t// --></script>", 
					"Items in this view cannot be edited" ) );

				// gotodest{instance} takes the row's URL. It opens in the same window when no
				// target is set, in a new window for "_new" or "_blank", and in the named window
				// otherwise.
				string strGotoString = "";
				if(HG_EditURLTarget.Length == 0)
				{
					// Open in the same window
					strGotoString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\tfunction gotodest{0}(webpage) {{ window.location = webpage; }} \r\n", HG_InstanceName);
				}
				else if(string.Compare(HG_EditURLTarget, "_new", true, System.Globalization.CultureInfo.InvariantCulture) == 0 ||
					string.Compare(HG_EditURLTarget, "_blank", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
				{
					// Open in a new window
					strGotoString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\tfunction gotodest{0}(webpage) " +
						"\t{{ " +
						"\t\tvar hWnd = window.open(webpage, \"\", \"\"); " +
						"\t\tif (hWnd != null)  " +
						"\t\t{{ " +
						"\t\t\tif (hWnd.opener == null)  " +
						"\t\t\t{{ " +
						"\t\t\t\thWnd.opener = self;  " +
						"\t\t\t\thWnd.location.href=webpage; " +
						"\t\t\t}} " +
						"\t\t\thWnd.focus(); " +
						"\t\t}} " +
						"\t}} \r\n", HG_InstanceName);
				}
				else
				{
					// Open in a specified window
					strGotoString = string.Format(System.Globalization.CultureInfo.InvariantCulture, "\tfunction gotodest{1}(webpage) " +
						"\t{{ " +
						"\t\tvar hWnd = window.open(webpage, \"{0}\", \"\"); " +
						"\t\tif (hWnd != null)  " +
						"\t\t{{ " +
						"\t\t\tif (hWnd.opener == null)  " +
						"\t\t\t{{ " +
						"\t\t\t\thWnd.opener = self;  " +
						"\t\t\t\twindow.name = \"{0}\";  " +
						"\t\t\t\thWnd.location.href=webpage; " +
						"\t\t\t}} " +
						"\t\t\thWnd.focus(); " +
						"\t\t}} " +
						"\t}} \r\n", HG_EditURLTarget, HG_InstanceName);
				}

				// Switch Styles
				if(blAnimate == false)
				{
					// Animations off
					Page.ClientScript.RegisterClientScriptBlock(GetType(), 
                        "EvbeDex.Web.Controls.HoverGrid_RootScripts_" + HG_InstanceName, 
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "<script language=\"javascript\"><!--\r\n" +
						"\tfunction navout1_{0}(node) {{ window.status=''; }}\r\n" +
						"\tfunction navout2_{0}(node) {{ window.status=''; }}\r\n" +
						"\tfunction navover{0}(node) {{ window.status='{1}'; }} \r\n" +
						"{2}\t// --> </script>", 
                        HG_InstanceName, EncodeJsString(EvbeDex.Common.ResourceManager.GetGlobalResourceString(HG_HoverMessageResourceKey)), strGotoString) );
				}
				else
				{
					// Animations active
					Page.ClientScript.RegisterClientScriptBlock(GetType(), 
                        "EvbeDex.Web.Controls.HoverGrid_RootScripts_" + HG_InstanceName, 
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "<script language=\"javascript\"><!--\r\n" +
						"\tfunction navout1_{0}(node) {{ window.status=''; SetClasses(node, '{1}Item'); }}\r\n" +
						"\tfunction navout2_{0}(node) {{ window.status=''; SetClasses(node, '{1}AltItem'); }}\r\n" +
						"\tfunction navover{0}(node) {{ window.status='{2}'; SetClasses(node, '{1}{3}'); }} \r\n" +
						"{4}\t// --> </script>", 
                        HG_InstanceName, HG_ClassSetName, EncodeJsString(EvbeDex.Common.ResourceManager.GetGlobalResourceString(HG_HoverMessageResourceKey)), (HG_EditURLField.Length>0) ? "ItemHover" : "ItemHoverNoClick", strGotoString) );
				}
			}

			// Register the per-row navigation functions
			if( functionsToRender.Length > 0 )
			{
				// The per-row nav functions are collected in functionsToRender while items are
				// created, so this must run after binding. OnPreRender is called after that.
				Page.ClientScript.RegisterClientScriptBlock(GetType(), "readurl" + HG_InstanceName,
					"<script language=\"javascript\"><!--\r\n" + functionsToRender.ToString() +
					"\t// --> </script>");
			}
		}

		/// <summary>
		/// Dynamically render this control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e) 
		{
			base.OnPreRender(e);
			// The table class is reset on every request to the class set name, so a CssClass set
			// in markup is overwritten.
			CssClass = HG_ClassSetName;
			ManualRender();
	    }

		/// <summary>
		/// Handle an item creation event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _grid_ItemCreated(object sender, DataGridItemEventArgs e) 
		{		
			// hasrecords becomes true only for Item and AlternatingItem rows, so a grid with a
			// header and footer but no data still renders the empty table.
			switch(e.Item.ItemType)
			{
				case ListItemType.Header:
					e.Item.HorizontalAlign = HorizontalAlign.Left;
					e.Item.CssClass = HG_ClassSetName + "Header";
					foreach(TableCell cell in e.Item.Controls)
					{
						cell.CssClass = e.Item.CssClass;
						foreach(Object o in cell.Controls)
						{
							WebControl ctrl = o as WebControl;
							if(ctrl != null) ctrl.CssClass = e.Item.CssClass;
						}
					}
					break;
				case ListItemType.Footer:
					e.Item.HorizontalAlign = HorizontalAlign.Left;
					e.Item.CssClass = HG_ClassSetName + "Footer";
					break;
				case ListItemType.Item:
					hasrecords = true;
					e.Item.HorizontalAlign = HorizontalAlign.Left;
					e.Item.CssClass = HG_ClassSetName + "Item";
					break;
				case ListItemType.AlternatingItem:
					hasrecords = true;
					e.Item.HorizontalAlign = HorizontalAlign.Left;
					e.Item.CssClass = HG_ClassSetName + "AltItem";
					break;
			}

			Boolean firsttd;
			int lasttdcell, cellcount;

			firsttd = false;
			lasttdcell = 0;
			// Set all cells appropriately
			for(cellcount = 0;cellcount < e.Item.Cells.Count;cellcount++)
			{
				// Cells past the declared Columns belong to generated columns, which are treated
				// as visible.
				if(cellcount >= Columns.Count || Columns[cellcount].Visible)
				{
					e.Item.Cells[cellcount].CssClass = "DataGridCell";

					if(firsttd == false)
					{
						// Set first <TD>'s CSS class
						firsttd = true;
						e.Item.Cells[cellcount].CssClass = "DataGridCellFirst";
					}

					// Set the last visible column's CssClass
					lasttdcell = cellcount;
				}
			}

			// Set last <TD>'s CSS class
			e.Item.Cells[lasttdcell].CssClass =  "DataGridCellLast";

			// Apply manual stylings
			if(HG_HoverEnabled == true)
			{
				if(e.Item.ItemType == ListItemType.Item ||
					e.Item.ItemType == ListItemType.AlternatingItem)
				{
					// Exclusions are parsed once, on the first data row, and then cached for the
					// rest of the request.
					if(theseExclusions == null) theseExclusions = HG_ColumnExclusionIndexesVal;

					// Setup the hyperlinks and hovering stuff
					id ++;

					string urlfield = "";
					if(HG_EditURLField.Length > 0)
					{
						try
						{
							// If the item is not a DataRowView or the column is missing, the
							// exception is swallowed and the row is treated as not clickable.
							urlfield = ((DataRowView)e.Item.DataItem).Row[HG_EditURLField].ToString();
						}
						catch { }
					}

					e.Item.Attributes["onmouseover"] = "navover" + HG_InstanceName + "(this);";

					if(e.Item.ItemType == ListItemType.Item)
					{
						e.Item.Attributes["onmouseout"] = "navout1_" + HG_InstanceName + "(this);";
					}
					else if(e.Item.ItemType == ListItemType.AlternatingItem)
					{
						e.Item.Attributes["onmouseout"] = "navout2_" + HG_InstanceName + "(this);";
					}

					if(urlfield.Length > 0)
					{
						// The URL's single quotes become %27 before escaping. The function name,
						// for example nava_5 for instance "a" and row 5, is unique only while each
						// grid on the page has its own HG_InstanceName.
						functionsToRender.AppendFormat("	function nav{2}_{1}() {{ gotodest{2}('{0}'); }}\r\n", EncodeJsString(urlfield.Replace("'", "%27")), id, HG_InstanceName );

						for(int i = 0;i < e.Item.Cells.Count;i ++)
						{
							// Handle cell exclusions
							bool exclusion = false;
							// Excluded cells get no onclick, so controls inside them can be
							// clicked without navigating.
							foreach(int excl in theseExclusions)
							{
								if(i == excl) exclusion = true;
							}
							if(exclusion == false)
							{
								e.Item.Cells[i].Attributes["onclick"] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "nav{1}_{0}();", id, HG_InstanceName);
							}
						}
					}
					else
					{
						// Handle no-edit items
						for(int i = 0;i < e.Item.Cells.Count;i ++)
						{
							// Handle cell exclusions
							bool exclusion = false;
							foreach(int excl in theseExclusions)
							{
								if(i == excl) exclusion = true;
							}
							if(exclusion == false)
							{
								// Rows with no URL show the "cannot be edited" alert, but only on
								// the first click, because navNoEdit sets a page-wide flag.
								e.Item.Cells[i].Attributes["onclick"] = "navNoEdit();";
							}
						}
					}
				}
			}
		}
		#endregion
		#region Private Variables

		private StringBuilder functionsToRender = new StringBuilder();
		private int id;

		/// <summary>
		/// Does the datagrid have records?
		/// </summary>
		protected bool hasrecords;

		private int[] theseExclusions;

		#endregion
	}
}
