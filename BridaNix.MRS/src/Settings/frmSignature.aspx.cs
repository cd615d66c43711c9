/*
 * Code-behind for a popup page that creates or edits an email signature and assigns it to a brand,
 * department, group or to none of them. The brand, department and group drop-downs cascade: each
 * change narrows the lists below it, and the chosen IDs are kept in a session object that survives
 * postbacks. On first load, an existing signature's assignment is expanded into a full
 * brand/department/group chain so the lists can be filtered and preselected. On save, the
 * signature keeps only the most specific level chosen. It is rejected if another signature already
 * covers that scope; otherwise it is saved and the popup closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.MasterPages.V5;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Signatures;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using Telerik.Web.UI;

namespace BridaNix.MRS.Settings
{
    public partial class frmSignature : CustomPage
    {
        /// <summary>
        /// Reloaded from the query string on every request in Page_Load, because page fields do not
        /// persist between requests. Null means a new signature is being created.
        /// </summary>
        SignatureEntity TheSignature = null;

        /// <summary>
        /// Holds the drop-down selection between postbacks. It is marked serializable because it is
        /// stored in session state.
        /// </summary>
        [Serializable]
        protected class CurrentlySelectedItems
        {
            public int SignatureID { get; set; }

            private int? brandID;
            public int? BrandID
            {
                get { return this.brandID; }
                // The drop-downs use 0 for their "all" entry, so assigning 0 stores null. This
                // lets callers pass the raw selected value straight in.
                set { this.brandID = (value == 0 ? null : value); }
            }

            private int? groupID;
            public int? GroupID
            {
                get { return this.groupID; }
                set { this.groupID = (value == 0 ? null : value); }
            }

            private int? departmentID;
            public int? DepartmentID
            {
                get { return this.departmentID; }
                set { this.departmentID = (value == 0 ? null : value); }
            }

            /// <summary>
            /// The result is true only when all three IDs are set, each entity is found in its
            /// cache, and they form one chain (the group's department and the department's brand
            /// match the stored IDs). A selection with only a brand set therefore returns false.
            /// </summary>
            public bool IsValid()
            {
                BrandEntity brand = null;
                DepartmentEntity department = null;
                GroupEntity group = null;

                if (this.BrandID != null)
                    brand = Data.Caching.BrandCache.GetFromCache(this.BrandID.Value);

                if (this.DepartmentID != null)
                    department = Data.Caching.DepartmentCache.Get(this.DepartmentID.Value);

                if (this.GroupID != null)
                    group = Data.Caching.GroupCache.Get(this.GroupID.Value);

                if (brand == null || department == null || group == null)
                    return false;

                if (this.GroupID != null && group.DepartmentID != this.DepartmentID)
                    return false;

                if (this.DepartmentID != null && department.BrandID != this.BrandID)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The getter creates and stores an empty selection when the session has none, so callers
        /// can read it without checking for null.
        /// </summary>
        protected CurrentlySelectedItems CurrentlySelectedItemDetails
        {
            get
            {
                if (Session["frmSignature_CurrentlySelectedItems"] == null)
                    Session["frmSignature_CurrentlySelectedItems"] = new CurrentlySelectedItems();

                return (CurrentlySelectedItems)Session["frmSignature_CurrentlySelectedItems"];
            }
            set
            {
                Session["frmSignature_CurrentlySelectedItems"] = value;
            }
        }

        /// <summary>
        /// Read from the "signature" query string parameter on each access. A null result leaves
        /// TheSignature null, and saving then creates a new signature.
        /// </summary>
        protected int? SignatureID
        {
            get
            {
                return Request.QueryInt("signature");
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Event handlers are attached here, before Page_Load, so that control events raised on
            // postbacks find their handlers.
            base.OnInit(e);

            // Hide the title bar on the master page
            ((Inner)Master).HideTitleBar = true;

            // Setup the events
            BrandDropDown.SelectedIndexChanged += new EventHandler(BrandDropDown_SelectedIndexChanged);
            DepartmentDropDown.SelectedIndexChanged += new EventHandler(DepartmentDropDown_SelectedIndexChanged);
            SaveIcon.Click += new EventHandler(SaveIcon_Click);

            HideTabStripBreak = true;

            // Setup the tab strip and editor
            BridaNix.HelperClasses.STRadHelper.Setup(SignatureEditor, this, Request.Browser);
            BridaNix.HelperClasses.STRadHelper.Setup(SignatureTabStrip, SignatureMultiPage, this);
        }

        /// <summary>
        /// Control events such as the save click run after Page_Load on a postback, so TheSignature
        /// must be loaded here for SaveIcon_Click to update it rather than create a new one.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (SignatureID != null)
                TheSignature = SignatureEntity.Get(SignatureID.Value);

            // Only available on the first load and not on post backs
            if (!IsPostBack)
            {
                // Reset session
                ResetSessionVariables();

                // InitializeSelectedItems must run before binding, because the department and
                // group lists are filtered by the session selection it fills in.
                if (TheSignature != null)
                {
                    SignatureEditor.Content = TheSignature.Signature;
                    InitializeSelectedItems(TheSignature);
                }

                BindBrandsDropDown();
                BindDepartmentsDropDown();
                BindGroupsDropDown();
                // Selection is applied after binding, because a selected value must match an item
                // already in each list.
                HandleDropDownState();
            }
        }

        /// <summary>
        /// Expands the signature's most specific assignment into the full chain above it. For
        /// example, a signature on group 7, whose department 3 belongs to brand 2, yields brand 2,
        /// department 3 and group 7.
        /// </summary>
        private void InitializeSelectedItems(SignatureEntityBase signature)
        {
            if (signature == null)
                return;

            this.CurrentlySelectedItemDetails.SignatureID = signature.SignatureID;
            
            //Check for group Assignment
            if(signature.GroupID != null)
            {
                // The group is stored even when no department is found for it. In that case the
                // brand and department stay unset.
                var dept = BridaNix.Data.Caching.DepartmentCache.GetByGroup((int)signature.GroupID);
                this.CurrentlySelectedItemDetails.GroupID = signature.GroupID;
                if(dept != null)
                {
                    this.CurrentlySelectedItemDetails.DepartmentID = dept.DepartmentID;
                    this.CurrentlySelectedItemDetails.BrandID = dept.BrandID;
                }
            }

            //Check for Dept. Assignment
            else if(signature.DepartmentID != null)
            {
                // Unlike the group branch, this one dereferences the cached department without a
                // null check.
                var dept = BridaNix.Data.Caching.DepartmentCache.Get((int)signature.DepartmentID);
                this.CurrentlySelectedItemDetails.GroupID = null;
                this.CurrentlySelectedItemDetails.DepartmentID = signature.DepartmentID;
                this.CurrentlySelectedItemDetails.BrandID = dept.BrandID;
            }

            //Check for brand assignment
            else if(signature.BrandID != null)
            {
                this.CurrentlySelectedItemDetails.GroupID = null;
                this.CurrentlySelectedItemDetails.DepartmentID = null;
                this.CurrentlySelectedItemDetails.BrandID = signature.BrandID.Value;
            }
        }

        /// <summary>
        /// Sets up the available variables
        /// </summary>
        public void SignatureEditor_SetupVariables(object sender, EventArgs e)
        {
            // Each rule text pair becomes an editor variable, with the key as its name and the
            // value as its text.
            IDictionary<string, string> availableVariables = SignatureFactory.GetAllRuleTexts();
            foreach (var variable in availableVariables)
                SignatureEditor.Variables.Add(variable.Key, variable.Value);
        }

        /// <summary>
        /// Removes stored session variables during first load and not on postback.
        /// </summary>
        private void ResetSessionVariables()
        {
            Session.Remove("frmSignature_CurrentlySelectedItems");
        }

        private void HandleDropDownState()
        {
            if (CurrentlySelectedItemDetails == null)
                return;

            // The brand, department and group values are applied independently. A value that was
            // set but is missing from its rebuilt list is simply assigned as the selected value.
            if (CurrentlySelectedItemDetails.BrandID != null)
                BrandDropDown.SelectedValue = CurrentlySelectedItemDetails.BrandID.Value.ToString();

            if (CurrentlySelectedItemDetails.DepartmentID != null)
                DepartmentDropDown.SelectedValue = CurrentlySelectedItemDetails.DepartmentID.Value.ToString();

            if (CurrentlySelectedItemDetails.GroupID != null)
                GroupDropDown.SelectedValue = CurrentlySelectedItemDetails.GroupID.Value.ToString();
        }

        /// <summary>
        /// Create or update signature
        /// </summary>
        private void SaveIcon_Click(object sender, EventArgs e)
        {
            // Get relevant information from dropdowns.
            // If set of "all" (defautled to 0) then set as null as this is default for 
            // relative items (eg brand where department is attached to all).
            int? brandID = Convert.ToInt32(BrandDropDown.SelectedValue) == 0 ? (int?)null : Convert.ToInt32(BrandDropDown.SelectedValue);
            // Each drop-down's "all" entry has the value 0, which is turned into null here.
            int? departmentID = Convert.ToInt32(DepartmentDropDown.SelectedValue) == 0 ? (int?)null : Convert.ToInt32(DepartmentDropDown.SelectedValue);
            int? groupID = Convert.ToInt32(GroupDropDown.SelectedValue) == 0 ? (int?)null : Convert.ToInt32(GroupDropDown.SelectedValue);

            // Create or update new signature
            SignatureEntity signature = TheSignature ?? new SignatureEntity();
            // The three blocks below leave only the most specific chosen level on the signature.
            // For example, brand 2, department 3 and "all groups" saves with DepartmentID 3 only,
            // and brand 2, department 3 and group 7 saves with GroupID 7 only.
            signature.BrandID = brandID;
            signature.DepartmentID = null;
            signature.GroupID = null;
            
            //Edge case: When a department has been selected we must uncheck all entities down from its scope
            if (departmentID != null)
            {
                //Clear the brand and group data before saving
                signature.BrandID = null;
                signature.GroupID = null;

                //Now set which entity we want to assign the signature to
                signature.DepartmentID = departmentID;
            }
            
            //Edge case: When a group has been selected, we must uncheck all it's parents before saving
            if (groupID != null)
            {
                //Clear the dept and brand data before saving
                signature.BrandID = null;
                signature.DepartmentID = null;

                //Now set which entity we want to assign the signature to
                signature.GroupID = groupID;
            }
  
            //Edge case: When none is selected we must clear all parents fields so that we are sure the signature is assigned to no entities
            if (brandID == null && groupID == null && departmentID == null)
            {
                //Clear all the data that would have been selected to make this signature apply globally
                signature.BrandID = null;
                signature.DepartmentID = null;
                signature.GroupID = null;
            }

            // The editor's current content replaces the stored signature text whether the
            // signature is new or existing.
            signature.Signature = SignatureEditor.Content;

            int existingSignatureID;
            // The check runs on the narrowed scope, so two signatures clash only if their single
            // assigned level (or global assignment) is the same.
            bool signatureExists = SignatureEntity.DoesSignatureExist(signature.BrandID, signature.DepartmentID, signature.GroupID, out existingSignatureID);

            // If exists then show error
            if (signatureExists && existingSignatureID != this.CurrentlySelectedItemDetails.SignatureID)
            {
                // Returning here leaves the popup open with the error shown and nothing saved.
                ResultFailure = BridaNix.Data.Strings.Settings.frmSignature.Error_SignatureAlreadyExists;
                return;
            }

            // Now save and close popup if all went well
            signature.Save();
            RegisterClosePopup();
        }

        private void BrandDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing "all brands" (value 0) stores null through the property setter. The lower
            // levels are cleared because they may not belong to the new brand.
            CurrentlySelectedItemDetails.BrandID = Convert.ToInt32(BrandDropDown.SelectedValue);
            CurrentlySelectedItemDetails.DepartmentID = null;
            CurrentlySelectedItemDetails.GroupID = null;

            BindDepartmentsDropDown();
            BindGroupsDropDown();
            HandleDropDownState();
        }

        private void DepartmentDropDown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the group level is reset here. The brand stays, and the group list is narrowed
            // to the chosen department.
            CurrentlySelectedItemDetails.DepartmentID = Convert.ToInt32(DepartmentDropDown.SelectedValue);
            CurrentlySelectedItemDetails.GroupID = null;

            BindGroupsDropDown();
            HandleDropDownState();
        }

        private void RegisterClosePopup()
        {
            // Refreshes the opener's grid if that window defines UpdateGrid, ignores any script
            // error from doing so, and then closes the popup.
            String script = @"try { 
									if (window.opener && window.opener.UpdateGrid) 
										window.opener.UpdateGrid(); 
								} 
								catch(err) {} 
								window.close();";
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "CloseWindow", script, true);
        }

        private void BindDepartmentsDropDown()
        {
            // Internal and deleted departments are never offered. Without a brand selected, every
            // remaining department is listed, in cache order.
            IEnumerable<DepartmentEntity> departments = DepartmentCache.GetAll().Where(d => d.IsInternal == false && d.IsDeleted == false);

            if (CurrentlySelectedItemDetails.BrandID != null)
                departments = departments.Where(d => d.BrandID == CurrentlySelectedItemDetails.BrandID.Value);

            var departmentListItems = departments.Select(d =>
                new ListItem() {
                    Text = TranslationHelper.GetTranslation(d.DisplayName), 
                    Value = d.DepartmentID.ToString() 
                });

            DepartmentDropDown.Items.Clear();
            // The "all" entry is added first with value 0, which the save handler and the
            // selection setters treat as null.
            DepartmentDropDown.Items.Add(GlobalStrings.AllDepartments, 0);
            DepartmentDropDown.Items.AddRange(departmentListItems.ToArray());
        }

        private void BindGroupsDropDown()
        {
            IEnumerable<GroupEntity> groups = GroupCache.GetAll().Where(g => g.IsDeleted == false && g.IsInternal == false);

            // The department filter takes precedence. The brand filter is used only when no
            // department is selected, and it resolves each group's department through the cache.
            if (CurrentlySelectedItemDetails.DepartmentID != null)
            {
                groups = groups.Where(g => g.DepartmentID == CurrentlySelectedItemDetails.DepartmentID.Value);
            }
            else if (CurrentlySelectedItemDetails.BrandID != null)
            {
                // Groups with no department found are left out whenever a brand is selected.
                groups = groups.Where(g => DepartmentCache.GetByGroup(g.GroupID) != null && DepartmentCache.GetByGroup(g.GroupID).BrandID == CurrentlySelectedItemDetails.BrandID);
            }

            var groupItems = groups.Select(g =>
                new ListItem()
                {
                    Text = TranslationHelper.GetTranslation(g.GroupName),
                    Value = g.GroupID.ToString()
                });

            GroupDropDown.Items.Clear();
            GroupDropDown.Items.Add(GlobalStrings.AllGroups, 0);
            GroupDropDown.Items.AddRange(groupItems.ToArray());
        }

        private void BindBrandsDropDown()
        {
            // All cached brands are listed without an internal or deleted filter, sorted by
            // translated name. The department and group lists are not sorted.
            var brandItems = BrandCache.GetAll().OrderBy(b => TranslationHelper.GetTranslation(b.BrandName)).Select(b =>
                    new ListItem(TranslationHelper.GetTranslation(b.BrandName), b.BrandID.ToString()));

            BrandDropDown.Items.Clear();
            BrandDropDown.Items.Add(GlobalStrings.AllBrandsForDropDown, 0);
            BrandDropDown.Items.AddRange(brandItems.ToArray());
        }
    }
}
