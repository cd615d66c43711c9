/*
 * Edits a custom-data search definition: its display name, its query type with SQL connection and
 * query, up to three input parameters, and a result-column name for each custom field. OnInit
 * builds one text box per named custom field on every request and keeps them in OutputFieldBoxes,
 * which both LoadQuery and the save handler read. On first load the page fills the type list,
 * loads the definition named by the queryid query value, and shows or hides the SQL fields. Saving
 * writes the definition, replaces its output and input rows, and returns to the list page.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings.CustomFields
{
	public partial class frmSearchDefinition : CustomPage
	{
		/// <summary>
		/// Maps each custom field ID to its result-column text box; filled in OnInit and read when
		/// loading and saving.
		/// </summary>
		private readonly Dictionary<int, TextBox> OutputFieldBoxes = new Dictionary<int, TextBox>();

		/// <summary>
		/// On initialization, hook up the query type drop down and generate the output field
		/// text boxes.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Changing the query type posts back, so ShowRows can update which settings are
			// visible.
			ddlQueryType.AutoPostBack = true;
			ddlQueryType.DropDownList.SelectedIndexChanged += ddlQueryType_SelectedIndexChanged;

			// Create the header row.
			TableCell c;
			TableRow row = new TableRow();
			row.Cells.Add(new TableCell { CssClass = "Indent Fixed", Text = GlobalStrings.CustomField });
			row.Cells.Add(new TableCell { CssClass = "Setting", Text = Strings.Settings.CustomFields.frmSearchDefinition.ResultFieldQuery });
			OutputFields.Rows.Add(row);

			// Create a row for each custom field
			foreach (CustomDataFieldEntity TheCustomDataField in CustomDataFieldEntity.GetAll("DisplayName"))
			{
				if (TheCustomDataField.DisplayName == "")
					continue;
				// Boxes are rebuilt on every request with IDs derived from the field ID, so the
				// same controls exist again on postback and receive their posted values before the
				// click handler reads them.
				TextBox box = new TextBox { ID = "OutputFieldBox" + TheCustomDataField.CustomFieldID, MaxLength = 256 };
				OutputFieldBoxes[TheCustomDataField.CustomFieldID] = box;

				row = new TableRow();
				c = new TableCell { CssClass = "Indent Fixed", Text = TheCustomDataField.DisplayName };
				// Names beginning with @ are looked up as global resource strings for the label.
				if (TheCustomDataField.DisplayName.StartsWith("@"))
					c.Text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(TheCustomDataField.DisplayName);
				row.Cells.Add(c);
				c = new TableCell { CssClass = "Setting" };
				c.Controls.Add(box);
				row.Cells.Add(c);
				OutputFields.Rows.Add(row);
			}
		}

		/// <summary>
		/// Redirect when custom fields are disabled.
		/// Load the drop down lists.
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so nothing below runs when
			// custom fields are off.
			if (!Global.Settings.CustomFieldsEnabled)
				Response.Redirect("~/default.aspx");

			// Set up the tabbed view for the list items.
			TabStrip.MultiPageID = MP1.UniqueID;

			txtTitle1.Text = string.Format(Strings.Settings.CustomFields.frmSearchDefinition.InputVariableNumber, 1) + " " + GlobalStrings.Required;
			txtTitle2.Text = string.Format(Strings.Settings.CustomFields.frmSearchDefinition.InputVariableNumber, 2) + " " + GlobalStrings.Optional;
			txtTitle3.Text = string.Format(Strings.Settings.CustomFields.frmSearchDefinition.InputVariableNumber, 3) + " " + GlobalStrings.Optional;

			// Fields are loaded only on the first request; on postbacks the controls keep the
			// user's edits.
			if (!IsPostBack)
			{
				FillDropDownLists();

				txtDisplayName.Focus();

				LoadQuery(GetQueryInt("queryid"));

				// Fire the call to show/hide sections based on SQL types.
				ddlQueryType_SelectedIndexChanged(null, null);
			}
		}

		/// <summary>
		/// Load the CustomDataQuery
		/// </summary>
		private void LoadQuery(int queryid)
		{
			// A queryid of 0, as for a new definition, leaves the form empty.
			if (queryid == 0)
				return;

			CustomDataSearchEntity TheCustomDataSearch = CustomDataSearchEntity.Get(queryid);

			txtDisplayName.Text = TheCustomDataSearch.DisplayName;
			// A name starting with a single @ is shown as its resource text; names starting with
			// @@ are shown as stored.
			if (txtDisplayName.Text.StartsWith("@") && !txtDisplayName.Text.StartsWith("@@"))
				txtDisplayName.Text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(txtDisplayName.Text);

			ddlQueryType.SelectedValue = ((int)TheCustomDataSearch.QueryType).ToString();

			switch(TheCustomDataSearch.QueryType)
			{
				case CustomDataSearchEntity.QueryTypes.SqlQuery:
					txtSqlConnectionString.Text = TheCustomDataSearch.DatabaseQueryConnection;
					txtSqlQuery.Text = TheCustomDataSearch.DatabaseQueryText;
					break;
			}

			List<CustomDataSearchOutputEntity> outputs = CustomDataSearchOutputEntity.GetByCustomDataSearchID(queryid, "QueryResultFieldName");

			// Clear out all text boxes first.
			foreach (TextBox TheTextBox in OutputFieldBoxes.Values)
				TheTextBox.Text = "";
			foreach (CustomDataSearchOutputEntity TheCustomDataSearchOutput in outputs)
			{
				if (OutputFieldBoxes.ContainsKey(TheCustomDataSearchOutput.CustomFieldID))
					OutputFieldBoxes[TheCustomDataSearchOutput.CustomFieldID].Text = TheCustomDataSearchOutput.QueryResultFieldName;
			}

			// Insert inputs
			int i = 0;
			TextBox[] displayNameBoxes = new[]{ txtDisplayName1.TextBox, txtDisplayName2.TextBox, txtDisplayName3.TextBox };
			TextBox[] queryParameterBoxes = new[]{txtQueryParameter1.TextBox, txtQueryParameter2.TextBox, txtQueryParameter3.TextBox};
			CheckBox[] passwordBoxes = new[]{txtQueryParameter1.CheckBox, txtQueryParameter2.CheckBox, txtQueryParameter3.CheckBox };
			foreach (TextBox TheTextBox in displayNameBoxes)
				TheTextBox.Text = "";
			foreach (TextBox TheTextBox in queryParameterBoxes)
				TheTextBox.Text = "";
			// Each stored input fills the next of the three slots in the order returned, starting
			// with slot 1.
			foreach (CustomDataSearchInputEntity TheCustomDataSearchInput in CustomDataSearchInputEntity.GetByCustomDataSearchID(queryid, "SortOrder"))
			{
				displayNameBoxes[i].Text = TheCustomDataSearchInput.FieldFriendlyName;
				queryParameterBoxes[i].Text = TheCustomDataSearchInput.QueryParameterName;
				passwordBoxes[i].Checked = TheCustomDataSearchInput.IsPassword;

				i++;
			}
		}

		/// <summary>
		/// Load the Drop down lists
		/// </summary>
		private void FillDropDownLists()
		{
			AddQueryType(CustomDataSearchEntity.QueryTypes.SqlQuery);
		}

		private void AddQueryType(CustomDataSearchEntity.QueryTypes qt)
		{
			ddlQueryType.Items.Add(GlobalString(CustomDataSearchEntity.GetQueryTypeName(qt)), (int)qt);
		}

		/// <summary>
		/// Hide or show sections based on the query type.
		/// </summary>
		private void ShowRows()
		{
			bool show = ddlQueryType.SelectedValue == ((int)CustomDataSearchEntity.QueryTypes.SqlQuery).ToString();
			txtSqlConnectionString.Visible = show;
			txtSqlQuery.Visible = show;

		}

		/// <summary>
		/// Updates the CustomDataSearch table and replaces its output and input child rows.
		/// </summary>
		protected void SaveTextImageButton_Click(object sender, EventArgs e)
		{
			// If the form doesn't validate properly then return with an error message listing required fields.
			if (!ValidateSettings())
				return;

			// When Get finds nothing for the queryid, a new entity is created, so the same handler
			// both creates and updates.
			CustomDataSearchEntity cds = CustomDataSearchEntity.Get(GetQueryInt("queryid")) ?? new CustomDataSearchEntity();

			// Save the CustomDataSearch table.
			cds.DisplayName = txtDisplayName.Text.Trim();
			cds.QueryType = (CustomDataSearchEntity.QueryTypes)int.Parse(ddlQueryType.SelectedValue);

			// Save the settings of the selected query type.
			switch ((CustomDataSearchEntity.QueryTypes)int.Parse(ddlQueryType.SelectedValue))
			{
				case CustomDataSearchEntity.QueryTypes.SqlQuery:
					cds.DatabaseQueryConnection = txtSqlConnectionString.Text;
					cds.DatabaseQueryText = txtSqlQuery.Text;
					break;
			}

			cds.Save();

			// The search cache is cleared after the save so later reads pick up the changed
			// definition.
			CustomDataSearchCache.Clear();

			// Outputs are deleted and re-inserted rather than updated; boxes left blank produce no
			// row.
			CustomDataSearchOutputEntity.DeleteForCustomDataQuery(cds.CustomDataSearchID);
			CustomDataSearchOutputEntity TheCustomDataSearchOutput;
			foreach(int TheCustomFieldID in OutputFieldBoxes.Keys)
			{
				string TheText = OutputFieldBoxes[TheCustomFieldID].Text.Trim();
				if (TheText.Length > 0)
				{
					TheCustomDataSearchOutput = new CustomDataSearchOutputEntity { CustomFieldID = TheCustomFieldID, CustomDataSearchID = cds.CustomDataSearchID, QueryResultFieldName = TheText };
					TheCustomDataSearchOutput.Save();
				}
			}

			// Insert the input fields
			CustomDataSearchInputEntity.DeleteForCustomDataQuery(cds.CustomDataSearchID);
			foreach (int i in new[] { 0, 1, 2 })
			{
				string displayName = new[] { txtDisplayName1.TextBox, txtDisplayName2.TextBox, txtDisplayName3.TextBox }[i].Text.Trim();
				string queryParameter = new[] { txtQueryParameter1.TextBox, txtQueryParameter2.TextBox, txtQueryParameter3.TextBox }[i].Text.Trim();
				// A slot is saved only when both its display name and parameter name are non-empty
				// after trimming. A slot with just one of them filled is dropped, so filling slots
				// 1 and 3 writes two rows.
				if (displayName.Length > 0 && queryParameter.Length > 0)
				{
					CustomDataSearchInputEntity input = new CustomDataSearchInputEntity
					{
						CustomDataSearchID = cds.CustomDataSearchID,
						FieldFriendlyName = displayName,
						QueryParameterName = queryParameter,
						IsPassword = new[] { txtQueryParameter1.CheckBox, txtQueryParameter2.CheckBox, txtQueryParameter3.CheckBox }[i].Checked
					};
					input.Save();
				}
			}

			Response.Redirect("frmSearchDefinitions.aspx");
		}

		protected void ddlQueryType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Show or hide the settings of the selected query type.
			ShowRows();
		}
	}
}
