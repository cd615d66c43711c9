// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// Shared pieces of the stand-in controls: the skin settings every control carries, animation
// settings, the base of tree nodes, tabs, menu items and panel items, and the collections that
// hold them. Items are child controls of their owner, so their state (text, value, selection,
// expansion) travels in the page's ViewState like any control's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public enum AnimationType
	{
		None
	}

	/// <summary>How a control animates opening and closing; the plain HTML here never animates.</summary>
	public class AnimationSettings
	{
		public AnimationType Type { get; set; }
	}

	/// <summary>A server control with the skin settings the callers set on every control.</summary>
	public abstract class SkinnedControl : WebControl
	{
		protected SkinnedControl(HtmlTextWriterTag tag) : base(tag)
		{
		}

		/// <summary>The skin's name; rendered as the CSS class of a control that has none of its own.</summary>
		public string Skin
		{
			get { return (string)ViewState["Skin"] ?? ""; }
			set { ViewState["Skin"] = value; }
		}

		/// <summary>Kept for the page; this stand-in embeds no skins or style sheets of its own.</summary>
		public bool EnableEmbeddedSkins { get; set; }

		public bool EnableEmbeddedBaseStylesheet { get; set; }

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			if (Skin.Length > 0 && CssClass.Length == 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, Skin);
		}

		/// <summary>The client-side postback link that raises eventArgument on this control.</summary>
		internal string PostBackLink(string eventArgument)
		{
			return Page == null ? "#" : Page.ClientScript.GetPostBackClientHyperlink(this, eventArgument, true);
		}

		internal void ValidatePostBack(string eventArgument)
		{
			if (Page != null)
				Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
		}
	}

	/// <summary>
	/// Base of tree nodes, tabs, menu items and panel items: a child control of its owner (or of its
	/// parent item) with a text, a value and a link. Child items are the item's child controls of
	/// the same kind; other child controls are the item's content.
	/// </summary>
	public abstract class ControlItem : WebControl
	{
		protected ControlItem() : base(HtmlTextWriterTag.Li)
		{
		}

		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		public string Value
		{
			get { return (string)ViewState["Value"] ?? ""; }
			set { ViewState["Value"] = value; }
		}

		public string NavigateUrl
		{
			get { return (string)ViewState["NavigateUrl"] ?? ""; }
			set { ViewState["NavigateUrl"] = value; }
		}

		public string ImageUrl
		{
			get { return (string)ViewState["ImageUrl"] ?? ""; }
			set { ViewState["ImageUrl"] = value; }
		}

		/// <summary>Position among the sibling items.</summary>
		public int Index
		{
			get { return Parent == null ? -1 : IndexAmongSiblings(this); }
		}

		/// <summary>The control that holds the whole item hierarchy (tree, tab strip, menu, panel bar).</summary>
		internal Control OwnerControl
		{
			get
			{
				Control c = Parent;
				while (c is ControlItem)
					c = c.Parent;
				return c;
			}
		}

		/// <summary>Position of the item in its hierarchy, e.g. "0:3:1"; the postback argument names an item by it.</summary>
		internal string ItemPath
		{
			get
			{
				string index = Index.ToString();
				ControlItem parent = Parent as ControlItem;
				return parent == null ? index : parent.ItemPath + ":" + index;
			}
		}

		internal static List<ControlItem> ChildItemsOf(Control container)
		{
			var list = new List<ControlItem>();
			foreach (Control c in container.Controls)
				if (c is ControlItem)
					list.Add((ControlItem)c);
			return list;
		}

		static int IndexAmongSiblings(ControlItem item)
		{
			int i = 0;
			foreach (Control c in item.Parent.Controls)
			{
				if (c == item)
					return i;
				if (c is ControlItem)
					i++;
			}
			return -1;
		}

		/// <summary>Finds the item that ItemPath named, under container.</summary>
		internal static ControlItem FindByPath(Control container, string path)
		{
			ControlItem found = null;
			foreach (string part in path.Split(':'))
			{
				int index;
				if (!int.TryParse(part, out index))
					return null;
				List<ControlItem> children = ChildItemsOf(container);
				if (index < 0 || index >= children.Count)
					return null;
				found = children[index];
				container = found;
			}
			return found;
		}

		/// <summary>Every item under container, depth first.</summary>
		internal static IEnumerable<ControlItem> AllItemsOf(Control container)
		{
			foreach (ControlItem child in ChildItemsOf(container))
			{
				yield return child;
				foreach (ControlItem grandChild in AllItemsOf(child))
					yield return grandChild;
			}
		}

		/// <summary>Writes the item's image and text, as a link to its NavigateUrl or to the given postback link.</summary>
		internal void RenderLink(HtmlTextWriter writer, string postBackLink)
		{
			RenderLink(writer, postBackLink, null);
		}

		/// <summary>As RenderLink; a relative ImageUrl is taken under imageBaseDir when one is given. The text is
		/// markup (as Telerik writes it), so a tree node's label can carry its count.</summary>
		internal void RenderLink(HtmlTextWriter writer, string postBackLink, string imageBaseDir)
		{
			if (NavigateUrl.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(NavigateUrl));
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Href, postBackLink ?? "#");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (ImageUrl.Length > 0)
			{
				string image = ImageUrl;
				if (!string.IsNullOrEmpty(imageBaseDir) && !image.StartsWith("/") && !image.StartsWith("~") && image.IndexOf(':') < 0)
					image = imageBaseDir.TrimEnd('/') + "/" + image;
				writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(image));
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			writer.Write(Text);
			writer.RenderEndTag();
		}

		/// <summary>Copies the item's own settings and attributes (not its child items) into copy.</summary>
		protected void CopySettingsTo(ControlItem copy)
		{
			foreach (string key in ViewState.Keys)
				copy.ViewState[key] = ViewState[key];
			foreach (string key in Attributes.Keys)
				copy.Attributes[key] = Attributes[key];
			copy.Enabled = Enabled;
			copy.Visible = Visible;
		}

		/// <summary>Renders the item's content controls, those that are not child items.</summary>
		internal void RenderContent(HtmlTextWriter writer)
		{
			foreach (Control c in Controls)
				if (!(c is ControlItem))
					c.RenderControl(writer);
		}

		/// <summary>Writes the item's own attributes (id, class, style and the custom ones) on its li.</summary>
		internal void AddItemAttributes(HtmlTextWriter writer, string extraClass)
		{
			if (ID != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			string css = (CssClass + " " + (extraClass ?? "")).Trim();
			if (css.Length > 0)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, css);
			if (ControlStyleCreated && !ControlStyle.IsEmpty)
				ControlStyle.AddAttributesToRender(writer, this);
			Attributes.AddAttributes(writer);
		}
	}

	/// <summary>
	/// The items of one level: a view over the owner's child controls of type T, so adding an item
	/// puts it into the control tree (and the page's ViewState) under its owner.
	/// </summary>
	public class ControlItemCollection<T> : IList, IEnumerable<T> where T : Control
	{
		readonly Control owner;

		public ControlItemCollection(Control owner)
		{
			this.owner = owner;
		}

		List<T> Items
		{
			get
			{
				var list = new List<T>();
				foreach (Control c in owner.Controls)
					if (c is T)
						list.Add((T)c);
				return list;
			}
		}

		public int Count
		{
			get { return Items.Count; }
		}

		public T this[int index]
		{
			get { return Items[index]; }
		}

		public void Add(T item)
		{
			owner.Controls.Add(item);
		}

		public void Insert(int index, T item)
		{
			List<T> items = Items;
			if (index >= items.Count)
				owner.Controls.Add(item);
			else
				owner.Controls.AddAt(owner.Controls.IndexOf(items[index]), item);
		}

		public void Remove(T item)
		{
			owner.Controls.Remove(item);
		}

		public void RemoveAt(int index)
		{
			owner.Controls.Remove(Items[index]);
		}

		public void Clear()
		{
			foreach (T item in Items)
				owner.Controls.Remove(item);
		}

		public int IndexOf(T item)
		{
			return Items.IndexOf(item);
		}

		public bool Contains(T item)
		{
			return item != null && item.Parent == owner;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// The page parser fills collection properties through IList.
		int IList.Add(object value)
		{
			Add((T)value);
			return Count - 1;
		}

		bool IList.Contains(object value) { return Contains(value as T); }
		int IList.IndexOf(object value) { return IndexOf(value as T); }
		void IList.Insert(int index, object value) { Insert(index, (T)value); }
		void IList.Remove(object value) { Remove((T)value); }
		object IList.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
		bool IList.IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
		object ICollection.SyncRoot { get { return this; } }
		bool ICollection.IsSynchronized { get { return false; } }
	}
}
