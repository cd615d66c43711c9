/*
 * Lists every broadcast message in a grid and lets an administrator open, create, delete or send
 * messages, on installations with enterprise functionality only. GenerateGrid rebuilds the columns
 * and rows on the first load and again after each button action. It turns each message into a
 * BMGridItem whose recipients, brand and filter are display text rather than IDs. The context menu
 * offers edit, delete and send for the checked rows: send hands a single message to
 * BroadcastManager, while delete removes every checked message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.HelperClasses.Broadcast;
using BridaNix.MRS.HelperClasses;

using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Settings
{
    public class frmBroadcastMessages : CustomPage
    {
        /// <summary>
        /// Wrapper for a broadcast message
        /// </summary>
        public struct BMGridItem
        {
            /// <summary>
            /// Gets or sets the broadcast message id
            /// </summary>
            public int BroadcastMessageID { get; set; }
            /// <summary>
            /// Gets or sets the broadcast message name
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Gets or sets the broadcast message recipients
            /// </summary>
            public string Recipients { get; set; }
            /// <summary>
            /// Gets or sets the broadcast message brand
            /// </summary>
            public string Brand { get; set; }
            /// <summary>
            /// Gets or sets the broadcast message filter name
            /// </summary>
            public string Filter { get; set; }
        }

        protected ButtonBarIcon btnNew, btnSend;
        protected ButtonBarEditIcon btnEdit;
        protected ButtonBarDeleteIcon btnDelete;

        protected HyperContextMenu GridContextMenu;
        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;
        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit on every request so that postback clicks
            // reach them.
            this.btnNew.Click += new EventHandler(btnNew_Click);
            this.btnDelete.Click += new EventHandler(btnDelete_Click);
            this.btnSend.Click += new EventHandler(btnSend_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Licensing.HasEnterpriseFunctionality)
            {
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
                return;
            }
            Title = GlobalStrings.BroadcastMessages;
            // The context menu is built on every request, postbacks included, while grid data is
            // loaded only on first load or by the handlers.
            GridContextMenu.CreateMenu(HyperGrid1, null, new object[] { btnEdit, btnDelete, btnSend });
            
            if(!IsPostBack)
            {
                GenerateGrid();
            }
        }
        protected void btnSend_Click(object sender, EventArgs e)
        {
            // Sending needs exactly one checked row. With none, the handler only redraws the grid;
            // with more than one, it shows an error and redraws.
            if (HyperGrid1.CheckedRows.Count == 0)
            {
                GenerateGrid();
                return;
            }
            if (HyperGrid1.CheckedRows.Count > 1)
            {
                ResultFailure = BridaNix.Data.Strings.Settings.frmBroadcastMessages.ErrorTooManySelected;
                GenerateGrid();
                return;
            }
            BroadcastMessageEntity msg = BroadcastMessageEntity.Get(HyperGrid1.CheckedRowIntegers[0]);
            // An unknown ID ends the handler without redrawing the grid or showing a message.
            if (msg == null)
                return;
            BroadcastManager.AddMessage(msg);
            GenerateGrid();
            ResultSuccess = BridaNix.Data.Strings.Settings.frmBroadcastMessages.SuccessMessageSent;
        }
        protected void btnNew_Click(object sender, EventArgs e)
        {
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmBroadcastMessage.aspx");
        }
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Deletes each checked message in turn, then redraws so the removed rows disappear.
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                BroadcastMessageEntity.DeleteBroadcastMessage(id);
            }
            GenerateGrid();
        }
        public void GenerateGrid()
        {
            // Columns are cleared first so each call builds the same column set rather than adding
            // to an existing one.
            HyperGrid1.Columns.Clear();
            // The ID column links to the edit page with the ID in place of {0}, for example
            // broadcastId=12. A double-clicked row opens the same page.
            HGUrlColumn idCol = new HGUrlColumn("BroadcastMessageID", WebPath.VirtualAppPath + "Settings/frmBroadcastMessage.aspx?broadcastId={0}");
            HyperGrid1.Columns.Add(idCol);
            HyperGrid1.DoubleClickUrlColumn = idCol;
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("BroadcastMessageID"));
            HyperGrid1.Columns.Add(new HGDataColumn("Name", GlobalStrings.BroadcastName) { DashOnEmpty = true });
            HyperGrid1.Columns.Add(new HGDataColumn("Brand", GlobalStrings.Brand) { DashOnEmpty = true });
            HyperGrid1.Columns.Add(new HGDataColumn("Recipients", GlobalStrings.Recipients));
            HyperGrid1.Columns.Add(new HGDataColumn("Filter", GlobalStrings.Filter) { DashOnEmpty = true });

            // Pressing Delete in the grid runs the delete button's client command.
            HyperGrid1.DeleteKeyCallback = btnDelete.GetJavascriptCommand();

            List<BMGridItem> _gridItems = new List<BMGridItem>();
            BMGridItem item;
            foreach (BroadcastMessageEntity bme in BroadcastMessageEntity.GetAll())
            {
                item = new BMGridItem();
                item.Name = bme.Name;
                // Both flags give Everyone and agents alone gives AgentsOnly. Every other case,
                // including neither flag set, gives UsersOnly.
                if (bme.IsForAgents && bme.IsForUsers)
                {
                    item.Recipients = BridaNix.Data.GlobalStrings.Everyone;
                }
                else if (bme.IsForAgents)
                {
                    item.Recipients = BridaNix.Data.GlobalStrings.AgentsOnly;
                }
                else
                {
                    item.Recipients = BridaNix.Data.GlobalStrings.UsersOnly;
                }
                item.BroadcastMessageID = bme.BroadcastMessageID;
                item.Brand = string.Empty;
                // Brand and filter start empty, which the DashOnEmpty columns show as a dash. An
                // ID not found in its cache also leaves the field empty.
                if(bme.BrandID.HasValue)
                {
                    BrandEntity be = BridaNix.Data.Caching.BrandCache.GetFromCache(bme.BrandID.Value);
                    // The brand name is passed through translation before display.
                    if (be != null) item.Brand = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(be.BrandName);
                }
                item.Filter = string.Empty;
                if (bme.WhosOnFilterID.HasValue)
                {
                    WhosOnFilterEntity wofe = BridaNix.Data.Caching.WhosOnFilterCache.Get(bme.WhosOnFilterID.Value);
                    if (wofe != null)
                    {
                        string filter = wofe.FilterName;
                        // The default filter is shown as Everyone instead of its stored name.
                        if (wofe.IsDefault)
                            filter = BridaNix.Data.GlobalStrings.Everyone;
                        item.Filter = filter;
                    }
                }
                _gridItems.Add(item);
            }
            HyperGrid1.UseAutoSelect = true;
            HyperGrid1.UseAutoFocus = false;
            HyperGrid1.DataSource = _gridItems;
            HyperGrid1.DataBind();
        }
    }
}
