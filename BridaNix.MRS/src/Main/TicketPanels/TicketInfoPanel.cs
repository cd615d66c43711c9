/*
 * Renders a small table for one ticket showing its number, a status label and its creation date in
 * the user's time zone.
 */
using System;
using System.Web;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.TicketPanels
{
	public class TicketInfoPanel : TicketSideControlBase
	{
		protected override void OnLoad(EventArgs e)
		{
			Title = Data.Strings.Main.TicketPanels.TicketInfoPanel.Title;
			base.OnLoad(e);
		}

		protected string StatusString
		{
			get
			{
				// Open and active shows `Open`; open and inactive shows waiting-for-customer; any
				// non-open status shows `Closed`, whatever its active flag is.
				if (TheTicketStatus.IsOpen && TheTicketStatus.IsActive) return GlobalStrings.Open;
				if (TheTicketStatus.IsOpen && !TheTicketStatus.IsActive) return Data.Strings.Main.TicketPanels.TicketInfoPanel.WaitingForCustomer;
				return GlobalStrings.Closed;
			}
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			writer.Write("<table class='cDataTable'>");
			WriteValue(writer, GlobalStrings.TicketNumber, TheTicket.TicketNumber);
			WriteValue(writer, GlobalStrings.Status, StatusString);
			WriteValue(writer, Data.Strings.Main.TicketPanels.TicketInfoPanel.Created, UserHelper.PortalUser.TimeZone.ConvertFromUtc(TheTicket.DateOpenedUTC).ToShortDateString());
			writer.Write("</table>");
		}

		protected void WriteValue(HtmlTextWriter writer, string label, string value)
		{
			// The label and value are written into the cells exactly as given.
			writer.Write("<tr><td class='LongLabel'>{0}</td><td class='ar'>{1}</td></tr>", label, value);
		}
	}
}
