namespace BridaNix.MRS.UserControls.Popups {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using EvbeDex.Web;
	using BridaNix.Data;
	using EvbeDex.HyperControls;
	using BridaNix.HelperClasses.Interface;

	/// <summary>
	/// Allows the user to select columns and rearrange the column order
	/// </summary>
	public partial class frmGridSetup : MRS.HelperClasses.CustomPage {

		#region Classes
		/// <summary>
		/// Each row of the grid: Key is the column key, Name is its header text, and
		/// SelectedCheckbox holds raw checkbox HTML.
		/// </summary>
		public struct GridItem
		{
			public string Key {get;set;}
			public string Name {get;set;}
			public string SelectedCheckbox { get; set; }
		}
		#endregion

		#region Enums
		public enum MoveType
		{
			MoveUp,
			MoveDown
		}
		public enum SetupType
		{
			Unknown,
			Tickets,
			LiveChats,
			WhosOn
		}
		#endregion

		#region Properties
		/// <summary>
		/// The type of grid being configured
		/// </summary>
		public SetupType SetupMode
		{
			// A missing or unrecognized type gives Unknown, and in that case the column lists
			// below stay empty.
			get
			{
				// by default, the type of grid is unknown
				var type = SetupType.Unknown;

				// check the query string for "type" information
				var queryString = Request.QueryString["type"] ?? string.Empty;
				//then companre lowercase version of the type to what was returned
				switch (queryString.ToLowerInvariant())
				{
					case "tickets":
						type = SetupType.Tickets;
						break;
					case "livechats":
						type = SetupType.LiveChats;
						break;
					case "whoson":
						type = SetupType.WhosOn;
						break;
				}

				return type;
			}

		} // END SetupMode {}

		/// <summary>
		/// The sort order of the columns
		/// </summary>
		public System.Collections.Generic.Dictionary<int, string> CurrentColumnSortOrder {
			// The sort order maps position to column key. It is rebuilt from the current column
			// order whenever view state holds no entries. For example, columns A, B, C give {0:A,
			// 1:B, 2:C}.
			get
			{
				object oSortOrder = ViewState["CurrentColumnSortOrder"];
				Dictionary<int, string> Order = new Dictionary<int, string>();
				if (oSortOrder != null)
				{
					Order = ((Dictionary<int, string>)oSortOrder);
				}

				if(Order.Count > 0)
				{
					return Order;
				}

				//fill the order with the current column sorting order
				for (int i = 0; i < CurrentColumns.Count; i++) {
					Order[i] = CurrentColumns.ElementAt(i).Key;
				}

				this.ViewState["CurrentColumnSortOrder"] = Order;
				return Order;
			}
			set { this.ViewState["CurrentColumnSortOrder"] = value; }
		}

		/// <summary>
		/// The actual columns
		/// </summary>
		public System.Collections.Generic.Dictionary<string, GridColumnConfig> CurrentColumns {
			// Columns are cached in view state after the first load. An empty dictionary is
			// treated as not loaded, so the next access reads them again.
			get
			{
				//get current columns from the view state
				object oColumns = ViewState["CurrentColumns"];
				Dictionary<string, GridColumnConfig> Columns = new Dictionary<string,GridColumnConfig>();
				if (oColumns != null)
				{
					Columns = ((Dictionary<string, GridColumnConfig>)oColumns);
				}

				if (Columns.Count > 0) {
					return Columns;
				}

				//otherwise, load them from teh correct place
				switch (this.SetupMode) {
					case SetupType.Tickets:
						Columns = GridColumnFactory.GetAll(PageIDType.frmTickets);
						break;

					case SetupType.LiveChats:
						Columns = GridColumnFactory.GetAll(PageIDType.frmChats);
						break;

					case SetupType.WhosOn:
						Columns = GridColumnFactory.GetAll(PageIDType.frmWhosOn);
						break;
				}

						ViewState["CurrentColumns"] = Columns;

						return Columns;
					}
			set { this.ViewState["CurrentColumns"] = value; }
		}
		#endregion

		#region Events

		/// <summary>
		/// Sets up event handlers
		/// </summary>
		/// <param name="e">Event Argument</param>
		protected override void OnInit(EventArgs e) {

			this.HyperGrid1.OnMoveItemUp += new HyperGrid.MoveItemUp(HyperGrid1_OnMoveItemUp);
			this.HyperGrid1.OnMoveItemDown += new HyperGrid.MoveItemDown(HyperGrid1_OnMoveItemDown);
			this.btnOK.Click += new EventHandler(btnOK_Click);
			this.btnDefaults.Click += new EventHandler(btnDefaults_Click);
			this.btnCancel.Click += new EventHandler(btnCancel_Click);

			base.OnInit(e);
		}
		/// <summary>
		/// Page Load Event - calls the GenerateGrid function
		/// </summary>
		/// <param name="sender">The page</param>
		/// <param name="e">The Event Argument</param>
		protected void Page_Load(object sender, System.EventArgs e) {
			if (!this.IsPostBack) {
				this.GenerateGrid();
			}
		}

		/// <summary>
		/// Handles the OK Button Click event
		/// </summary>
		/// <param name="sender">The OK Button</param>
		/// <param name="e">The Event Arguments</param>
		protected void btnOK_Click(object sender, System.EventArgs e) {
			// The checkbox states are read from the posted form before the count check, so the
			// check reflects what was just submitted.
			this.SaveSelectedColumns();

			// make sure at least one column is selected!
			if (this.CurrentColumns.Where(p => p.Value.IsSelected).Count() == 0)
			{
				this.ResultFailure = Data.GlobalStrings.ErrorGridSetup;
				// The grid is rebuilt here because it is only generated on the first load and
				// after move or default actions.
				this.GenerateGrid();
				return;
			}

			switch (SetupMode)
			{
				case SetupType.Tickets:
					GridColumnFactory.SetAll(PageIDType.frmTickets, CurrentColumns);
					break;
				case SetupType.LiveChats:
					GridColumnFactory.SetAll(PageIDType.frmChats, CurrentColumns);
					break;
				case SetupType.WhosOn:
					GridColumnFactory.SetAll(PageIDType.frmWhosOn, CurrentColumns);
					break;
			}

            
            
			ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CloseWindow", "ClosePopup();", true);
		}

		/// <summary>
		/// Handles the Default Settings Button Click event
		/// </summary>
		/// <param name="sender">The Defaults Button</param>
		/// <param name="e">The Event Arguments</param>
		protected void btnDefaults_Click(object sender, System.EventArgs e) {

			switch (SetupMode)
			{
				case SetupType.Tickets:
					this.CurrentColumns = GridColumnFactory.GetDefaultColumns(PageIDType.frmTickets);
					break;
				case SetupType.LiveChats:
					this.CurrentColumns = GridColumnFactory.GetDefaultColumns(PageIDType.frmChats);
					break;
				case SetupType.WhosOn:
					this.CurrentColumns = GridColumnFactory.GetDefaultColumns(PageIDType.frmWhosOn);
					break;
			}
			// The defaults replace the columns, so the sort order is dropped and rebuilt from them
			this.CurrentColumnSortOrder = null;

			this.GenerateGrid();
		}

		/// <summary>
		/// Saves what columns are selected
		/// </summary>
		public void SaveSelectedColumns() {

			Dictionary<string, GridColumnConfig> NewColumns = new Dictionary<string, GridColumnConfig>();

			//go through the current columns
			foreach (var kvp in this.CurrentColumns) {
				//check to see if the column was checked
				kvp.Value.IsSelected = (Request.Form["chk_column_" + kvp.Key] != null) ? true : false;
				//save teh new column which will have the updated selected state
				NewColumns.Add(kvp.Key, kvp.Value);
			}
			// Save the new setting of visiblities
			this.CurrentColumns = NewColumns;
		}

		/// <summary>
		/// Event Handler for moving an item up in the Hypergrid
		/// </summary>
		/// <param name="ID">The ID Object (to be converted to a string)</param>
		protected void HyperGrid1_OnMoveItemUp(object ID) {
			this.MoveItemInList(MoveType.MoveUp, ID.ToString());
			this.GenerateGrid();
		}

		/// <summary>
		/// Event handler for moving an item down in the HyperGrid
		/// </summary>
		/// <param name="ID">The ID Object (to be converted to a string)</param>
		protected void HyperGrid1_OnMoveItemDown(object ID) {
			this.MoveItemInList(MoveType.MoveDown, ID.ToString());
			this.GenerateGrid();
		}

		/// <summary>
		/// Rebuilds the columns in the correct order based on the sort order.
		/// </summary>
		public void RebuildColumns() {
			Dictionary<string, GridColumnConfig> NewColumns = new Dictionary<string, GridColumnConfig>();

			//go through the current sort order
			foreach (var kvp in this.CurrentColumnSortOrder) {
				//add the corresponding columns based on the key
				NewColumns.Add(kvp.Value, this.CurrentColumns[kvp.Value]);
			}

			// Save the new setting of sorting
			this.CurrentColumns = NewColumns;

			// Save the new setting of visiblities
			this.SaveSelectedColumns();
		}

		/// <summary>
		/// Moves an item in the column sort order list
		/// </summary>
		/// <param name="type">The type of move, Up or Down</param>
		/// <param name="id">The ID of the item</param>
		public void MoveItemInList(MoveType type, string id) {
			// The swap reads from the stored order and writes to this copy, so sort is always
			// built from the state as it was before the move. For example, moving B up in {0:A,
			// 1:B, 2:C} gives {0:B, 1:A, 2:C}.
			Dictionary<int, string> sort = new Dictionary<int, string>(this.CurrentColumnSortOrder);
			// This throws if id is not in the sort order.
			int currentIndex = sort.First(p => p.Value == id).Key;
			string tempValueHolder;
			switch (type) {
				case MoveType.MoveUp:
					//if not the first item, update 2 spots:
					//the new "up" item now becomes the new clicked index
					//the old "down" item now becomes the next one up
					if (currentIndex > 0) {
						tempValueHolder = this.CurrentColumnSortOrder[currentIndex - 1];
						sort[currentIndex - 1] = this.CurrentColumnSortOrder[currentIndex];
						sort[currentIndex] = tempValueHolder;
					}

					break;
				case MoveType.MoveDown:
					//if not the last item, update 2 spots:
					//the new "down" item now becomes the new clicked index
					//the old "up" item now becomes the next one down
					if (currentIndex < this.CurrentColumnSortOrder.Count - 1) {
						tempValueHolder = this.CurrentColumnSortOrder[currentIndex + 1];
						sort[currentIndex + 1] = this.CurrentColumnSortOrder[currentIndex];
						sort[currentIndex] = tempValueHolder;
					}

					break;
			}

			// Save the new changes to the sort order
			this.CurrentColumnSortOrder = sort;

			// Update the column sort state to match the new sort orders
			this.RebuildColumns();
		}

		/// <summary>
		/// Handles the Cancel button click event
		/// </summary>
		/// <param name="sender">The Cancel Button</param>
		/// <param name="e">The Event Arguments</param>
		protected void btnCancel_Click(object sender, System.EventArgs e) {
			//just close the window
			ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "CloseWindow", "ClosePopup();", true);
		}

		/// <summary>
		/// Generates the data grid
		/// </summary>
		public void GenerateGrid() {
			// The grid is a fixed list: the first column holds a header checkbox that toggles
			// every row, and the Move column's arrows post back through lnkRefreshGrid.
			this.HyperGrid1.UseAutoSelect = false;
			this.HyperGrid1.UseAutoFocus = false;
			this.HyperGrid1.IsStaticGrid = true;
			
			//Set up customized display throughout the grid
			
			//Build the columns
			//The move column
			//provides links with an image for moving an item up or down.
			var Columns = new List<HGDataColumn>() {
				new HGDataColumn("SelectedCheckbox", @"<input type=""checkbox"" ID=""chkallcolumn"" name=""chkallcolumn"" onclick=""ToggleCheckboxes();""></input>")
				{
					CssClass = "DataGridFixedColumnWidth",
					HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left
				},
				new HGSortColumn("Key", GlobalStrings.Move)
				{
					DownImageUrl = string.Format("{0}Images/Misc/Down.gif", WebPath.VirtualSkinPath + this.Page.Theme + "/"),
					UpImageUrl = string.Format("{0}Images/Misc/Up.gif", WebPath.VirtualSkinPath + this.Page.Theme + "/"),
					TargetClientID = this.lnkRefreshGrid.ClientID,
					DashOnEmpty = true
				},

				//Explicitly Adds the name column
				//NOTE: No need to add the visiblity column, since IsColumnSelectable is handling it for us.
				new HGDataColumn("Name", GlobalStrings.Name)
			};
			this.HyperGrid1.Columns = Columns;

			//Build the datasource to populate from
			var Items = new List<GridItem>();
			foreach (var kvp in this.CurrentColumns) {
				Items.Add(new GridItem()
				{
					Key = kvp.Key, 
					Name = kvp.Value.HeaderText, 
					SelectedCheckbox = kvp.Value.GetCheckboxHtml(kvp.Key)
				});
			}
			//Populate the grid
			this.HyperGrid1.QuickBind<GridItem>(Items.ToArray());
		}

		#endregion
	}
}
