/*
 * Provides a side panel whose button sends the visitor to the new-ticket form. The button is
 * created with the panel, added to Controls and wired in OnInit so its Click can fire on postback,
 * and it is then drawn by hand inside RenderChildren. OnInit also sets the panel invisible.
 */
using System;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;
using EvbeDex.Web;
using BridaNix.Business;
using BridaNix.Data;
using static BridaNix.Data.Strings.Main.TicketPanels;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Summary description for StartTicket.
	/// </summary>
	public class StartTicketPanel : CustomerSidePanelBase
	{
		protected Button StartButton = new Button();

		protected override void OnInit(EventArgs e)
		{
			Visible = false;

			// The button is added to the control tree before base.OnInit so it takes part in
			// postback event handling.
			Controls.Add(StartButton);
			StartButton.Text = BridaNix.Data.Strings.Main.TicketPanels.StartTicketPanel.StartNewTicket;
			StartButton.Click += new EventHandler(StartButton_Click);
			
			base.OnInit(e);
		}

		private void StartButton_Click(object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the current response.
			Page.Response.Redirect(WebPath.VirtualAppPath + "Main/frmNewTicket.aspx");
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Title = GlobalStrings.NewTicket;
		}

		protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer)
		{
			writer.Write("<div class='cDescription'>{0}</div>", BridaNix.Data.Strings.Main.TicketPanels.StartTicketPanel.Description);
			writer.Write("<table class='cDataTable'>");
			writer.Write("<tbody>");
			writer.Write("<tr><td>");
			// RenderChildren is overridden, so the button is rendered explicitly inside the table
			// cell.
			StartButton.RenderControl(writer);
			writer.Write("</td></tr>");
			writer.Write("</tbody></table>");
		}
	}
}
