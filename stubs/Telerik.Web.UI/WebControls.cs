// Stand-in for Telerik's ASP.NET control library, older namespace Telerik.WebControls, which no
// registry serves. The older pages and helpers use these names; each is the Telerik.Web.UI
// stand-in control under its older name, with the few older members they call: skin folders,
// the tree's image folder, and the Ajax panel and timer (a timer that posts back after its
// interval and raises Tick; the panel runs the scripts queued for the response).
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.WebControls.RadAjaxUtils;

namespace Telerik.WebControls
{
	public delegate void RadMenuEventHandler(object sender, RadMenuEventArgs e);

	public class RadMenuEventArgs : EventArgs
	{
		public RadMenuEventArgs(Telerik.Web.UI.RadMenuItem item)
		{
			Item = item;
		}

		public Telerik.Web.UI.RadMenuItem Item { get; private set; }
	}

	public class RadMenu : Telerik.Web.UI.RadMenu
	{
		public RadMenu()
		{
			base.ItemClick += (sender, e) =>
			{
				if (ItemClick != null)
					ItemClick(sender, e);
			};
		}

		public new event RadMenuEventHandler ItemClick;
	}

	public class RadMenuItem : Telerik.Web.UI.RadMenuItem
	{
	}

	public class RadTabStrip : Telerik.Web.UI.RadTabStrip
	{
	}

	public class Tab : Telerik.Web.UI.RadTab
	{
	}

	public class RadMultiPage : Telerik.Web.UI.RadMultiPage
	{
	}

	public class PageView : Telerik.Web.UI.RadPageView
	{
	}

	public class RadTreeNodeCollection : Telerik.Web.UI.ControlItemCollection<RadTreeNode>
	{
		public RadTreeNodeCollection(Control owner) : base(owner)
		{
		}
	}

	public class RadTreeNode : Telerik.Web.UI.RadTreeNode
	{
		public RadTreeNode()
		{
		}

		public RadTreeNode(string text) : base(text)
		{
		}

		public RadTreeNode(string text, string value) : base(text, value)
		{
		}

		public RadTreeNode(string text, string value, string navigateUrl) : base(text, value, navigateUrl)
		{
		}

		public new RadTreeNodeCollection Nodes
		{
			get { return new RadTreeNodeCollection(this); }
		}
	}

	public class RadTreeView : Telerik.Web.UI.RadTreeView
	{
		public new RadTreeNodeCollection Nodes
		{
			get { return new RadTreeNodeCollection(this); }
		}

		/// <summary>Folder of the skin's style sheets.</summary>
		public string SkinsPath { get; set; }

		/// <summary>Folder that relative node image URLs are taken from.</summary>
		public string ImagesBaseDir
		{
			get { return (string)ViewState["ImagesBaseDir"] ?? ""; }
			set { ViewState["ImagesBaseDir"] = value; }
		}

		internal override string ImageBaseDir
		{
			get { return ImagesBaseDir; }
		}

		public new RadTreeNode FindNodeByValue(string value)
		{
			foreach (Telerik.Web.UI.RadTreeNode node in GetAllNodes())
				if (node is RadTreeNode && node.Value == value)
					return (RadTreeNode)node;
			return null;
		}
	}

	public class RadPanelbar : Telerik.Web.UI.RadPanelBar
	{
		public string SkinsPath { get; set; }
	}

	public class RadPanelItem : Telerik.Web.UI.RadPanelItem
	{
	}

	public class RadDateInput : Telerik.Web.UI.RadDateInput
	{
		public string Skin { get; set; }

		public string SkinsPath { get; set; }
	}

	public class RadTimeView : Telerik.Web.UI.RadTimeView
	{
	}

	public class RadTimePicker : Telerik.Web.UI.RadTimePicker
	{
		public RadTimePicker()
		{
			base.DateInput = new RadDateInput();
			base.TimeView = new RadTimeView();
			DatePopupButton = new Telerik.Web.UI.DatePickingPopupButton();
		}

		public new RadDateInput DateInput
		{
			get { return (RadDateInput)base.DateInput; }
		}

		public new RadTimeView TimeView
		{
			get { return (RadTimeView)base.TimeView; }
		}

		public Telerik.Web.UI.DatePickingPopupButton DatePopupButton { get; private set; }

		protected override Telerik.Web.UI.DatePickingPopupButton[] PopupButtons
		{
			get { return new[] { DatePopupButton, TimePopupButton }; }
		}
	}

	/// <summary>A panel whose contents are updated together; ResponseScripts are run when the response arrives.</summary>
	public class RadAjaxPanel : Panel
	{
		public RadAjaxPanel()
		{
			ResponseScripts = new List<string>();
		}

		public List<string> ResponseScripts { get; private set; }

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents(writer);
			if (ResponseScripts.Count == 0)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/javascript");
			writer.RenderBeginTag(HtmlTextWriterTag.Script);
			foreach (string script in ResponseScripts)
				writer.WriteLine(script);
			writer.RenderEndTag();
		}
	}

	/// <summary>Posts the page back every Interval milliseconds while started, raising Tick.</summary>
	public class RadAjaxTimer : Control, IPostBackEventHandler
	{
		public delegate void TickDelegate(object sender, TickEventArgs e);

		public event TickDelegate Tick;

		public bool AutoStart
		{
			get { return (bool?)ViewState["AutoStart"] ?? false; }
			set { ViewState["AutoStart"] = value; }
		}

		/// <summary>Milliseconds between ticks.</summary>
		public int Interval
		{
			get { return (int?)ViewState["Interval"] ?? 1000; }
			set { ViewState["Interval"] = value; }
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			Page.ClientScript.ValidateEvent(UniqueID, eventArgument);
			if (Tick != null)
				Tick(this, new TickEventArgs());
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!AutoStart || Page == null)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/javascript");
			writer.RenderBeginTag(HtmlTextWriterTag.Script);
			writer.Write("setTimeout(function(){" + Page.ClientScript.GetPostBackEventReference(this, "tick", true) + ";}, " + Interval + ");");
			writer.RenderEndTag();
		}
	}
}

namespace Telerik.WebControls.RadAjaxUtils
{
	public class TickEventArgs : EventArgs
	{
	}
}
