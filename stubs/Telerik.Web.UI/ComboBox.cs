// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadComboBox: a text input (with the "_Input" id the site's script focuses) whose text posts back
// into Text. The drop-down behaviour settings are kept for the page but change nothing here.
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public class RadComboBox : SkinnedControl, IPostBackDataHandler
	{
		public RadComboBox() : base(HtmlTextWriterTag.Span)
		{
			ExpandAnimation = new AnimationSettings();
			CollapseAnimation = new AnimationSettings();
		}

		/// <summary>The text typed or chosen; with AutoCompleteSeparator it may hold several entries.</summary>
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set { ViewState["Text"] = value; }
		}

		public bool AllowCustomText { get; set; }

		public bool EnableLoadOnDemand { get; set; }

		public string AutoCompleteSeparator { get; set; }

		public bool ShowToggleImage { get; set; }

		public bool EnableTextSelection { get; set; }

		public bool ChangeTextOnKeyBoardNavigation { get; set; }

		public bool CloseDropDownOnBlur { get; set; }

		public bool EnableVirtualScrolling { get; set; }

		public bool ShowDropDownOnTextboxClick { get; set; }

		public bool ShowMoreResultsBox { get; set; }

		/// <summary>Milliseconds to wait before asking for items.</summary>
		public int ItemRequestTimeout { get; set; }

		public AnimationSettings ExpandAnimation { get; private set; }

		public AnimationSettings CollapseAnimation { get; private set; }

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Text)
				return false;
			Text = posted;
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Input");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}
