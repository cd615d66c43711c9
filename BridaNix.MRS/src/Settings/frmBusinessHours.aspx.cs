/*
 * Shows two grids of business settings: the seven week days, each with its opening hours and
 * whether it is a business day, and the stored holidays sorted by date. Page_Load rebuilds both
 * grids on every request. Each grid's RegenerateGrid event also rebuilds it, and so does deleting
 * holidays. Adding and editing go through client-side modal windows. Both grids link their rows to
 * edit pages through a URL column and read checked rows through a checkbox column keyed on the row
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using BridaNix.Data;

namespace BridaNix.MRS.Settings
{
	#region CodeFile
	public class frmBusinessHours : HelperClasses.CustomPage
	{
		/// <summary>
		/// Context menus attach grid rows to toolbar buttons, so a row's right-click menu offers
		/// the same edit and delete actions.
		/// </summary>
		protected MenuContext contextMenuBusinessDays;
		protected MenuContext contextMenuHolidays;
		protected MenuBar menuBarBusinessHours;
		protected MenuItem btnEditBusinessDay;
		protected MenuItem groupHolidayButtons;
		protected MenuItem btnAddHoliday;
		protected MenuItem btnEditHoliday;
		protected MenuItem btnDeleteHoliday;
		protected System.Web.UI.UpdatePanel UpdatePanel3;
		protected HyperTabStrip TabStrip;
		protected HyperTabItem tabBusinessDays;
		protected HyperTabItem tabHolidays;
		protected HyperMultiPage MP1;
		protected HyperPageView PVBusinessDays;
		protected System.Web.UI.UpdatePanel UpdatePanel1;
		protected HyperGrid HyperGrid1;
		protected System.Web.UI.WebControls.LinkButton btnBusinessDayRefresh;
		protected HyperPageView PVHolidays;
		protected System.Web.UI.UpdatePanel UpdatePanel2;
		protected HyperGrid HyperGrid2;
		protected System.Web.UI.WebControls.LinkButton btnHolidayRefresh;

		/// <summary>
		/// ASP.NET does not keep event subscriptions across postbacks, so the handlers are wired
		/// again on every request.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			this.btnAddHoliday.Click += new EventHandler(btnAddHoliday_Click);
			this.btnDeleteHoliday.Click += new EventHandler(btnDeleteHoliday_Click);
			this.HyperGrid1.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(HyperGrid1_RegenerateGrid);
			this.HyperGrid2.RegenerateGrid += new HyperGrid.RegenerateGridEventHandler(HyperGrid2_RegenerateGrid);

			base.OnInit(e);
		}

		/// <summary>
		/// Both grids are rebuilt on postbacks as well as on the first load, so they show current
		/// data after a change.
		/// </summary>
		protected void Page_Load(Object sender, EventArgs e)
		{
			Title = GlobalStrings.BusinessHours;
			TabStrip.Options.TabChanged = "TabChanged";
			contextMenuBusinessDays.CreateContext(HyperGrid1, this.btnEditBusinessDay);
			contextMenuHolidays.CreateContext(HyperGrid2, this.btnEditHoliday, this.btnDeleteHoliday);
			this.GenerateBusinessGrid();
			this.GenerateHolidayGrid();
		}

		protected void btnAddHoliday_Click(object sender, EventArgs e)
		{
			// The script key "OpenHolidayWindow" keeps the script from being added twice in one
			// request, and Holiday_Update is passed to the window as an argument.
			System.Web.UI.ScriptManager.RegisterStartupScript(this, GetType(), "OpenHolidayWindow", String.Format("SpawnHyperWindow('{0}Settings/Modals/frmHoliday.aspx', 350, 200, Holiday_Update);", WebPath.VirtualAppPath), true);
		}

		protected void btnDeleteHoliday_Click(object sender, EventArgs e)
		{
			// The checked integers come from the checkbox column bound to BusinessHolidayID, so
			// each value is a holiday id; they are deleted one at a time.
			foreach (Int32 holidayId in this.HyperGrid2.CheckedRowIntegers)
			{
				BusinessHolidayEntity.Delete(holidayId);
			}
			// The cache is cleared only after all deletes and before the grid is rebuilt.
			BusinessHolidayEntity.Cache.Clear();
			this.GenerateHolidayGrid();
		}

		protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
		{
			this.GenerateBusinessGrid();
		}

		protected void HyperGrid2_RegenerateGrid(object sender, EventArgs args)
		{
			this.GenerateHolidayGrid();
		}

		public void GenerateBusinessGrid()
		{
			// "{0}" is passed as a format argument, so the template keeps a literal {0} for the
			// column to fill with each row's DayOfWeek; with a virtual path "/app/", the Monday
			// row opens frmBusinessDay.aspx?dow=1.
			HGUrlColumn UrlColumn = new HGUrlColumn("DayOfWeek", String.Format("javascript:BusinessDay_Edit('{0}Settings/Modals/frmBusinessDay.aspx?dow={1}');", WebPath.VirtualAppPath, "{0}"));
			// The method runs on load and again on regenerate, so old columns are cleared before
			// the new ones are added.
			this.HyperGrid1.Columns.Clear();
			this.HyperGrid1.Columns.Add(UrlColumn);
			this.HyperGrid1.Columns.Add(new HGCheckBoxColumn("DayOfWeek"));
			this.HyperGrid1.Columns.Add(new HGDataColumn("Name", GlobalStrings.DayOfWeek));
			this.HyperGrid1.Columns.Add(new HGDataColumn("Availability", GlobalStrings.Availability) { DashOnEmpty = true });
			this.HyperGrid1.Columns.Add(new HGBooleanColumn("IsBusinessDay", GlobalStrings.BusinessDay) { HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center });
			// The rows are fixed, with DayOfWeek 0 to 6 in System.DayOfWeek order (Sunday is 0),
			// because WeekDay casts this number to load that day's hours.
			this.HyperGrid1.QuickBind(new[] { 
					new WeekDay() { Name = GlobalStrings.Sunday, DayOfWeek = 0, }, 
					new WeekDay() { Name = GlobalStrings.Monday, DayOfWeek = 1, }, 
					new WeekDay() { Name = GlobalStrings.Tuesday, DayOfWeek = 2, }, 
					new WeekDay() { Name = GlobalStrings.Wednesday, DayOfWeek = 3, }, 
					new WeekDay() { Name = GlobalStrings.Thursday, DayOfWeek = 4, }, 
					new WeekDay() { Name = GlobalStrings.Friday, DayOfWeek = 5, }, 
					new WeekDay() { Name = GlobalStrings.Saturday, DayOfWeek = 6, }, 
				});

			// Matches the seven rows bound above.
			this.tabBusinessDays.Count = 7;
			this.HyperGrid1.DoubleClickUrlColumn = UrlColumn;
		}

		public void GenerateHolidayGrid()
		{
			HGUrlColumn UrlColumn = new HGUrlColumn("BusinessHolidayID", String.Format("javascript:Holiday_Edit('{0}Settings/Modals/frmHoliday.aspx?holidayid={1}');", WebPath.VirtualAppPath, "{0}"));
			this.HyperGrid2.Columns.Clear();
			this.HyperGrid2.Columns.Add(UrlColumn);
			this.HyperGrid2.Columns.Add(new HGCheckBoxColumn("BusinessHolidayID"));
			this.HyperGrid2.Columns.Add(new HGDataColumn("Name", GlobalStrings.Name));
			this.HyperGrid2.Columns.Add(new HGDataColumn("Date", GlobalStrings.Date));

			List<Holiday> holidayList = new List<Holiday>();
			// Holidays are listed by date, earliest first.
			foreach (BusinessHolidayEntity holiday in BusinessHolidayEntity.GetAll().OrderBy(p => p.Date))
			{
				holidayList.Add(new Holiday() { TheHoliday = holiday, });
			}

			this.HyperGrid2.DoubleClickUrlColumn = UrlColumn;
			this.HyperGrid2.QuickBind(holidayList.ToArray());
			// The tab count follows the number of holidays and shows 0 when there are none.
			this.tabHolidays.Count = holidayList.Count;
		}

		/// <summary>
		/// Row wrapper for the holiday grid. Name and Date return an empty string when no entity is
		/// set; Name is trimmed, and Date uses the short date format of the current culture.
		/// </summary>
		public struct Holiday
		{
			public BusinessHolidayEntity TheHoliday { get; set; }
			public int BusinessHolidayID { get { return this.TheHoliday.BusinessHolidayID; } }
			public string Name { get { return (this.TheHoliday == null ? String.Empty : this.TheHoliday.Name.Trim()); } }
			public string Date { get { return (this.TheHoliday == null ? String.Empty : this.TheHoliday.Date.ToShortDateString()); } }
		}

		public struct WeekDay
		{
			/// <summary>
			/// Filled on first read of BusinessHours, so Availability and IsBusinessDay share one
			/// lookup for the row.
			/// </summary>
			private List<BusinessHourEntity> _BusinessHours;

			public int DayOfWeek { get; set; }
			public String Name { get; set; }
			public List<BusinessHourEntity> BusinessHours
			{
				get
				{
					if (this._BusinessHours == null)
						this._BusinessHours = BusinessHourEntity.GetByDayOfWeek((System.DayOfWeek)this.DayOfWeek);
					return this._BusinessHours;
				}
			}

			public String Availability
			{
				get
				{
					// Hours are formatted in the time zone picked by the default time zone
					// setting. An empty or null result is shown as the NA text.
					EvbeDex.Common.TimeZone.TimeZoneInfo zone = EvbeDex.Common.TimeZone.TimeZoneImporter.GetValidTimeZone(GlobalVariables.DefaultTimeZoneIndex.Value, true);
					String val = BusinessHourEntity.GetAvailabilityString(zone, this.BusinessHours);
					if (val.IsNullOrEmpty())
						val = GlobalStrings.NA;
					return val;
				}
			}
			/// <summary>
			/// A day counts as a business day when it has at least one business-hour entry.
			/// </summary>
			public bool IsBusinessDay { get { return (this.BusinessHours.Count > 0); } }
		}
	}
	#endregion
}
