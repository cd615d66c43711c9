/*
 * Shows a checkbox list of cached brands plus a separate all-brands checkbox, and moves brand
 * selections between callers and the list. The list is bound on every init, sorted by translated
 * brand name, so its items exist before posted checkbox state is applied. Callers push a saved
 * selection in with CheckSelectedBrands or clear it with SetDefaultChecks, and read the checked
 * IDs through a callback passed to SaveSelectedBrands. The IDs last pushed in are kept in view
 * state across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Common.Controls
{
    public partial class ChooseBrandsList : System.Web.UI.UserControl
    {
        private const string idViewStateKey = "ChooseBrandsList_CheckedBrandIds";

        #region Properties

        [System.ComponentModel.Category("Functionality")]
        [System.ComponentModel.Bindable(true)]
        public bool ShowLabelColumn
        {
            get { return BrandsListSettings.ShowLabelColumn; }
            set { BrandsListSettings.ShowLabelColumn = value; }
        }

        public string ContainerCssClass { get; set; }

        public bool MarginTop
        {
            get { return BrandsListSettings.MarginTop; }
            set { BrandsListSettings.MarginTop = value; }
        }

        public List<int> CheckedBrandIds
        {
            get
            {
                // The list is created on first read, so callers can add to the returned instance
                // and view state carries it to the next postback.
                if (ViewState[idViewStateKey] == null)
                {
                    ViewState[idViewStateKey] = new List<int>();
                }
                return (List<int>)ViewState[idViewStateKey];
            }
            set { ViewState[idViewStateKey] = value; }
        }

        public bool AllBrandsChecked
        {
            get { return chkAllBrands.Checked; }
            set { chkAllBrands.Checked = value; }
        }

        public bool AnyBrandsChecked
        {
            get
            {
                // True when at least one brand item is selected or the all-brands box is checked,
                // so checking only the all-brands box still counts.
                bool anySelected = false;

                foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
                {
                    if (item.Selected)
                    {
                        anySelected = true;
                    }
                }

                if (chkAllBrands.Checked)
                {
                    anySelected = true;
                }

                return anySelected;
            }
        }

        #endregion

        #region Events
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitBrandList();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region Functions

        public void SaveSelectedBrands(Action<List<int>> saveAction)
        {
            // The IDs come from the items' current selection, not from CheckedBrandIds, and the
            // all-brands box is left out; an empty list is passed when nothing is selected.
            List<int> selectedBrands = new List<int>();
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                if (item.Selected)
                {
                    selectedBrands.Add(Convert.ToInt32(item.Value));
                }
            }

            saveAction(selectedBrands);
        }

        public void CheckSelectedBrands(bool allBrandsChecked, List<int> checkedIds)
        {
            CheckedBrandIds = checkedIds;
            chkAllBrands.Checked = allBrandsChecked;

            foreach (System.Web.UI.WebControls.ListItem currentItem in chklistBrands.Items)
            {
                // Selects exactly the items whose numeric value is in the list; for example, IDs
                // [2, 5] against items "2", "3", "5" selects 2 and 5 and clears 3.
                currentItem.Selected = CheckedBrandIds.Any(id => id == Convert.ToInt32(currentItem.Value));
            }
        }

        private void InitBrandList()
        {
            // Sorting on the translated name keeps the shown order alphabetical in the user's
            // language.
            List<BrandEntity> brands = BridaNix.Data.Caching.BrandCache.GetAll().OrderBy(b => TranslationHelper.GetTranslation(b.BrandName)).ToList();

            chklistBrands.CheckBoxList.DataTextField = "BrandName";
            chklistBrands.CheckBoxList.DataValueField = "BrandID";
            chklistBrands.CheckBoxList.DataSource = brands;
            chklistBrands.CheckBoxList.DataBind();
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                // Only the item's text is translated; the entities are shared by the brand cache.
                item.Text = TranslationHelper.GetTranslation(item.Text);
            }
        }

        public void SetDefaultChecks(bool isNew)
        {
            // New records start with all brands checked and existing ones with none;
            // CheckedBrandIds is left unchanged.
            chkAllBrands.Checked = isNew;
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                item.Selected = false;
            }
        }

        #endregion
    }
}
