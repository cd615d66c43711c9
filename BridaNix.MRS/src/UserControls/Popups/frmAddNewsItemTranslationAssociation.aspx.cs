/*
 * Shows a popup grid of news items that can be picked as translations of the news item being
 * edited, and hands the picked ids back to the page that opened the popup. On first load,
 * GenerateGrid builds a checkbox grid of every news item that is not deleted and is not the
 * current one. Postbacks from the grid and the category selector rebuild it through the same
 * method. When OK is clicked, the checked NewsItemIDs are joined with commas and written into the
 * popup window's element value by client script, and the popup is then closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.HyperControls;
using System.Web;
using System.Web.UI;
using EvbeDex.Web.Controls;

using BridaNix.Data;
using EvbeDex;
using EvbeDex.Common;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// Summary description for frmAddNewsItemTranslationAssociation.
    /// </summary>
    public class frmAddNewsItemTranslationAssociation : HelperClasses.CustomPage
    {
        #region Protected Variables
        protected UpdatePanel UpdatePanel2;
        protected ButtonBarIcon CancelTextImageButton;
        protected ButtonBarIcon OKImageButton;
        protected UpdatePanel UP1;
        protected HyperContextMenu HyperContextMenu1;
        protected HyperGrid HyperGridResults;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the id of the news item being edited.
        /// </summary>
        private int CurrentNewsItemId
        {
            // Reads "id" from the query string and falls back to 0 when it is absent, so with no
            // id only deleted items are left out of the grid.
            get { return Convert.ToInt32(Request.QueryInt("id", 0)); }
        }
        #endregion

        #region Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // A nonzero "sid" turns the request into a save-and-close call: Save runs, a startup
            // script closes the popup, and the grid is not built.
            if (Request.QueryInt("sid", 0) != 0)
            {
                Save();

                string js = "ClosePopup();";
                ClientScript.RegisterStartupScript(GetType(), "InsertTokenAndClose1", js, true);
                return;
            }

            // The grid is built only on the first GET; on later postbacks it is rebuilt by the
            // grid's regenerate event or the category change handler.
            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        protected void OKImageButton_Click(object sender, EventArgs e)
        {
            //This is the actual button that is rendered to the enduser
            string s = TextHelper.JoinStrings(HyperGridResults.CheckedRowIntegers, ",");

            string js = "ClosePopup();";
            // When no row is checked, only ClosePopup runs and the window's element value is not
            // changed; with rows 4 and 9 checked the value becomes "4,9".
            if (s.Length > 0)
                js = "var radWindow = GetRadWindow(); radWindow.element.value ='" + s + "'; " + js;

            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdateControl", js, true);
        }

        protected void cmboCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenerateGrid();
        }
        #endregion

        #region Grid Generation
        protected void HyperGridResults_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }
        #endregion

        #region Saving

        protected void Save()
        {
        }

        #endregion

        #region GridFunctions
        private void GenerateGrid()
        {
            List<GridItem> gridItems = new List<GridItem>();

            // The checkbox column is keyed on NewsItemID, which is where the integers in
            // CheckedRowIntegers come from; the other column keys must match GridItem property
            // names.
            HyperGridResults.Columns = new List<HGDataColumn>() {new HGCheckBoxColumn("NewsItemID"), new HGDataColumn("LanguageName", GlobalStrings.Language), new HGDataColumn("Subject", GlobalStrings.Subject)};

            // Example: with id=5, every item that is not deleted and has an id other than 5 is
            // listed.
            var entities = NewsItemEntityBase.GetAll().Where(n => !n.IsDeleted && !(n.NewsItemID == CurrentNewsItemId));

            foreach (var entity in entities)
            {
                gridItems.Add(new GridItem
                {
                    NewsItemID = entity.NewsItemID,
                    LanguageName = entity.LanguageDisplayName(false),
                    Subject = entity.Subject
                });
            }

            HyperGridResults.QuickBind(gridItems);

            HyperGridResults.Visible = true;
        }
        #endregion

        #region Grid Classes
        /// <summary>
        /// This is the row shape bound by QuickBind; its property names are the column keys set in
        /// GenerateGrid.
        /// </summary>
        public class GridItem
        {
            public int NewsItemID { get; set; }

            public string LanguageName { get; set; }

            public string Subject { get; set; }
        }
        #endregion
    }
}
