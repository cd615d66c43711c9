/*
 * Settings list page for ticket rebalance rules. OnInit wires the grid-regenerate, edit and delete
 * events. GenerateGrid builds the columns and binds the rules, with translated group names, 20
 * rows per page. It runs on the first load, after each delete and whenever the grid asks to
 * regenerate. The edit action and double-clicking a row both open the single-rule page.
 */
namespace BridaNix.MRS.Settings
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BridaNix.Data;
    using BridaNix.Data.Caching;
    using BridaNix.HelperClasses.Translation;
    using BridaNix.MRS.HelperClasses;

    #endregion Using Directives

    public partial class frmTicketRebalanceRules : CustomPage
    {
        #region Page Events

        protected override void OnInit(EventArgs e)
        {
            HyperGrid1.RegenerateGrid += HyperGrid1_RegenerateGrid;
            btnDelete.Click += btnDelete_Click;
            btnEdit.Click += btnEdit_Click;
            Load += Page_Load;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The context menu is rebuilt on every request, postbacks included, so its edit and
            // delete entries stay tied to the grid.
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);

            if (!IsPostBack)
            {
                // On postbacks the grid is rebuilt only by the regenerate event or a delete, not
                // here.
                GenerateGrid();
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (HyperGrid1.CheckedRows.Count > 0)
            {
                // Only the first checked row is opened. With nothing checked, the click does
                // nothing.
                Response.Redirect("frmTicketRebalanceRule.aspx?ruleid=" + HyperGrid1.CheckedRows[0]);
            }
        }

        private void btnDelete_Click(Object sender, System.EventArgs e)
        {
            // Every checked rule is deleted before the grid is rebuilt once, so removed rows
            // disappear in the same response.
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                RebalanceRuleEntity.Delete(id);
            }

            GenerateGrid();
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        #endregion Page Events

        #region Methods

        private void GenerateGrid()
        {
            ShowGridFooter = true;

            HyperGrid1.Columns = new List<EvbeDex.HyperControls.HGDataColumn>() 
            {
                new EvbeDex.HyperControls.HGUrlColumn("RebalanceRuleID", "~/Settings/frmTicketRebalanceRule.aspx?ruleid={0}")
                , new EvbeDex.HyperControls.HGCheckBoxColumn("RebalanceRuleID")
                , new EvbeDex.HyperControls.HGDataColumn("RuleName", GlobalStrings.Name)
                , new EvbeDex.HyperControls.HGDataColumn("GroupName", GlobalStrings.Group)
            };

            // The cast relies on column 0 being the HGUrlColumn listed first. Reordering the
            // columns would break it.
            HyperGrid1.DoubleClickUrlColumn = (EvbeDex.HyperControls.HGUrlColumn)HyperGrid1.Columns[0];
    
            // Rules come sorted by RuleName. A group missing from GroupCache shows an empty name;
            // otherwise its name is passed through translation.
            var result = from item in RebalanceRuleEntity.GetAll("RuleName")
                         let groupitem = GroupCache.Get(item.GroupID)                        
                         select new { item.RebalanceRuleID, item.RuleName, GroupName = groupitem == null?"":BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation(groupitem.GroupName) };
            
            // Binds the query to the grid and pager with a page size of 20.
            EvbeDex.HyperControls.HyperGridHelper.DataBindToLinq(HyperGrid1, HyperPager1, 20, result);
        }

        #endregion Methods
    }
}
