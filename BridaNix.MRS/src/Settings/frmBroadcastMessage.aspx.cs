/*
 * Edits a single broadcast message and is only reachable with enterprise functionality. The
 * message is either loaded from the broadcastId query value or created new on save. On first load
 * Page_Load fills the recipient, brand and filter dropdowns and copies a stored message into them.
 * It calls the two change handlers directly so that visibility and the filter list match the
 * stored values before the filter is selected. The brand dropdown decides which WhosOn filters
 * ddlFilter offers, and btnSave_Click maps the dropdowns back onto the entity, saves it and
 * returns to the message list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;

using BridaNix.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Settings
{
	public partial class frmBroadcastMessage : CustomPage
	{
		/// <summary>
		/// Backing field for BroadcastMessage; while it is null the getter repeats the query-string
		/// lookup on every access.
		/// </summary>
		BroadcastMessageEntity _BroadcastMessage = null;
        public BroadcastMessageEntity BroadcastMessage
        {
            get
            {
                if (_BroadcastMessage != null)
                    return _BroadcastMessage;

                // When QueryInt yields null the property stays null and the page acts as a
                // new-message form; btnSave_Click then assigns a new entity through the setter.
                int? broadcastID = Request.QueryInt("broadcastId");
                if (broadcastID != null)
                {
                    _BroadcastMessage = BroadcastMessageEntity.Get(broadcastID.Value);
                }

                return _BroadcastMessage;
            }
            set
            {
                _BroadcastMessage = value;
            }
        } // BroadcastMessage

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached during init so they are in place before postback events are
            // raised later in the page lifecycle.
            btnSave.Click += new EventHandler(btnSave_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
            ddlRecipients.SelectedIndexChanged += new EventHandler(ddlRecipients_SelectedIndexChanged);
            ddlBrand.SelectedIndexChanged += new EventHandler(ddlBrand_SelectedIndexChanged);

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
	        // Response.Redirect with only a URL ends the response, so the rest of Page_Load does
	        // not run without enterprise functionality.
	        if (!Licensing.HasEnterpriseFunctionality)
	        {
		        Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
			}
            Title = GlobalStrings.BroadcastMessages;

            if (!IsPostBack)
            {
                // These lowercase keys are compared in Page_Load, btnSave_Click and
                // ddlRecipients_SelectedIndexChanged, so a renamed key must change in all of them.
                ddlRecipients.Items.Add(GlobalStrings.Everyone, "global");
                ddlRecipients.Items.Add(GlobalStrings.AgentsOnly, "agents");
                ddlRecipients.Items.Add(GlobalStrings.UsersOnly, "users");

                // Brand value 0 stands for no brand: ddlBrand_SelectedIndexChanged loads
                // root-level filters for it and btnSave_Click stores it as a null BrandID.
                ddlBrand.Items.Add(GlobalStrings.None, 0);
                foreach (BrandEntity b in BrandCache.GetAll())
                {
                    ddlBrand.Items.Add(TranslationHelper.GetTranslation(b.BrandName), b.BrandID);
                }

                // The filter list starts at root level to match the initial None brand; for a
                // stored message it is reloaded below once its brand is selected.
                LoadRootLevelFilters();

                if (BroadcastMessage != null)
                {
                    txtMessage.Text = BroadcastMessage.Message;
                    txtName.Text = BroadcastMessage.Name;

                    // Both flags map to global; an entity with neither flag leaves the dropdown on
                    // its current selection.
                    if (BroadcastMessage.IsForAgents && BroadcastMessage.IsForUsers)
                    {
                        ddlRecipients.SelectedValue = "global";
                    }
                    else if (BroadcastMessage.IsForAgents)
                    {
                        ddlRecipients.SelectedValue = "agents";
                    }
                    else if (BroadcastMessage.IsForUsers)
                    {
                        ddlRecipients.SelectedValue = "users";
                    }

                    // Called directly to show or hide the brand and filter dropdowns for the
                    // stored audience, since setting SelectedValue in code raises no change event.
                    ddlRecipients_SelectedIndexChanged(null, null);

                    if (BroadcastMessage.BrandID != null) { ddlBrand.SelectedValue = BroadcastMessage.BrandID.Value.ToString(); }
                    // Reloads ddlFilter for the stored brand before the stored filter is selected
                    // below; swapping these steps would select against the root-level list.
                    ddlBrand_SelectedIndexChanged(null, null);

                    if (BroadcastMessage.WhosOnFilterID != null) { ddlFilter.SelectedValue = BroadcastMessage.WhosOnFilterID.Value.ToString(); }
                }
            }
        } // Page_Load

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmBroadcastMessages.aspx");
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
	        if (!Licensing.HasEnterpriseFunctionality)
	        {
		        Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
			}
			if (string.IsNullOrEmpty(txtName.Text))
            {
                ResultFailure = BridaNix.Data.Strings.Settings.frmBroadcastMessage.ErrorEmptyName;
                return;
            }
            if (string.IsNullOrEmpty(txtMessage.Text))
            {
                ResultFailure = BridaNix.Data.Strings.Settings.frmBroadcastMessage.ErrorEmptyMessage;
                return;
            }

            // Lowercasing keeps the key comparisons below independent of case.
            string recipients = ddlRecipients.SelectedValue.ToLowerInvariant();

            // A new message gets a fresh entity here, so Save below persists either the loaded or
            // the new one.
            if (BroadcastMessage == null) BroadcastMessage = new BroadcastMessageEntity();

            BroadcastMessage.IsForUsers = (recipients == "users" || recipients == "global");
            BroadcastMessage.IsForAgents = (recipients == "agents" || recipients == "global");
            BroadcastMessage.Name = txtName.Text;
            BroadcastMessage.Message = txtMessage.Text;
            // Brand and filter are kept only for a users-only message with a specific filter, and
            // every other case clears both. Example: users, brand 3, filter 12 saves BrandID 3 and
            // WhosOnFilterID 12. Users with brand None and filter 12 saves BrandID null and
            // WhosOnFilterID 12. Users with the root-level everyone item clears the brand as well.
            if (recipients == "users" && !ddlFilter.SelectedValue.EqualsInvariant("everyone"))
            {
                int brand;
                // A value that fails to parse leaves BrandID as it already was on the entity.
                if (Int32.TryParse(ddlBrand.SelectedValue, out brand)) BroadcastMessage.BrandID = brand == 0 ? (int?)null : brand;

                int filter;
                if (Int32.TryParse(ddlFilter.SelectedValue, out filter)) BroadcastMessage.WhosOnFilterID = filter;
            }
            else
            {
                BroadcastMessage.BrandID = null;
                BroadcastMessage.WhosOnFilterID = null;
            }

            BroadcastMessage.Save();
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmBroadcastMessages.aspx");
        } // btnSave_Click

        protected void ddlRecipients_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Brand and filter apply only to the users-only audience, the same condition
            // btnSave_Click checks before keeping them.
            bool showFilterStuff = ddlRecipients.SelectedValue.EqualsInvariant("users");
            ddlFilter.Visible = showFilterStuff;
            ddlBrand.Visible = showFilterStuff;
        }

        protected void ddlBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null SelectedValueInt leaves ddlFilter unchanged.
            int? brandID = ddlBrand.SelectedValueInt;
            if (brandID != null)
            {
                if (brandID.Value == 0)
                {
                    LoadRootLevelFilters();
                }
                else
                {
                    LoadBrandLevelFilters(brandID.Value);
                }
            }
        }

        /// <summary>
        /// Rebuilds ddlFilter from the enabled filters that have no brand, led by an everyone item
        /// whose value btnSave_Click treats as no filter.
        /// </summary>
        private void LoadRootLevelFilters()
        {
            ddlFilter.Items.Clear();
            ddlFilter.Items.Add(GlobalStrings.Everyone, "everyone");
            foreach (WhosOnFilterEntity filter in WhosOnFilterCache.GetByNoBrand()) 
			{
                if (filter.IsEnabled)
                {
                    string filterName = filter.FilterName;
                    // Names starting with @ are resource keys resolved through GlobalString rather
                    // than literal text.
                    if (filterName.StartsWith("@"))
                        filterName = GlobalString(filterName);
                    ddlFilter.Items.Add(filterName, filter.FilterID);
                }
            }
        } // LoadRootLevelFilters


        /// <summary>
        /// Rebuilds ddlFilter from one brand's enabled filters. The brand's default filter is not
        /// listed under its own name. It becomes the first item, shown with the everyone text but
        /// carrying the filter's ID, so saving it stores that ID instead of clearing the filter. If
        /// no enabled default exists, the list has no everyone item.
        /// </summary>
        private void LoadBrandLevelFilters(int brandId)
        {
            ddlFilter.Items.Clear();
            //Need to ensure that the "Default" value is in the items --- Grab it out and use it later
            ListItem defaultValue = new ListItem{Text = GlobalStrings.Everyone};
            bool defaultFound = false;
            foreach(WhosOnFilterEntity filter in WhosOnFilterCache.GetByBrandID(brandId))
            {
                if (filter.IsEnabled)
                {
                    string filterName = filter.FilterName;
                    if (filterName.StartsWith("@"))
                        filterName = GlobalString(filterName);

                    if (filter.IsDefault)
                    {
                        defaultValue.Value = filter.FilterID.ToString();
                        defaultFound = true;
                    }
                    else
                    {
                        ddlFilter.Items.Add(filterName, filter.FilterID);
                    }
                } // filter.IsEnabled
            } //foreach

            // Inserting at index 0 after the loop puts the default first wherever it appeared in
            // the cache.
            if (defaultFound)
                ddlFilter.Items.Insert(0, defaultValue);
        } //LoadBrandLevelFilters
    }
}
