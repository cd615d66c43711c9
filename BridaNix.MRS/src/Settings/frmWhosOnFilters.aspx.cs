using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using System.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Lists visitor-monitoring filters with search and delete. Default filters are hidden from the
    /// grid, and a delete that includes one is refused as a whole.
    /// </summary>
    public class frmWhosOnFilters : CustomPage
    {
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnNewFilter;
        protected EvbeDex.Web.Controls.ButtonBarEditIcon btnEditFilter;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon btnDeleteFilter;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnSearch;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnRefresh;
        protected System.Web.UI.UpdatePanel UpdatePanel6;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblSearch;
        protected EvbeDex.Web.Controls.HyperTextBox txtSearchString;
        protected System.Web.UI.WebControls.DropDownList ddSearchType;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnGo;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnClear;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel3;
        protected EvbeDex.HyperControls.HyperGrid HyperGrid1;

        #region Public Properties

        /// <summary>
        /// Gets and sets the last save page number of the user.
        /// </summary>
        private int SavedPageNum
        {
            get
            {
                // A missing entry means no page has been saved yet, so the first page (0) is used.
                if (Session["LastWhosOnFiltersSavedPageNum"] == null) return 0;
                return (int)Session["LastWhosOnFiltersSavedPageNum"];
            }
            set { Session["LastWhosOnFiltersSavedPageNum"] = value; }
        }

        /// <summary>
        /// Gets and sets the last search string entered by the user.
        /// </summary>
        private string SearchString
        {
            get
            {
                // Empty means no search was saved; Page_Load treats an empty string and an empty
                // type as "no saved search".
                if (Session["LastWhosOnFiltersSearchString"] == null) return "";
                return (string)Session["LastWhosOnFiltersSearchString"];
            }
            set { Session["LastWhosOnFiltersSearchString"] = value; }
        }

        /// <summary>
        /// Gets and sets the last search type entered by the user.
        /// </summary>
        private string SearchType
        {
            get
            {
                // Empty means no saved search type; Page_Load then falls back to the first
                // drop-down entry.
                if (Session["LastWhosOnFiltersSearchType"] == null) return "";
                return (string)Session["LastWhosOnFiltersSearchType"];
            }
            set { Session["LastWhosOnFiltersSearchType"] = value; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Init event of the Page control.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // Handlers are wired before base.OnInit so they are attached before any postback event
            // is raised.
            btnNewFilter.Click += new EventHandler(btnNewFilter_Click);
            btnEditFilter.Click += new EventHandler(btnEditFilter_Click);
            btnDeleteFilter.Click += new EventHandler(btnDeleteFilter_Click);
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            btnGo.Click += new EventHandler(btnGo_Click);
            btnClear.Click += new EventHandler(btnClear_Click);
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.WhosOnFilters;

            //Setup Context (Right-Click) Menu
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEditFilter, btnDeleteFilter);
            
            if (!IsPostBack)
            {
                //-Setup drop-down list for search by fields
                ddSearchType.Items.Add(GlobalStrings.FilterName, "FilterName");
                // These values must match the upper-cased case labels in GenerateGrid, or a search
                // by that field matches nothing.
                ddSearchType.Items.Add(GlobalStrings.Brand, "FilterBrand");
                ddSearchType.Items.Add(GlobalStrings.Conditions, "FilterConditions");
                ddSearchType.Items.Add(GlobalStrings.FilterEnabled, "FilterEnabled");

                //-Setup the search params from session variables
                if (SearchString.Length > 0 || SearchType.Length > 0)
                {
                    txtSearchString.Text = SearchString;
                    if (SearchType.Length > 0)
                    {
                        // Restoring the saved type before GenerateGrid runs lets the grid use the
                        // saved search when the page is first shown.
                        ddSearchType.SelectedValue = SearchType;
                    }
                    else
                    {
                        // Only a search string was saved, so the first field (FilterName) is
                        // searched.
                        ddSearchType.SelectedIndex = 0;
                    }
                    ShowSearchRow = true;
                }

                // The grid is rebuilt only on first load; postbacks rebuild it inside each
                // handler.
                GenerateGrid();
            }
        }

        /// <summary>
        /// Handles the Click event of the btnNewFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnNewFilter_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/Settings/frmWhosOnFilter.aspx?mode=add");
        }

        /// <summary>
        /// Handles the Click event of the btnEditFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnEditFilter_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the btnDeleteFilter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnDeleteFilter_Click(object sender, EventArgs e)
        {
            //Check if the default filters are selected and cancel it
            List<WhosOnFilterEntity> filters = WhosOnFilterEntity.GetAll();
            // The join is on the string form of FilterID because CheckedRows holds row keys as
            // strings.
            var defaultFilters = (from p in HyperGrid1.CheckedRows
                                  from f in filters
                                  where f.FilterID.ToString() == p && f.IsDefault == true
                                  orderby f.FilterName
                                  select f);
            // One default filter among the checked rows cancels the whole delete, so none of the
            // checked filters are removed.
            if (defaultFilters.Count() > 0)
            {
                //Display alert and cancel delete
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "CannotDeleteDefaultFiltersAlert", "ShowGenericRadWindow(\"" + WebPath.VirtualAppPath + "UserControls/Popups/frmGenericMessage.aspx?type=cannotdeletedefaultfilters\", 210, 380, null);", true);
                // The grid is rebound before returning so the page still shows the list after the
                // alert.
                GenerateGrid();
                return;
            }
            
            foreach (string rowKey in HyperGrid1.CheckedRows)
            {
                // Each checked key is compared with every loaded filter. A key that matches no
                // filter, for example one already deleted elsewhere, is skipped.
                for (int i = 0; i < filters.Count; i++)
                {
                    if (filters[i].FilterID.ToString() == rowKey)
                    {
                        WhosOnFilterEntity.DeleteFilter(filters[i].FilterID);
                    }
                }
            }

            GenerateGrid();
        }

        /// <summary>
        /// Handles the Click event of the btnGo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            SearchString = txtSearchString.Text;
            SearchType = ddSearchType.SelectedValue;
            // The grid goes back to index 0 so the new result set is not shown starting from a
            // later page.
            HyperGrid1.SelectedIndex = 0;
            GenerateGrid();
            ShowSearchRow = true;
        }

        /// <summary>
        /// Handles the Click event of the btnClear control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            //Reset search variables
            HyperGrid1.SelectedIndex = 0;
            // Clearing the session values keeps the next first load from restoring this search.
            SearchString = string.Empty;
            SearchType = string.Empty;
            HyperGrid1.SelectedIndex = 0;
            txtSearchString.Text = string.Empty;
            // Resetting the box and drop-down matters because GenerateGrid reads these controls,
            // not the session values.
            ddSearchType.SelectedIndex = 0;
            GenerateGrid();
            ShowSearchRow = false;
        }

        /// <summary>
        /// Handles the Click event of the btnRefresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Builds A Data table Representing The Whos On Filters
        /// </summary>
        /// <param name="filters">Whos On Filters</param>
        /// <returns>Data Table Representing The Filters</returns>
        public DataTable BuildFilterDT(List<WhosOnFilterEntity> filters)
        {
            DataTable dt = new DataTable();
            // Column names are upper-case; the grid columns refer to the same fields in mixed
            // case, such as "FilterName".
            dt.Columns.Add("FILTERID", typeof(string));            
            dt.Columns.Add("FILTERNAME", typeof(string));
            dt.Columns.Add("FILTERBRAND", typeof(string));
            dt.Columns.Add("FILTERCONDITIONS", typeof(string));
            dt.Columns.Add("FILTERENABLEDSTRING", typeof(string));

            DataRow row;
            string filterName;
            string conditions;
            foreach (WhosOnFilterEntity f in filters)
            {
                //Do not Display The Default Filters Display
                if (!f.IsDefault)
                {
                    row = dt.NewRow();
                    row["FILTERID"] = f.FilterID.ToString();
                    filterName = TranslationHelper.GetTranslation(f.FilterName);
                    // A leading "@" is removed from the translated name before it is shown.
                    if (filterName.StartsWith("@")) filterName = filterName.Substring(1);
                    row["FILTERNAME"] = filterName;
                    row["FILTERBRAND"] = TranslationHelper.GetTranslation(f.BrandName);
                    conditions = f.ConditionsCSV;
                    // A condition list longer than 100 characters is cut to its first 99
                    // characters plus "...". For example, 150 characters show as 99 + "...", which
                    // is 102 characters.
                    if (conditions.Length > 100)
                    {
                        conditions = conditions.Substring(0, 99) + "...";
                    }
                    row["FILTERCONDITIONS"] = conditions;
                    row["FILTERENABLEDSTRING"] = f.FilterEnabledString;
                    dt.Rows.Add(row);
                }
            }
            return dt;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Generates the filters grid.
        /// </summary>
        private void GenerateGrid()
        {
            List<WhosOnFilterEntity> filters = WhosOnFilterEntity.GetAll();

            // Define Grid Columns
            HGUrlColumn urlCol = new HGUrlColumn("FilterID", "~/Settings/frmWhosOnFilter.aspx?filterId={0}");
            // The URL column has to be the first column added to the grid.
            HyperGrid1.Columns.Add(urlCol); // Needs to be first column
            HyperGrid1.DoubleClickUrlColumn = urlCol;

            // The checkbox column is keyed on FilterID; these keys are what CheckedRows returns to
            // the delete handler.
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("FilterID"));
            HyperGrid1.AddColumn(new HGDataColumn("FilterName", GlobalStrings.FilterName));
            HyperGrid1.AddColumn(new HGDataColumn("FilterBrand", GlobalStrings.Brand) { DashOnEmpty = true });
            HyperGrid1.AddColumn(new HGDataColumn("FilterConditions", GlobalStrings.Conditions) { DashOnEmpty = true });
            HyperGrid1.AddColumn(new HGDataColumn("FilterEnabledString", GlobalStrings.FilterEnabled) { HorizontalAlign = HorizontalAlign.Center });

            // The search is read from the controls. Page_Load fills them from the session before
            // its first call here.
            string searchString = txtSearchString.Text;
            string searchType = ddSearchType.SelectedValue;
            List<WhosOnFilterEntity> filteredFilters = new List<WhosOnFilterEntity>();
            // An empty search string shows every filter, whatever field is selected.
            if (searchString.Length > 0)
            {
                foreach (WhosOnFilterEntity filter in filters)
                {
                    // An unknown or empty search type matches no case, so a non-empty search with
                    // it returns no rows.
                    switch (searchType.ToUpperInvariant())
                    {
                        case "FILTERNAME":
                            // Names are matched in their stored, untranslated form, while brand
                            // names are matched after translation.
                            if (filter.FilterName.ContainsInvariant(searchString)) filteredFilters.Add(filter);
                            break;

                        case "FILTERBRAND":
                            if (TranslationHelper.GetTranslation(filter.BrandName).ContainsInvariant(searchString)) filteredFilters.Add(filter);
                            break;

                        case "FILTERCONDITIONS":
                            if (filter.ConditionsCSV.ContainsInvariant(searchString)) filteredFilters.Add(filter);
                            break;

                        case "FILTERENABLED":
                            if (filter.FilterEnabledString.ContainsInvariant(searchString)) filteredFilters.Add(filter);
                            break;
                    }
                }
            }
            else
            {
                filteredFilters = filters;
            }

            {
                HyperGrid1.DataSource = BuildFilterDT(filteredFilters);
                HyperGrid1.DataBind();
            }
        }
        
        #endregion
    }
}
