// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadComboBox: a text input (with the "_Input" id the site's script focuses). The drop-down
// behaviour settings are kept for the page but change nothing here.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public class RadComboBox : SkinnedControl
	{
		public RadComboBox() : base(HtmlTextWriterTag.Span)
		{
			ExpandAnimation = new AnimationSettings();
			CollapseAnimation = new AnimationSettings();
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

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_Input");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}
	}
}
