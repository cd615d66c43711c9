namespace BridaNix.MRS.Mobile
{
    public partial class ChatAdvancedSearch
    {
        protected global::System.Web.UI.WebControls.Label lblGeneralCriteriaLabel;

        protected global::System.Web.UI.WebControls.Label lblChatNumberLabel;

        protected global::System.Web.UI.WebControls.TextBox txtChatNumber;

        protected global::System.Web.UI.WebControls.Label lblSearchStringLabel;

        protected global::System.Web.UI.WebControls.TextBox txtSearchString;

        protected global::System.Web.UI.WebControls.Label lblCustomerNameLabel;

        protected global::System.Web.UI.WebControls.TextBox txtCustomerName;

        protected global::System.Web.UI.WebControls.Label lblDateRangeStartLabel;

        protected global::System.Web.UI.WebControls.TextBox txtDateRangeStart;

        protected global::System.Web.UI.WebControls.Label lblDateRangeEndLabel;

        protected global::System.Web.UI.WebControls.TextBox txtDateRangeEnd;

        protected global::System.Web.UI.WebControls.DropDownList lstDepartments;

        protected global::System.Web.UI.WebControls.DropDownList lstGroups;

        protected global::System.Web.UI.WebControls.DropDownList lstAgents;

        protected global::System.Web.UI.WebControls.DropDownList lstStatus;

        protected global::System.Web.UI.WebControls.DropDownList lstSort;

        protected global::System.Web.UI.WebControls.DropDownList lstMaxResults;

        protected global::System.Web.UI.WebControls.Label lblCustomFieldsHeader;

        protected global::System.Web.UI.WebControls.Panel pnlCustomFields;

        protected global::System.Web.UI.WebControls.Button btnSearch;
    }
}
