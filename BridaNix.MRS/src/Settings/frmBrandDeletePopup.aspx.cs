/*
 * Deletes one or more brands after an administrator decides what happens to the departments,
 * knowledge base articles, news items and custom links tied to each. The comma-separated brand IDs
 * arrive in the selectedBrands query value on first load and are kept in view state through
 * SelectedBrandIds. They drive FillDropDowns, which leaves those brands out of the target lists,
 * and OkButton_Click, which applies the four choices to each brand and then deletes it. Each
 * dropdown value is an action code: 0 deletes, 999 shows the item in all brands, and any other
 * value is the ID of the brand to move it to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Settings
{
    public class frmBrandDeletePopup : CustomPage
    {
        protected ButtonBarIcon CancelButton;
        protected ButtonBarIcon OkButton;
        protected SettingsHeader hdrSelectText;
        protected DropDownSetting ddlDepartments;
        protected DropDownSetting ddlKbArticles;
        protected DropDownSetting ddlNewsItems;
        protected DropDownSetting ddlUserLinks;

        /// <summary>
        /// Held in view state so the IDs read from the query string on the first request are still
        /// there when the OK postback runs. The getter creates and stores an empty list on first
        /// use, so the Add calls in Page_Load persist.
        /// </summary>
        public List<int> SelectedBrandIds
        {
            get
            {
                if (ViewState["frmBrandDeletePopup_SelectedBrandIds"] == null) ViewState["frmBrandDeletePopup_SelectedBrandIds"] = new List<int>();
                return (List<int>)ViewState["frmBrandDeletePopup_SelectedBrandIds"];
            }
            set { ViewState["frmBrandDeletePopup_SelectedBrandIds"] = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            PopupStyle = CustomPage.PopupType.MiddleTemplate;
            // Attached on every request, postbacks included, so the OK click is routed to its
            // handler.
            OkButton.Click += OkButton_Click;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Message;

            if(!IsPostBack)
            {
                string brands = Request.QueryString["selectedBrands"];
                // For example, selectedBrands=3,7 gives the list 3, 7. A missing value, or an
                // entry that is not a whole number, throws instead of being skipped.
                string[] brandIds = brands.Split(new char[] { ',' });
                foreach (string brandId in brandIds)
                {
                    SelectedBrandIds.Add(int.Parse(brandId));
                }
                // Filled only after the IDs are known, because the target lists leave out the
                // selected brands.
                FillDropDowns();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // When validation fails, nothing is changed and no close script is registered, so the
            // popup stays open.
            if (!ValidateSettings()) return;

            foreach (int brandId in SelectedBrandIds)
            {
                // For each brand, the four kinds of content are reassigned or removed before the
                // brand row itself is deleted.
                HandleDepartments(brandId);
                HandleKBArticles(brandId);
                HandleNewsItems(brandId);
                HandleCustomLinks(brandId);

                HandleBrandDeletion(brandId);
            }
            
            // Registered after the loop has processed every selected brand.
            ClientScriptProxy.Current.RegisterStartupScript(this, GetType(), "Close", "ClosePopup();", true);
        }

        private void HandleBrandDeletion(int brandId)
        {
            BrandEntity be = BrandEntity.Get(brandId);
            be.Delete();

            // The brand cache is cleared after each deletion so later cache reads do not return
            // the removed brand.
            BrandCache.Clear();
        }

        private void HandleCustomLinks(int brandId)
        {
            BrandEntity be = BrandEntity.Get(brandId);
            // Only links not already shown in all brands are affected; the same holds for news
            // items and articles below.
            List<WebCustomActionEntity> customActions = WebCustomActionEntity.GetBrandedCustomActionsNotDisplayInAllBrands(be);
            int action = Convert.ToInt32(ddlUserLinks.SelectedValue);

            foreach (WebCustomActionEntity cae in customActions)
            {
                switch (action)
                {
                    case 0:
                        WebCustomActionEntity.Delete(cae.WebCustomActionID);
                        break;
                    // Marks the link as shown in all brands, saves it, then saves an empty brand
                    // mapping list for it.
                    case 999:
                        cae.DisplayInAllBrands = true;
                        cae.Save();
                        WebCustomActionBrandEntity.SaveNewMappingsForWebCustomAction(cae, new List<int>());
                        break;
                    default:
                        // Any other value is the chosen target brand ID. For example, 5 remaps the
                        // link from the brand being deleted to brand 5.
                        WebCustomActionBrandEntity.UpdateMappingsToBrand(cae.WebCustomActionID, action, brandId);
                        break;
                }
            }
        }

        private void HandleNewsItems(int brandId)
        {
            BrandEntity be = BrandEntity.Get(brandId);
            List<NewsItemEntity> newsItems = NewsItemEntity.GetBrandedNewsItemsNotDisplayInAllBrands(be);
            int action = Convert.ToInt32(ddlNewsItems.SelectedValue);

            // Looked up once per call and passed as the saving user when a news item is made
            // visible in all brands.
            UserEntity current_user = UserEntity.GetByUsername(User.Identity.Name);

            foreach (NewsItemEntity nie in newsItems)
            {
                switch (action)
                {
                    case 0:
                        NewsItemEntity.Delete(nie.NewsItemID);
                        break;
                    case 999:
                        nie.DisplayInAllBrands = true;
                        nie.Save(current_user.UserID);
                        NewsItemBrandEntity.SaveNewMappingsForNewsItem(nie, new List<int>());
                        break;
                    default:
                        NewsItemBrandEntity.UpdateMappingsToBrand(nie.NewsItemID, action, brandId);
                        break;
                }
            }
        }

        private void HandleKBArticles(int brandId)
        {
            BrandEntity be = BrandEntity.Get(brandId);
            List<KbArticleEntity> kbArticles = KbArticleEntity.GetBrandedKbArticlesNotDisplayInAllBrands(be);
            int action = Convert.ToInt32(ddlKbArticles.SelectedValue);

            UserEntity current_user = UserEntity.GetByUsername(User.Identity.Name);

            foreach (KbArticleEntity kae in kbArticles)
            {
                switch (action)
                {
                    case 0:
                        // The article's translations are detached before the article is marked
                        // deleted.
                        KbArticleTranslationEntity.Detach(kae.KbArticleID);
                        kae.MarkDeleted(current_user, true);
                        break;
                    case 999:
                        kae.DisplayInAllBrands = true;
                        kae.Save(current_user.UserID);
                        KbArticleBrandEntity.SaveNewMappingsForKBArticle(kae, new List<int>());
                        break;
                    default:
                        KbArticleBrandEntity.UpdateMappingsToBrand(kae.KbArticleID, action, brandId);
                        break;
                }
            }
        }

        private void HandleDepartments(int brandId)
        {
            List<DepartmentEntity> departments = DepartmentEntity.GetByBrandID(brandId);
            // The departments dropdown offers no 999 entry, so the handled values are 0 for delete
            // or a target brand ID.
            int action = Convert.ToInt32(ddlDepartments.SelectedValue);

            foreach (DepartmentEntity de in departments)
            {
                if (action == 0) //Delete
                {
                    // Before deletion the department is moved to the default brand and saved, so
                    // the delete acts on a department no longer tied to the brand being removed.
                    de.BrandID = BrandEntity.GetDefaultBrand().BrandID;
                    de.Save();
                    DepartmentEntity.DeleteDepartment(de.DepartmentID);
                }
                else
                {
                    de.BrandID = action;
                    de.Save();
                }
            }
        }

        private void FillDropDowns()
        {
            List<BrandEntity> brands = BrandCache.GetAll();

            // One Choose One item with value -1 heads each list. It is followed by Delete (0) and,
            // except for departments, Move to all brands (999).
            ListItem chooseOneItem = new ListItem(BridaNix.Data.GlobalStrings.ChooseOne, (-1).ToString());
            ddlNewsItems.Items.Clear();
            ddlKbArticles.Items.Clear();
            ddlDepartments.Items.Clear();
            ddlUserLinks.Items.Clear();

            ddlNewsItems.Items.Add(chooseOneItem);
            ddlKbArticles.Items.Add(chooseOneItem);
            ddlDepartments.Items.Add(chooseOneItem);
            ddlUserLinks.Items.Add(chooseOneItem);

            ddlNewsItems.Items.Add(BridaNix.Data.GlobalStrings.Delete, 0);
            ddlKbArticles.Items.Add(BridaNix.Data.GlobalStrings.Delete, 0);
            ddlDepartments.Items.Add(BridaNix.Data.GlobalStrings.Delete, 0);
            ddlUserLinks.Items.Add(BridaNix.Data.GlobalStrings.Delete, 0);

            ddlNewsItems.Items.Add(BridaNix.Data.Strings.Settings.frmBrandDeletePopup.MoveToAllBrands, 999);
            ddlKbArticles.Items.Add(BridaNix.Data.Strings.Settings.frmBrandDeletePopup.MoveToAllBrands, 999);
            ddlUserLinks.Items.Add(BridaNix.Data.Strings.Settings.frmBrandDeletePopup.MoveToAllBrands, 999);

            foreach (BrandEntity be in brands)
            {
                // Brands being deleted are left out so that none can be picked as a target. For
                // example, deleting 3 and 7 lists every other cached brand.
                if (!SelectedBrandIds.Contains(be.BrandID))
                {
                    ListItem li = new ListItem(string.Format(BridaNix.Data.Strings.Settings.frmBrandDeletePopup.MoveToBrandFormat, be.BrandName), be.BrandID.ToString());
                    ddlNewsItems.Items.Add(li);
                    ddlKbArticles.Items.Add(li);
                    ddlDepartments.Items.Add(li);
                    ddlUserLinks.Items.Add(li);
                }
            }
        }
    }
}
