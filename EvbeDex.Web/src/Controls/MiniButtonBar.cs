using System;
using System.Collections.Generic;
using System.Web.UI;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// A button for the MiniButtonBar control
	/// </summary>
	public class MiniButtonBarButton
	{

		#region "Rendering"

		/// <summary>
		/// Renders the button
		/// </summary>
		public string Render(string Theme, string ClientID)
		{
			string command = this.ClientSideCommand;
			// The semicolon keeps "{3} return false;" valid, e.g. "DoSave()" becomes "DoSave();
			// return false;". The return false stops the browser following "#".
			if (!command.EndsWith(";")) command += ";";
			// Ids are ClientID_Key_Enabled and ClientID_Key_Disabled, e.g. "Bar1_save_Enabled".
			// The disabled image starts hidden so script can swap the two.
			return string.Format("<a class=\"MiniButtonBarAnchor\" href=\"#\" onclick=\"{3} return false;\" id=\"{4}_Enabled\"><img src=\"{0}\" alt=\"{2}\" title=\"{2}\" /></a><img src=\"{1}\" id=\"{4}_Disabled\" style=\"display: none\" />", new object[]{WebPath.VirtualSkinPath + Theme + "/Images/Icons/MiniButtonBar/" + this.ImageFile, WebPath.VirtualSkinPath + Theme + "/Images/Icons/MiniButtonBar/" + this.DisabledImageFile, this.Text, command, ClientID + "_" + this.Key});
		}

		#endregion

		/// <summary>
		/// The button's image file
		/// </summary>
		public string ImageFile = "";
		/// <summary>
		/// The button's disbled image
		/// </summary>
		public string DisabledImageFile = "";
		/// <summary>
		/// The button's key name - used for the client-side functions
		/// </summary>
		public string Key = "";
		/// <summary>
		/// The button's display text
		/// </summary>
		public string Text = "";
		/// <summary>
		/// The button's client-side javascript function to execute
		/// </summary>
		public string ClientSideCommand = "";

	}

	/// <summary>
	/// Mini-Button Bar control
	/// </summary>
	public class MiniButtonBar : System.Web.UI.WebControls.WebControl
	{
		/// <summary>
		/// Buttons live only in this list, not in view state, so AddButton must run on every
		/// request that renders the bar.
		/// </summary>
		private List<MiniButtonBarButton> buttonList = new List<MiniButtonBarButton>();
		/// <summary>
		/// Adds a button to the control
		/// </summary>
		/// <param name="key">The button's key name</param>
		/// <param name="Image">The Image File to be loaded on a button</param>
		/// <param name="DisabledImage">The Disabled Image File to be loaded</param>
		/// <param name="Text">A tool-tip for the button</param>
		/// <param name="ClientSideCommand">The client-side function to call when the button is pressed</param>
		public void AddButton(string key, string Image, string DisabledImage, string Text, string ClientSideCommand)
		{
			MiniButtonBarButton btn = new MiniButtonBarButton();
			btn.ImageFile = Image;
			btn.DisabledImageFile = DisabledImage;
			btn.Text = Text;
			btn.Key = key;
			btn.ClientSideCommand = ClientSideCommand;
			buttonList.Add(btn);
		}

		#region "Rendering"

		protected override void Render(HtmlTextWriter output)
		{
			output.Write("<div class=\"MiniButtonBar\" id=\"" + ClientID + "\">");
			int counter = 0;
			foreach (MiniButtonBarButton btn in buttonList)
			{
				// Passing the bar's ClientID keeps button element ids unique across bars on one
				// page.
				output.Write(btn.Render(this.Page.Theme, this.ClientID));
				counter++;
			}            
			output.Write("</div>");
		}
		#endregion        
	}
}
