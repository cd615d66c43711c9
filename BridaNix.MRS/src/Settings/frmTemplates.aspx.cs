/*
 * Lists all custom templates in a grid with links to edit them and lets the user delete the
 * checked ones. The grid is rebuilt on every load, when the grid asks for regeneration, and after
 * a delete. A template that a department still points to is not deleted.
 */
using System;
using System.Web.UI;
using EvbeDex.HyperControls;
using EvbeDex.Web.WebControls;
using BridaNix.Data;
using EvbeDex.MasterPages.V5;
using BridaNix.MRS.Common.Controls;

namespace BridaNix.MRS.Settings
{
    public class frmTemplates : HelperClasses.CustomPage
    {
        protected MenuContext contextMenu;
        protected MenuBar menuBarTemplates;
        protected MenuItem btnAdd;
        protected MenuItem btnEdit;
        protected MenuItem btnDelete;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;

        protected override void OnInit(EventArgs e)
        {
            HyperGrid1.RegenerateGrid += HyperGrid1_RegenerateGrid;
            btnDelete.Click += btnDelete_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Templates;
            contextMenu.CreateContext(HyperGrid1, btnEdit, btnDelete);

            // Response.Redirect with one argument ends the current response, so the grid is not
            // built when custom fields are disabled.
            if (!Global.Settings.CustomFieldsEnabled)
                Response.Redirect("~/default.aspx");

            // The pagesrc query value is passed on to the add link and to every row link.
            btnAdd.NavigateUrl = "frmTemplate.aspx?pagesrc=" + Request.QueryString["pagesrc"];
            GenerateGrid();
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        private void GenerateGrid()
        {
            HyperGrid1.Columns.Clear();


            // The ID column is both the row link and the double-click target; {0} is filled with
            // each row's CustomTemplateID.
            HGUrlColumn templatesIDColumn = new HGUrlColumn("CustomTemplateID", "~/Settings/frmTemplate.aspx?templateid={0}&pagesrc=" + Request.QueryString["pagesrc"]);
            HyperGrid1.Columns.Add(templatesIDColumn);
            HyperGrid1.DoubleClickUrlColumn = templatesIDColumn;

            // Checkbox column on the same ID; btnDelete_Click reads the checked rows through
            // CheckedRowIntegers.
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("CustomTemplateID"));

            HyperGrid1.Columns.Add(new HGTranslatedColumn("DisplayName", GlobalStrings.DisplayName) { OnlyTranslateItemsWithIndicators = true });

            // The same list feeds the count in the secondary title and the grid, so both show the
            // same number of rows.
            var templatesCount = CustomTemplateEntityBase.GetAll("DisplayName");
            (Master as Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, templatesCount.Count));

            HyperGrid1.QuickBind(templatesCount);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            foreach (var templateID in HyperGrid1.CheckedRowIntegers)
            {
                var delete = true;
                // Deleted departments have their links to the template cleared to 0 and saved
                // first, so the check below only blocks deletion for departments that are not
                // deleted.
                foreach (var dept in DepartmentEntityBase.GetAll(null))
                {
                    if (dept.CustomTemplateID_Chat == templateID && dept.IsDeleted)
                    {
                        dept.CustomTemplateID_Chat = 0;
                        dept.Save();
                    }
                    if (dept.CustomTemplateID_Ticket == templateID && dept.IsDeleted)
                    {
                        dept.CustomTemplateID_Ticket = 0;
                        dept.Save();
                    }
                    if (dept.CustomTemplateID_Chat == templateID || dept.CustomTemplateID_Ticket == templateID)
                        delete = false;
                }

                // Each checked template is handled on its own: templates still in use are kept and
                // set the error, while the others are purged.
                if (delete)
                    CustomTemplateEntity.PurgeFromDatabase(templateID);
                else
                    ResultFailure = PageString("Error.InUse");
            }
            GenerateGrid();
        }
    }
}
