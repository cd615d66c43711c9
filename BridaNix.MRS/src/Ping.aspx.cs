using System.Web.UI;

namespace BridaNix.MRS
{
	public class Ping : Page
	{
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		#region Properties
		/// <summary>
		/// Gets the ping information out of the application data
		/// </summary>
		public string Info
		{
			// Each entry is a KEY=value pair separated by <br>: product name, four-part version,
			// startup-completed flag and startup error.
			get { return string.Format("P=BridaNix<br>V={0}<br>AS={1}<br>ASR={2}", EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion.ToString(4), Global.StartupRoutineCompleted, Global.ApplicationStartError); }
		}
		#endregion

	}
}
