/*
 * Builds a chat search form for the mobile site and turns the filled-in form into a list of
 * key=value criteria strings for the chat service's search. Dropdowns for departments, groups,
 * agents, status, sort order and row count are filled on the first request from the organization
 * service and fixed values. Custom-field inputs are created on every request from the organization
 * service's custom field definitions. On submit, btnSearch_Click gathers only the criteria that
 * were set and adds the custom-field values. It then runs the search and, on success, stores the
 * chats in session and redirects to the chat navigation page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Mobile.HelperClasses.CustomFields;
using BridaNix.MRS.Services2.svcChats;
using BridaNix.MRS.Services2.svcOrganization;

namespace BridaNix.MRS.Mobile
{
    public partial class ChatAdvancedSearch : MobilePage
    {
        #region Properties
        
        /// <summary>
        /// Created on first access and reused for the rest of the request. The controls rendered in
        /// OnInit are therefore the same instances whose values btnSearch_Click reads.
        /// </summary>
        private CustomFieldControl[] CustomFieldControls
        {
            get
            {
                if (_customFieldControls == null)
                {
                    _customFieldControls = LoadCustomFieldControls();
                }
                return _customFieldControls;
            }
        }
        #endregion

        #region Fields
        
        private CustomFieldControl[] _customFieldControls;

        #endregion

        #region Ctor
        #endregion

        #region Overrides
        
        protected override void OnInit(EventArgs e)
        {
            // Custom-field controls are built in OnInit, before posted data is loaded, so on a
            // postback they exist in the control tree and can receive their submitted values.
            // Being dynamic, they are recreated on every request.
            WriteCustomFieldControls();
            btnSearch.Click += btnSearch_Click;
            Load += Page_Load;
            base.OnInit(e);
        }
        #endregion

        #region Event Handlers
        
        protected void Page_Load(object sender, EventArgs e)
        {
            txtDateRangeEnd.Attributes["placeholder"] = GlobalStrings.NotDefined;
            txtDateRangeStart.Attributes["placeholder"] = GlobalStrings.NotDefined;
            txtCustomerName.Attributes["placeholder"] = GlobalStrings.NotDefined;
            txtSearchString.Attributes["placeholder"] = GlobalStrings.NotDefined;
            txtChatNumber.Attributes["placeholder"] = GlobalStrings.NotDefined;

            // The dropdowns are filled only on the first request. A postback relies on the lists
            // keeping their items and selections between requests.
            if (!IsPostBack)
            {
               
                SetBackButtonUrl("ChatNavigation.aspx?level=chatsmain");
                SetPageTitle(GlobalStrings.AdvancedSearchChats);
                SetControlText();
                FillLists();
            }
        }
        #endregion

        #region Methods

        private void SetControlText()
        {
            //Labels
            btnSearch.Text = GlobalStrings.Search;
            lblGeneralCriteriaLabel.Text = GlobalStrings.GeneralCriteria;
            lblChatNumberLabel.Text = GlobalStrings.ChatNumber;
            lblSearchStringLabel.Text = GlobalStrings.SearchString;
            lblCustomerNameLabel.Text = GlobalStrings.CustomerName;
            lblDateRangeStartLabel.Text = GlobalStrings.DateRangeStart;
            lblDateRangeEndLabel.Text = GlobalStrings.DateRangeStop;
            lblCustomFieldsHeader.Text = GlobalStrings.CustomFields;
        }

        private void FillLists()
        {
            FillDepartmentsList();
            FillGroupsList();
            FillAgentsList();
            FillStatusList();
            FillSortList();
            FillMaxResultsList();
        }

        private void FillDepartmentsList()
        {
            //Populated Departments List
            var deptresult = OrganizationService.GetAllDepartments(CurrentUser.UserName, CurrentUser.Password);
            // Each of these lists starts with an "all" entry valued "0", which btnSearch_Click
            // treats as no filter. The remaining items are sorted by name, and each item's value
            // is the entity id as a string.
            lstDepartments.Items.Add(GlobalStrings.AllDepartments, "0");
            foreach (var d in deptresult.Departments.OrderBy(d => d.Name))
            {
                lstDepartments.Items.Add(string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Department, d.Name), d.ID.ToString());
            }
        }

        private void FillGroupsList()
        {
            //Populated Groups List
            var groupresult = OrganizationService.GetAllGroups(CurrentUser.UserName, CurrentUser.Password);
            lstGroups.Items.Add(GlobalStrings.AllGroups, "0");
            foreach (var g in groupresult.Groups.OrderBy(g => g.Name))
            {
                lstGroups.Items.Add(string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Group, g.Name), g.ID.ToString());
            }
        }

        private void FillAgentsList()
        {
            //Populated Agents List
            var agentresult = OrganizationService.GetAllAgents(CurrentUser.UserName, CurrentUser.Password);
            lstAgents.Items.Add(GlobalStrings.AllAgents, "0");
            foreach (var a in agentresult.Agents.OrderBy(a => a.UserName))
            {
                // Agents are sorted by user name and shown as user name and display name joined by
                // " - ", inside the shared prefix format.
                lstAgents.Items.Add(string.Format(GlobalStrings.PrefixFormatter, GlobalStrings.Agent, string.Format("{0} - {1}", a.UserName, a.DisplayName)) , a.ID.ToString());
            }
        }

        /// <summary>
        /// The "all" entry has an empty value, which btnSearch_Click detects with HasValue rather
        /// than by comparing to "0".
        /// </summary>
        private void FillStatusList()
        {
            //Populated Status List
            lstStatus.Items.Add(GlobalStrings.AllStatuses, "");
            lstStatus.Items.Add(GlobalStrings.Active, "active");
            lstStatus.Items.Add(GlobalStrings.Inactive, "inactive");
            lstStatus.Items.Add(GlobalStrings.Deleted, "deleted");
        }

        /// <summary>
        /// There is no "all" entry here. The first item is selected by default, so the search sends
        /// descending unless the user picks otherwise.
        /// </summary>
        private void FillSortList()
        {
            //Populated Ordered By List
            lstSort.Items.Add(GlobalStrings.NewestFirst, "descending");
            lstSort.Items.Add(GlobalStrings.OldestFirst, "ascending");
        }

        /// <summary>
        /// Offers limits from 50 to 1000 rows. The value string is sent unchanged as maxresults.
        /// </summary>
        private void FillMaxResultsList()
        {
            //Populated Rows List
            lstMaxResults.Items.Add(string.Format(GlobalStrings.MobileRowsOption, 50), "50");
            lstMaxResults.Items.Add(string.Format(GlobalStrings.MobileRowsOption, 100), "100");
            lstMaxResults.Items.Add(string.Format(GlobalStrings.MobileRowsOption, 200), "200");
            lstMaxResults.Items.Add(string.Format(GlobalStrings.MobileRowsOption, 500), "500");
            lstMaxResults.Items.Add(string.Format(GlobalStrings.MobileRowsOption, 1000), "1000");
        }

        /// <summary>
        /// Each criterion is a key=value string, and a field left blank or at its "all" entry adds
        /// nothing. Example: chat number 42, group 5, status Active, 100 rows and default sort give
        /// chatnumber=42, groupid=5, isopen=true, isactive=true, isdeleted=false, status=active,
        /// maxresults=100, sortorder=descending.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            //Add each search criteria to the list
            var lstSearchCriteria = new List<string>();

            var chatNumberStr = txtChatNumber.Text.Trim();
            if (chatNumberStr.HasValue())
            {
                lstSearchCriteria.Add(string.Format("chatnumber={0}", chatNumberStr));
            }

            var searchStrStr = txtSearchString.Text.Trim();
            if (searchStrStr.HasValue())
            {
                lstSearchCriteria.Add(string.Format("searchstring={0}", searchStrStr));
            }

            var custNameStr = txtCustomerName.Text.Trim();
            if (custNameStr.HasValue())
            {
                lstSearchCriteria.Add(string.Format("customername={0}", custNameStr));
            }

            DateTime tempDate;
            var dateStartStr = txtDateRangeStart.Text.Trim();
            // A date is sent only if it parses, but the trimmed text is sent as typed, not the
            // parsed DateTime. Text that does not parse is dropped without notice.
            if (DateTime.TryParse(dateStartStr, out tempDate))
            {
                lstSearchCriteria.Add(string.Format("datestartutc={0}", dateStartStr));
            }

            var dateEndStr = txtDateRangeEnd.Text.Trim();
            if (DateTime.TryParse(dateEndStr, out tempDate))
            {
                lstSearchCriteria.Add(string.Format("dateendutc={0}", dateEndStr));
            }

            var deptStr = lstDepartments.SelectedValue;
            if (deptStr != "0")
            {
                lstSearchCriteria.Add(string.Format("departmentid={0}", deptStr));
            }

            var grpStr = lstGroups.SelectedValue;
            if (grpStr != "0")
            {
                lstSearchCriteria.Add(string.Format("groupid={0}", grpStr));
            }

            var agentStr = lstAgents.SelectedValue;
            if (agentStr != "0")
            {
                lstSearchCriteria.Add(string.Format("agentid={0}", agentStr));
            }

            var statusStr = lstStatus.SelectedValue;
            if(statusStr.HasValue())
            {
                // The status value expands into flag criteria. Among the values this page's list
                // offers, active and deleted match a case, while inactive matches none and sends
                // only status=inactive.
                switch (statusStr)
                {
                    case "active":
                        lstSearchCriteria.Add("isopen=true");
                        lstSearchCriteria.Add("isactive=true");
                        lstSearchCriteria.Add("isdeleted=false");
                        break;
                    case "followup":
			            lstSearchCriteria.Add("isopen=true");
                        lstSearchCriteria.Add("isactive=true");
                        lstSearchCriteria.Add("showinfollowupview=true");
                        lstSearchCriteria.Add("isdeleted=false");
                        break;
                    case "waiting":
                        lstSearchCriteria.Add("isopen=true");
                        lstSearchCriteria.Add("isactive=false");
                        lstSearchCriteria.Add("isdeleted=false");
                        break;
                    case "activeorwaiting":
                        lstSearchCriteria.Add("isopen=true");
                        lstSearchCriteria.Add("isdeleted=false");
                        break;
                    case "closed":
                        lstSearchCriteria.Add("isopen=false");
                        lstSearchCriteria.Add("isactive=false");
                        lstSearchCriteria.Add("isdeleted=false");
                        break;
                    case "deleted":
                        lstSearchCriteria.Add("isdeleted=true");
                        break;
                }

                // The raw status value is sent as well, after any flags it produced.
                lstSearchCriteria.Add(string.Format("status={0}", statusStr));
            }

            var maxRowsStr = lstMaxResults.SelectedValue;
            lstSearchCriteria.Add(string.Format("maxresults={0}",maxRowsStr));

            var sortOrderStr = lstSort.SelectedValue;
            lstSearchCriteria.Add(string.Format("sortorder={0}", sortOrderStr));

           //Add user selected custom fields to searchCriteria
            foreach (var control in CustomFieldControls)
            {
                var val = control.GetValue();
                if (val.HasValue())
                {
                    // A custom-field value is keyed by the field's ID. For example, field 12 with
                    // value red adds 12=red, and empty values are skipped.
                    lstSearchCriteria.Add(string.Format("{0}={1}", control.customFieldInfo.ID, val));
                }
            }
            
            //do the search
            var result = ChatsService.GetChatsBySearch(CurrentUser.UserName, CurrentUser.Password, lstSearchCriteria.ToArray());
            // On success the chat array goes into session under ChatsAdvancedSearchResults for the
            // navigation page, and Response.Redirect ends this request. On failure the page stays
            // and the error is handled.
            if (result.Result)
            {
                Session["ChatsAdvancedSearchResults"] = result.Chats;
                Response.Redirect("ChatNavigation.aspx?Level=advancedsearch");
            }
            else
            {
                HandleWebServiceFailure(result.ResultCode, result.Message);
            }
        }

        /// <summary>
        /// Wraps one li per custom field in a single ul with class pageitem and adds it to the
        /// panel. The ul is added even when there are no custom fields.
        /// </summary>
        private void WriteCustomFieldControls()
        {
            var list = new HtmlGenericControl("ul");
            list.Attributes["class"] = "pageitem";
            foreach (var control in CustomFieldControls)
            {
                var li = GetListItemControl(control);
                if (li != null)
                {
                    list.Controls.Add(li);
                }
            }
            pnlCustomFields.Controls.Add(list);
        }

        /// <summary>
        /// Builds one list item per field: an optional HTML-encoded caption span followed by the
        /// field's own controls.
        /// </summary>
        private HtmlGenericControl GetListItemControl(CustomFieldControl control)
        {
            var li = new HtmlGenericControl("li");
            li.Attributes["class"] = control.GetListItemClass();
            var name = control.GetDisplayName();
            // A display name starting with @ is treated as a resource key and resolved through the
            // global resources before use.
            if (name.StartsWith("@"))
            {
                name = ResourceManager.GetGlobalResourceString(name);
            }

            // If the name ends up empty, no caption span is written and the item holds only the
            // field's controls.
            if (name.HasValue())
            {
                var span = new HtmlGenericControl("span");
                span.Attributes["class"] = control.GetDisplayNameClass();
                span.InnerHtml = HttpUtility.HtmlEncode(name);

                li.Controls.Add(span);
            }

            foreach (var wc in control.GetControls())
            {
                li.Controls.Add(wc);
            }
            return li;
        }

        /// <summary>
        /// Creates one control per custom field definition through
        /// CustomFieldControl.GetCustomFieldControl. If the fetch fails, the failure is reported
        /// and an empty array is returned, so no custom fields are rendered or searched.
        /// </summary>
        private CustomFieldControl[] LoadCustomFieldControls()
        {
            var userDefFieldsVals = OrganizationService.GetAllCustomFields(CurrentUser.UserName, CurrentUser.Password);
            if (!userDefFieldsVals.Result)
            {
                HandleWebServiceFailure(userDefFieldsVals.ResultCode, userDefFieldsVals.Message);
                return new CustomFieldControl[0];
            }

            var customControls = new List<CustomFieldControl>();
            foreach (var customFieldInfo in userDefFieldsVals.CustomFields)
            {
                var args = new CustomFieldArgs {customFieldInfo = customFieldInfo};
                customControls.Add(CustomFieldControl.GetCustomFieldControl(args));
            }
            
            return customControls.ToArray();
        }

        #endregion
    }

}
