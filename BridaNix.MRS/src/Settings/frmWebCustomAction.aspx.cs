using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using ActionStrings = BridaNix.Data.Strings.Settings.frmWebCustomAction;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Edits one web custom action (a link or tab of the portal), "customactionid" in the address, or
    /// a new one: its title, description, link and target, the role it needs, its order, whether it
    /// is on and shown as a tab, and the brands it shows in.
    /// </summary>
    public class frmWebCustomAction : CustomPage
    {
        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon CancelIcon;
        protected TextSetting txtTitle;
        protected TextSetting txtDescription;
        protected TextSetting txtLinkUrl;
        protected DropDownSetting ddlLinkTarget;
        protected DropDownSetting ddlRole;
        protected NumberSetting txtDisplayOrder;
        protected CheckBoxSetting chkEnabled;
        protected CheckBoxSetting chkDisplayAsTab;
        protected CheckBoxSetting chkAllBrands;
        protected CheckBoxListSetting chklistBrands;

        private WebCustomActionEntity action;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            int id = GetQueryInt("customactionid");
            action = id > 0 ? WebCustomActionEntity.Get(id) : null;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                return;

            ddlLinkTarget.Items.Add(ActionStrings.TargetSelf, "_self");
            ddlLinkTarget.Items.Add(ActionStrings.TargetParent, "_parent");
            ddlLinkTarget.Items.Add(ActionStrings.TargetTop, "_top");
            ddlLinkTarget.Items.Add(ActionStrings.TargetPopup, "_blank");

            ddlRole.Items.Add(GlobalStrings.Everyone, 0);
            foreach (short roleId in new[] { RoleEntity.Role_RegisteredUser, RoleEntity.Role_Agent, RoleEntity.Role_SystemAdministrator })
            {
                RoleEntity role = RoleEntityBase.Get(roleId);
                if (role != null)
                    ddlRole.Items.Add(TranslationHelper.GetTranslation(role.RoleName), roleId);
            }

            List<int> brandIds = action == null ? new List<int>()
                : WebCustomActionBrandEntity.GetAllForWebCustomAction(action.WebCustomActionID).Select(b => b.BrandID).ToList();
            foreach (BrandEntity brand in BrandCache.GetAll())
                chklistBrands.Items.Add(new ListItem(TranslationHelper.GetTranslation(brand.BrandName), brand.BrandID.ToString()) { Selected = brandIds.Contains(brand.BrandID) });

            WebCustomActionEntity shown = action ?? new WebCustomActionEntity { IsEnabled = true, LinkTarget = "_self" };
            txtTitle.Text = shown.Title;
            txtDescription.Text = shown.Description;
            txtLinkUrl.Text = shown.LinkUrl;
            ddlLinkTarget.SelectedValue = shown.LinkTarget ?? "_self";
            ddlRole.SelectedValue = (shown.RoleID ?? 0).ToString();
            txtDisplayOrder.IntegerValue = shown.DisplayOrder;
            chkEnabled.Checked = shown.IsEnabled;
            chkDisplayAsTab.Checked = shown.DisplayAsTab;
            chkAllBrands.Checked = shown.DisplayInAllBrands;
        }

        protected void SaveIcon_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings())
                return;

            if (action == null)
                action = new WebCustomActionEntity();
            action.Title = txtTitle.Text;
            action.Description = txtDescription.Text;
            action.LinkUrl = txtLinkUrl.Text;
            action.LinkTarget = ddlLinkTarget.SelectedValue;
            short roleId = short.Parse(ddlRole.SelectedValue);
            action.RoleID = roleId == 0 ? (short?)null : roleId;
            action.DisplayOrder = txtDisplayOrder.IntegerValue ?? 0;
            action.IsEnabled = chkEnabled.Checked;
            action.DisplayAsTab = chkDisplayAsTab.Checked;
            action.DisplayInAllBrands = chkAllBrands.Checked;
            action.Save();

            List<int> brandIds = new List<int>();
            if (!action.DisplayInAllBrands)
                foreach (ListItem item in chklistBrands.Items)
                    if (item.Selected)
                        brandIds.Add(int.Parse(item.Value));
            WebCustomActionBrandEntity.SaveNewMappingsForWebCustomAction(action, brandIds);
            WebCustomActionCache.ClearCache();

            Response.Redirect("frmWebCustomActions.aspx");
        }
    }
}
