using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// WarningMessage renders a warning message box.
	/// </summary>
	/// <example>
	/// Example Usage
	/// <pre>
	/// &lt;ST:WarningMessage
	///		runat="server"
	///		ResourceIDGlobal="WarningMessageResourceID"
	///		HasTopMargin="true|false" /&gt;
	/// </pre>
	/// </example>
	[
	ToolboxData("<{0}:WarningMessage runat=\"server\" />"),
	DefaultProperty("ResourceIDGlobal"),
	]
	public class WarningMessage : Label
	{
		/// <summary>
		/// Renders the WarningMessage text resource.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the server control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			bool marginIsPresent = false;
			// HasTopMargin is a string, and any value that does not parse as a boolean counts as
			// false.
			bool.TryParse(HasTopMargin, out marginIsPresent);
			writer.WriteLine("<table class=\"WarningMessage" + (marginIsPresent ? " WarningTopMargin" : "") + "\">");
			writer.WriteLine("<tr><td class=\"WarningMessage\">");
			writer.WriteLine("<div class=\"WarningMessage\">");
			// The order of precedence is the global resource, then the page resource, then Text.
			// The resource text is written without encoding.
			if (ResourceIDGlobal != null && ResourceIDGlobal.Trim() != "")
			{
				writer.WriteLine(ResourceManager.GetGlobalResourceString(ResourceIDGlobal));
			}
			else if (ResourceIDPage != null && ResourceIDPage.Trim() != "")
			{
				string baseGenericNamespace = "BridaNix.MRS.";
				string baseNamespaceWeb05 = "SMWeb05.";
				string baseNamespaceWeb = "SMWeb.";
				string baseNamespaceSupportWeb = "SSWeb.";
				// Only the page's base type is used. Each known prefix is stripped once, in this
				// fixed order, to form the key "Name_ResourceIDPage".
				string baseName = Page.GetType().BaseType.ToString();
				if (baseName.StartsWith(baseGenericNamespace))
					baseName = baseName.Substring(baseGenericNamespace.Length);
				if (baseName.StartsWith(baseNamespaceWeb05))
					baseName = baseName.Substring(baseNamespaceWeb05.Length);
				if (baseName.StartsWith(baseNamespaceWeb))
					baseName = baseName.Substring(baseNamespaceWeb.Length);
				if (baseName.StartsWith(baseNamespaceSupportWeb))
					baseName = baseName.Substring(baseNamespaceSupportWeb.Length);
				writer.Write(ResourceManager.GetGlobalResourceString(baseName + "_" + ResourceIDPage, baseName + "_"));
			}
			else
			{
				writer.Write(Text);
			}
			writer.WriteLine("</div></td></tr></table>");
		}

		/// <summary>
		/// Specifies the id for the global resource string to use
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(true)]
		public string ResourceIDGlobal
		{
			get { return (string)ViewState["ResourceIDGlobal"]; }
			set { ViewState["ResourceIDGlobal"] = value; }
		}

		/// <summary>
		/// Specifies the id for the page resource string to use
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(true)]
		public string ResourceIDPage
		{
			get { return (string)ViewState["ResourceIDPage"]; }
			set { ViewState["ResourceIDPage"] = value; }
		}

		/// <summary>
		/// True to indicate that there is a top margin
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(true)]
		public string HasTopMargin
		{
			get { return (string)ViewState["HasTopMargin"]; }
			set { ViewState["HasTopMargin"] = value; }
		}
	}
}
