// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadMenu and RadContextMenu: a menu of items rendered as nested lists. An item links to its
// NavigateUrl, or posts back and raises ItemClick with the clicked item.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public delegate void RadMenuEventHandler(object sender, RadMenuEventArgs e);

	// The older namespace's handlers take Telerik.WebControls.RadMenuEventArgs; deriving from it
	// lets those handlers be attached to this namespace's menus too.
	public class RadMenuEventArgs : Telerik.WebControls.RadMenuEventArgs
	{
		public RadMenuEventArgs(RadMenuItem item) : base(item)
		{
		}
	}

	/// <summary>Where an item's group of child items opens, relative to the item.</summary>
	public class MenuItemGroupSettings
	{
		public int OffsetY { get; set; }

		/// <summary>Height of the group's box; a taller group scrolls.</summary>
		public Unit Height { get; set; }
	}

	public class RadMenuItemCollection : ControlItemCollection<RadMenuItem>
	{
		public RadMenuItemCollection(Control owner) : base(owner)
		{
		}
	}

	[ParseChildren(true)]
	public class RadMenuItem : ControlItem
	{
		public RadMenuItem()
		{
			GroupSettings = new MenuItemGroupSettings();
		}

		public RadMenuItem(string text) : this()
		{
			Text = text;
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadMenuItemCollection Items
		{
			get { return new RadMenuItemCollection(this); }
		}

		public MenuItemGroupSettings GroupSettings { get; private set; }

		/// <summary>Shows the item as a divider line instead of a link.</summary>
		public bool IsSeparator
		{
			get { return (bool?)ViewState["IsSeparator"] ?? false; }
			set { ViewState["IsSeparator"] = value; }
		}

		/// <summary>A new item with this item's settings and attributes, without its child items.</summary>
		public RadMenuItem Clone()
		{
			var copy = (RadMenuItem)Activator.CreateInstance(GetType());
			CopySettingsTo(copy);
			copy.GroupSettings.OffsetY = GroupSettings.OffsetY;
			copy.GroupSettings.Height = GroupSettings.Height;
			return copy;
		}

		internal void RenderItem(HtmlTextWriter writer, RadMenu menu)
		{
			AddItemAttributes(writer, IsSeparator ? "rmSeparator" : null);
			writer.RenderBeginTag(HtmlTextWriterTag.Li);
			if (IsSeparator)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Hr);
				writer.RenderEndTag();
			}
			else
				RenderLink(writer, Enabled ? menu.PostBackLink(ItemPath) : null);
			RenderContent(writer);
			if (Items.Count > 0)
			{
				if (!GroupSettings.Height.IsEmpty)
				{
					writer.AddStyleAttribute(HtmlTextWriterStyle.Height, GroupSettings.Height.ToString());
					writer.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "auto");
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				RadMenu.RenderItems(writer, menu, Items);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}

	[ParseChildren(true)]
	public class RadMenu : SkinnedControl, IPostBackEventHandler
	{
		public RadMenu() : base(HtmlTextWriterTag.Div)
		{
			ExpandAnimation = new AnimationSettings();
			CollapseAnimation = new AnimationSettings();
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadMenuItemCollection Items
		{
			get { return new RadMenuItemCollection(this); }
		}

		public AnimationSettings ExpandAnimation { get; private set; }

		public AnimationSettings CollapseAnimation { get; private set; }

		public bool EnableScreenBoundaryDetection { get; set; }

		/// <summary>Milliseconds before a group opens.</summary>
		public int ExpandDelay { get; set; }

		/// <summary>Milliseconds before a group closes.</summary>
		public int CollapseDelay { get; set; }

		public event RadMenuEventHandler ItemClick;

		/// <summary>The argument is the clicked item's path.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			ValidatePostBack(eventArgument);
			RadMenuItem item = ControlItem.FindByPath(this, eventArgument ?? "") as RadMenuItem;
			if (item != null && item.Enabled && ItemClick != null)
				ItemClick(this, new RadMenuEventArgs(item));
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderItems(writer, this, Items);
		}

		internal static void RenderItems(HtmlTextWriter writer, RadMenu menu, RadMenuItemCollection items)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (RadMenuItem item in items)
				if (item.Visible)
					item.RenderItem(writer, menu);
			writer.RenderEndTag();
		}
	}

	/// <summary>A menu that the page shows on a right click; rendered hidden until the page's script shows it.</summary>
	public class RadContextMenu : RadMenu
	{
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
		}
	}
}
