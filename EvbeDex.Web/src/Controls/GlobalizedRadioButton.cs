/*
 * Radio buttons whose label text is looked up from global resources when rendered. One resourceID
 * field holds the key, and pageLevel records whether the last nonblank key came through
 * ResourceIDPage or ResourceIDGlobal; each getter reports the key only for its own mode. Render
 * chooses the text in order: an explicit key, then an Auto key built from the page's base type
 * name and the control ID, then the existing Text, then the ID as a placeholder. AutoRadioButton
 * forces Auto on, and in design mode a marked box shows the key instead of looked-up text.
 */
using System.ComponentModel;
using System.Security.Permissions;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Control allowing easy globalization using resources
	/// </summary>
	[ToolboxData("<{0}:GlobalizedRadioButton runat=server ResourceIDPage=\"\"></{0}:GlobalizedRadioButton>")]
	[DefaultProperty("Text")]
	public class GlobalizedRadioButton : RadioButton
	{
		/// <summary>
		/// Overrides the base namspace
		/// </summary>
		public static string BaseNamespace = "SMWeb05.";
		
		/// <summary>
		/// True means resourceID is a page key, prefixed with the page class name at render time;
		/// only the two setters below change it.
		/// </summary>
		private bool pageLevel = false;
		private string resourceID = "";
		
		/// <summary>
		/// Resource key
		/// </summary>
		[DefaultValue(""), Bindable(true), Category("Appearance")]
		public string ResourceIDPage
		{
			get
			{
				if (this.pageLevel)
					return this.resourceID;
				else
					return "";
			}
			set
			{
				// Null or empty values are ignored, so assigning "" neither clears the key nor
				// switches the mode; a later nonblank set of either property replaces the other's
				// key.
				if (value != null && value.Length > 0)
				{
					this.pageLevel = true;
					this.resourceID = value;
				}
			}
		}
		/// <summary>
		/// Resource key
		/// </summary>
		[DefaultValue(""), Bindable(true), Category("Appearance")]
		public string ResourceIDGlobal
		{
			get
			{
				if (!this.pageLevel)
					return this.resourceID;
				else
					return "";
			}
			set
			{
				if (value != null && value.Length > 0)
				{
					this.pageLevel = false;
					this.resourceID = value;
				}
			}
		}
        /// <summary>
        /// Determines whether to use the "{Control ID}+" resource ID for the text
        /// </summary>
        protected internal bool auto = false;
        /// <summary>
        /// Determines whether to use the "{Control ID}+" resource ID for the text
        /// </summary>
        [DefaultValue("false"), Bindable(true), Category("Appearance")]
        public bool Auto
        {
            get { return this.auto; }
            set { this.auto = value; }
        }
		/// <summary>
		/// Writes out the control
		/// </summary>
		/// <param name="output">Output stream</param>
        protected override void Render(HtmlTextWriter output)
        {
            if (this.Site != null && this.Site.DesignMode)
            {
                if (this.auto)
                {
                    // Design mode has no page to build the real key from, so it shows the "$ID+"
                    // pattern instead.
                    output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=radio> [<i>$" + this.ID + "+</i>]</div> ");
                    return;
                }
                else
                {
                    // A "$" prefix marks a page-level key.
                    output.Write(" <div style=\"border: 1px solid black; background-color:cyan; color: black\"><input type=radio> [<i>" + (this.pageLevel ? "$" : "") + this.resourceID + "</i>]</div> ");
                    return;
                }
            }
            
            string baseNameSpace;
            string baseClass;
            
            // An explicit key wins over Auto, even when Auto is true.
            if (this.resourceID != null && this.resourceID.Length > 0)
            {
                if (this.pageLevel)
                {
                    baseNameSpace = BaseNamespace;
                    // Example: a page base type of SMWeb05.Orders gives "Orders" after the prefix
                    // is removed, so a resourceID of Ship looks up "Orders_Ship"; a type outside
                    // BaseNamespace keeps its full name.
                    baseClass = this.Page.GetType().BaseType.ToString();
                    if (baseClass.StartsWith(baseNameSpace))
                        baseClass = baseClass.Substring(baseNameSpace.Length);
                    // The looked-up text is assigned to Text and not restored after rendering.
                    this.Text = ResourceManager.GetGlobalResourceString(baseClass + "_" + this.resourceID, baseClass + "_");
                    base.Render(output);
                    return;
                }
                else
                {
                    this.Text = ResourceManager.GetGlobalResourceString(this.resourceID);
                    base.Render(output);
                    return;
                }
            }
            else if (this.auto)
            {
                baseNameSpace = BaseNamespace;
                baseClass = this.Page.GetType().BaseType.ToString();
                if (baseClass.StartsWith(baseNameSpace))
                    baseClass = baseClass.Substring(baseNameSpace.Length);
                // With ID "Opt1" on the page above, the key is "Orders_Opt1+".
                string key = this.ID + "+";
                this.Text = ResourceManager.GetGlobalResourceString(baseClass + "_" + key, baseClass + "_");
                base.Render(output);
                return;
            }
            else
            {
                // With no key and no Auto, text set directly on the control is rendered as is.
                if (this.Text.Length > 0)
                {
                    base.Render(output);
                    return;
                }
                else
                {
                    // The ID is shown only for this render; Text is put back afterwards so it
                    // stays empty.
                    string hold = this.Text;
                    this.Text = this.ID;
                    base.Render(output);
                    this.Text = hold;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Globalized radio button which defaults to auto text lookup based on Page class and control ID
    /// </summary>
    [ToolboxData("<{0}:AutoRadioButton runat=server />")]
    [DefaultProperty("ID")]
    public class AutoRadioButton : GlobalizedRadioButton
    {
        /// <summary>
        /// Creates a new AutoRadioButton
        /// </summary>
        public AutoRadioButton()
        {
            // Set here as well, so the Auto getter reports true before the first render.
            this.auto = true;
        }
        /// <summary>
        /// Writes out the control
        /// </summary>
        /// <param name="output">Output stream</param>
        protected override void Render(HtmlTextWriter output)
        {
            // Re-applied on each render, so setting Auto to false has no effect on this class.
            this.auto = true;
            base.Render(output);
        }
    }
}
