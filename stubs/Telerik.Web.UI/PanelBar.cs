// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadPanelBar: a stack of collapsible panels. Each item's header posts back and toggles the item
// open or shut; an open item shows its child items and its content controls.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public class RadPanelItemCollection : ControlItemCollection<RadPanelItem>
	{
		public RadPanelItemCollection(Control owner) : base(owner)
		{
		}
	}

	[ParseChildren(true)]
	public class RadPanelItem : ControlItem
	{
		public RadPanelItem()
		{
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadPanelItemCollection Items
		{
			get { return new RadPanelItemCollection(this); }
		}

		public bool Expanded
		{
			get { return (bool?)ViewState["Expanded"] ?? false; }
			set { ViewState["Expanded"] = value; }
		}

		public bool Selected
		{
			get { return (bool?)ViewState["Selected"] ?? false; }
			set { ViewState["Selected"] = value; }
		}

		internal void RenderItem(HtmlTextWriter writer, RadPanelBar bar)
		{
			// The value, as Telerik's client side has it, for the page's script (the panel kept open).
			if (Value.Length > 0)
				writer.AddAttribute("data-value", Value);
			AddItemAttributes(writer, Selected ? "rpSelected" : null);
			writer.RenderBeginTag(HtmlTextWriterTag.Li);
			if (Text.Length > 0 || ImageUrl.Length > 0)
				RenderLink(writer, Enabled ? bar.PostBackLink(ItemPath) : null);
			bool hasChildren = Items.Count > 0;
			// An item with no header (the content holder of a header item) always shows its content.
			if (Expanded || Text.Length == 0)
			{
				RenderContent(writer);
				if (hasChildren)
					RadPanelBar.RenderItems(writer, bar, Items);
			}
			writer.RenderEndTag();
		}
	}

	/// <summary>Each item's state is kept under the item's ID, so an item with an ID gets its own state back
	/// whatever items stood before it on the page that was posted.</summary>
	[ParseChildren(true), ViewStateModeById]
	public class RadPanelBar : SkinnedControl, IPostBackEventHandler
	{
		public RadPanelBar() : base(HtmlTextWriterTag.Div)
		{
			ExpandAnimation = new AnimationSettings();
			CollapseAnimation = new AnimationSettings();
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadPanelItemCollection Items
		{
			get { return new RadPanelItemCollection(this); }
		}

		public AnimationSettings ExpandAnimation { get; private set; }

		public AnimationSettings CollapseAnimation { get; private set; }

		/// <summary>The argument is the clicked item's path; the click opens a shut item and shuts an open one.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			ValidatePostBack(eventArgument);
			RadPanelItem item = ControlItem.FindByPath(this, eventArgument ?? "") as RadPanelItem;
			if (item == null || !item.Enabled)
				return;
			item.Expanded = !item.Expanded;
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderItems(writer, this, Items);
		}

		internal static void RenderItems(HtmlTextWriter writer, RadPanelBar bar, RadPanelItemCollection items)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (RadPanelItem item in items)
				if (item.Visible)
					item.RenderItem(writer, bar);
			writer.RenderEndTag();
		}
	}
}
