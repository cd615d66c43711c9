// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadWindowManager and RadWindow: the site opens its pop-up windows from its own script; on the
// server a window only keeps its settings and renders as a hidden placeholder the script can find.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	[Flags]
	public enum WindowBehaviors
	{
		None = 0,
		Resize = 1,
		Minimize = 2,
		Close = 4,
		Pin = 8,
		Maximize = 16,
		Move = 32,
		Reload = 64
	}

	public class RadWindow : SkinnedControl
	{
		public RadWindow() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Name of the client function called when the window's page has loaded.</summary>
		public string OnClientPageLoad { get; set; }

		public WindowBehaviors Behaviors { get; set; }

		public bool VisibleStatusbar { get; set; }

		public bool ShowContentDuringLoad { get; set; }

		public string NavigateUrl
		{
			get { return (string)ViewState["NavigateUrl"] ?? ""; }
			set { ViewState["NavigateUrl"] = value; }
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			if (NavigateUrl.Length > 0)
				writer.AddAttribute("data-url", ResolveClientUrl(NavigateUrl));
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
		}
	}

	public class RadWindowCollection : ControlItemCollection<RadWindow>
	{
		public RadWindowCollection(Control owner) : base(owner)
		{
		}
	}

	[ParseChildren(true)]
	public class RadWindowManager : SkinnedControl
	{
		public RadWindowManager() : base(HtmlTextWriterTag.Div)
		{
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadWindowCollection Windows
		{
			get { return new RadWindowCollection(this); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate AlertTemplate { get; set; }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate ConfirmTemplate { get; set; }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate PromptTemplate { get; set; }

		public bool ShowContentDuringLoad { get; set; }
	}
}
