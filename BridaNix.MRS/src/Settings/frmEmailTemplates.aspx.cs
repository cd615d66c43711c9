using System;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using System.Collections.Generic;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Page to view and edit email templates used by BridaNix
    /// </summary>
    public partial class frmEmailTemplates : CustomPage
    {
        private class gridData
        {
            private string name;
            private string description;

            /// <summary>
            /// Initializes a new instance of the <see cref="gridData"/> class.
            /// </summary>
            /// <param name="nameIn">The name.</param>
            /// <param name="descriptionIn">The description.</param>
            public gridData(string nameIn, string descriptionIn)
            {
                Name = nameIn;
                Description = descriptionIn;
            }

            /// <summary>
            /// Name of the template
            /// </summary>
            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            /// <summary>
            /// Description for the template
            /// </summary>
            public string Description
            {
                get { return description; }
                set { description = value; }
            }
        }

        /// <summary>
        /// Called when [page load].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu is wired on every request, postbacks included, so the edit action
            // keeps working after a round trip.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit);

            // The grid is built only on first load; later rebuilds come from the refresh button or
            // the grid's regenerate event.
            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        private void GenerateGrid()
        {
            // Column 0 must stay the URL column, because the double-click handler below casts it
            // to HGUrlColumn and would throw if the order changed.
            HyperGrid1.Columns = new List<HGDataColumn>
                {
                    new HGUrlColumn("Name", "~/Settings/frmEmailTemplate.aspx?edit={0}"),
                    new HGCheckBoxColumn("Name"),
                    new HGDataColumn("Name", GlobalStrings.TemplateName),
                    new HGDataColumn("Description", GlobalStrings.Description)
                };

            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

            // The template key passed as Name becomes the edit query value and the checkbox value,
            // so it must match the key the edit page expects.
            List<gridData> list = new List<gridData>
                {
                    new gridData("GetTickets", Strings.Settings.frmEmailTemplates.Desc_GetTickets),
                    new gridData("AutoClose", Strings.Settings.frmEmailTemplates.Desc_AutoClose),
                    new gridData("NoEmailSubmissions", Strings.Settings.frmEmailTemplates.Desc_NoEmailSubmissions),
                    new gridData("CustomerEmailVerification", Strings.Settings.frmEmailTemplates.Desc_CustomerEmailVerification),
                    new gridData("ForgotLogin", Strings.Settings.frmEmailTemplates.Desc_ForgotLogin),
                    new gridData("MessageRejectedPermaClosed", Strings.Settings.frmEmailTemplates.Desc_MessageRejectedPermaClosed)
                };

            // The survey template is listed only with enterprise functionality, so the grid has
            // six rows without it and seven with it.
            if (HasEnterpriseFunctionality)
            {
                list.Add(new gridData("OfferSurveyAfterTicket", Strings.Settings.frmEmailTemplates.Desc_SurveyOffer));
            }

            HyperGrid1.QuickBind(list);
        }

        /// <summary>
        /// Handles the RegenerateGrid event of the HyperGrid1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Handles the Click event of the RefreshImageButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected void RefreshImageButton_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }
    }
}
