/*
 * Renders a button whose caption comes from a resource string lookup rather than from Text.
 * ResourceIDPage and ResourceIDGlobal share one resourceID field, and pageLevel records which of
 * them last got a non-empty value, so the other property's getter returns an empty string. At
 * render time, a page-level id or Auto builds the key from the page's base type name, a global id
 * is looked up as given, and otherwise the existing Text or the control ID is shown. In design
 * mode a placeholder box is written instead.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
	
namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Allows you to quickly create a globalized button. OVERRIDE BaseNamespace for your base project namespace.
	/// </summary>
	[DefaultProperty("ID"),
	ToolboxData("<{0}:GlobalizedButton runat=server ResourceIDPage=\"\" />")]
	public class GlobalizedButton : Button
	{
		#region private variables

		private bool pageLevel;
		private string resourceID;
		public static string BaseNamespace = "SMWeb05.";

		#endregion

		#region properties

		/// <summary>
		/// The resource id string for the region
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public string ResourceIDPage
		{
			get
			{
				if (pageLevel)
					return this.resourceID;
				else
					return "";
			}

			set
			{
				// Null or empty values are ignored, so assigning an empty string neither clears
				// the id nor switches mode.
				if (value != null && value.Length > 0)
				{
					pageLevel = true;
					this.resourceID = value;
				}
			}
		}

		/// <summary>
		/// The resource id string for the region
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Bindable(true)]
		public string ResourceIDGlobal
		{
			get
			{
				if (!pageLevel)
				{
					return this.resourceID;
				}
				else
					return "";
			}

			set
			{
				if (value != null && value.Length > 0)
				{
					pageLevel = false;
					this.resourceID = value;
				}
			}
		}

		protected internal bool auto;

		/// <summary>
		/// Builds the resource id from the control ID if true
		/// </summary>
		[Category("Appearance"), DefaultValue("false"), Bindable(true)]
		public bool Auto
		{
			get
			{
				return this.auto;
			}

			set
			{
				this.auto = value;
			}
		}
		#endregion

		/// <summary>
		/// Renders the webcontrol
		/// </summary>
		/// <param name="output">the html text writer</param>
		protected override void Render(HtmlTextWriter output)
		{
			// The placeholder shows the key that would be looked up, with $ marking a page-level
			// key and a trailing + marking an Auto key.
			if (this.Site != null && this.Site.DesignMode)
			{
				if (auto)
					output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=button> [<i>$" + this.ID + "+</i>]</div> ");
				else
					output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=button> [<i>" + (pageLevel ? "$" : "") + resourceID + "</i>]</div> ");
				return;
			}
			else
			{
				if (resourceID != null && resourceID.Length > 0)
				{
					if (pageLevel)
					{
						string preInserted = GlobalizedButton.BaseNamespace;
						// For example, with BaseNamespace "SMWeb05." and base type
						// "SMWeb05.Login", ns becomes "Login" and the key becomes "Login_" plus
						// resourceID.
						string ns = this.Page.GetType().BaseType.ToString();
						if (ns.StartsWith(preInserted))
							ns = ns.Substring(preInserted.Length);
						Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(ns + "_" + resourceID, ns + "_");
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
					if (auto)
					{
						string preInserted = GlobalizedButton.BaseNamespace;
						string ns = this.Page.GetType().BaseType.ToString();
						if (ns.StartsWith(preInserted))
							ns = ns.Substring(preInserted.Length);
						// Auto keys are the control ID plus "+", so ID "Save" on that page gives
						// "Login_Save+".
						string resid = this.ID + "+";
						Text = EvbeDex.Common.ResourceManager.GetGlobalResourceString(ns + "_" + resid, ns + "_");
						base.Render(output);
					}
					else if (Text.Length > 0)
						base.Render(output);
					else
					{
						// Text is restored after rendering, so the ID is only used for this output
						// and is not kept in Text.
						string save = Text;
						Text = this.ID;
						base.Render(output);
						Text = save;
					}
				}
				
			}
		}
	}
}
