using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using EvbeDex.Common;

namespace EvbeDex.Web.ValidatedControls
{
	public class VDropDownList : DropDownList
	{
		private string _buttonName = String.Empty;
		private Control _button = null;
		private static char[] resourceSplitters = { ',' };
		
		/// <summary>
		/// This is the ID of the button that will be pressed when a user hits ENTER while focused on this control.
		/// </summary>
		[Bindable(true)]
		[Category("Behavior")]
		[DefaultValue("")]
		public string ButtonName
		{
			get
			{
				return _buttonName;
			}
			set
			{
				// ButtonName and Button are kept exclusive. Setting a non-blank name clears the
				// control reference, and setting a control clears the name.
				if (!String.IsNullOrEmpty(value))
				{
					_button = null;
				}
				_buttonName = value;
			}
		}
		/// <summary>
		/// This is the control itself that will be pressed when a user hits ENTER while focused on this control.
		/// </summary>
		public Control Button
		{
			get 
			{ 
				return _button; 
			}
			set 
			{
				if (value != null)
				{
					_buttonName = null;
				}
				_button = value; 
			}
		}

		private bool _ShowAsLabel;
		/// <summary>
		/// Set to true to have this DropDownList be displayed as a simple label with the selected item in the dropdown.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Bindable(true)]
		public bool ShowAsLabel
		{
			get { return _ShowAsLabel; }
			set { _ShowAsLabel = value; }
		}

		private string _RightLabelResourceIDs;
		
		/// <summary>
		/// The resource ID(s) of the label that will appear to the right of this control.  Allows for easy referencing of additional
		/// resources/labels.
		/// </summary>
		[Bindable(true)]
		[DefaultValue("")]
		[Category("Appearance")]
		public string RightLabelResourceIDs
		{
			get { return _RightLabelResourceIDs; }
			set { _RightLabelResourceIDs = value; }
		}

		private string RightLabelText
		{
			get
			{
				// Get the full text from all the resourceIDs
				if (String.IsNullOrEmpty(RightLabelResourceIDs))
				{
					return null;
				}
				else if (RightLabelResourceIDs.IndexOf(',') == -1)
				{
					return ResourceManager.GetGlobalResourceString(RightLabelResourceIDs);
				}
				else
				{
					StringBuilder sb = new StringBuilder();
					// Keys are separated by commas and the texts are joined with spaces. Empty
					// entries are skipped, but whitespace around keys is not trimmed, so "a, b"
					// looks up " b".
					string[] split = RightLabelResourceIDs.Split(resourceSplitters, StringSplitOptions.RemoveEmptyEntries);
					foreach (string resourceID in split)
					{
						if (sb.Length > 0)
							sb.Append(' ');
						sb.Append(ResourceManager.GetGlobalResourceString(resourceID));
					}
					return sb.ToString();
				}
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!ShowAsLabel)
			{
				EvbeDex.Web.Controls.ButtonBarIcon button = null;
				EvbeDex.Web.Controls.SimpleButton simpleButton = null;
				// A named button is searched for across the whole page on every render: first as a
				// ButtonBarIcon, then as a SimpleButton.
				if (!String.IsNullOrEmpty(ButtonName))
				{
					button = FindControl<EvbeDex.Web.Controls.ButtonBarIcon>(ButtonName);
					if (button == null)
						simpleButton = FindControl<EvbeDex.Web.Controls.SimpleButton>(ButtonName);
				}
				else
				{
					button = Button as EvbeDex.Web.Controls.ButtonBarIcon;
					if (button == null)
						simpleButton = Button as EvbeDex.Web.Controls.SimpleButton;
				}
				if (button != null)
				{
					// The handler name is made from the ClientID, so several lists on one page
					// each get their own function.
					this.Attributes["onkeydown"] = "return " + this.ClientID + "_KeyPressHandler(event);";
					// The literal braces are doubled for string.Format. Pressing Enter (key 13)
					// runs the button's pre-postback script, then its postback, and returns false
					// so the form is not also submitted by the browser.
					writer.WriteLine("<script type='text/javascript'>function {0}_KeyPressHandler(e) {{if((document.all?window.event.keyCode:e.which) == 13) {{ {2}; {1}; return false; }} }}</script>",
						this.ClientID, this.Page.ClientScript.GetPostBackEventReference(button, ""), button.JavascriptBeforePostback);
				}
				else if (simpleButton != null)
				{
					this.Attributes["onkeydown"] = "return " + this.ClientID + "_KeyPressHandler(event);";
					writer.WriteLine("<script type='text/javascript'>function {0}_KeyPressHandler(e) {{if((document.all?window.event.keyCode:e.which) == 13) {{ {2}; {1}; return false; }} }}</script>",
						this.ClientID, this.Page.ClientScript.GetPostBackEventReference(simpleButton, ""), simpleButton.JavascriptBeforePostback);
				}
				// Render the control as normal
				base.Render(writer);
			}
			else
			{
				// In label mode no handler or select element is written, only the encoded selected
				// text. RightLabelText is written without encoding.
				if (this.SelectedItem != null)
					writer.Write(HttpUtility.HtmlEncode(this.SelectedItem.Text));
			}
			// Finally, write the right label text if any exists
			if (!String.IsNullOrEmpty(RightLabelResourceIDs))
			{
				writer.Write(" ");
				writer.Write(RightLabelText);
			}
		}

		/// <summary>
		/// Overload of FindControl that uses the base control (page) as starting control.
		/// </summary>
		/// <typeparam name="T">Type of control to look for</typeparam>
		/// <param name="id">ID of control to look for</param>
		/// <returns>Control of specified type and ID or null if not found</returns>
		public T FindControl<T>(string id) where T : Control
		{
			// The search starts from the Page, so this throws if the control is not yet on a page.
			return FindControl<T>(this.Page, id);
		}

		/// <summary>
		/// Finds a control of specified type and and ID
		/// </summary>
		/// <typeparam name="T">Type of control to look for</typeparam>
		/// <param name="startingControl">Control to start the search from (this is recursive)</param>
		/// <param name="id">ID of control to look for</param>
		/// <returns>Control of specified type and ID or null if not found</returns>
		public static T FindControl<T>(Control startingControl, string id)
			where T : Control
		{
			T found = default(T);

			// The search is depth-first. A control of type T is not searched below, and a match is
			// any T whose ClientID ends with id, so a longer ID with the same ending can also
			// match.
			int controlCount = startingControl.Controls.Count;

			if (controlCount > 0)
			{
				for (int i = 0; i < controlCount; i++)
				{
					Control ctl = startingControl.Controls[i];

					if (ctl is T)
					{
						found = startingControl.Controls[i] as T;
						if (found.ClientID.EndsWith(id))
							break;
						else
							found = default(T);
					}
					else
					{
						found = FindControl<T>(ctl, id);
						if (found != null)
							break;
					}
				}
			}
			return found;
		}
	}
}
