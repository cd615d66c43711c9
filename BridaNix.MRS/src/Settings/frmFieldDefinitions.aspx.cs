/*
 * Lists every custom data field definition in a grid with add, edit and delete actions.
 * GenerateTicketAndChatGrid rebuilds the columns and rebinds all fields sorted by DisplayName. It
 * runs on first load, after deletes, on refresh, and when the grid asks to regenerate. Deleting a
 * field first removes its links to brands, departments, groups, users, tickets, chats, call logs
 * and templates, then purges the field itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.Tickets;
using EvbeDex.MasterPages.V5;

namespace BridaNix.MRS.Settings
{
    public partial class frmFieldDefinitions : CustomPage
    {
        #region Private Members

        //First "real" querystring value
        private string PageSource;

        #endregion
        #region Protected Members

        protected EvbeDex.Web.WebControls.MenuContext contextMenu;
        protected EvbeDex.Web.WebControls.MenuBar menuBarFieldDefinitions;
        protected EvbeDex.Web.WebControls.MenuItem btnAdd;
        protected EvbeDex.Web.WebControls.MenuItem btnEdit;
        protected EvbeDex.Web.WebControls.MenuItem btnDelete;
        protected UpdatePanel TicketAndChatUpdatePanel;
        protected EvbeDex.HyperControls.HyperGrid TicketAndChatHyperGrid;
        protected LinkButton btnRefresh;

        #endregion

        protected override void OnInit(EventArgs e)
        {
            if (Global.Settings.CustomFieldsEnabled == false)
            {
                Response.Redirect("~/default.aspx");
            }

            // Get the "real" first querystring variable
            PageSource = Request.QueryString["pagesrc"] ?? "";

            // Wired in code so a refresh postback from the page rebuilds the grid.
            btnRefresh.Click += new EventHandler(btnRefresh_Click);

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.FieldDefinitions;

            // Edit and Delete are attached to the grid's context menu on every request, not only
            // the first.
            contextMenu.CreateContext(TicketAndChatHyperGrid, new System.Web.UI.Control[] { btnEdit, btnDelete });

            if (!IsPostBack)
            {
                GenerateTicketAndChatGrid();
            }
        }

        private void GenerateTicketAndChatGrid()
        {
            //Setup the grid
            TicketAndChatHyperGrid.Columns.Clear();
            // The first column puts CustomFieldID into a script link that opens the edit window;
            // it is also the double-click target for rows.
            HGUrlColumn hgColumn = new HGUrlColumn("CustomFieldID", "javascript:SpawnEditWindow('{0}');");
            TicketAndChatHyperGrid.Columns.Add(hgColumn);
            TicketAndChatHyperGrid.DoubleClickUrlColumn = hgColumn;
            // Checkbox column keyed by CustomFieldID; it supplies the CheckedRowIntegers read by
            // btnDelete_Click.
            TicketAndChatHyperGrid.Columns.Add(new HGCheckBoxColumn("CustomFieldID"));
            // Only names carrying translation indicators are translated; other names are shown
            // HTML-encoded as typed.
            TicketAndChatHyperGrid.Columns.Add(new HGTranslatedColumn("DisplayName", GlobalStrings.FieldID) { OnlyTranslateItemsWithIndicators = true, HtmlEncode = true });
            TicketAndChatHyperGrid.Columns.Add(new HGTranslatedColumn("DataTypeName", Strings.Settings.frmFieldDefinitions.DataType));
            TicketAndChatHyperGrid.Columns.Add(new HGBooleanColumn("IsGlobal", GlobalStrings.Organizational));

            // Fetches all fields sorted by DisplayName; the same list supplies the count shown as
            // the master page's secondary title.
            List<CustomDataFieldEntity> CustomFields = CustomDataFieldEntity.GetAll("DisplayName");
            //Update the display with the count of filtered items
            (this.Master as Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, CustomFields.Count));

            //Bind the grid
            TicketAndChatHyperGrid.QuickBind(CustomFields);

        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Checked ids are processed in order; a built-in field stops the loop with an error,
            // so fields handled before it stay deleted and later ones are left untouched.
            foreach (int i in TicketAndChatHyperGrid.CheckedRowIntegers)
            {
                // Get the selected item
                CustomDataFieldEntity customDataField = CustomDataFieldEntity.Get(i);

                if (string.IsNullOrEmpty(customDataField.SpecialMapping) == false)
                {
                    ResultFailure = Strings.Settings.frmFieldDefinitions.Error_CannotDeleteBuiltInField;
                    CustomDataFieldEntity.Cache.Clear();
                    GenerateTicketAndChatGrid();
                    return;
                }

                //Get the list of templates on which the field is used
                List<CustomDataFieldsInCustomTemplateEntity> customDataFieldsInCustomTemplates = CustomDataFieldsInCustomTemplateEntity.GetByCustomFieldID(customDataField.CustomFieldID);
                // The same variable is passed by ref to each delete call, so a connection set by
                // one call is seen by the next; it is closed and disposed afterwards if set.
                System.Data.IDbConnection dbCon = null;

                CustomDataFieldsForBrandEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsForDepartmentEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsForGroupEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsForUserEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsInTicketEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsInChatEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);
                CustomDataFieldsInCallLogEntity.DeleteByCustomField(ref dbCon, customDataField.CustomFieldID);

                foreach (CustomDataFieldsInCustomTemplateEntity customDataFieldsInCustomTemplate in customDataFieldsInCustomTemplates)
                {
                    // Removes the field from each template found before the other deletes began.
                    CustomDataFieldsInCustomTemplateEntity.Delete(ref dbCon, customDataFieldsInCustomTemplate.CustomTemplateID, customDataField.CustomFieldID);
                }

                if (dbCon != null)
                {
                    dbCon.Close();
                    dbCon.Dispose();
                }

                // Only fields without a special mapping reach this point, so the field record
                // itself is purged after all its links are removed.
                if (string.IsNullOrEmpty(customDataField.SpecialMapping))
                {
                    CustomDataFieldEntity.PurgeFromDatabase(i);
                }
            }

            // Remove the item from the grid, refresh it, and clear the cache
            CustomDataFieldEntity.Cache.Clear();
            GenerateTicketAndChatGrid();
        }

        /// <summary>
        /// Rebuilds the columns as well as the data, since GenerateTicketAndChatGrid clears and
        /// re-adds them.
        /// </summary>
        protected void TicketAndChatHyperGrid_RegenerateGrid(object sender, EventArgs args)
        {
            // Regenerate the grid if columns or paging is changed
            GenerateTicketAndChatGrid();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // This button handles a cancel of the add window
            GenerateTicketAndChatGrid();
        }

        public string VPath
        {
            get
            {
                return EvbeDex.Web.WebPath.VirtualAppPath;
            }
        }

    }
}
