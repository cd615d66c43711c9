using System;
using System.Text;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
using EvbeDex.Common;

namespace EvbeDex.Web.ValidatedControls
{
	/// <summary>
	/// Simple textbox rendering allowing numeric, alpha, tendered, or many other types of validation restictions
	/// </summary>
	[ToolboxData("<{0}:VTextBox runat=\"server\" />")]
    [DefaultProperty("Text")]
    public class VTextBox : TextBox
    {
        /// <summary>
        /// Identifies the type of rendering of this textbox can contain
        /// </summary>
        public enum Modes
        {
            /// <summary>
            /// Normal Text Textbox mode
            /// </summary>
            Text,
            /// <summary>
            /// Long Text Textbox Mode
            /// </summary>
            LongText,
            /// <summary>
            /// Short Text Textbox Mode
            /// </summary>
            ShortText,
            /// <summary>
            /// Password Mode
            /// </summary>
            Password,
            /// <summary>
            /// Numeric textbox mode
            /// </summary>
            Number,
            /// <summary>
            /// IP Address mode
            /// </summary>
            IPAddress,
            /// <summary>
            /// Number mode allowing both two-digit and four-digit numbers
            /// </summary>
            TicketNumber,
            /// <summary>
            /// Number mode allowing only 0-100
            /// </summary>
            Percentage
        }

		/// <summary>
		/// Setting ButtonName clears Button and setting Button clears ButtonName, so only the most
		/// recently assigned non-empty target counts. Render looks up ButtonName first, then falls
		/// back to Button.
		/// </summary>
		private string _buttonName = "";

		/// <summary>
		/// The name of the button that should be executed if the enter key is pressed from this textbox.  The button should specify 
		/// its name as the "id" element of its properties.  <example><h3>ASPX Control</h3>	
		/// <code>
		/// &lt;cc1:vtextbox id="FormText" runat="server" Buttonname="btnSubmit" /&gt;
		/// &lt;cc1:ButtonBarIcon id="FormButton1" runat="server" ResourceIDGlobal="@Component_ButtonSubmit" ImageFile="quickPage.gif" Width="140px" /&gt;
		/// &lt;cc1:ButtonBar id="FormButtonBar1" runat="server"&gt;
		/// 	&lt;cc1:ButtonBarIcon id="btnSubmit" runat="server" ResourceIDGlobal="@Component_ButtonSubmit" ImageFile="submit_form.gif" /&gt;
		/// &lt;/cc1:ButtonBar&gt;
		/// </code>
		/// </example>
		/// </summary>
		[Bindable(true), Category("Behavior"), DefaultValue("")]
		public string ButtonName
		{
			get
			{
				return _buttonName;
			}
			set
			{
				// A null or empty name keeps any Button already assigned, so clearing the name
				// never drops the control reference.
				if (value != null && value != "")
					_button = null;
				_buttonName = value;
			}
		}

        private Control _button = null;
        /// <summary>
        /// The SimpleButton or ButtonBarIcon to execute when the enter key is pressed.  Be sure to set the 
        /// uniqueid and not just the id of the control as it will not be located correctly on the server side.  
		/// <example><h3>ASPX Control</h3>	
        /// <code>
        /// &lt;cc1:vtextbox id="FormText" runat="server" Button="btnSubmit" /&gt;
        /// &lt;cc1:ButtonBarIcon id="btnSubmit" runat="server" ResourceIDGlobal="@Component_ButtonSubmit" ImageFile="submit_form.gif" /&gt;
        /// </code>
        /// </example>
        /// </summary>
        public Control Button
        {
            get
            {
                return _button;
            }
            set
            {
                // Assigning null leaves ButtonName untouched, so a name set earlier stays in
                // effect.
                if (value != null)
                    _buttonName = null; 
                _button = value;
            }
        }
		
		private Modes _Mode;
		/// <summary>
		/// The mode setting, as defined by the VTextbox.Modes enum
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(Modes.Text)]
        public Modes Mode
        {
            get { return _Mode; }
            set { _Mode = value; }
        }

		private bool _ShowAsLabel = false;
		/// <summary>
		/// Will make the textbox render as a label with normal text instead of in the form of an html control
		/// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool ShowAsLabel
        {
            get { return _ShowAsLabel; }
            set { _ShowAsLabel = value; }
        }

        private string _RightLabelResourceIDs = "";
        /// <summary>
        /// Will display a label after the control with the specified resource replaced
        /// </summary>
        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string RightLabelResourceIDs
        {
            get { return _RightLabelResourceIDs; }
            set { _RightLabelResourceIDs = value; }
        }
        /// <summary>
        /// Only the comma separates IDs; spaces around the IDs are passed to the resource lookup as
        /// they are.
        /// </summary>
        private static char[] resourceSplitters = new char[] { ',' };
        private string RightLabelText
        {
            get
            {
                // Returns null when no IDs are set; Render checks RightLabelResourceIDs itself and
                // never writes this null.
                if (string.IsNullOrEmpty(RightLabelResourceIDs))
                    return null;
                if (RightLabelResourceIDs.IndexOf(',') == -1)
                {
                    return ResourceManager.GetGlobalResourceString(RightLabelResourceIDs);
                }
                else
                {
                    StringBuilder sbRightLabel = new StringBuilder();
                    // Empty entries are dropped, so "a,,b" and "a,b," both give two strings joined
                    // by one space.
                    foreach (string str in RightLabelResourceIDs.Split(resourceSplitters, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (sbRightLabel.Length > 0)
                            sbRightLabel.Append(' ');
                        sbRightLabel.Append(ResourceManager.GetGlobalResourceString(str));
                    }
                    return sbRightLabel.ToString();
                }
            }
        }
        protected override void OnPreRender(EventArgs e)
        {
            // Columns is set after the base prerender and on every request, so any Columns value
            // given in markup or code is overwritten for every mode listed here.
            base.OnPreRender(e);
			// Based on the mode, set the size of the textbox
		    if (Mode == Modes.Text)
                Columns = 35;
            else if (Mode == Modes.LongText)
                Columns = 50;
            else if (Mode == Modes.ShortText)
                Columns = 20;
            else if (Mode == Modes.Password)
            {
                // Password mode also switches TextMode, which Validate in ValidatedTextBox checks
                // to skip trimming.
                TextMode = TextBoxMode.Password;
                Columns = 20;
            }
            else if (Mode == Modes.Number)
                Columns = 4;
            else if (Mode == Modes.IPAddress)
                Columns = 12;
            else if (Mode == Modes.TicketNumber)
                Columns = 20;
            else if (Mode == Modes.Percentage)
                Columns = 2;
        }
		/// <summary>On Render, we need to render the javascript for the buttonbaricon control if one exists</summary>
		protected override void Render(HtmlTextWriter writer)
		{
            // In label mode no key handler is wired; the text is HTML-encoded and written without
            // an input element.
            if (!ShowAsLabel)
            {
                ButtonBarIcon button = null;
                SimpleButton button2 = null;
                if (!string.IsNullOrEmpty(ButtonName))
                {
                    // The name is matched by ClientID suffix across the whole page, and a
                    // ButtonBarIcon with that suffix is preferred over a SimpleButton with the
                    // same suffix.
                    button = FindControl<ButtonBarIcon>(ButtonName);
                    if (button == null)
                        button2 = FindControl<SimpleButton>(ButtonName);
                }
                else
                {
                    button = (Button as ButtonBarIcon);
                    if (button == null)
                        button2 = (Button as SimpleButton);
                }

                if (button != null)
                {
                    // The key handler must be attached before base.Render, because base.Render
                    // writes the Attributes collection into the input tag.
                    Attributes["onkeydown"] = "return " + ClientID + "_KeyPressHandler(event);";
                    // The script runs the button's pre-postback JavaScript and then the postback
                    // call when key code 13 (Enter) is pressed. It returns false so the browser
                    // does not also submit the form by default. ClientID is used to prefix the
                    // function so several text boxes on one page get distinct handlers.
                    writer.WriteLine("<script type='text/javascript'>function {0}_KeyPressHandler(e) {{if((document.all?window.event.keyCode:e.which) == 13) {{ {2}; {1}; return false; }} }}</script>", ClientID, Page.ClientScript.GetPostBackEventReference(button, ""), button.JavascriptBeforePostback);
                }
                else if (button2 != null)
                {
                    Attributes["onkeydown"] = "return " + ClientID + "_KeyPressHandler(event);";
                    writer.WriteLine("<script type='text/javascript'>function {0}_KeyPressHandler(e) {{if((document.all?window.event.keyCode:e.which) == 13) {{ {2}; {1}; return false; }} }}</script>", ClientID, Page.ClientScript.GetPostBackEventReference(button2, ""), button2.JavascriptBeforePostback);
                }

                base.Render(writer);
            }
            else
            {
                writer.Write(HttpUtility.HtmlEncode(Text));
            }
            // The right label replaces the percent sign: a Percentage box that has resource IDs
            // shows the label text and no "%".
            if (!string.IsNullOrEmpty(RightLabelResourceIDs))
            {
                writer.Write(" ");
                writer.Write(RightLabelText);
            }
            else if (Mode == Modes.Percentage)
            {
                writer.Write(" %");
            }

		}
		/// <summary>
		/// Recursively search for a control of a given type and a given ID on the page if it exists
		/// </summary>
		public T FindControl<T>(string id) where T : Control
		{
			// The search starts at Page, so this throws if the control is not yet part of a page.
			return FindControl<T>(Page,id);
		}
		/// <summary>
		/// Recursively search for a control of a given type and a given ID on the page if it exists
		/// </summary>
		public static T FindControl<T>(Control startingControl,string id) where T : Control
		{
			// Depth-first search in child order that returns the first T whose ClientID ends with
			// id. A suffix match means "Submit" also matches "btnSubmit", so the earliest such
			// control wins.
			T _lastControl;
			_lastControl = null;
			int childControlCount = startingControl.Controls.Count;
			if (childControlCount > 0)
			{
				for (int i = 0; i < childControlCount; i++)
				{
					Control ctl = startingControl.Controls[i];
					// A control of type T that does not match is not searched further, so a
					// matching T nested inside another T is never found.
					if (ctl is T)
					{
						_lastControl = startingControl.Controls[i] as T;
						if (_lastControl.ClientID.EndsWith(id))
						{
							return _lastControl;
						}
						_lastControl = null;
					}
					else
					{
						_lastControl = FindControl<T>(ctl,id);
						if (_lastControl != null)
						{
							break;
						}
					}
				}
			}
			return _lastControl;
		}	
    }
}
