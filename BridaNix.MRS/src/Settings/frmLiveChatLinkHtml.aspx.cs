using System;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HttpHandlers;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings
{
	/// <summary>
	/// UI to display HTML code to copy and paste into your web pages that many use the chat system. 
	/// </summary>
	public class frmLiveChatLinkHtml : CustomPage
	{
		/// <summary>
		/// The cancel button
		/// </summary>
		protected ButtonBarIcon CancelIcon;

		/// <summary>
		/// The head script code
		/// </summary>
		protected MultiLineTextSetting txtHead;

		/// <summary>
		/// The image script code
		/// </summary>
		protected MultiLineTextSetting txtImage;

		/// <summary>
		/// The note about replacing the ID tag
		/// </summary>
		protected TextSetting txtReplaceIDTag;

		/// <summary>
		/// Id of the chat image config
		/// </summary>
		protected int ChatImageConfigID;

		/// <summary>
		/// Initialize OnInit mnethod. Attach event handler
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Attached in OnInit so the handler is in place before postback events are raised.
			this.CancelIcon.Click += CancelIcon_Click;
			base.OnInit(e);
		}

		/// <summary>
		/// Page Load event handler. Sets page titles and HTML variables
		/// </summary>
		protected void Page_Load(object sender, EventArgs e)
		{
            Title = Data.GlobalStrings.LiveChatLinks;

			// Read on every request, postbacks included, because Page_Load runs before the click
			// handler that uses it.
			ChatImageConfigID = GetQueryInt("ChatImageConfigID");

			// Uses absolute URLs because the snippet is pasted into other web pages.
			txtHead.Text = string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", WebPath.HttpAbsoluteRootPathNoVirtualNS + CommonJSHandler.GetCommonJSLinkNoGuid(this, "Optional/ChatScripting"));
			// ControlID is left as literal text for the site owner to replace, as the ReplaceIDTag
			// note says; e.g. config 5 gives ChatScript.ashx?config=5&id=ControlID.
			txtImage.Text = string.Format("<script src=\"{0}/ChatScript.ashx?config={1}&id=ControlID\" type=\"text/javascript\"></script>", WebPath.HttpAbsoluteRootPathNS, ChatImageConfigID);
			txtReplaceIDTag.Text = PageString("ReplaceIDTag");
		}

		/// <summary>
		/// CancelIcon click handler. Takes client back to one of two urls depending on some condition.
		/// </summary>
		protected void CancelIcon_Click(object sender, EventArgs e)
		{
			// Zero and above return to the editor for that config; anything lower goes back to the
			// list.
			if (ChatImageConfigID > -1)
			{
				Response.Redirect("~/Settings/frmLiveChatLink.aspx?chatimageconfigid=" + ChatImageConfigID);
			}
			else
			{
				Response.Redirect("~/Settings/frmLiveChatLinks.aspx");
			}
		}
	}
}
