/*
 * Lists the custom data field definitions in a grid and deletes the checked ones. OnInit sends the
 * user away when custom fields are switched off and reads the pagesrc query value, which Page_Load
 * and GenerateTicketAndChatGrid add to the add and edit links. The grid is built on the first
 * request only; after that it is rebuilt by the grid's regenerate event or after a delete. Each
 * delete clears CustomDataFieldCache before the grid is bound again.
 */
using System;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HyperControlsEx;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmFieldDefinitions : CustomPage
    {
        private string PageSource;

        protected override void OnInit(EventArgs e)
        {
            if (!Global.Settings.CustomFieldsEnabled)
                Response.Redirect("~/default.aspx");

            // A missing pagesrc becomes an empty string, so the add and edit links always carry a
            // pagesrc parameter.
            PageSource = Request.QueryString["pagesrc"] ?? "";

            base.OnInit(e);
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu ties the grid to the edit and delete icons, and it is set up on
            // every request, postbacks included.
            HyperContextMenu1.CreateMenu(TicketAndChatHyperGrid, null, EditFieldIcon, DeleteFieldIcon);
            AddFieldIcon.NavigateURL = "frmFieldDefinition.aspx?pagesrc=" + PageSource;
          
            // On postbacks the grid is rebuilt only by the delete handler or the regenerate event,
            // so it is not bound twice.
            if (!IsPostBack)
            {
                GenerateTicketAndChatGrid();
            }
        }

        private void GenerateTicketAndChatGrid()
        {
            TicketAndChatHyperGrid.Columns.Clear();

            // The {0} placeholder takes each row's CustomFieldID: for example, ID 12 gives
            // columnid=12 followed by the current pagesrc.
            HGUrlColumn hguc = new HGUrlColumn("CustomFieldID", "~/Settings/CustomFields/frmFieldDefinition.aspx?columnid={0}&pagesrc=" + PageSource);
            TicketAndChatHyperGrid.Columns.Add(hguc);
            TicketAndChatHyperGrid.DoubleClickUrlColumn = hguc;
            TicketAndChatHyperGrid.Columns.Add(new HGCheckBoxColumn("CustomFieldID"));
            TicketAndChatHyperGrid.Columns.Add(new HGTranslatedColumn("DisplayName", Data.GlobalStrings.FieldID) { OnlyTranslateItemsWithIndicators = true });
            TicketAndChatHyperGrid.Columns.Add(new HGTranslatedColumn("DataTypeName", Data.Strings.Settings.CustomFields.frmFieldDefinitions.DataType));
            TicketAndChatHyperGrid.Columns.Add(new HGBooleanColumn("IsGlobal", Data.GlobalStrings.Organizational));

            TicketAndChatHyperGrid.QuickBind<CustomDataFieldEntity>(CustomDataFieldEntity.GetAll("DisplayName"));
        }

        protected void DeleteFieldIcon_Click(object sender, EventArgs e)
        {
            CustomDataFieldEntity cdfe;
            // The checkbox column is bound to CustomFieldID, so each checked integer is a field ID
            // that is passed to Get and PurgeFromDatabase.
            foreach (int rowIndex in TicketAndChatHyperGrid.CheckedRowIntegers)
            {
                cdfe = CustomDataFieldEntity.Get(rowIndex);
                // A field with any SpecialMapping stops the loop. Rows purged earlier in the loop
                // stay deleted, so the cache is cleared and the grid rebuilt before the return.
                if (!string.IsNullOrEmpty(cdfe.SpecialMapping))
                {
                    // Failure
                    ResultFailure = Data.Strings.Settings.CustomFields.frmFieldDefinitions.Error_CannotDeleteBuiltInField;
                    CustomDataFieldCache.Clear();
                    GenerateTicketAndChatGrid();
                    return;
                }
                else
                {
                    CustomDataFieldEntity.PurgeFromDatabase(rowIndex);
                }
            }
            // The cache is cleared once, after all the purges, so later reads load the fields
            // again instead of showing removed entries.
            CustomDataFieldCache.Clear();

            GenerateTicketAndChatGrid();
        }

        protected void TicketAndChatHyperGrid_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateTicketAndChatGrid();
        }
    }
}
