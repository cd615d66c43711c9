using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Globalization;

namespace EvbeDex.Web.Controls
{
	public class GlobalizedHyperLinkDesigner: System.Web.UI.Design.ControlDesigner 
	{
		public override String GetDesignTimeHtml() 
		{
			// The cast is to GlobalizedLabel, so this designer only works on components of that
			// type.
			GlobalizedLabel label = (GlobalizedLabel) Component;

			if (label.auto)
			{
				return String.Format(CultureInfo.InvariantCulture, " <div style=\"border: 1px solid black; background-color:cyan; color: black\"><u>[<i>${0}+</i>]</u></div> ", label.ID);
			}
			else
			{
				return String.Format(CultureInfo.InvariantCulture, " <div style=\"border: 1px solid black; background-color:cyan; color: black\"><u>[<i>{0}{1}</i>]</u></div> ", 
					label.pageLevel ? "$" : "", label.resourceID);
			}
		}
	}

	/// <summary>
	/// Extend the HyperLink class so that when the attribute pageLevel is true,
	/// the Render method will get object ID's from page-level metadata, and 
	/// if it is false, the Render method will get object ID's from global-level
	/// metadata.
	/// </summary>
	[
	DefaultProperty("Text"),
	ToolboxData("<{0}:GlobalizedHyperLink runat=server ResourceIDPage=\"\" />"),
	Designer(typeof(GlobalizedLabelDesigner))
	]
	public class GlobalizedHyperLink : System.Web.UI.WebControls.HyperLink
	{
		public GlobalizedHyperLink()
		{
			// The text is resolved again on every render, so nothing needs to be kept in view
			// state.
			this.EnableViewState = false;
		}
		/// <summary>
		/// If this is not blank, the resource will be looked up at the page level
		/// rather than the application level.  The lookup is the page's class name plus the
		/// value of ResourceIDPage. For example, if ResourceIDPage is blank and ResourceIDGlobal is "hello",
		/// the tag will display the global-level resource with the key "hello".  But if ResourceIDPage is "title" and
		/// the page's class is "test", the tag will display the resource with the key "test_title".
		/// </summary>
		[Category("Appearance"), 
		Bindable(true), 
		DefaultValue("")]
		public string ResourceIDPage
		{
			get 
			{
				if (pageLevel)
					return resourceID;
				else
					return "";
			}
			set 
			{
				// Blank values are ignored rather than clearing the key. The page and global
				// setters share one resourceID, so whichever non-blank one is set last wins.
				if (value != null && value.Length > 0)
				{
					pageLevel = true;
					resourceID = value;
				}
			}
		}
		/// <summary>
		/// If this is not blank, the resource will be looked up at the site level
		/// rather than the page level.  The lookup is the value of ResourceIDGlobal. 
		/// For example, if ResourceIDPage is blank and ResourceIDGlobal is "hello",
		/// the tag will display the global-level resource with the key "hello".  
		/// </summary>
		[Category("Appearance"), 
		Bindable(true), 
		DefaultValue("")]
		public string ResourceIDGlobal
		{
			get 
			{
				if (!pageLevel)
					return resourceID;
				else
					return "";
			}
			set 
			{
				if (value != null && value.Length > 0)
				{
					pageLevel = false;
					resourceID = value;
				}
			}
		}
		/// <summary>
		/// If this is true, the lookup will first check IDPage+ID and then IDGlobal.
		/// If you have this true without non-blank IDPage and IDGlobal, then the display text will
		/// be "GlobalizedLabel+", which is not what you want.  This is a convenience function
		/// for allowing the default global string and the override per page in the same tag in a
		/// page.  
		/// </summary>
		[Category("Appearance"), 
		Bindable(true), 
		DefaultValue("false")]
		public bool Auto
		{
			get
			{
				return auto;
			}
			set
			{
				auto = value; 
			}
		}

		/// <summary>
		/// Page class names starting with this prefix have it removed before they are used as a
		/// resource key prefix.
		/// </summary>
		public static string BaseNamespace = "SMWeb05.";

		protected internal bool pageLevel;
		protected internal string resourceID;
		protected internal bool auto;

		protected override void Render(HtmlTextWriter output)
		{
			if (resourceID != null && resourceID.Length > 0)
			{
				string currentNamespace, currentRootClass;

				if (pageLevel)
				{
					currentNamespace = BaseNamespace;
					// BaseType of the compiled page type is the code-behind class. Example:
					// "SMWeb05.Inbox" becomes "Inbox", and the key is "Inbox_title".
					currentRootClass = this.Page.GetType().BaseType.ToString();

					if (currentRootClass.StartsWith(currentNamespace)) currentRootClass = currentRootClass.Substring(currentNamespace.Length);
					// When the BaseType is TemplateControl, no code-behind class is available, so
					// a boxed placeholder is written instead of resource text.
					if (currentRootClass == "System.Web.UI.TemplateControl")
					{
						output.Write(string.Format("<div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>${0}</i>]</div>", this.resourceID));
						return;
					}
					else
					{
						// The second argument is the key prefix. Its use inside ResourceManager is
						// not visible here.
						this.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(currentRootClass + "_" + resourceID, currentRootClass + "_");
						base.Render(output);
						return;
					}
				}
				else
				{
					currentRootClass = this.Page.GetType().BaseType.ToString();
					if (currentRootClass == "System.Web.UI.TemplateControl")
					{
						output.Write(string.Format("<div style=\"border: 1px solid black; background-color:cyan; color: black\">[<i>{0}</i>]</div>", this.resourceID));
						return;
					}
					else
					{
						this.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(resourceID);
						base.Render(output);
						return;
					}
				}
			}
			else if (auto)
			{
				string currentNamespace = BaseNamespace;
				string currentClassName = this.Page.GetType().BaseType.ToString();
				if (currentClassName.StartsWith(currentNamespace)) currentClassName = currentClassName.Substring(currentNamespace.Length);
				if (currentClassName =="System.Web.UI.TemplateControl")
				{
					output.Write(this.ID);
				}
				else
				{
					// Auto mode looks up "<PageClass>_<ID>+", which matches the "+" shown by the
					// designer.
					string idString = this.ID + "+";
					this.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(currentClassName + "_" + idString, currentClassName + "_");
					base.Render(output);
				}
			}
			else if (Text.Length > 0)
			{
				base.Render(output);
			}
			else
			{
				// With no key and no text, the control ID is shown, so a missing resource stays
				// visible on the page.
				this.Text = this.ID;
				base.Render(output);
			}
		}
	}
}
