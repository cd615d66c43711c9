/*
 * Delivers one queued MIME message file over SMTP on a background thread. Start creates that
 * thread once; the thread reads the custom x-st headers from the file, then picks an SMTP account
 * from the message type, department or brand, and hands the file to an SmtpDeliverySession. When
 * the headers name a reply, it writes the delivery result back onto that ticket message. If
 * delivery failed, it also keeps a raw copy of the message. IsFinished and SuccessfullyDelivered
 * are the only results a caller can read, and both logging events are raised on the delivery
 * thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using EvbeDex.Common.SmtpClient;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using static BridaNix.MRS.HelperClasses.GlobalSettings;
using EvbeDex.Common;
using EvbeDex.Common.Text;
using EvbeDex.SmarterMail.Mime;

namespace BridaNix.HelperClasses.Email
{
	/// <summary>
	/// This class handles the encompasing of an SMTP session to another host.
	/// </summary>
	public class SmtpSession
	{
		#region Private Variables
		/// <summary>
		/// Path to file being sent
		/// </summary>
		private readonly string filePath = "";

		/// <summary>
		/// Thread this session will run on
		/// </summary>
		private Thread runThread = null;

		/// <summary>
		/// Lock object to sync the start call
		/// </summary>
		private readonly object runThreadLockObj = new object();
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="messageFilePath">Path to the email to send</param>
		public SmtpSession(string messageFilePath)
		{
			// Only the path is stored here; the file is not opened until the delivery thread runs.
			filePath = messageFilePath;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets if the session has finished
		/// </summary>
		public bool IsFinished { get; private set; }

		/// <summary>
		/// Gets if the session was successful
		/// </summary>
		public bool SuccessfullyDelivered { get; private set; }

		/// <summary>
		/// Gets if the session is running
		/// </summary>
		public bool IsRunning
		{
			// This is false both before Start and after the thread ends, so callers use IsFinished
			// to tell those two cases apart.
			get { return (runThread != null && runThread.IsAlive); }
		}
		#endregion

		#region Events
		/// <summary>
		/// Event for logging exceptions
		/// </summary>
		public event LogDelegate logException;

		/// <summary>
		/// Event for logging in general
		/// </summary>
		public event LogDelegate logComment;
		#endregion

		#region Public Methods
		/// <summary>
		/// Starts the delivery of the message.
		/// </summary>
		public void Start()
		{
			// The lock makes the null check and the thread creation one step, so two concurrent
			// Start calls cannot create two threads.
			lock (runThreadLockObj)
			{
				//Protects against start being called twice by instance holder
				if (runThread != null)
					return;

				// runThread is never reset to null, so a finished session cannot be started again.
				runThread = new Thread(DeliverMessage) { Name = "SmtpSession" };
				runThread.Start();
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The outer finally sets IsFinished even when header parsing or sending throws, and the
		/// inner catch routes the exception to logException instead of letting it escape the
		/// thread.
		/// </summary>
		private void DeliverMessage()
		{
			if (logComment != null)
				logComment("Starting delivery of " + filePath);

			try
			{
				try
				{
					int deptID, brandID;
					long replyID;
					MessageType messageType;
					// When the x-st-recipients header is missing, this returns an empty list with
					// deptID, brandID and replyID all -1 and the type TicketReply.
					ICollection<string> recipientList = ExtractDeliveryInfo(filePath, out deptID, out brandID, out replyID, out messageType);
					DeliverMessage(filePath, deptID, brandID, replyID, messageType, recipientList);
				}
				catch (Exception ex)
				{
					if (logException != null)
						logException("Exception in delivery thread: " + ex.ToString());
				}
			}
			finally
			{
				if (logComment != null)
					logComment("Ending delivery of " + filePath);

				IsFinished = true;
			}
		}

		/// <summary>
		/// Settings are chosen in this order: Alert uses the brand's account, Admin uses the global
		/// settings, other types use the department's account when one was found, and the brand's
		/// account otherwise. The Alert and brand branches return without sending when the brand
		/// has no account, which leaves SuccessfullyDelivered false.
		/// </summary>
		private void DeliverMessage(string filePathIn, int deptID, int brandID, long replyID, MessageType messageType, IEnumerable<string> recipientList)
		{
			DepartmentEntity dept = null;
			if (deptID > 0)
				dept = DepartmentCache.Get(deptID);

			// The default brand is used whenever the brand header was absent or not positive.
			BrandEntity brand = BrandCache.DefaultBrand();
			if (brandID > 0)
				brand = BrandCache.Get(brandID);

			SmtpClientSessionSettings settings = new SmtpClientSessionSettings();
			settings.recipientList = GetRecipientList(recipientList);
			if (messageType == MessageType.Alert)
			{
				if (brand.SmtpAccountID == null)
					return;

				SmtpAccountEntity alertSMTPAccount = SmtpAccountEntity.Get((int) brand.SmtpAccountID);

				settings.senderAddress = alertSMTPAccount.FromAddress;
				settings.smtpServer = alertSMTPAccount.ServerName;
				settings.smtpServerPort = alertSMTPAccount.ServerPort;
				settings.authenticate = alertSMTPAccount.UseAuthentication;
				settings.authUserName = alertSMTPAccount.LoginName;
				settings.authPassword = alertSMTPAccount.Password;
				settings.useSSL = alertSMTPAccount.UseSSL;
			}
			else if (messageType == MessageType.Admin)
			{
				settings.senderAddress = Settings.AlertEmailAddress;
				settings.smtpServer = Settings.SmtpServer;
				settings.smtpServerPort = Settings.SmtpPort;
				settings.authenticate = Settings.EnableSmtpAuth;
				settings.authUserName = Settings.SmtpAuthUserName;
				settings.authPassword = Settings.SmtpAuthPassword;
				settings.useSSL = Settings.SmtpUseSSL;
			}
			else if (dept != null)
			{
				SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(dept.SmtpAccountID);

				settings.senderAddress = smtpAccount.FromAddress;
				settings.smtpServer = smtpAccount.ServerName;
				// This gives a port of 0 the value 25, the same rule that the check after the
				// branches applies to every other source.
				settings.smtpServerPort = smtpAccount.ServerPort == 0 ? 25 : smtpAccount.ServerPort;
				settings.authenticate = smtpAccount.UseAuthentication;
				settings.authUserName = smtpAccount.LoginName;
				settings.authPassword = smtpAccount.Password;
				settings.useSSL = smtpAccount.UseSSL;
			}
			else
			{
				if (brand.SmtpAccountID == null)
					return;

				SmtpAccountEntity brandSmtpAccount = SmtpAccountEntity.Get(brand.SmtpAccountID.Value);

				settings.senderAddress = brandSmtpAccount.FromAddress;
				settings.smtpServer = brandSmtpAccount.ServerName;
				settings.smtpServerPort = brandSmtpAccount.ServerPort;
				settings.authenticate = brandSmtpAccount.UseAuthentication;
				settings.authUserName = brandSmtpAccount.LoginName;
				settings.authPassword = brandSmtpAccount.Password;
				settings.useSSL = brandSmtpAccount.UseSSL;
			}

			if (settings.smtpServerPort == 0)
				settings.smtpServerPort = 25;

			// This fallback name is used only if reading the machine name throws.
			string hostName = "example";
			try
			{
				hostName = Environment.MachineName;
			}
			catch { }
			// hostName is static and so shared by every SmtpDeliverySession; it is set again
			// before each send.
			SmtpDeliverySession.hostName = hostName;
			SmtpDeliverySession smtpDeliverySession = new SmtpDeliverySession();
			smtpDeliverySession.logEvent += smtpDeliverySession_logEvent;

			smtpDeliverySession.SendFile(settings, filePathIn);
			// Only messages that carry a positive x-st-replyid update a ticket message.
			if (replyID > 0)
				UpdateReplyDeliveryStatus(smtpDeliverySession, replyID, filePathIn);

			// This flag follows messageAccepted alone, so a message with some rejected recipients
			// still counts as delivered here even though its ticket message is marked Failed.
			SuccessfullyDelivered = smtpDeliverySession.messageAccepted;
		}

		/// <summary>
		/// Records the outcome on the ticket message; failures also keep a copy of the raw message.
		/// </summary>
		private static void UpdateReplyDeliveryStatus(SmtpDeliverySession smtpDeliverySession, long replyID, string filePathIn)
		{
			TicketMessageEntity entity = TicketMessageEntity.GetByTicketMessageID(replyID);

			// Success needs both an accepted message and zero rejected recipients; one rejected
			// address out of several marks the whole reply Failed.
			if (smtpDeliverySession.messageAccepted && smtpDeliverySession.rejectedRecipientCount == 0)
			{
				entity.DeliveryStatus = (int)MessageDeliveryStatus.Success;
				entity.Save(0, InterfaceUsedTypes.BackgroundProcess);
				return;
			}
			else
			{
				if (smtpDeliverySession.completionStatus == SmtpSessionCompletionStatus.ConnectionTimeout)
					entity.DeliveryStatus = (int)MessageDeliveryStatus.Failed;
				else
					entity.DeliveryStatus = (int)MessageDeliveryStatus.Failed;

				// An empty failure text is stored as "Unknown", so a failed reply always has some
				// error text.
				entity.LastDeliveryError = smtpDeliverySession.FailureText;
				if (entity.LastDeliveryError.Length == 0)
					entity.LastDeliveryError = "Unknown";
			}

			// The raw copy is made only when no raw content file is linked yet, so failing the
			// same reply again does not add further copies.
			if (entity.FileIDRawContent == 0)
			{
				try
				{
					// A setting below 1 means the whole file is copied; a positive value is in KB
					// and becomes a byte count, for example 64 gives 65536.
					int maxKB = Settings.DB_RawContentMaxKB;
					if (maxKB < 1)
						maxKB = Int32.MaxValue; //Meaning unlimited to us due to cutting off content
					else
						maxKB *= 1024; //Put in to bytes

					string newFileName = Guid.NewGuid().ToString().Replace("-", "") + ".eml"; //Use eml extension to differentiate raw mime messages
					string newFilePath = Path.Combine(DynamicSiteInfo.RawContentDirectory, newFileName);

					if (maxKB == Int32.MaxValue) //Whole file
						File.Copy(filePathIn, newFilePath);
					else //Truncate content to apply limitations
					{
						// The buffer is the size of the limit, and a single Read fills at most
						// that many bytes; only bytesRead bytes are written, so a file smaller
						// than the limit is copied whole.
						byte[] trash = new byte[maxKB];
						FileStream fs = null;
						try
						{
							fs = new FileStream(filePathIn, FileMode.Open, FileAccess.Read);
							int bytesRead = fs.Read(trash, 0, trash.Length);
							fs.Close();
							fs.Dispose();
							fs = null;

							fs = new FileStream(newFilePath, FileMode.Create, FileAccess.Write);
							fs.Write(trash, 0, bytesRead);
							fs.Close();
						}
						catch
						{ }
						finally
						{
							if (fs != null) //Dispose for exceptions
								fs.Dispose();
						}
					}

					FileEntity fe = new FileEntity
								  {
										FileNameOnDisk = "RawContent\\" + newFileName,
										CRC = 0L,
										FileNameOriginal = newFileName,
										Length = (int)(new FileInfo(newFilePath).Length)
								  };
					fe.Save();

					entity.FileIDRawContent = fe.FileID;
				}
				catch
				{ }
			}

			// This save runs whether or not the raw copy succeeded, because any failure in that
			// block is swallowed.
			entity.Save(0, InterfaceUsedTypes.BackgroundProcess);
		}

		/// <summary>
		/// Log lines from the delivery session are raised through logException, not logComment.
		/// </summary>
		private void smtpDeliverySession_logEvent(string logLine)
		{
			if (logException != null)
				logException(logLine);
		}

		/// <summary>
		/// Each address becomes one Recipient, in the same order.
		/// </summary>
		private static List<EvbeDex.Common.SmtpClient.Recipient> GetRecipientList(IEnumerable<string> recipientAddressList)
		{
			List<EvbeDex.Common.SmtpClient.Recipient> recipientList = new List<EvbeDex.Common.SmtpClient.Recipient>();
			foreach (string addr in recipientAddressList)
				recipientList.Add(new EvbeDex.Common.SmtpClient.Recipient(addr));

			return recipientList;
		}

		private static ICollection<string> ExtractDeliveryInfo(string filePath, out int deptID, out int brandID, out long replyID, out MessageType messageType)
		{
			MimeReader reader = new MimeReader(filePath);

			messageType = MessageType.TicketReply;
			deptID = -1;
			brandID = -1;
			replyID = -1;
			string brandIDStr = reader.Header["x-st-brand"];
			string replyIDStr = reader.Header["x-st-replyid"];
			string deptIDStr = reader.Header["x-st-department"];
			string recipients = reader.Header["x-st-recipients"];
			string messageTypeStr = reader.Header["x-st-messagetype"];

			if (string.IsNullOrEmpty(recipients))
				return new List<string>();

			// A value that is not numeric makes Parse throw, which the caller's catch logs, so
			// nothing is sent.
			if (!string.IsNullOrEmpty(brandIDStr))
				brandID = Int32.Parse(brandIDStr.Trim());
			if (!string.IsNullOrEmpty(deptIDStr))
				deptID = Int32.Parse(deptIDStr.Trim());
			if (!string.IsNullOrEmpty(replyIDStr))
				replyID = long.Parse(replyIDStr.Trim());

			// Matching ignores case, and a missing or unrecognised type falls to TicketReply.
			messageTypeStr = messageTypeStr == null ? "" : messageTypeStr.ToLowerInvariant();
			switch (messageTypeStr)
			{
				case "admin":
					messageType = MessageType.Admin;
					break;
				case "alert":
					messageType = MessageType.Alert;
					break;
				default:
					messageType = MessageType.TicketReply;
					break;
			}

			List<string> emailAddresses = new List<string>(EmailParser.GetEmailAddresses(recipients));

			//Eliminate any recipients which go to any departments (to prevent looping emails)
			emailAddresses.RemoveAll(p => TicketHandling.IsADepartmentPOPEmail(p));

			// If every recipient was a department address, this list is empty.
			return emailAddresses;
		}
		#endregion
	}
}
