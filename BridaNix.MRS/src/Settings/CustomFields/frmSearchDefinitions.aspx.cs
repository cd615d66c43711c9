/*
 * Lists custom data search definitions in a grid and deletes the checked ones. Unlike the field
 * list, this page reads pagesrc from the query string each time it is needed. It rebuilds the grid
 * on every request, including postbacks. It does not check the searches before deleting them.
 */
using System;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HyperControlsEx;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmSearchDefinitions : CustomPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The menu is created before the enabled check, so it is set up even on a request that
            // is then redirected.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, EditSearchIcon, DeleteSearchIcon);
            if (!Global.Settings.CustomFieldsEnabled)
                Response.Redirect("~/default.aspx");

            // If pagesrc is absent, the null value adds nothing, and the link ends in "pagesrc=".
            AddSearchIcon.NavigateURL = "frmSearchDefinition.aspx?pagesrc=" + Request.QueryString["pagesrc"];

            // Because this runs on every load, a delete or regenerate postback builds the grid
            // twice: once here and once in the handler.
            GenerateGrid();
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }


        private void GenerateGrid()
        {
            HyperGrid1.Columns.Clear();

            // The {0} placeholder takes the row's CustomDataSearchID. For example, ID 7 gives
            // queryid=7.
            HGUrlColumn hguc = new HGUrlColumn("CustomDataSearchID", "~/Settings/CustomFields/frmSearchDefinition.aspx?queryid={0}&pagesrc=" + Request.QueryString["pagesrc"]);
            HyperGrid1.Columns.Add(hguc);
            HyperGrid1.DoubleClickUrlColumn = hguc;
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("CustomDataSearchID"));
            HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", Data.GlobalStrings.DisplayName));
            HyperGrid1.Columns.Add(new HGTranslatedColumn("QueryTypeString", Data.Strings.Settings.CustomFields.frmSearchDefinitions.QueryType));

            HyperGrid1.QuickBind<CustomDataSearchEntity>(CustomDataSearchEntity.GetAll("DisplayName"));
        }

        protected void DeleteSearchIcon_Click(object sender, EventArgs e)
        {
            // The checked integers come from the CustomDataSearchID checkbox column and are purged
            // one at a time.
            foreach (int rowIndex in HyperGrid1.CheckedRowIntegers)
            {
                BridaNix.Data.CustomDataSearchEntity.PurgeFromDatabase(rowIndex);
            }

            // The cache is cleared after the loop so the grid below and later readers see the
            // removals.
            BridaNix.Data.Caching.CustomDataSearchCache.Clear();

            GenerateGrid();
        }
    }
}
