using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Text;
using System.Web.UI.WebControls;

namespace BridaNix.HelperClasses
{
	/*
	 * Dynamic Controls
	 * 
	 * Allows us to dynamically add controls to our app, and then recreate 
	 * them after post back, even if we don't know their values!
	 */

	public class DynamicControl
	{
		/// <summary>
		/// The type is stored as its integer value when serialized, so changing WebControlType
		/// values breaks strings already stored.
		/// </summary>
		private readonly WebControlType type = WebControlType.Label;
		private readonly string id = "";
		private readonly string[] attributes;

		//type, id, attributeCount, ...
		public DynamicControl(WebControlType type, string id, string[] attributes)
		{
			this.type = type;
			this.id = id;
			this.attributes = attributes;
		}

		public WebControlType Type
		{
			get { return type; }
		}

		public string ID
		{
			get { return id; }
		}

		public string[] Attributes
		{
			get { return attributes; }
		}

		public override string ToString()
		{
			// Format is "type,id,attr1,attr2,...". Ids and attributes must not contain commas, or
			// they split into extra fields on the way back.
			string thisControl = String.Format("{0},{1}", (int) type, id);
			// Attributes must not be null; AddControl(type, id) passes an empty array.
			if (attributes.Length == 0)
				return thisControl;

			StringBuilder sb = new StringBuilder(thisControl);
			foreach (var attribute in attributes)
			{
				sb.AppendFormat(",{0}", attribute);
			}

			return sb.ToString();
		}

		public static DynamicControl FromString(string dynamicControlStr)
		{
			DynamicControl dynamicControl = null;

			string[] parts = dynamicControlStr.Split(',');
			List<string> attributes = new List<string>();
			// Lines with fewer than two fields, such as the single empty line from an empty list,
			// give null and are skipped. A non-numeric type field throws.
			if (parts.Length >= 2)
			{
				WebControlType type = (WebControlType) Int32.Parse(parts[0]);
				string id = parts[1];

				for (int i = 2; i < parts.Length; i++)
					attributes.Add(parts[i]);

				dynamicControl = new DynamicControl(type, id, attributes.ToArray());
			}

			return dynamicControl;
		}
	}

	public class DynamicControlManager
	{
		private readonly List<DynamicControl> dynamicControlList = new List<DynamicControl>();

		public DynamicControl[] DynamicControls
		{
			get { return dynamicControlList.ToArray(); }
		}

		public DynamicControl AddControl(WebControlType type, string id)
		{
			return AddControl(type, id, new string[0]);
		}

		public DynamicControl AddControl(WebControlType type, string id, string[] attributes)
		{
			DynamicControl dynamicControl = new DynamicControl(type, id, attributes);

			dynamicControlList.Add(dynamicControl);

			return dynamicControl;
		}

		//Serializes controls to a string that can be stored.
		public string Serialize()
		{
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < dynamicControlList.Count; i++)
			{
				DynamicControl dynamicControl = dynamicControlList[i];
				// Controls are newline-separated, so ids and attributes must not contain '\n'.
				if (i > 0)
					sb.Append("\n");

				sb.Append(dynamicControl.ToString());
			}

			// Both directions use Encoding.Default. Characters that encoding cannot represent do
			// not survive the round trip.
			return ToBase64(sb.ToString());
		}

		//Deserializes controls from a passed in string
		public void Deserialize(string serializedControlStr)
		{
			//Un-obsfucate the string
			string serializedControls = FromBase64(serializedControlStr);

			string[] pairs = serializedControls.Split('\n');

			foreach (string pair in pairs)
			{
				// Appends to whatever the list already holds; it does not clear it first.
				DynamicControl dynamicControl = DynamicControl.FromString(pair);
				if (dynamicControl != null)
					dynamicControlList.Add(dynamicControl);
			}
		}

		public string GetControlValue(Control root, DynamicControl dynamicControl)
		{
			Control control = FindControlRecursive(root, dynamicControl.ID);

			if (control == null)
				return "";

			// A found control that is not of the recorded type throws InvalidCastException. Types
			// not listed here return "".
			switch (dynamicControl.Type)
			{
				case WebControlType.Label:
					return ((Label) control).Text;
				case WebControlType.DropDownList:
					return ((DropDownList) control).SelectedValue;
				case WebControlType.TextBox:
					return ((TextBox) control).Text;
				case WebControlType.RadioButton:
					return ((RadioButton) control).Checked.ToString();
				case WebControlType.Hidden:
					return ((HiddenField) control).Value;
			}

			return "";
		}

		/// <summary>
		/// Recursively find the control by ID on the page
		/// </summary>
		/// <param name="Root">Root control.  Page, UserControl, etc</param>
		/// <param name="Id">The id of the control we are looking for.</param>
		/// <returns>The control, or a null reference</returns>
		private static Control FindControlRecursive(Control Root, string Id)
		{
			// Depth-first search that returns the first match. It compares plain IDs, so it
			// crosses naming containers.
			if (Root.ID == Id)
				return Root;

			foreach (Control Ctl in Root.Controls)
			{
				Control FoundCtl = FindControlRecursive(Ctl, Id);
				if (FoundCtl != null)
					return FoundCtl;
			}

			return null;
		}

		//string functions to obsfucate our values

		private static string ToBase64(string text)
		{
			return Convert.ToBase64String(Encoding.Default.GetBytes(text));
		}

		private static string FromBase64(string text)
		{
			return Encoding.Default.GetString(Convert.FromBase64String(text));
		}
	}
}
