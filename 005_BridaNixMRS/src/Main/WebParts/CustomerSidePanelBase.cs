namespace BridaNix.MRS.Main.WebParts
{
	/// <summary>
	/// Base of the portal's side-column panels: the main panel's frame with the side panel's class.
	/// </summary>
	public class CustomerSidePanelBase : CustomerMainPanelBase
	{
		public CustomerSidePanelBase()
		{
			PanelClass = "cSidePanel";
		}
	}
}
