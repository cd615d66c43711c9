namespace BridaNix.MRS.Settings
{
	public partial class frmActiveGroupList
	{
		protected global::EvbeDex.Web.Controls.ButtonBarIcon StartAllChatIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon StopAllChatIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon PauseChatIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon StartAllIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon StopAllIcon;
		protected global::EvbeDex.Web.Controls.ButtonBarIcon BackIcon;
		protected global::Telerik.WebControls.RadTabStrip TabStrip;
		protected global::Telerik.WebControls.Tab tabChats;
		protected global::Telerik.WebControls.Tab tabTickets;
		protected global::EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
		protected global::Telerik.WebControls.RadMultiPage MP1;
		protected global::Telerik.WebControls.PageView PVChats;
		protected global::System.Web.UI.UpdatePanel UpdatePanel1;
		protected global::EvbeDex.HyperControls.HyperGrid HyperGrid2;
		protected global::Telerik.WebControls.PageView PVTickets;
		protected global::System.Web.UI.UpdatePanel UP1;
		protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
	}
}
