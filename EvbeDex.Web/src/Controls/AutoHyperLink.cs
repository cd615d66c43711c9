using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Automatically converts this.ID into the string of Text if there is no text for this AutoLabel.
	/// </summary>
	[
	DefaultProperty("ID"),
	ToolboxData("<{0}:AutoHyperLink runat=server />"),
	Designer(typeof(GlobalizedLabelDesigner))
	]
	public class AutoHyperLink : GlobalizedHyperLink
	{
		public AutoHyperLink()
		{
			auto = true;
		}
		protected override void Render(HtmlTextWriter output)
		{
			// auto is forced on again at render time, so markup or code that sets Auto to false
			// cannot turn the automatic lookup off.
			auto = true;
			base.Render(output);
		}
	}
}
