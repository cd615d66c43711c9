using System;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.HyperControlsEx;

namespace BridaNix.MRS.Settings.CustomFields
{
  /// <summary>
  /// Displays the list of all custom field templates
  /// </summary>
  public class frmTemplates : CustomPage
  {
    protected EvbeDex.Web.Controls.ButtonBarIcon AddTemplateIcon;
    protected EvbeDex.Web.Controls.ButtonBarEditIcon EditTemplateIcon;
    protected EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteTemplateIcon;
    protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected HyperGrid HyperGrid1;

    /// <summary>
    /// Setups the page for the user and display info.
    /// </summary>
    /// <param name="sender">The object sending the event.</param>
    /// <param name="e">Arguments associated with the call to this event.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      HyperContextMenu1.CreateMenu(HyperGrid1, null, EditTemplateIcon, DeleteTemplateIcon);

      // If custom fields is not enabled in global settings then redirect to the home page.
      if (!Global.Settings.CustomFieldsEnabled) Response.Redirect("~/default.aspx");

      // The pagesrc query value is passed on to the edit page so it can return to the right place.
      AddTemplateIcon.NavigateURL = "frmTemplate.aspx?pagesrc=" + Request.QueryString["pagesrc"];

      GenerateGrid();
    }

    /// <summary>
    /// Handles the RegenerateGrid event of the Grid control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
    {
      GenerateGrid();
    }

    /// <summary>
    /// Generates view for user control
    /// </summary>
    private void GenerateGrid()
    {
      HyperGrid1.Columns.Clear();

      // Add columns to grid
      HGDataColumn templateColumn = new HGUrlColumn("CustomTemplateID", "~/Settings/CustomFields/frmTemplate.aspx?templateid={0}&pagesrc=" + Request.QueryString["pagesrc"]);
      HyperGrid1.Columns.Add(templateColumn);
      HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)templateColumn;
      HyperGrid1.Columns.Add(new HGCheckBoxColumn("CustomTemplateID"));
      // Only names carrying translation markers are translated; other names show as stored.
      HyperGrid1.Columns.Add(new HGTranslatedColumn("DisplayName", GlobalStrings.DisplayName) { OnlyTranslateItemsWithIndicators = true });

      // Bind List of Templates
      HyperGrid1.QuickBind(CustomTemplateEntity.GetAll("DisplayName"));
    }

    /// <summary>
    /// Handles the deletion of one or more templates.
    /// </summary>
    /// <param name="sender">The object sending the event.</param>
    /// <param name="e">Arguments associated with the call to this event.</param>
    protected void DeleteTemplateIcon_Click(object sender, EventArgs e)
    {
      // Go through each template to be removed
      for (int idx = 0; idx < HyperGrid1.CheckedRowIntegers.Count; idx++)
      {
        // Each checked template is handled on its own, so some can be deleted while others are
        // kept.
        int templateID = HyperGrid1.CheckedRowIntegers[idx];
        bool allowDelete = true;

        // Clear the template from deleted departments and check whether other departments still use it
        foreach (DepartmentEntity dep in DepartmentEntity.GetAll())
        {
          // Deleted departments lose their link to the template so they do not keep it in use.
          if (dep.CustomTemplateID_Chat == templateID && dep.IsDeleted)
          {
            dep.CustomTemplateID_Chat = 0;
            dep.Save();
          }

          if (dep.CustomTemplateID_Ticket == templateID && dep.IsDeleted)
          {
            dep.CustomTemplateID_Ticket = 0;
            dep.Save();
          }

          // Runs after the clearing above, so only departments that are not deleted still block
          // the delete.
          if (dep.CustomTemplateID_Chat == templateID || dep.CustomTemplateID_Ticket == templateID)
          {
            allowDelete = false;
          }
        }

        // Remove the template if it's allowed
        if (allowDelete)
          CustomTemplateEntity.PurgeFromDatabase(templateID);
        else
          ResultFailure = PageString("Error.InUse");
      }

      // The grid is rebuilt after deleting so removed templates disappear.
      GenerateGrid();
    }
  }
}
