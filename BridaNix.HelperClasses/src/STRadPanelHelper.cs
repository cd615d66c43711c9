namespace BridaNix.HelperClasses
{

	using Telerik.WebControls;

	/// <summary>
	/// /This class will assist with the setup of RadPanel collapsing since it can only be done in code-behind.  It's also easier to do it in one central place.
	/// </summary>
	public class STRadPanelHelper
	{

		#region Friend Functions
		/// <summary>
		/// The main setup function for our pages.  Just call this function in the page's load event to setup the proper collapse settings
		/// </summary>
		/// <param name="panel">The actual paenl being setup</param>
		/// <param name="thePage">The Page we're setting up</param>
		/// <remarks>This will do the following on each of the collapsable panels found:
		///			-Set the collapse animation to none for older browsers that don't support CSS or scripting
		///			-Disable the panel if the panel is not enabled by the license
		///			-Enable the panel if the user specified it as necessary by tracking COOKIE values
		///			-Disable the panel if the user specified it as unnecesary by tracking COOKIE values
		///			-Disable the panel if the admin global settings specifically call it out as being unnecesary
		///			-Set the PanelCommandHandler as the command handler for the RadPanels so cookie information can be tracked properly</remarks>
        public static void Setup(RadPanelbar panel, MRS.HelperClasses.CustomPage thePage)
        {
            // Only forwards to RadHelperTrack.SetupPanelbar. The collapse setup described above
            // happens there.
            RadHelperTrack.SetupPanelbar(panel, thePage);
        }
		
		/// <summary>
		/// The main setup function for our pages.  Just call this function in the page's load event to setup the proper collapse settings
		/// </summary>
		/// <param name="panel">The actual paenl being setup</param>
		/// <param name="thePage">The Page we're setting up</param>
		/// <remarks>This will do the following on each of the collapsable panels found:
		///			-Set the collapse animation to none for older browsers that don't support CSS or scripting
		///			-Disable the panel if the panel is not enabled by the license
		///			-Enable the panel if the user specified it as necessary by tracking COOKIE values
		///			-Disable the panel if the user specified it as unnecesary by tracking COOKIE values
		///			-Disable the panel if the admin global settings specifically call it out as being unnecesary
		///			-Set the PanelCommandHandler as the command handler for the RadPanels so cookie information can be tracked properly</remarks>
		public static void Setup(RadPanelbar panel, CustomMasterPage thePage)
		{
			// Uses the page that hosts the master page. If that page is not a CustomPage, null is
			// passed on.
			RadHelperTrack.SetupPanelbar(panel, thePage.Page as MRS.HelperClasses.CustomPage);
		}

		/// <summary>
		/// Adds an existing ASCX to the Panelbar for the specified page.
		/// </summary>
		/// <param name="PB">The panelBar instance you wish to add the ASCX to</param>
		/// <param name="page">The page the panel is being added from</param>
		/// <param name="templatePath">Where the .ascx file is (ie. ~/rad/templates/core.ascx)</param>
		/// <param name="title">The text you want to display at the top left of the panel</param>
		/// <param name="ID">The ID of that panel (mainly used to find the control later and get edit from it)</param>
		/// <remarks>This should mirror near exactly RadPanelHelper.AddTemplate, the only reason it's here is because the function is a shared one.</remarks>
		public static void AddTemplate(RadPanelbar PB, System.Web.UI.Page page, string templatePath, string title, string ID)
		{
			// This overload passes expanded = true, so panels added this way start open.
			RadHelperTrack.AddTemplate(PB, page, templatePath, title, ID, true);
		}

		/// <summary>
		/// Adds an existing ASCX to the Panelbar for the specified page.
		/// </summary>
		/// <param name="PB">The panelBar instance you wish to add the ASCX to</param>
		/// <param name="page">The page the panel is being added from</param>
		/// <param name="templatePath">Where the .ascx file is (ie. ~/rad/templates/core.ascx)</param>
		/// <param name="title">The text you want to display at the top left of the panel</param>
		/// <param name="ID">The ID of that panel (mainly used to find the control later and get edit from it)</param>
		/// <param name="expanded">Specifies if the panel will be show expanded</param>
		/// <remarks>This should mirror near exactly RadPanelHelper.AddTemplate, the only reason it's here is because the function is a shared one.</remarks>
		public static void AddTemplate(RadPanelbar PB, System.Web.UI.Page page, string templatePath, string title, string ID, bool expanded)
		{
			RadHelperTrack.AddTemplate(PB, page, templatePath, title, ID, expanded);
		}
		#endregion
	}

}
