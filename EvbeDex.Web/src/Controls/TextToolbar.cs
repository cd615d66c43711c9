using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using System.ComponentModel;
using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// TextToolbar server control
	/// </summary>
	[ToolboxData("<{0}:TextToolbar runat=\"server\" />")]
	[DefaultProperty("Text")]
	public class TextToolbar : System.Web.UI.WebControls.Label 
	{
		/// <summary>
		/// Icon list
		/// </summary>
		public List<TextToolbarIcon> Icons = new List<TextToolbarIcon>();
		
		#region "Render Scripts"

		/// <summary>
		/// HTML Renderer
		/// </summary>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// The outer table carries the TextToolbar class, and each icon gets its own cell in
			// the inner row.
			writer.WriteLine("<table cellpadding=\"0\" cellspacing=\"0\" class=\"TextToolbar\"><tr><td>");
			writer.WriteLine("<table cellpadding=\"0\" cellspacing=\"0\"><tr>");
			foreach (TextToolbarIcon icon in Icons)
			{
				writer.WriteLine("<td class=\"TextToolbarIcon\">");
				icon.RenderIcon(writer);
				// The toolbar's Text is written after every icon, not once for the whole bar.
				if (this.Text != null && this.Text != "")
				{
					writer.Write(" " + this.Text);
				}
				writer.WriteLine("</td>");
			}
			writer.WriteLine("</tr></table></td></tr></table>");
		}
		#endregion
	}
	
	/// <summary>
	/// TextToolbarIcon server control
	/// </summary>
	public class TextToolbarIcon : System.Web.UI.WebControls.ImageButton
	{
		/// <summary>
		/// GUID for the icon - used for .js
		/// </summary>
		public string GUID;
		/// <summary>
		/// Sets up the GUID
		/// </summary>
		public TextToolbarIcon() : base()
		{
			// Every instance gets a new GUID, so it is not stable across requests.
			this.GUID = Guid.NewGuid().ToString();
		}
		
		/// <summary>
		/// Overridden Render method
		/// </summary>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			//Override this method so that it doesn't render to the screen - internally, the RenderIcon method
			//does the job of rendering.
		}
		
		/// <summary>
		/// Overriden OnLoad to check if post made the button click
		/// </summary>
		protected override void OnLoad( EventArgs e) 
		{					
			System.Web.HttpRequest CurRequest = HttpContext.Current.Request;
			// This matches the postback written by RenderIcon: target is this ClientID and
			// argument is "DoClick". It raises OnClick by hand with (0, 0), because a link click
			// carries no image coordinates.
			if (CurRequest.Form["__EVENTTARGET"] != null && CurRequest.Form["__EVENTTARGET"] == this.ClientID && CurRequest.Form["__EVENTARGUMENT"] != null && CurRequest.Form["__EVENTARGUMENT"] == "DoClick")
			{
				this.OnClick(new System.Web.UI.ImageClickEventArgs(0, 0));
			}
			base.OnLoad(e);
		}

		/// <summary>
		/// Renders the icon.  This does not follow normal rendering as to facilitate additional text inside the link.
		/// </summary>
		public void RenderIcon(HtmlTextWriter writer)
		{
			// AutoImageUrl is relative to the theme's 16x16 image folder, e.g. "bold.gif" becomes
			// skin path + theme + "/Images/16x16/bold.gif". If neither auto URL is set, ImageUrl
			// is left as assigned.
			if (!string.IsNullOrEmpty(this.AutoImageUrl) && this.AutoImageUrl.Trim().Length > 0)
				this.ImageUrl = WebPath.VirtualSkinPath + this.Page.Theme + "/Images/16x16/" + this.AutoImageUrl;
			// The toggled image wins only when the icon is toggled and ToggleAutoImageUrl is not
			// blank.
			if (this.HasToggle && this.IsToggled && !string.IsNullOrEmpty(this.ToggleAutoImageUrl) && this.ToggleAutoImageUrl.Trim().Length > 0)
				this.ImageUrl = WebPath.VirtualSkinPath + this.Page.Theme + "/Images/16x16/" + this.ToggleAutoImageUrl;
			else if (this.HasToggle && this.IsToggled && !string.IsNullOrEmpty(this.AutoImageUrl) && this.AutoImageUrl.Trim().Length > 0)
				this.ImageUrl = WebPath.VirtualSkinPath + this.Page.Theme + "/Images/16x16/" + this.AutoImageUrl;
				
			string Alt = "";
			if (!string.IsNullOrEmpty(ResourceIDGlobalAlt)) Alt = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ResourceIDGlobalAlt);
			// Double quotes become single quotes so the text cannot end the attribute. A blank or
			// missing resource writes no alt or title.
			if (!string.IsNullOrEmpty(Alt) && Alt.Trim().Length > 0) Alt = " alt=\"" + Alt.Replace('"','\'') + "\" title=\"" + Alt.Replace('"','\'') + "\" ";
			
			writer.WriteLine("<a" + Alt + " href=\"javascript:__doPostBack('" + this.ClientID + "', 'DoClick');\" class=\"" + (this.HasToggle && this.IsToggled ? "TextToolbarIconOn" : "TextToolbarIconOff") + "\">");
			// This calls ImageButton's own rendering, not the empty override above, so the image
			// sits inside the link.
			base.Render(writer);
			writer.WriteLine("</a>");
		}
		/// <summary>
		/// OnClick event - used to toggle control
		/// </summary>
		protected override void OnClick(System.Web.UI.ImageClickEventArgs e)
		{
			if (this.HasToggle)
			{
				// The state flips before the Click event is raised, so handlers see the new state.
				this.IsToggled = !this.IsToggled;
			}
			base.OnClick (e);
		}
		
		#region "Properties"
		
		/// <summary>
		/// Gets or sets the source of the image.
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		public string AutoImageUrl
		{
			get
			{				
				return (string)ViewState["AutoImageUrl"];
			}
			
			set
			{				
				ViewState["AutoImageUrl"] = value;				
			}			
		}
		
		/// <summary>
		/// Get or sets an optional resource ID for a global resource that, if present, will be used as the alt text for the icon instead of the ALT proeprty.
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		public string ResourceIDGlobalAlt
		{
			get
			{				
				return (string)ViewState["ResourceIDGlobalAlt"];
			}
			
			set
			{				
				ViewState["ResourceIDGlobalAlt"] = value;				
			}			
		}
		
		/// <summary>
		/// Gets or sets the source of the toggled image.
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue("")]
		public string ToggleAutoImageUrl
		{
			get
			{				
				return (string)ViewState["ToggleAutoImageUrl"];
			}
			
			set
			{				
				ViewState["ToggleAutoImageUrl"] = value;				
			}			
		}
		
		/// <summary>
		/// Gets and sets the toggled state.
		/// </summary>
		public bool IsToggled
		{
			get
			{       
				// Unset means not toggled.
				if (ViewState["IsToggled"] == null) return false; 
				return (bool)ViewState["IsToggled"];
			}
			
			set
			{          
				ViewState["IsToggled"] = value;    
			}  
		}
		
		/// <summary>
		/// Gets or sets the state of HasTogle
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue(false)]
		public bool HasToggle
		{
			get
			{				
				if (ViewState["HasToggle"] == null) return false;
				return (bool)ViewState["HasToggle"];
			}
			
			set
			{				
				ViewState["HasToggle"] = value;				
			}			
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether hover effect is enabled
		/// </summary>
		[Category("Appearance")]
		[Bindable(true)]
		[DefaultValue(true)]
		public bool HasHoverEffect
		{			
			get
			{				
				if (ViewState["HasHoverEffect"] == null) return true;
				return (bool)ViewState["HasHoverEffect"];
			}
			
			set
			{                
				ViewState["HasHoverEffect"] = value;                        
			}                       
		}                       
		
		#endregion
	}
}
