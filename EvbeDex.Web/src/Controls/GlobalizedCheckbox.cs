/*
 * Renders a checkbox whose caption is looked up from global resources when the control is
 * rendered. ResourceIDPage and ResourceIDGlobal share one stored key and a flag, so the last
 * non-empty value set decides the mode. A page-level key is prefixed with the name of the page's
 * base type, with BaseNamespace removed from the front of that name. In auto mode the key is built
 * from the control ID plus "+", under the same page prefix, and AutoCheckbox turns auto mode on
 * before every render. In design mode a placeholder box showing the key is written instead of the
 * checkbox.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Globalized Checkbox
	/// </summary>
	[DefaultProperty("Text"), ToolboxData("<{0}:GlobalizedCheckbox runat=server ResourceIDPage=\"\"></{0}:GlobalizedCheckbox>")]
	public class GlobalizedCheckbox : CheckBox
	{
		/// <summary>
		/// True when the stored key came from ResourceIDPage; it decides which getter returns the
		/// key and which lookup Render uses.
		/// </summary>
		private bool pageLevel;
		private string resourceID;
		protected internal bool auto;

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
				// A null or empty value is ignored, so assigning "" neither clears the key nor
				// switches the mode.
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
			if(Site != null && Site.DesignMode)
			{
				// This means we are in VS.NET 
				// Design Mode - not designer
				if(auto)
				{
					output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=checkbox> [<i>$" + ID + "+</i>]</div> ");
				}
				else
				{
					output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=checkbox> [<i>" + (pageLevel ? "$" : "") + resourceID + "</i>]</div> ");
				}
				return;
			}

			// A stored key takes precedence over auto mode.
			if(resourceID != null && resourceID.Length > 0)
			{
				if(pageLevel)
				{
					string vbase = BaseNamespace;
					string viewname = Page.GetType().BaseType.ToString();
					// Example: base type "SMWeb05.Orders.List" with key "Save" gives the lookup
					// key "Orders.List_Save" and the second argument "Orders.List_".
					if(viewname.StartsWith(vbase)) viewname = viewname.Substring(vbase.Length);
					Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(viewname + "_" + resourceID, viewname + "_");
					base.Render(output);
				}
				else
				{
					Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(resourceID);
					base.Render(output);
				}
			}
			else
			{
				if(auto)
				{
					string vbase = BaseNamespace;
					string viewname = Page.GetType().BaseType.ToString();
					if(viewname.StartsWith(vbase)) viewname = viewname.Substring(vbase.Length);
					// Example: ID "chkAgree" becomes the key "chkAgree+".
					string id = ID + "+";
					Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(viewname + "_" + id, viewname + "_");
					base.Render(output);
				}
				else if(Text.Length > 0) base.Render(output);
				else
				{
					// With no key and no Text, the ID serves as the caption for this render only,
					// and the empty Text is restored afterwards.
					string tempTxt = Text;
					Text = ID;
					base.Render(output);
					Text = tempTxt;
				}
			}
		}

		/// <summary>
		/// The BaseNamespace of Web Site
		/// </summary>
		public static string BaseNamespace = "SMWeb05.";
	}

	/// <summary>
	/// Automatic GlobalizedCheckbox?
	/// </summary>
	[DefaultProperty("ID"), ToolboxData("<{0}:AutoCheckbox runat=server />")]
	public class AutoCheckbox : GlobalizedCheckbox
	{
		/// <summary>
		/// Instantiates a new AutoCheckbox
		/// </summary>
		public AutoCheckbox() : base()
		{
			auto = true;
		}

		protected override void Render(HtmlTextWriter output)
		{
			// Set again on each render, so auto mode applies even if Auto was set to false.
			auto = true;
			base.Render(output);
		}
	}
}
