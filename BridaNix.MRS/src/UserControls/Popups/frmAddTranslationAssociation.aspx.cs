/*
 * Popup that lists the knowledge-base articles of a chosen category in a checkbox grid, leaving
 * out the article named by the query-string id and any deleted ones. The category list is built
 * from the category hierarchy with indented names, and the search button, category change and grid
 * regeneration all rebuild the grid. OK joins the checked article IDs with commas, writes them
 * into the RadWindow element's value and closes the popup; a nonzero "sid" query value instead
 * runs Save and closes at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.Popups
{
    public partial class frmAddTranslationAssociation : CustomPage
    {
        /// <summary>
        /// Row shape bound to the grid; property names match the column keys set in GenerateGrid.
        /// </summary>
        public class GridItem
        {
            public int KbArticleID { get; set; }
            public string LanguageName { get; set; }
            public string Subject { get; set; }
        }

        /// <summary>
        /// The article being associated, excluded from the results so it cannot be picked for
        /// itself.
        /// </summary>
        private int CurrentKbArticleId
        {
            get { return Convert.ToInt32(Request.QueryInt("id")); }
        }

        #region Page Events

        /// <summary>
        /// Gets called when the page is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryInt("sid", 0) != 0)
            {
                Save();

                // Notify the radwindow manager to close the window
                const string closeScript = "ClosePopup();";
                Page.ClientScript.RegisterStartupScript(GetType(), "InsertTokenAndClose1", closeScript, true);
            }
            else if (!IsPostBack)
            {
                // Categories are filled before the first grid build because GenerateGrid reads the
                // selected category.
                FillCategories();
                GenerateGrid();
                
            }
        }

        #endregion

        #region Control Events

        protected void SearchIcon_Click(object sender, EventArgs e)        
        {
            GenerateGrid();
        }

        protected void HyperGridResults_RegenerateGrid(object sender, EventArgs args)
        {
            // Generate the grid
            GenerateGrid();
        }

        protected void OKImageButton_Click(object sender, EventArgs e)
        {
            // CheckedRowIntegers come from the checkbox column bound to KbArticleID, so checking
            // articles 4 and 9 gives "4,9".
            var selectedIds = TextHelper.JoinStrings(HyperGridResults.CheckedRowIntegers, ",");
            string closeScript = "ClosePopup();";

            // With nothing checked the popup just closes without setting a value.
            if (selectedIds.Length > 0)
            {
                closeScript = "var radWindow = GetRadWindow(); radWindow.element.value ='" + selectedIds + "'; " + closeScript;
            }

            // Notify the radwindow manager to close the window
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateControl", closeScript, true);
        }

        protected void cmboCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        protected void Save()
        {
        }

        #endregion


        #region Helper Functions

        private void GenerateGrid()
        {
            // Needs a selected category; on the initial load FillCategories has run first.
            int catId = Convert.ToInt32(cmboCategories.SelectedValue);

            List<GridItem> results = new List<GridItem>();

            // Columns are recreated on every build before QuickBind.
            HyperGridResults.Columns = new List<HGDataColumn>
            {
                new HGCheckBoxColumn("KbArticleID"),
                new HGDataColumn("LanguageName", GlobalStrings.Language),
                new HGDataColumn("Subject", GlobalStrings.Subject)
            };

            var list = KbArticleEntityBase.GetByKbCategoryID(catId).Where(k => (!k.IsDeleted) && k.KbArticleID != CurrentKbArticleId);


            foreach (KbArticleEntity art in list)
            {
                results.Add(new GridItem()
                {
                    KbArticleID = art.KbArticleID,
                    LanguageName = art.LanguageDisplayName(false),
                    Subject = art.Subject
                });
            }

            HyperGridResults.QuickBind(results);

            HyperGridResults.Visible = true;
        }

        public void FillCategories()
        {
            cmboCategories.Items.Clear();

            List<KBCategoryWithChildren> cats = KBCategoryWithChildren.GetHeirarchy();
            foreach (KBCategoryWithChildren cat in cats)
            {
                FillCategoryRecursive(cat, 0);
            }
        }

        /// <summary>
        /// Depth first, so each category is followed by its children. Level 0 gets no prefix; level
        /// n gets the root indent string plus n copies of the level string, so a level-2 category
        /// reads root+N+N, then a space and its name.
        /// </summary>
        public void FillCategoryRecursive(KBCategoryWithChildren cat, int level)
        {
            string levelText = "";
            if (level > 0)
            {
                levelText = GlobalString("Special_IndentListLevelRoot");
                for (int count = 0; count < level; count++)
                {
                    levelText += GlobalString("Special_IndentListLevelN");
                }
            }
            cmboCategories.Items.Add(new ListItem(levelText + " " + cat.CategoryName, cat.KbCategoryID.ToString()));

            foreach (KBCategoryWithChildren catChild in cat.Children)
            {
                FillCategoryRecursive(catChild, level + 1);
            }
        }

        #endregion

    }
}
