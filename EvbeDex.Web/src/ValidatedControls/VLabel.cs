using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace EvbeDex.Web.ValidatedControls
{
	/// <summary>
	/// Simple label rendering allowing easy localization
	/// </summary>
	[ToolboxData("<{0}:VLabel runat=\"server\" />")]
    [DefaultProperty("Text")]
    public class VLabel : Label
	{
		/// <summary>Renders the label text, taken from the global or page resource if one is set, inside a div</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			string text = "";
			// When both resource IDs are set, the global one wins. A blank or whitespace-only ID
			// counts as not set, and Text is shown only when both are blank.
			if (ResourceIDGlobal != null && ResourceIDGlobal.Trim() != "")
				text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(ResourceIDGlobal);
			else if (ResourceIDPage != null && ResourceIDPage.Trim() != "")
			{
				// The page's base type name loses at most one of each listed prefix, checked in
				// this order, before being used as a resource key prefix. For example, a page
				// whose base type is "SMWeb.Settings" looks up "Settings_" followed by
				// ResourceIDPage.
				const string mrsPageNamespace = "BridaNix.MRS.";
				const string msoldPageNamespace = "SMWeb05.";
                const string msnewPageNamespace = "SMWeb.";
                string pageName = Page.GetType().BaseType.ToString();
				if (pageName.StartsWith(mrsPageNamespace))
					pageName = pageName.Substring(mrsPageNamespace.Length);
				if (pageName.StartsWith(msoldPageNamespace))
					pageName = pageName.Substring(msoldPageNamespace.Length);
                if (pageName.StartsWith(msnewPageNamespace))
                    pageName = pageName.Substring(msnewPageNamespace.Length);
				text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(pageName + "_" + ResourceIDPage, pageName + "_");
			}
			else
				text = Text;
			
			writer.Write("<div class=\"VLabel\">");
			// The resource or Text value is written as it is, without HTML encoding.
			writer.Write(text);

            if (IsRequired)
            {
                writer.Write(" <span style=\"color: red\">*</span>");
            }
			
			writer.Write("</div>");
		}
		/// <summary>
		/// Determines whether or not to display a red * after the label if this field is required
		/// </summary>
		[Category("Appearance"), DefaultValue(false), Bindable(true)]
		public bool IsRequired
		{
			get
			{
				return ViewState["IsRequired"] != null && (bool)ViewState["IsRequired"];
			}
			set
			{
				ViewState["IsRequired"] = value;
			}
		}
		/// <summary>
		/// The resource for the global resource to be rendered in this label.  If this is set, the ResourceIDPage
		/// property is ignored.  If ResourceIDPage is set, this will be ignored.  Both cannot be set.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue("")]
		public string ResourceIDGlobal
		{
			get
			{
				return (string)ViewState["ResourceIDGlobal"];
			}
			set
			{
				ViewState["ResourceIDGlobal"] = value;
			}
		}
		/// <summary>
		/// The resource for the page-specific resource to be rendered in this label.  If this is set, the ResourceIDPage
		/// property is ignored.  If ResourceIDGlobal is set, this will be ignored.  Both cannot be set.
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public string ResourceIDPage
		{
			get
			{
				return (string)ViewState["ResourceIDPage"];
			}
			set
			{
				ViewState["ResourceIDPage"] = value;
			}
		}
	}
}
