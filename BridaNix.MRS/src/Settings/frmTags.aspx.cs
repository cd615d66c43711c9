/*
 * Lists the tags that are not deleted in a grid, shows their count in the master page's secondary
 * title, and removes checked tags. The grid is built on first load and again on refresh,
 * regenerate or delete. Editing happens in a separate window, which the edit-link column opens
 * through SpawnEditWindow with the tag ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.MasterPages.V5;

namespace BridaNix.MRS.Settings
{
    public partial class frmTags : CustomPage
    {
        protected override void OnInit(EventArgs e)
        {
            RefreshButton.Click += RefreshButton_Click;
            
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.MasterCategories;

            contextMenu.CreateContext(HyperGrid1, btnEdit, btnDelete);
            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        protected void RefreshButton_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        #region Functions
        public void GenerateGrid()
        {

            HyperGrid1.Columns = new List<HGDataColumn>
                {
                    new HGUrlColumn("TagID", "javascript:SpawnEditWindow({0});"),
                    new HGCheckBoxColumn("TagID"),
                    new HGDataColumn("Name", GlobalStrings.Name)
                };
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];
            // Deleted tags are filtered out in memory after GetAll. The query is enumerated twice,
            // once for the count in the title and once for binding.
            var tags = TagEntity.GetAll().Where(p => !p.IsDeleted);
            (Master as Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, tags.Count()));
            HyperGrid1.QuickBind(tags.ToList());
        }
        #endregion
        
        #region Hypergrid
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }
        #endregion

        #region Menu Events
        /// <summary>
        /// Deletion is soft: each checked tag is flagged IsDeleted and saved rather than removed.
        /// The cache is then cleared and reloaded so that the grid and other readers stop showing
        /// those tags.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            var rowsToDelete = HyperGrid1.CheckedRowIntegers;
            var toDel = rowsToDelete.Select(TagEntity.Get);
            foreach (var tagEntity in toDel)
            {
                tagEntity.IsDeleted = true;
                tagEntity.Save();
            }
            TagEntity.Cache.Clear();
            TagEntity.Cache.ReloadCache();
            GenerateGrid();
        }
        #endregion

        public string VPath
        {
            get { return EvbeDex.Web.WebPath.VirtualAppPath; }
        }
        
    }
}
