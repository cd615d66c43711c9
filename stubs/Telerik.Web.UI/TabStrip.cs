// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadTabStrip, RadMultiPage and RadPageView: a row of tabs rendered as a list of links; clicking
// a tab posts back, selects it and shows its page view in the linked RadMultiPage.
// The multi-page renders every page view and hides all but the selected one, so the inputs of the
// hidden pages still post back their values.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public class RadTabCollection : ControlItemCollection<RadTab>
	{
		public RadTabCollection(Control owner) : base(owner)
		{
		}
	}

	public class RadTab : ControlItem
	{
		public RadTab()
		{
		}

		/// <summary>The ID of the page view this tab shows; without it the page view at the tab's index is shown.</summary>
		public string PageViewID
		{
			get { return (string)ViewState["PageViewID"] ?? ""; }
			set { ViewState["PageViewID"] = value; }
		}

		internal RadTabStrip TabStrip
		{
			get { return OwnerControl as RadTabStrip; }
		}

		public bool Selected
		{
			get { return TabStrip != null && TabStrip.SelectedIndex == Index; }
			set
			{
				if (TabStrip == null)
					return;
				if (value)
					TabStrip.SelectedIndex = Index;
				else if (Selected)
					TabStrip.SelectedIndex = -1;
			}
		}

		/// <summary>The page view this tab shows in the tab strip's multi-page, if any.</summary>
		internal RadPageView PageView
		{
			get
			{
				RadMultiPage multiPage = TabStrip == null ? null : TabStrip.MultiPage;
				if (multiPage == null)
					return null;
				if (PageViewID.Length > 0)
					return multiPage.FindPageViewByID(PageViewID);
				return Index >= 0 && Index < multiPage.PageViews.Count ? multiPage.PageViews[Index] : null;
			}
		}
	}

	[ParseChildren(true)]
	public class RadTabStrip : SkinnedControl, IPostBackEventHandler
	{
		public RadTabStrip() : base(HtmlTextWriterTag.Div)
		{
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public RadTabCollection Tabs
		{
			get { return new RadTabCollection(this); }
		}

		public int SelectedIndex
		{
			get { return (int?)ViewState["SelectedIndex"] ?? -1; }
			set { ViewState["SelectedIndex"] = value; }
		}

		public RadTab SelectedTab
		{
			get
			{
				int index = SelectedIndex;
				return index >= 0 && index < Tabs.Count ? Tabs[index] : null;
			}
		}

		/// <summary>The ID (or unique ID) of the RadMultiPage whose page views the tabs show.</summary>
		public string MultiPageID
		{
			get { return (string)ViewState["MultiPageID"] ?? ""; }
			set { ViewState["MultiPageID"] = value; }
		}

		public RadMultiPage MultiPage
		{
			get
			{
				string id = MultiPageID;
				if (id.Length == 0)
					return null;
				Control found = NamingContainer == null ? null : NamingContainer.FindControl(id);
				if (found == null && Page != null)
					found = Page.FindControl(id);
				return found as RadMultiPage;
			}
		}

		public void RaisePostBackEvent(string eventArgument)
		{
			ValidatePostBack(eventArgument);
			RadTab tab = ControlItem.FindByPath(this, eventArgument ?? "") as RadTab;
			if (tab == null || !tab.Enabled)
				return;
			tab.Selected = true;
			RadPageView pageView = tab.PageView;
			if (pageView != null)
				pageView.Selected = true;
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Ul);
			foreach (RadTab tab in Tabs)
			{
				if (!tab.Visible)
					continue;
				tab.AddItemAttributes(writer, tab.Selected ? "rtsSelected" : null);
				writer.RenderBeginTag(HtmlTextWriterTag.Li);
				tab.RenderLink(writer, tab.Enabled ? PostBackLink(tab.ItemPath) : null);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}

	public class RadPageViewCollection : ControlItemCollection<RadPageView>
	{
		public RadPageViewCollection(Control owner) : base(owner)
		{
		}
	}

	[ParseChildren(false), PersistChildren(true)]
	public class RadMultiPage : WebControl
	{
		public RadMultiPage() : base(HtmlTextWriterTag.Div)
		{
		}

		public RadPageViewCollection PageViews
		{
			get { return new RadPageViewCollection(this); }
		}

		public int SelectedIndex
		{
			get { return (int?)ViewState["SelectedIndex"] ?? -1; }
			set { ViewState["SelectedIndex"] = value; }
		}

		internal RadPageView FindPageViewByID(string id)
		{
			foreach (RadPageView pageView in PageViews)
				if (pageView.ID == id)
					return pageView;
			return null;
		}
	}

	/// <summary>One page of a RadMultiPage: a container of controls, shown when it is the selected one.</summary>
	[ParseChildren(false), PersistChildren(true)]
	public class RadPageView : WebControl
	{
		public RadPageView() : base(HtmlTextWriterTag.Div)
		{
		}

		RadMultiPage MultiPage
		{
			get { return Parent as RadMultiPage; }
		}

		int Index
		{
			get { return MultiPage == null ? -1 : MultiPage.PageViews.IndexOf(this); }
		}

		public bool Selected
		{
			get { return MultiPage != null && MultiPage.SelectedIndex == Index; }
			set
			{
				if (MultiPage == null)
					return;
				if (value)
					MultiPage.SelectedIndex = Index;
				else if (Selected)
					MultiPage.SelectedIndex = -1;
			}
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			base.AddAttributesToRender(writer);
			if (!Selected)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
		}
	}
}
