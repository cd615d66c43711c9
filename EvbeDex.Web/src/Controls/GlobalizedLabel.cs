using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Internal GlobalizedLabel Designer class
	/// </summary>
	public class GlobalizedLabelDesigner : ControlDesigner
	{
		/// <summary>
		/// Gets the rendering
		/// </summary>
		/// <returns></returns>
		public override string GetDesignTimeHtml()
		{
			GlobalizedLabel label = (GlobalizedLabel)Component;
			if(label.auto)
			{
				// The auto mode preview shows "$ID+", matching the page-level key ID + "+" that
				// Render looks up.
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, " <div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>${0}+</i>]</div> ", label.ID);
			}
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, " <div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>{0}{1}</i>]</div> ", label.pageLevel ? "$" : "", label.resourceID);
		}
	}

	/// <summary>
	/// Label using globalized resources
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:GlobalizedLabel runat=server ResourceIDPage=\"\" />"), Designer(typeof(GlobalizedLabelDesigner))]
	public class GlobalizedLabel : Label
	{
		/// <summary>
		/// Instantiates a new GlobalizedLabel object
		/// </summary>
		public GlobalizedLabel()
		{
			// View state is off, so ResourceIDPage, ResourceIDGlobal and Auto must be set in
			// markup on every request.
			EnableViewState = false;
		}

		/// <summary>
		/// Gets or sets the page-level resource ID
		/// </summary>
		[Category("Appearance"), Bindable(true), DefaultValue("")]
		public string ResourceIDPage
		{
			get
			{
				if(pageLevel) return resourceID;
				else return "";
			}
			set
			{
				// Null or empty values are ignored, so clearing one resource ID never switches the
				// mode. The last non-empty setter wins.
				if(value != null && value.Length > 0)
				{
					pageLevel = true;
					resourceID = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the global-level resource ID
		/// </summary>
		[Category("Appearance"), Bindable(true), DefaultValue("")]
		public string ResourceIDGlobal
		{
			get
			{
				if(!pageLevel) return resourceID;
				else return "";
			}
			set
			{
				if(value != null && value.Length > 0)
				{
					pageLevel = false;
					resourceID = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether auto mode is enabled
		/// </summary>
		[Category("Appearance"), Bindable(true), DefaultValue("false")]
		public bool Auto
		{
			get { return auto; }
			set { auto = value; }
		}

		protected override void Render(HtmlTextWriter output)
		{
			if(resourceID != null && resourceID.Length > 0)
			{
				if(pageLevel)
				{
					string vbase = BaseNamespace;
					string viewname = Page.GetType().BaseType.ToString();
					// Page keys are "View_Resource", with BaseNamespace removed from the page base
					// type name. For example, "SMWeb05.Admin.Users" with ID "Title" gives
					// "Admin.Users_Title".
					if(viewname.StartsWith(vbase)) viewname = viewname.Substring(vbase.Length);
					// When the base type is TemplateControl, the key is shown in a cyan box in
					// place of looking up the text.
					if(viewname == "System.Web.UI.TemplateControl")					
					{
						output.Write(string.Format("<div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>${0}</i>]</div>", resourceID));
						return;
					}
					output.Write(EvbeDex.Common.ResourceManager.GetGlobalResourceString(viewname + "_" + resourceID, viewname + "_"));
				}
				else
				{
					string viewname = Page.GetType().BaseType.ToString();
					if(viewname == "System.Web.UI.TemplateControl")					
					{
						output.Write(string.Format("<div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>{0}</i>]</div>", resourceID));
						return;
					}
					output.Write(EvbeDex.Common.ResourceManager.GetGlobalResourceString(resourceID));
				}
			}
			else
			{
				if(auto)
				{
					string vbase = BaseNamespace;
					string viewname = Page.GetType().BaseType.ToString();
					if(viewname.StartsWith(vbase)) viewname = viewname.Substring(vbase.Length);
					if(viewname == "System.Web.UI.TemplateControl")					
					{
						output.Write(ID);
						return;
					}
					string id = ID + "+";
					output.Write(EvbeDex.Common.ResourceManager.GetGlobalResourceString(viewname + "_" + id, viewname + "_"));
				}
				else if(Text.Length > 0) output.Write(Text);
				else output.Write(ID);
			}
		}

		/// <summary>
		/// The BaseNamespace of Web Site
		/// </summary>
		public static string BaseNamespace = "SMWeb05.";
		/// <summary>
		/// Is this a pagel-level globalization string?
		/// </summary>
		protected internal bool pageLevel;
		/// <summary>
		/// The resource ID
		/// </summary>
		protected internal string resourceID;
		/// <summary>
		/// Is this an automatic label?
		/// </summary>
		protected internal bool auto;
	}

	/// <summary>
	/// Automatic GlobalizedLabel?
	/// </summary>
	[Designer(typeof(GlobalizedLabelDesigner)), DefaultProperty("ID"), ToolboxData("<{0}:AutoLabel runat=server />")]
	public class AutoLabel : GlobalizedLabel
	{
		/// <summary>
		/// Instantiates a new AutoLabel
		/// </summary>
		public AutoLabel() : base()
		{
			auto = true;
		}

		protected override void Render(HtmlTextWriter output)
		{
			// Auto is forced on again at render time, so a markup Auto="false" has no effect on
			// this class.
			auto = true;
			base.Render(output);
		}
	}
}
