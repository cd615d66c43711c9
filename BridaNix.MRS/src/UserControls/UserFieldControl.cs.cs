using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.MRS.HelperClasses;

using EvbeDex.Web.ValidatedControls;

using BridaNix.Data;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses.Security;

namespace BridaNix.MRS.UserControls
{
	/// <summary>
	/// Object to display a custom field
	/// </summary>
	[Serializable]
	public class UserFieldControl : IComparable<UserFieldControl>
	{
		/// <summary>
		/// Base class for creating and using the .NET Control to render a field
		/// </summary>
		[Serializable]
		public abstract class SControlBase
		{
			/// <summary>
			/// Gets/Sets the control ID
			/// </summary>
			public string ID {get; set;}

			/// <summary>
			/// Gets/Sets the current value of the control (also used as initial value when creating the object)
			/// </summary>
			public string Value {get; set;}

			/// <summary>
			/// Gets/Sets whether or not the control is visible
			/// </summary>
			public bool Visible {get; set;}

			/// <summary>
			/// Customer field setting
			/// </summary>
			public CustomDataFieldEntity Field;

			/// <summary>
			/// Gets the .NET control to render
			/// </summary>
			/// <returns></returns>
			public abstract System.Web.UI.Control GetControl();

			/// <summary>
			/// Gets the current value of the control in the web control instance, either from post back or default
			/// </summary>
			/// <returns></returns>
			public string GetCurrentValue()
			{
				// A field absent from the posted form yields null; an empty string is returned
				// instead so callers never see null.
				string s = HttpContext.Current.Request.Form[ID];
				return (s.IsNullOrEmpty()) ? string.Empty : s;
			}

			/// <summary>
			/// Base constructor
			/// </summary>
			/// <param name="Field">Custom data field to base the control on</param>
			/// <param name="AutoFill">Whether or not this is a self service field that should populate itself per user</param>
			public SControlBase(CustomDataFieldEntity Field, bool AutoFill)
			{
				// ID starts empty and is assigned by SetupControl before the control is read back
				// from the form.
				ID = string.Empty;
				this.Field = Field;
				Visible = false;
				// Dropdown and checkbox defaults are trimmed, and checkbox defaults lowercased, so
				// later string comparisons against "true", "on" or option keys match.
				if (Field.DataType == CustomDataFieldEntity.DataTypes.Choice)
					Value = Field.DefaultValue.Trim();
				else if (Field.DataType == CustomDataFieldEntity.DataTypes.Date && Field.DefaultValue == "DateTime.Now")
					Value = DateTime.Now.ToShortDateString();
				else if (Field.DataType == CustomDataFieldEntity.DataTypes.DateTime && Field.DefaultValue == "DateTime.Now")
					Value = DateTime.Now.ToShortDateAndTimeString();
				else if (Field.DataType == CustomDataFieldEntity.DataTypes.Time && Field.DefaultValue == "DateTime.Now")
					Value = DateTime.Now.ToShortTimeString();
				else if (Field.DataType == CustomDataFieldEntity.DataTypes.Boolean)
					Value = Field.DefaultValue.Trim().ToLowerInvariant();
				else
					Value = Field.DefaultValue;

				// Autofill overrides any default, but only when a portal user with user data is
				// present; otherwise the field default stays.
				if (AutoFill)
				{
					if (Field.SpecialMapping == "UserDisplayName" && UserHelper.PortalUser.UserData != null)
						Value = UserHelper.PortalUser.UserData.DisplayName;
					if (Field.SpecialMapping == "UserEmailAddress" && UserHelper.PortalUser.UserData != null)
						Value = UserHelper.PortalUser.UserData.Email;
				}
            }
        }

		/// <summary>
		/// A drop down list for the custom field
		/// </summary>
		[Serializable]
		public class SDropDownList : SControlBase
		{
			/// <summary>
			/// All of the items in the drop down list
			/// </summary>
			public Dictionary<string, string> Items {get; set;}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="Field"></param>
			/// <param name="AutoFill"></param>
			public SDropDownList(CustomDataFieldEntity Field, bool AutoFill) : base(Field, AutoFill)
			{
				ID = ID;
				Items = new Dictionary<string, string>();
			}

			/// <summary>
			/// Gets the control to render
			/// </summary>
			/// <returns></returns>
			public override System.Web.UI.Control GetControl()
			{
				// A posted value wins over the stored Value; an empty post keeps the previous
				// value.
				string s = GetCurrentValue();
				if (!s.IsNullOrEmpty())
					Value = s;
				System.Web.UI.WebControls.DropDownList ddl = new System.Web.UI.WebControls.DropDownList()
				{
					ID = ID,
					Visible = Visible
				};
				foreach (KeyValuePair<string, string> kvp in Items)
					ddl.Items.Add(kvp.Key, kvp.Value);
				// Setting SelectedValue to a value not among the items throws; the failure is
				// reported and the list is still returned.
				try
				{
					ddl.SelectedValue = Value;
				}
				catch(Exception ex)
				{
					ProblemHandler.ReportProblem(ex, "DropDownList type custom field could not have its selected value set", true, false);
				}
				return ddl;
			}
		}

		/// <summary>
		/// A text box for the custom field
		/// </summary>
		[Serializable]
		public class SVTextBox : SControlBase
		{
			/// <summary>
			/// How many columns wide the text box should be
			/// </summary>
			public int Columns {get; set;}

			/// <summary>
			/// How many lines tall the text box should be
			/// </summary>
			public int Rows {get; set;}

			/// <summary>
			/// The input mode of the text box
			/// </summary>
			public VTextBox.Modes Mode {get; set;}

			/// <summary>
			/// The mode the text box should run in
			/// </summary>
			public System.Web.UI.WebControls.TextBoxMode TextMode {get; set;}

			/// <summary>
			/// The width of the text box
			/// </summary>
			public System.Web.UI.WebControls.Unit Width {get; set;}

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="Field"></param>
			/// <param name="AutoFill"></param>
			public SVTextBox(CustomDataFieldEntity Field, bool AutoFill) : base(Field, AutoFill)
			{
				Mode = VTextBox.Modes.Text;
				TextMode = System.Web.UI.WebControls.TextBoxMode.SingleLine;
				Width = System.Web.UI.WebControls.Unit.Empty;
				Visible = Visible;
			}

			/// <summary>
			/// Gets the control to render
			/// </summary>
			/// <returns></returns>
			public override System.Web.UI.Control GetControl()
			{
				string s = GetCurrentValue();
				if (!s.IsNullOrEmpty())
					Value = s;
				VTextBox tb = new VTextBox()
				{
					ID = ID,
					Visible = Visible,
					Text = Value,
					Mode = Mode,
					TextMode = TextMode,
					Width = Width
				};
				// Zero or less leaves the text box at its own default size.
				if (Columns > 0)
					tb.Columns = Columns;
				if (Rows > 0)
					tb.Rows = Rows;
				return tb;
			}
		}

		/// <summary>
		/// A checkbox for the custom field
		/// </summary>
		[Serializable]
		public class SCheckBox : SControlBase
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="Field"></param>
			/// <param name="AutoFill"></param>
			public SCheckBox(CustomDataFieldEntity Field, bool AutoFill) : base(Field, AutoFill)
			{
				Visible = Visible;
			}

			/// <summary>
			/// Gets the control to render
			/// </summary>
			/// <returns></returns>
			public override System.Web.UI.Control GetControl()
			{
				string s = GetCurrentValue();
				if (!s.IsNullOrEmpty())
					Value = s;
				// Browsers post "on" for a ticked checkbox and nothing for an unticked one, so
				// these are mapped to "true"/"false" before parsing.
				if (Value.IsNullOrEmpty() || Value.EqualsInvariant("off"))
					Value = "false";
				else if (Value.EqualsInvariant("on"))
					Value = "true";
				System.Web.UI.WebControls.CheckBox cb = new System.Web.UI.WebControls.CheckBox()
				{
					ID = ID,
					Visible = Visible
				};

				// Parse the value in the try... catch... to avoid unnecessary lines of code
				try { cb.Checked = Boolean.Parse(Value); }
				catch { }
				return cb;
			}
		}

		/// <summary>
		/// Gets the drop down list for this control
		/// </summary>
		public SDropDownList ddl {get; set;}

		/// <summary>
		/// Gets the text box for this control
		/// </summary>
		public SVTextBox theBox {get; set;}

		/// <summary>
		/// Gets the check box for this control
		/// </summary>
		public SCheckBox theCheckBox {get; set;}

		/// <summary>
		/// The ID of the control (corresponds to the custom field ID)
		/// </summary>
		public string ID;

		/// <summary>
		/// Used when rendering the control
		/// </summary>
		public string DisplayName = string.Empty;

		/// <summary>
		/// True if this control will display on the current page
		/// </summary>
		public bool Visible;

		/// <summary>
		/// True if this control is an agent side control for automatically filling in user information
		/// </summary>
		public bool AutoFill;

		/// <summary>
		/// True if this control is a customer side control
		/// </summary>
		public bool CustomerSide;

		/// <summary>
		/// Order to display control - lower goes first
		/// </summary>
		public int DisplayOrder;

		/// <summary>
		/// The field that the control is based on
		/// </summary>
		public CustomDataFieldEntity Field;

		/// <summary>
		/// True if this control is to be shown inside a chat window
		/// </summary>
		public bool InChat;

		/// <summary>
		/// True if the field should be required
		/// </summary>
		public bool IsRequired;

		/// <summary>
		/// When rendering the control, which classes should be used
		/// </summary>
		public bool UseCustomerSideClasses;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="f">The custom data field to create a control for</param>
		public UserFieldControl(CustomDataFieldEntity f)
		{
			Field = f;
			// AutoFill is still false here because it is a field not yet assigned, so these
			// controls are always built without user autofill.
			ddl = new SDropDownList(f, AutoFill);
			theBox = new SVTextBox(f, AutoFill);
			theCheckBox = new SCheckBox(f, AutoFill);
			DisplayName = f.DisplayName;
			// Names starting with "@" are resource keys resolved to localized text.
			if (DisplayName.StartsWith("@"))
				DisplayName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(DisplayName);
			// Example: custom field 12 gives "UserFieldControl12"; SetupControl later appends
			// ctrl1/ctrl2/ctrl3 per inner control.
			ID = "UserFieldControl" + f.CustomFieldID.ToString();
			SetFieldOptions(null);
		}

		/// <summary>
		/// Sorts the control by DisplayOrder
		/// </summary>
		/// <param name="other">The object to compare to</param>
		/// <returns></returns>
		public int CompareTo(UserFieldControl other)
		{
			// Orders by DisplayOrder, then by custom field ID so equal orders sort stably; when
			// either Field is null the two compare equal.
			int compareTo = DisplayOrder.CompareTo(other.DisplayOrder);
			if (compareTo != 0)
				return compareTo;
			if (Field != null && other.Field != null)
				return Field.CustomFieldID.CompareTo(other.Field.CustomFieldID);
			return 0;
		}

		/// <summary>
		/// Sets the options for the drop down list only
		/// </summary>
		/// <param name="options">An array of the options, null to allow the default <seealso cref="BridaNix.Data.CustomDataFieldEntity"/> structure</param>
		public void SetFieldOptions(List<string> options)
		{
			// The list is rebuilt from scratch, so the current selection (posted or default) is
			// captured first and restored afterward.
			string val = ((System.Web.UI.WebControls.DropDownList)ddl.GetControl()).SelectedValue; // In case there has been a postback and the options are being reset, hold on to the selected value
			ddl.Items.Clear();
			// The first entry is always the empty-valued "choose one" prompt.
			ddl.Items.Add(GlobalStrings.ChooseOne, string.Empty);
			if (options == null || options.Count == 0)
			{
				// Example: Options "A\r\n\r\n B " yields items "A" and "B"; blank lines and
				// surrounding spaces are dropped.
				foreach (string option in new List<string>(Field.Options.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)))
				{
					string s = option.Trim();
					if (s.Length > 0)
						ddl.Items[s] = s;
				}
			}
			else
			{
				foreach (string option in options)
				{
					string s = option.Trim();
					if (s.Length > 0)
						ddl.Items[s] = s;
				}
			}

			// Reset the selected value
			if (!string.IsNullOrEmpty(val))
			{
				try
				{
					// If the saved value is no longer among the options it is appended as its own
					// item so the selection is not lost.
					ddl.Value = val;
					if (ddl.Value != val)
					{
						ddl.Items.Add(val, val);
						ddl.Value = val;
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// Gets the underlying control for rendering to the web page
		/// </summary>
		/// <returns></returns>
		public System.Web.UI.Control GetInnerControl()
		{
			switch (Field.DataType)
			{
				case CustomDataFieldEntity.DataTypes.Choice:
					return ddl.GetControl();
				case CustomDataFieldEntity.DataTypes.Boolean:
					return theCheckBox.GetControl();
				default:
					return theBox.GetControl();
			}
		}

		/// <summary>
		/// Sets the default value of the control
		/// </summary>
		/// <param name="s">The new value</param>
		public void SetValue(string s)
		{
			switch (Field.DataType)
			{
				case CustomDataFieldEntity.DataTypes.Choice:
					bool found = false;
					// Loops through every item without breaking; an unmatched value is appended as
					// a new item and selected.
					foreach (KeyValuePair<string, string> kvp in ddl.Items)
					{
						if (kvp.Key == s)
						{
							found = true;
							ddl.Value = s;
						}
					}
					if (!found)
					{
						ddl.Items.Add(s, s);
						ddl.Value = s;
					}
					break;
				case CustomDataFieldEntity.DataTypes.Boolean:
					// Any value outside this list, including empty, becomes unchecked.
					switch (s.ToLowerInvariant())
					{
						case "yes":
						case "true":
						case "1":
						case "-1":
						case "checked":
							theCheckBox.Value = "true";
							break;
						default:
							theCheckBox.Value = "false";
							break;
					}
					break;
				default:
					theBox.Value = s;
					break;
			}
		}

		/// <summary>
		/// Renders the control to the web page
		/// </summary>
		/// <param name="writer">The writer to render it to (the web page)</param>
		public void Render(HtmlTextWriter writer)
		{
			if (!Visible)
				return;

			// Resolved again here because DisplayName is a public field and may have been replaced
			// with a resource key after construction.
			if (DisplayName.StartsWith("@"))
				DisplayName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(DisplayName);

			string req = (IsRequired) ? "&nbsp;<span style=\"color: red\">*</span>" : "";
			// DisplayName is HTML-encoded, while the required marker is fixed markup written raw.
			writer.Write("<tr><td class='{0}'>{1}{2}</td>", (UseCustomerSideClasses) ? "MedFixedLabel" : "Indent Fixed", HttpUtility.HtmlEncode(DisplayName), req);
			writer.Write("<td class='{0}'>", (UseCustomerSideClasses) ? "" : "Setting");
			GetInnerControl().RenderControl(writer);
			// The value cell opened above is not closed here; only the row is.
			writer.Write("</tr>");
		}

		/// <summary>
		/// Gets the value of the control post-rendering (after a postback) to get the new value
		/// </summary>
		/// <returns></returns>
		public string GetValue()
		{
			switch (Field.DataType)
			{
				case CustomDataFieldEntity.DataTypes.Choice:
					return ddl.GetCurrentValue();
				case CustomDataFieldEntity.DataTypes.Boolean:
					string s = theCheckBox.GetCurrentValue(); // The checkbox sends "on" instead of "true"/"1" etc.
					// An unticked checkbox posts nothing, so anything but "on" reads as false.
					return (s.EqualsInvariant("on")) ? "true" : "false";
				default:
					return theBox.GetCurrentValue();
			}
		}

		/// <summary>
		/// Prepares the underlying text box control
		/// </summary>
		/// <param name="p"></param>
		public void SetupControl(System.Web.UI.Page p)
		{
			// Each inner control gets a distinct suffix so their form keys cannot collide under
			// the same field ID.
			theCheckBox.ID = ID + "ctrl1";
			ddl.ID = ID + "ctrl2";
			theBox.ID = ID + "ctrl3";
			switch (Field.DataType)
			{
				case CustomDataFieldEntity.DataTypes.Choice:
					ddl.Visible = true;
					break;
				case CustomDataFieldEntity.DataTypes.Boolean:
					theCheckBox.Visible = true;
					break;
				case CustomDataFieldEntity.DataTypes.MultipleLineText:
					theBox.Visible = true;
					theBox.Rows = 3;
					theBox.TextMode = System.Web.UI.WebControls.TextBoxMode.MultiLine;
					theBox.Width = System.Web.UI.WebControls.Unit.Percentage(100);
					break;
				default: // Anything else - PlainText, Integer, Double, Date, DateTime, Time, Email
					theBox.Visible = true;
					theBox.Mode = VTextBox.Modes.Text;
					// Chat windows size the box by character columns; elsewhere it uses a fixed
					// 380-pixel width.
					if(!InChat)
						theBox.Width = System.Web.UI.WebControls.Unit.Pixel(380);
					else
						theBox.Columns = 50;
					break;
			}
		}
	}
}
