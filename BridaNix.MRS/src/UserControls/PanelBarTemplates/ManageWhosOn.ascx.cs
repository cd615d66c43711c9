using System;
using Telerik.Web.UI;
using EvbeDex.Web;
using BridaNix.HelperClasses.Panel;

namespace BridaNix.MRS.UserControls.PanelBarTemplates
{
	/// <summary>
	/// Navigation panel for managing who's on.
	/// </summary>
	public class ManageWhosOn : SmarterPanelItem
	{
		/// <summary>
		/// Navigation tree.
		/// </summary>
		protected RadTreeView ManageWhosOnNav;

		/// <summary>
		/// Script block.
		/// </summary>
		protected EvbeDex.Web.Controls.ScriptBlock ScriptBlock1;

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Fills the tree on every load, postbacks included, using this panel's page URL.
			WhosOnHelper.Setup(true, ManageWhosOnNav, Page, PageURL);
		}
	}
}
