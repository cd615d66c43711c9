using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls; 
using EvbeDex.Web.Localization;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using EvbeDex.Web;
using EvbeDex.Web.ValidatedControls;  
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses; 
using BridaNix.HelperClasses.Security;
using BridaNix.Data;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses.BusinessLogic;
using System.IO;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Reply form that appends a customer message with up to five attachments to the ticket,
	/// reactivates it and notifies the agent.
	/// </summary>
	public class TicketReplyForm : TicketSideControlBase
	{
		/// <summary>
		/// Controls
		/// </summary>
		protected VLabel BodyLabel;
		protected TextBox BodyText;
		protected SimpleButton CancelButton;
		protected SimpleButton SubmitButton;
		protected FileUpload UploadControl1;
		protected FileUpload UploadControl2;
		protected FileUpload UploadControl3;
		protected FileUpload UploadControl4;
		protected FileUpload UploadControl5;
		protected VLabel UploadLabel;

		/// <summary>
		/// Sets the focus to the message body
		/// </summary>
		public override void Focus()
		{
			EnsureChildControls();
			BodyText.Focus();
		}

		/// <summary>
		/// Creates all of the child controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			BodyLabel = new VLabel();
			BodyLabel.IsRequired = true;
			BodyLabel.Text = Strings.Main.TicketPanels.TicketReplyForm.MessageBody;
			Controls.Add( BodyLabel );

			BodyText = new TextBox();
			BodyText.Width = Unit.Percentage( 100 );
			BodyText.Rows = 4;
			BodyText.TextMode = TextBoxMode.MultiLine;
			// View state is off for the body, so a failed submit does not keep its text through
			// view state.
			BodyText.EnableViewState = false;
			Controls.Add( BodyText );

			UploadLabel = new VLabel();
			UploadLabel.IsRequired = false;
			UploadLabel.Text = GlobalStrings.Attachment;
			Controls.Add( UploadLabel );

			UploadControl1 = new FileUpload();
			UploadControl1.Width = Unit.Pixel( 300 );
			UploadControl1.CssClass = "fileupload";
			Controls.Add( UploadControl1 );

			UploadControl2 = new FileUpload();
			UploadControl2.Width = Unit.Pixel( 300 );
			UploadControl2.CssClass = "fileupload";
			Controls.Add( UploadControl2 );

			UploadControl3 = new FileUpload();
			UploadControl3.Width = Unit.Pixel( 300 );
			UploadControl3.CssClass = "fileupload";
			Controls.Add( UploadControl3 );

			UploadControl4 = new FileUpload();
			UploadControl4.Width = Unit.Pixel( 300 );
			UploadControl4.CssClass = "fileupload";
			Controls.Add( UploadControl4 );

			UploadControl5 = new FileUpload();
			UploadControl5.Width = Unit.Pixel( 300 );
			UploadControl5.CssClass = "fileupload";
			Controls.Add( UploadControl5 );

			SubmitButton = new SimpleButton();
			SubmitButton.Text = Strings.Main.TicketPanels.TicketReplyForm.Submit;
			SubmitButton.Click += new EventHandler( SubmitButton_Click );
			Controls.Add( SubmitButton );

			CancelButton = new SimpleButton();
			CancelButton.Text = GlobalStrings.Cancel;
			CancelButton.Click += new EventHandler( CancelButton_Click );
			Controls.Add( CancelButton );

			base.CreateChildControls();
		}

		/// <summary>
		/// The handler for cancelling the filling in of the reply form (gets triggered when the cancel button is clicked)
		/// </summary>
		/// <param name="args">Arguments for the event that was triggered</param>
		public delegate void CancelButtonHandler( object sender, EventArgs args );
		/// <summary>
		/// The event that gets triggered when a reply is sent
		/// </summary>
		public event ReplySentHandler ReplySent;
		/// <summary>
		/// The event that gets triggered when the cancel button is clicked
		/// </summary>
		public event CancelButtonHandler CancelButtonClicked;
		/// <summary>
		/// The handler for the event that gets triggered when a reply is sent
		/// </summary>
		/// <param name="args">Arguments passed in for the event that sent the reply</param>
		public delegate void ReplySentHandler( object sender, EventArgs args );

		/// <summary>
		/// Cancels the reply form
		/// </summary>
		/// <param name="sender">The object that triggered the cancel click event</param>
		/// <param name="e">The arguments passed in from the click event</param>
		private void CancelButton_Click( object sender, EventArgs e )
		{
			if ( CancelButtonClicked != null )
			{
				CancelButtonClicked( this, new EventArgs() );
			}
		}

		/// <summary>
		/// Handles the submit button click and sends a reply to the agent
		/// </summary>
		/// <param name="sender">The object that called the event</param>
		/// <param name="e">The event arguments</param>
		private void SubmitButton_Click( object sender, EventArgs e )
		{
			// The body is trimmed before the empty check, so whitespace-only input counts as
			// missing.
			BodyText.Text = BodyText.Text.Trim();
			if ( BodyText.Text.Length == 0 )
			{
				( Page as HelperClasses.CustomPage ).ResultFailure = Strings.Main.TicketPanels.TicketReplyForm.ErrorRequired;
			}
			else if ( !frmNewTicket.CheckAttachment( UploadControl1 ) || !frmNewTicket.CheckAttachment( UploadControl2 ) || !frmNewTicket.CheckAttachment( UploadControl3 ) || !frmNewTicket.CheckAttachment( UploadControl4 ) || !frmNewTicket.CheckAttachment( UploadControl5 ) )
			{
				( Page as HelperClasses.CustomPage ).ResultFailure = BridaNix.Data.Strings.Main.frmNewTicket.ErrorDisallowedAttachment;
			}
			else
			{
				DepartmentEntity departmentEntity = DepartmentCache.Get( TheTicket.DepartmentID );
				bool ticketIsActive = TheTicket.TicketStatusID == (int)TicketStatusEntity.TicketStatusTypes.Open;

				// Only the first message returned is inspected. It stays a "first message" when
				// that message went to the customer, or when there are no messages at all.
				List<TicketMessageEntity> messages = TicketMessageEntity.GetByTicket( TheTicket.TicketID, true );
				bool firstMessage = true;
				foreach ( TicketMessageEntity message in messages )
				{
					if ( message.MessageDirection != TicketMessageEntity.Direction_ToCustomer )
					{
						firstMessage = false;
					}
					break;
				}

				// The idle timer restarts when the ticket was not active, or when the only prior
				// traffic went to the customer.
				if ( firstMessage || !ticketIsActive )
				{
					TheTicket.IdleStartTimeUTC = DateTime.UtcNow;
				}

				// A ticket with no customer user is claimed by the replying portal user.
				if ( TheTicket.UserID_Customer == 0 )
				{
					TheTicket.UserID_Customer = UserHelper.PortalUser.UserID;
				}

				// Clearing IsIndexed queues the ticket for reindexing so the new reply becomes
				// searchable.
				TheTicket.IsIndexed = false;
				TheTicket.ReplyCountIn += 1;
				TheTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
				// The ticket is saved before the message, and the message save replaces TheTicket
				// through its out parameter. Later steps therefore work on the reloaded ticket.
				TheTicket.Save( UserHelper.PortalUser.UserID, InterfaceUsedTypes.UserWebInterface );

				TicketMessageEntity newMessage = new TicketMessageEntity();
				// The body is HTML-encoded before storing, because the message is shown as HTML
				// content.
				newMessage.BodyText = HttpUtility.HtmlEncode( BodyText.Text );
				newMessage.DateReceivedUTC = DateTime.UtcNow;
				newMessage.DeliveryStatus = (int)BridaNix.HelperClasses.Email.MessageDeliveryStatus.Success;
				newMessage.FromAddress = TheTicket.CustomerEmailAddress;
				newMessage.ToAddress = BridaNix.HelperClasses.Translation.TranslationHelper.GetTranslation( departmentEntity.DisplayName );
				newMessage.MessageDirection = TicketMessageEntity.Direction_FromCustomer;
				newMessage.Subject = TheTicket.Subject;
				newMessage.TicketID = TheTicket.TicketID;
				newMessage.ToCustomer = false;
				newMessage.UserID_From = UserHelper.PortalUser.UserID;
				newMessage.IsFirstMessageOfTicket = false;
				newMessage.ShowAllMessageContent = true;

				newMessage.Save( UserHelper.PortalUser.UserID, InterfaceUsedTypes.UserWebInterface, out TheTicket );
				// Attachments are saved after the message so they can reference its assigned
				// TicketMessageID.
				SaveAttachment( newMessage, UploadControl1 );
				SaveAttachment( newMessage, UploadControl2 );
				SaveAttachment( newMessage, UploadControl3 );
				SaveAttachment( newMessage, UploadControl4 );
				SaveAttachment( newMessage, UploadControl5 );

				// The ticket must have an owner before the forward is sent to the agent.
				TicketHandling.EnsureTicketAssigned( TheTicket, null );
				TicketHandling.SendForwardToAgent( TheTicket );
      
				// Listeners are told only after a successful save; validation failures only set
				// ResultFailure.
				if ( ReplySent != null )
				{
					ReplySent( this, new EventArgs() );
				}
			}
		}

		/// <summary>
		/// Saves a ticket attachment to a file
		/// </summary>
		/// <param name="theUploader">The input control for a file to upload</param> 
		private void SaveAttachment( TicketMessageEntity message, FileUpload theUploader )
		{
			// Uploads are ignored when attachments are disabled, even if the browser posted a
			// file.
			if ( theUploader.HasFile && Global.Settings.DB_SubmitTickets_AllowAttachments )
			{
				string fileName = BridaNix.HelperClasses.BusinessLogic.AttachmentHelper.FixFilename( theUploader.FileName );
				// The on-disk name is made unique per ticket, while the cleaned original name is
				// kept for display.
				string fileNameOnDisk = AttachmentStore.GetUniqueFilenameForTicket( TheTicket.TicketID, fileName );
				string filePath = AttachmentStore.GetNewAttachmentPhysicalPath( fileNameOnDisk );

				int length = 0;
				uint crc = 0;
			  BridaNix.HelperClasses.BusinessLogic.AttachmentHelper.SaveAttachmentToDisk( filePath, theUploader.FileBytes, out length, out crc );
				// A zero length means nothing was written, so any partial file is removed and no
				// attachment record is created.
				if ( length == 0 )
				{
					if ( File.Exists( filePath ) )
					{
						File.Delete( filePath );
					}
					return;
				}

				TicketAttachmentEntity attachment = new TicketAttachmentEntity();
				attachment.FileNameOriginal = fileName;
				attachment.FileNameOnDisk = fileNameOnDisk;
				attachment.TicketID = message.TicketID;
				attachment.TicketMessageID = message.TicketMessageID;
				attachment.CidTagName = "";
				// The unsigned CRC is widened to long so that values at or above 2^31 stay
				// positive.
				attachment.CRC = (long)crc;
				attachment.Length = length;
				attachment.CreationDateUTC = DateTime.UtcNow;

				attachment.Save();
			}
		}

		/// <summary>
		/// Handles the load event of the control and sets up the control to be ready for rendering
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnLoad( EventArgs e )
		{
			Title = Strings.Main.TicketPanels.TicketReplyForm.Title;
			base.OnLoad( e );
		}

		/// <summary>
		/// Handles the init event of the control
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnInit( EventArgs e )
		{
			base.OnInit( e );
		}

		/// <summary>
		/// Handles the pre-render event of the control and allows the control to change any properties before it gets rendered
		/// </summary>
		/// <param name="e">The event arguments</param>
		protected override void OnPreRender( EventArgs e )
		{
			// The form is hidden only for tickets that are both closed and locked; a closed but
			// unlocked ticket can still be answered, which reopens it.
			if ( !TheTicketStatus.IsOpen && TheTicketStatus.IsLocked )
			{
				Visible = false;
			}

			base.OnPreRender( e );
		}

		/// <summary>
		/// Handles the rendering of the control
		/// </summary>
		/// <param name="writer">The html text writer</param>
		protected override void RenderChildren( HtmlTextWriter writer )
		{
			writer.Write( "<table class='cDataTable'>" );

			writer.Write( "<tr>" );
			writer.Write( "<td class=\"MedFixedLabel\">" );
			BodyLabel.RenderControl( writer );
			writer.Write( "</td><td>" );
			BodyText.RenderControl( writer );
			writer.Write( "</td>" );
			writer.Write( "</tr>" );

			// The setting decides how many upload boxes are rendered, from one to five. Higher
			// values still show five, and zero or less hides the attachment row.
			int maxAttachments = Global.Settings.DB_MaxAttachmentsInPortal;
			if ( Global.Settings.DB_SubmitTickets_AllowAttachments && maxAttachments >= 1 )
			{
				writer.Write( "<tr>" );
				writer.Write( "<td class=\"MedFixedLabel\">" );
				if ( maxAttachments > 1 )
				{
					// With more than one box shown, the label switches to its plural resource.
					UploadLabel.ResourceIDGlobal = "@Attachments";
				}
				UploadLabel.RenderControl( writer );
				writer.Write( "</td><td>" );
				if ( maxAttachments >= 1 )
				{
					UploadControl1.RenderControl( writer );
				}
				if ( maxAttachments >= 2 )
				{
					writer.Write( "<br />" );
					UploadControl2.RenderControl( writer );
				}
				if ( maxAttachments >= 3 )
				{
					writer.Write( "<br />" );
					UploadControl3.RenderControl( writer );
				}
				if ( maxAttachments >= 4 )
				{
					writer.Write( "<br />" );
					UploadControl4.RenderControl( writer );
				}
				if ( maxAttachments >= 5 )
				{
					writer.Write( "<br />" );
					UploadControl5.RenderControl( writer );
				}
				writer.Write( "</td>" );
				writer.Write( "</tr>" );
			}

			writer.Write( "<tr>" );
			writer.Write( "<td class=\"MedFixedLabel\"></td><td>" );
			SubmitButton.RenderControl( writer );
			writer.Write( " " );
			CancelButton.RenderControl( writer );
			writer.Write( "</td>" );
			writer.Write( "</tr>" );

			writer.Write( "</table>" );
		}
	}
}
