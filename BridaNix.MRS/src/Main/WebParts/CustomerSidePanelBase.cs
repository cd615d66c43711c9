using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Common;

namespace BridaNix.MRS.Main.WebParts
{
	/// <summary>
	/// Base of the portal's side panels: writes the panel frame (a header with the title and an
	/// optional right-hand header text, then a body with BodyClass) around the part's children.
	/// </summary>
	public class CustomerSidePanelBase : WebPart
	{
		/// <summary>
		/// CSS class of the body that holds the children.
		/// </summary>
		public string BodyClass = "cBody";

		/// <summary>
		/// Markup written on the right of the header, e.g. a column title or a link.
		/// </summary>
		public string RightHeaderText = "";

		/// <summary>
		/// The brand of the current session, set by the brand module.
		/// </summary>
		public int CurrentBrandID
		{
			get { return (int)HttpContext.Current.Session["CurrentBrand"]; }
		}

		protected string GlobalString(string ID)
		{
			return ResourceManager.GetGlobalResourceString(ID);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class='cSidePanel'>");
			if (!string.IsNullOrEmpty(Title) || !string.IsNullOrEmpty(RightHeaderText))
			{
				writer.Write("<div class='cHeader'>");
				if (!string.IsNullOrEmpty(RightHeaderText))
					writer.Write("<span class='cHeaderRight'>{0}</span>", RightHeaderText);
				writer.Write("<span class='cHeaderTitle'>{0}</span></div>", Title);
			}
			writer.Write("<div class='{0}'>", BodyClass);
			RenderChildren(writer);
			writer.Write("</div></div>");
		}
	}
}
