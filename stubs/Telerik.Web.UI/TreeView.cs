// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadTreeView: a tree of nodes rendered as nested lists. A node links to its NavigateUrl, or posts
// back and becomes the selected node; its toggle posts back to expand or collapse it, and a node whose
// children are loaded on the server raises NodeExpand so handlers can add them. LoadContentFile
// reads nodes from an XML file: nested <Node> elements whose Text, Value, NavigateUrl, ImageUrl
// and Expanded attributes set the node, and whose other attributes go to its Attributes.
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public enum TreeNodeExpandMode
	{
		ClientSide,
		ServerSide
	}

	public delegate void RadTreeViewEventHandler(object sender, RadTreeNodeEventArgs e);

	public class RadTreeNodeEventArgs : EventArgs
	{
		public RadTreeNodeEventArgs(RadTreeNode node)
		{
			Node = node;
		}

		public RadTreeNode Node { get; private set; }
	}

	public class RadTreeNodeCollection : ControlItemCollection<RadTreeNode>
	{
		public RadTreeNodeCollection(Control owner) : base(owner)
		{
		}
	}

	[ParseChildren(true)]
	public class RadTreeNode : ControlItem
	{
		public RadTreeNode()
		{
		}

		public RadTreeNode(string text) : this()
		{
			Text = text;
		}

		public RadTreeNode(string text, string value) : this(text)
		{
			Value = value;
		}

		public RadTreeNode(string text, string value, string navigateUrl) : this(text, value)
		{
			NavigateUrl = navigateUrl;
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadTreeNodeCollection Nodes
		{
			get { return new RadTreeNodeCollection(this); }
		}

		public bool Expanded
		{
			get { return (bool?)ViewState["Expanded"] ?? false; }
			set { ViewState["Expanded"] = value; }
		}

		public bool Selected
		{
			get { return (bool?)ViewState["Selected"] ?? false; }
			set
			{
				if (value && TreeView != null)
					foreach (RadTreeNode node in TreeView.GetAllNodes())
						if (node != this)
							node.Selected = false;
				ViewState["Selected"] = value;
			}
		}

		public TreeNodeExpandMode ExpandMode
		{
			get { return (TreeNodeExpandMode?)ViewState["ExpandMode"] ?? TreeNodeExpandMode.ClientSide; }
			set { ViewState["ExpandMode"] = value; }
		}

		public RadTreeView TreeView
		{
			get { return OwnerControl as RadTreeView; }
		}

		public RadTreeNode ParentNode
		{
			get { return Parent as RadTreeNode; }
		}

		internal void RenderNode(HtmlTextWriter writer, RadTreeView tree)
		{
			bool expandable = Nodes.Count > 0 || ExpandMode == TreeNodeExpandMode.ServerSide;
			AddItemAttributes(writer, Selected ? "rtSelected" : null);
			writer.RenderBeginTag(HtmlTextWriterTag.Li);
			if (expandable)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "rtToggle");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, tree.PostBackLink((Expanded ? "x:" : "e:") + ItemPath));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.Write(Expanded ? "-" : "+");
				writer.RenderEndTag();
			}
			RenderLink(writer, tree.PostBackLink("c:" + ItemPath), tree.ImageBaseDir);
			RenderContent(writer);
			if (Expanded && Nodes.Count > 0)
				RadTreeView.RenderNodes(writer, tree, Nodes);
			writer.RenderEndTag();
		}
	}

	[ParseChildren(true)]
	public class RadTreeView : SkinnedControl, IPostBackEventHandler
	{
		public RadTreeView() : base(HtmlTextWriterTag.Div)
		{
			ExpandAnimation = new AnimationSettings();
			CollapseAnimation = new AnimationSettings();
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadTreeNodeCollection Nodes
		{
			get { return new RadTreeNodeCollection(this); }
		}

		public AnimationSettings ExpandAnimation { get; private set; }

		public AnimationSettings CollapseAnimation { get; private set; }

		/// <summary>The right-click menus of the tree's nodes; rendered hidden after the nodes.</summary>
		public ControlItemCollection<RadTreeViewContextMenu> ContextMenus
		{
			get { return new ControlItemCollection<RadTreeViewContextMenu>(this); }
		}

		/// <summary>Adds the nodes described in an XML file (an application-relative or physical path).</summary>
		public void LoadContentFile(string path)
		{
			string physical = path.StartsWith("~") || path.StartsWith("/") ? HttpContext.Current.Server.MapPath(path) : path;
			var document = new XmlDocument();
			document.Load(physical);
			AddNodes(document.DocumentElement, Nodes);
		}

		static void AddNodes(XmlElement parent, RadTreeNodeCollection nodes)
		{
			foreach (XmlNode child in parent.ChildNodes)
			{
				var element = child as XmlElement;
				if (element == null || element.Name != "Node")
					continue;
				var node = new RadTreeNode();
				foreach (XmlAttribute attribute in element.Attributes)
				{
					switch (attribute.Name)
					{
						case "Text": node.Text = attribute.Value; break;
						case "Value": node.Value = attribute.Value; break;
						case "NavigateUrl": node.NavigateUrl = attribute.Value; break;
						case "ImageUrl": node.ImageUrl = attribute.Value; break;
						case "Expanded": node.Expanded = string.Equals(attribute.Value, "true", StringComparison.OrdinalIgnoreCase); break;
						default: node.Attributes[attribute.Name] = attribute.Value; break;
					}
				}
				nodes.Add(node);
				AddNodes(element, node.Nodes);
			}
		}

		public bool EnableDragAndDrop { get; set; }

		public bool AllowNodeEditing { get; set; }

		/// <summary>Folder that relative node image URLs are taken from; none here.</summary>
		internal virtual string ImageBaseDir
		{
			get { return null; }
		}

		public event RadTreeViewEventHandler NodeExpand;

		internal IList<RadTreeNode> GetAllNodes()
		{
			var list = new List<RadTreeNode>();
			foreach (ControlItem item in ControlItem.AllItemsOf(this))
				if (item is RadTreeNode)
					list.Add((RadTreeNode)item);
			return list;
		}

		public RadTreeNode FindNodeByValue(string value)
		{
			foreach (RadTreeNode node in GetAllNodes())
				if (node.Value == value)
					return node;
			return null;
		}

		/// <summary>Arguments: "c:path" selects a node, "e:path" expands it, "x:path" collapses it.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			ValidatePostBack(eventArgument);
			if (eventArgument == null || eventArgument.Length < 3)
				return;
			RadTreeNode node = ControlItem.FindByPath(this, eventArgument.Substring(2)) as RadTreeNode;
			if (node == null)
				return;
			var args = new RadTreeNodeEventArgs(node);
			switch (eventArgument[0])
			{
				case 'c':
					node.Selected = true;
					break;
				case 'e':
					if (node.ExpandMode == TreeNodeExpandMode.ServerSide && NodeExpand != null)
						NodeExpand(this, args);
					node.Expanded = true;
					break;
				case 'x':
					node.Expanded = false;
					break;
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			RenderNodes(writer, this, Nodes);
			foreach (RadTreeViewContextMenu menu in ContextMenus)
				menu.RenderControl(writer);
		}

		internal static void RenderNodes(HtmlTextWriter writer, RadTreeView tree, RadTreeNodeCollection nodes)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (RadTreeNode node in nodes)
				if (node.Visible)
					node.RenderNode(writer, tree);
			writer.RenderEndTag();
		}
	}

	/// <summary>A context menu that belongs to a RadTreeView.</summary>
	public class RadTreeViewContextMenu : RadContextMenu
	{
	}
}
