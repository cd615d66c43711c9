/*
 * Shows a checkbox list of brands alongside an "all brands" checkbox. OnInit binds the list from
 * the brand cache, sorted by translated name, with BrandID as each item's value and the translated
 * name as its text. Callers set the check state with CheckSelectedBrands or SetDefaultChecks. They
 * read the selection through SaveSelectedBrands, which passes the chosen ids to a callback.
 * CheckedBrandIds is kept in ViewState across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls
{
    public partial class ChooseBrandsList : System.Web.UI.UserControl
    {
        public string ContainerCssClass {get;set;}

        /// <summary>
        /// Passes straight through to the BrandsListSettings control.
        /// </summary>
        public bool MarginTop
        {
            get { return BrandsListSettings.MarginTop; }
            set { BrandsListSettings.MarginTop = value; }
        }

        public List<int> CheckedBrandIds
        {
            get
            {
                // Creates and stores an empty list on first read, so the getter does not return
                // null and changes made to the returned list stay in ViewState.
                if (ViewState["ChooseBrandsList_CheckedBrandIds"] == null)
                    ViewState["ChooseBrandsList_CheckedBrandIds"] = new List<int>();
                return (List<int>)ViewState["ChooseBrandsList_CheckedBrandIds"];
            }
            set { ViewState["ChooseBrandsList_CheckedBrandIds"] = value; }
        }
        public bool AllBrandsChecked
        {
            get { return chkAllBrands.Checked; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            InitBrandList();
        }

        /// <summary>
        /// Gathers the values of the selected items as integers and hands them to the caller's
        /// action; the action receives an empty list when nothing is selected. The all-brands state
        /// is not included and is read through AllBrandsChecked.
        /// </summary>
        public void SaveSelectedBrands(Action<List<int>> saveAction)
        {
            List<int> brandIds = new List<int>();
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                if (item.Selected)
                    brandIds.Add(Convert.ToInt32(item.Value));
            }
            saveAction(brandIds);
        }

        /// <summary>
        /// Stores the ids and selects exactly the items whose value is among them, deselecting all
        /// others. For example ids {3, 7} leave only brands 3 and 7 checked.
        /// </summary>
        public void CheckSelectedBrands(bool allBrandsChecked, List<int> checkedIds)
         {
             CheckedBrandIds = checkedIds;
            chkAllBrands.Checked = allBrandsChecked;
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                item.Selected = CheckedBrandIds.Any(id => id == Convert.ToInt32(item.Value));
            }
        }

        private void InitBrandList()
        {
            // Sorting by the translated name keeps the order in line with the translated text
            // shown in the list.
            var brandItems = BrandCache.GetAll().OrderBy(b => TranslationHelper.GetTranslation(b.BrandName)).ToList();

            chklistBrands.CheckBoxList.DataTextField = "BrandName";
            chklistBrands.CheckBoxList.DataValueField = "BrandID";
            chklistBrands.CheckBoxList.DataSource = brandItems;
            chklistBrands.CheckBoxList.DataBind();

            // The items' text is replaced with its translation, not the names of the cached brands.
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
                item.Text = TranslationHelper.GetTranslation(item.Text);
        }

        /// <summary>
        /// Clears every item's selection; the all-brands box is checked only when isNew is true.
        /// CheckedBrandIds is left unchanged.
        /// </summary>
        public void SetDefaultChecks(bool isNew)
        {
            chkAllBrands.Checked = isNew;
            foreach (System.Web.UI.WebControls.ListItem item in chklistBrands.Items)
            {
                item.Selected = false;
            }
        }
    }
}
