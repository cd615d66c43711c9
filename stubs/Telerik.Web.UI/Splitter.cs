// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadSplitter, RadPane and RadSplitBar: panes laid out side by side (Orientation.Vertical) or
// stacked (Horizontal), each with its own size and scrolling; a split bar is a thin divider.
// Sizes are not dragged here; the site keeps them in cookies and sets them on the server.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	[ParseChildren(false), PersistChildren(true)]
	public class RadSplitter : SkinnedControl
	{
		public RadSplitter() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Vertical puts the panes side by side, with upright split bars between them.</summary>
		public Orientation Orientation
		{
			get { return (Orientation?)ViewState["Orientation"] ?? Orientation.Vertical; }
			set { ViewState["Orientation"] = value; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddStyleAttribute("display", "flex");
			writer.AddStyleAttribute("flex-direction", Orientation == Orientation.Vertical ? "row" : "column");
		}
	}

	/// <summary>One pane: its child controls, or the page at ContentUrl in a frame.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class RadPane : WebControl
	{
		public RadPane() : base(HtmlTextWriterTag.Div)
		{
		}

		public string ContentUrl
		{
			get { return (string)ViewState["ContentUrl"] ?? ""; }
			set { ViewState["ContentUrl"] = value; }
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (ContentUrl.Length == 0)
			{
				base.RenderContents(writer);
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ContentUrl));
			writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID + "_frame");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "100%");
			writer.AddStyleAttribute("border", "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Iframe);
			writer.RenderEndTag();
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
			if (Width.IsEmpty && Height.IsEmpty)
				writer.AddStyleAttribute("flex", "1");
		}
	}

	public class RadSplitBar : WebControl
	{
		public RadSplitBar() : base(HtmlTextWriterTag.Div)
		{
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddStyleAttribute("flex", "0 0 4px");
		}
	}
}
