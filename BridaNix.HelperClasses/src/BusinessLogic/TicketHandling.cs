using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using EvbeDex.Common;
using EvbeDex.Common.Text;
using EvbeDex.Web;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.BusinessLogic
{
	public class TicketHandling
	{
		public static int GetCustomFieldConflictCount(int TicketID_Secondary, int ticketId)
		{
			CustomDataFieldInTicketEntity[] ticketSecondaryConflicts, ticketConflicts;
			GetCustomFieldConflicts(TicketID_Secondary, ticketId, out ticketSecondaryConflicts, out ticketConflicts);
			// Both arrays always have the same length, so the secondary count is also the pair
			// count.
			return ticketSecondaryConflicts.Length;
		}

		public static void GetCustomFieldConflicts(int TicketID_Secondary, int ticketId, out CustomDataFieldInTicketEntity[] ticketSecondaryConflicts, out CustomDataFieldInTicketEntity[] ticketConflicts)
		{
			List<CustomDataFieldInTicketEntity> ticketDataFields = CustomDataFieldInTicketEntity.GetByTicketID(ticketId);
			List<CustomDataFieldInTicketEntity> ticketSecondaryDataFields = CustomDataFieldInTicketEntity.GetByTicketID(TicketID_Secondary);

			List<CustomDataFieldInTicketEntity> ticketConflictsList = new List<CustomDataFieldInTicketEntity>();
			// The two result lists are filled together, so index i in one always pairs with index
			// i in the other.
			List<CustomDataFieldInTicketEntity> ticketSecondaryConflictsList = new List<CustomDataFieldInTicketEntity>();

			foreach (CustomDataFieldInTicketEntity primaryEntity in ticketDataFields)
			{
				foreach (CustomDataFieldInTicketEntity secondaryEntity in ticketSecondaryDataFields)
				{
					if (primaryEntity.CustomFieldID == secondaryEntity.CustomFieldID)
					{
						// Values count as equal after trimming and ignoring case, so " Red" and
						// "red" are not a conflict.
						if (primaryEntity.DataContent.Trim().ToLowerInvariant() != secondaryEntity.DataContent.Trim().ToLowerInvariant())
						{
							ticketSecondaryConflictsList.Add(secondaryEntity);
							ticketConflictsList.Add(primaryEntity);
						}
						// Only the first secondary field with a matching CustomFieldID is compared
						// for each primary field.
						break;
					}
				}
			}

			ticketConflicts = ticketConflictsList.ToArray();
			ticketSecondaryConflicts = ticketSecondaryConflictsList.ToArray();
		}

		public static void AddComment(int ticketID, int userSavingComment, CommentTypeEntity.CommentTypes commentType, string comment)
		{
			// A null or whitespace-only comment is silently dropped and nothing is saved.
			if (comment == null) return;
			comment = comment.Trim();
			if (comment.Length <= 0) return;

			TicketCommentEntity ticketComment = new TicketCommentEntity
			                                    	{
			                                    		UserID = userSavingComment,
			                                    		CommentText = comment,
			                                    		CommentTypeID = (int) commentType,
			                                    		DateEnteredUTC = DateTime.UtcNow,
			                                    		IsIndexed = false,
			                                    		TicketID = ticketID
			                                    	};

			ticketComment.Save(userSavingComment);
		}

		public static string GetBccWithQualityControl(int userID, string bccIn)
		{
			string ret = bccIn;

			try
			{
				if (UserSettingsCache.GetBoolSetting(userID, UserSettingEntity.Keys.MonitorEnabled, false))
				{
					int percentage = UserSettingsCache.GetIntSetting(userID, UserSettingEntity.Keys.MonitorFrequency, 1);
					int counter = UserSettingsCache.GetIntSetting(userID, UserSettingEntity.Keys.MonitorCounter, 0);
					string qcEmail = UserSettingsCache.GetSetting(userID, UserSettingEntity.Keys.MonitorEmailAddress);

					// Make sure the QC address isn't a department POP address before incrementing the counter
					if (!IsADepartmentPOPEmail(qcEmail))
					{
						// With MonitorFrequency 4 and a stored counter of 2, this call makes it 3
						// and adds nothing. The next call reaches 4, appends the QC address and
						// stores 0, so every fourth mail gets the extra BCC. A frequency of 1 or
						// less adds it on every call.
						counter++;

						// check if reached reset count
						if (counter >= percentage)
						{
							// reset the counter and create the qc bcc email
							counter = 0;
							if (ret.Length > 0)
							{
								ret = ret + ";" + qcEmail;
							}
							else
							{
								ret = qcEmail;
							}
						}

						// The counter is stored on every counted call, not only on reset, so the
						// cycle continues across calls.
						UserSettingEntity.SetSetting(userID, UserSettingEntity.Keys.MonitorCounter, counter);
					}
				}
			}
			catch { }

			return ret;
		}

		public static void TakeOwnership(TicketEntity ticket, int userID)
		{
			// must be in this agents group to take the ticket, otherwise it should first
			// be transferred to the department or group of which they are a part
			if (UserInGroupCache.GetByGroupAndUserID(ticket.GroupID, userID) == null)
				throw new Exception("User must belong to the group in which the ticket resides to take ownership of it.");

			// The ticket stays in its department and group, and only the owner changes to userID.
			BridaNix.Business.Tickets.TicketAssignments.TransferTicket(ticket, userID, ticket.DepartmentID, ticket.GroupID, userID, InterfaceUsedTypes.AgentWebInterface, null);
		}

		public static void HandoffTickets(int userID, int targetGroupID, int targetUserID, bool includePinned)
		{
			// A groupID of 0 is passed for this overload.
			HandoffTickets(userID, 0, targetGroupID, targetUserID, includePinned);
		}

		public static void HandoffTickets(int userID, int groupID, int targetGroupID, int targetUserID, bool includePinned)
		{
			// get the list of tickets for the userID that will be transferred and pass off to the method that takes ticketEntity object lists
			GroupEntity targetGroup = GroupCache.Get(targetGroupID);

			// log a handoff event for this request
			UserEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.UserInGroup_HandoffTickets, targetUserID, userID, targetGroup.DepartmentID, targetGroup.GroupID);

			// handoff the tickets
			foreach (TicketEntity ticketEntity in TicketEntity.GetOpenByUser(userID, groupID, true))
			{
				// Pinned tickets stay with the user unless includePinned is set.
				if (includePinned || !ticketEntity.IsPinnedToAgent)
					BridaNix.Business.Tickets.TicketAssignments.TransferTicket(ticketEntity, userID, ticketEntity.DepartmentID, ticketEntity.GroupID, 0, InterfaceUsedTypes.AgentWebInterface, null);
			}
		}

		public static void MarkAsDeleted(int ticketID, int userID, bool IsSpam, InterfaceUsedTypes intType)
		{
			TicketEntity ticket = TicketEntity.Get(ticketID);

			// If it's already marked as deleted, then do nothing
			if (ticket.IsDeleted) return;

			TicketDebugLog.Append("Ticket marked as deleted - ticket number {0}", ticket.TicketNumber);
			// Saving IsDeleted before walking the links is what ends the recursion. A linked
			// ticket that links back to this one reloads it, sees IsDeleted and returns, so cycles
			// among links terminate.
			ticket.IsDeleted = true;
			ticket.DateDeletedUTC = DateTime.UtcNow;
			ticket.IsSpam = IsSpam;

			// If it's New or Open, switch it to closed
			if (ticket.TicketStatusID == (int)TicketStatusEntity.TicketStatusTypes.Open || ticket.TicketStatusID == (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer)
				ticket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Closed;

			ticket.Save(userID, intType);

			// Mark each of the linked tickets (and linked chats) as deleted too
			List<TicketLinkEntity> links = TicketLinkEntity.GetByTicketID(ticket.TicketID);
			// Deletion cascades through every link, so one call can delete a whole chain of
			// tickets and chats with the same spam flag.
			foreach (TicketLinkEntity link in links)
			{
				if (link.TicketID_Secondary != 0)
					MarkAsDeleted(link.TicketID_Secondary, userID, IsSpam, intType);
				if (link.ChatID != 0)
					ChatHandling.MarkAsDeleted(link.ChatID, userID, intType);
			}
		}

		public static void PurgeAllDeletedTickets(int userID)
		{
			// Get all the file paths to delete, then delete each file manually
			List<String> fileNames = QueryRunner.QueryStringList("select distinct TA.FileNameOnDisk from " + TicketEntity.TableName +
													" T " +
													"inner join " + TicketAttachmentEntity.TableName + " TA on T.TicketID = TA.TicketID " +
													"where T.IsDeleted = 1 and T.IsSpam = 0");
			String filePath;
			foreach (String fileName in fileNames)
			{
				// Path.GetFileName drops any directory part of the stored name, so only files
				// directly inside the attachment directory are deleted.
				filePath = Path.Combine(GlobalSettings.DynamicSiteInfo.AttachmentDirectory, Path.GetFileName(fileName));
				try
				{
					File.Delete(filePath);
				}
				catch
				{
					// Ignoring this and moving on since it's probably already cleaned out or is in use by the current request
				}
			}

			// Delete the links
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketLinkEntity.TableName +
					" where TicketID in (select TicketID from " + TicketEntity.TableName + " where IsDeleted = 1 and IsSpam = 0)");
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketLinkEntity.TableName +
					" where TicketID_Secondary in (select TicketID from " + TicketEntity.TableName + " where IsDeleted = 1 and IsSpam = 0)");

			// Delete the tickets
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketEntity.TableName +
					" where IsDeleted = 1 and IsSpam = 0");
		}

		public static void PurgeAllSpamTickets(int userID)
		{
			// Get all the file paths to delete, then delete each file manually
			List<String> fileNames = QueryRunner.QueryStringList("select distinct TA.FileNameOnDisk from " + TicketEntity.TableName +
													" T " +
													"inner join " + TicketAttachmentEntity.TableName + " TA on T.TicketID = TA.TicketID " +
													"where T.IsDeleted = 1 and T.IsSpam = 1");
			String filePath;
			foreach (String fileName in fileNames)
			{
				filePath = Path.Combine(GlobalSettings.DynamicSiteInfo.AttachmentDirectory, Path.GetFileName(fileName));
				try
				{
					File.Delete(filePath);
				}
				catch
				{
					// Ignoring this and moving on since it's probably already cleaned out or is in use by the current request
				}
			}

			// Delete the links
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketLinkEntity.TableName +
					" where TicketID in (select TicketID from " + TicketEntity.TableName + " where IsDeleted = 1 and IsSpam = 1)");
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketLinkEntity.TableName +
					" where TicketID_Secondary in (select TicketID from " + TicketEntity.TableName + " where IsDeleted = 1 and IsSpam = 1)");

			// Delete the tickets
			DataLayerShortcut.ExecuteNonQueryWithWait("delete from " + TicketEntity.TableName +
					" where IsDeleted = 1 and IsSpam = 1");
		}

		public static void PurgeDeletedTicket(int ticketID, int userID)
		{
			TicketEntityBase.Get(ticketID);

			// Delete each of the attachments for the ticket from disk
			List<TicketAttachmentEntity> attachments = TicketAttachmentEntityBase.GetByTicketID(ticketID);
			String filePath;
			foreach (TicketAttachmentEntity attachment in attachments)
			{
				// Resolving the path sits inside the try, so one bad attachment does not stop the
				// database purge.
				try
				{
					filePath = AttachmentStore.GetFullPhysicalPathCurrent(attachment);
					File.Delete(filePath);
				}
				catch
				{
					// Just ignore this and keep going - it probably means the file is already gone, or the request is using it, but we want to purge the entire ticket from the system
				}
			}

			// Purge the entire ticket from the database
			TicketEntity.PurgeFromDatabase(ticketID);
		}

		public static void SendAutoResponderIfNeeded(DepartmentEntity dept, TicketMessageEntity message, string originalMsgID)
		{
			// Send auto-responder if specified
			try
			{
				// Senders on the exclusion list and the system's own department POP mailboxes
				// never get a reply, so two automatic responders cannot answer each other forever.
				if (!AllowAutoResponding(message.FromAddress)) //prevent an infinite autoresponding loop!
					return;

				if (!dept.IsAutoResponderEnabled || dept.AutoResponderID == 0)
					// Don't need any autoresponders
					return;

				string emailBodyToCheck = message.BodyText.Trim();
				// Mail with only an HTML body is converted to text so the bounce check still sees
				// its wording.
				if (emailBodyToCheck.Length == 0)
					emailBodyToCheck = HtmlConverter.HtmlToPlainText(message.BodyHtml);

				// A sender without '@' gets no reply, and neither does mail that reads as a
				// delivery failure notice.
				if (!IsBounce(emailBodyToCheck) && message.FromAddress.IndexOf('@') != -1)
					SendAutoResponse(dept, message, originalMsgID);
			}
			catch (Exception ex)
			{
				// Autoresponse failures are reported and swallowed, so they never stop the caller
				// from processing the ticket.
				ProblemHandler.ReportProblem(ex, "Failed to send autoresponse mail for a customer submitted ticket (" + message.TicketID + ")", true, false);
			}
		}

		/// <summary>
		/// Will check the email against exclusions list as well as check for a department POP address
		/// </summary>
		/// <returns>false if it should be excluded, true if ok</returns>
		public static bool AllowAutoResponding(string emailAddress)
		{
			foreach (string exclusion in GlobalSettings.Settings.DB_AutoResponderExclusions)
			{
				// An exclusion is a case-lowered substring match, so "example.com" excludes every
				// address containing it. Blank entries are skipped.
				if (exclusion.HasValue() && emailAddress.IndexOfInvariant(exclusion.ToLowerInvariant()) >= 0)
					return false;
			}

			return !IsADepartmentPOPEmail(emailAddress);
		}

		public static bool IsBounce(string bodyText)
		{
			return bodyText.IndexOfInvariant("could not deliver message to the following recipient") != -1;
		}

		/// <summary>
		/// Sends an autoresponse.
		/// </summary>
		/// <param name="dept"></param>
		/// <param name="message">The TicketMessage.</param>
		private static void SendAutoResponse(DepartmentEntity dept, TicketMessageEntity message, string originalMsgID)
		{
			string from = String.Empty;

			try
			{
				// Use the department's brandID to lookup the proper webpath
				string webPath = GlobalSettings.Settings.HttpAbsolutePath;
				// The brand's root URL is preferred. FullWebPath is used only when neither the
				// brand nor HttpAbsolutePath yields a path.
				BrandEntity brand = BrandCache.Get(dept.BrandID);
				if (brand != null)
					webPath = brand.GetLongestRootUrl(GlobalSettings.Settings.HttpAbsolutePath);

				// If not set, use the default path
				if (String.IsNullOrEmpty(webPath))
					webPath = GlobalSettings.Settings.FullWebPath;

				// Retrieve some objects
				AutoResponderEntity autoResponder = AutoResponderEntity.Get(dept.AutoResponderID);
				SmtpAccountEntity smtpAccount = SmtpAccountEntity.Get(dept.SmtpAccountID);

				// With no SMTP account or autoresponder configured, the problem is reported and no
				// mail is written.
				if (smtpAccount == null || autoResponder == null)
				{
					ProblemHandler.ReportProblem("Cannot send auto-responder.  SMTP settings or AutoResponder not set for department",
							true, false);
					return;
				}

				// Get email address only
				try
				{
					// Only the bare address is kept from the From header. A parse failure becomes
					// an exception carrying the raw value.
					from = MailHelper.GetEmailAddress(message.FromAddress);
				}
				catch (Exception ex)
				{
					throw new Exception(String.Format("Invalid from address: {0} ({1})",
						message.FromAddress, ex.Message));
				}

				// Fail as necessary
				if (from.Trim().Length == 0)
					throw new Exception(String.Format("Blank from address: {0}", message.FromAddress));

				string body;
				TicketEntity ticket = TicketEntity.Get(message.TicketID);

				// Replace the [#TICKETNUMBER#] or #TICKETNUMBER# token with the ticket number
				body = autoResponder.Body.Replace("[#TICKETNUMBER#]", "[" + ticket.TicketNumber + "]").Replace("#TICKETNUMBER#", "[" + ticket.TicketNumber + "]");

				// Replace the [#DEPARTMENTNAME#] or #DEPARTMENTNAME# token with the department's name
				body = body.Replace("[#DEPARTMENTNAME#]", TranslationHelper.GetTranslation(dept.DisplayName))
					.Replace("#DEPARTMENTNAME#", TranslationHelper.GetTranslation(dept.DisplayName));

				List<TicketMessageEntity> messages = TicketMessageEntity.GetByTicket(ticket.TicketID, true);
				// The first message returned for the ticket is used as the customer's message for
				// the KB search and for the quoted contents.
				TicketMessageEntity customerMessage = messages[0];

				// Try to query KB for any specific responses matching this email but fail gracefully if not
				try
				{
					if (body.IndexOf("[#KBSEARCHRESULTS#]") != -1)
					{
						if (!EffectiveRolePermissions.HasOneOrMoreKBCategories(RoleEntity.Role_Everyone))
							body = body.Replace("[#KBSEARCHRESULTS#]", "");
						else
						{
							var results = new System.Text.StringBuilder();
							string searchTerms = customerMessage.Subject + " " + customerMessage.BodyContent;

							// The search column has an 8,000 byte limit - chopping off 5k as a buffer
							if (searchTerms.Length > 5000)
								searchTerms = searchTerms.Substring(0, 5000);

							var searchresults = BridaNix.HelperClasses.Searching.SearchHelper.SearchKBArticles(HtmlConverter.HtmlToPlainText(searchTerms),
								autoResponder.KbSearchMaxResults, autoResponder.KbSearchCategoryID, false, true, dept.BrandID, dept.LanguageID, true);

							if (searchresults.Count > 0)
							{
								GlobalSettings.Settings.Load(GlobalSettings.SettingsLocation.Database);

								results.Append("<ol>");
								foreach (var entity in searchresults)
								{
									var article = entity.TheArticle;
									results.AppendFormat("<li><a href=\"{0}\" target=\"_blank\">{1}</a></li> \r\n", WebPath.Combine(new string[] { webPath, UrlFactory.KBArticlePageNoVR(article.KbArticleID, article.Subject) }), article.Subject);
								}
								results.Append("</ol>");
								body = body.Replace("[#KBSEARCHRESULTS#]", results.ToString());
							}
							else
								body = body.Replace("[#KBSEARCHRESULTS#]", "");
						}
					}
				}
				catch
				{
					body = body.Replace("[#KBSEARCHRESULTS#]", "");
				}

				// Replace the [#VIEWTICKETONLINE#] or #VIEWTICKETONLINE# token with a link to view the ticket
				try
				{
					if (body.IndexOf("[#VIEWTICKETONLINE#]") != -1)
					{
						string linkText = System.Web.HttpUtility.HtmlEncode(autoResponder.ViewOnlineLinkText);
						if (linkText.Trim().Length == 0) linkText = GlobalStrings.ViewTicketOnline;
						// The link is only built when a web path is known, the link is enabled and
						// there is link text. Otherwise the token is removed.
						if ((webPath.Length > 0) && (autoResponder.ViewOnlineLinkEnabled) && (linkText.Trim().Length > 0))
						{
							// The sender address and the ticket's verification hash travel in the
							// link, and the address is URL-encoded.
							string path = WebPath.Combine(new string[] { webPath, String.Format("Main/frmTicket.aspx?ticketnumber={0}&email={1}&h={2}", ticket.TicketNumber, System.Web.HttpUtility.UrlEncode(from), ticket.VerificationHash) });
							body = body.Replace("[#VIEWTICKETONLINE#]", String.Format("<a href='{0}' target='_blank'>{1}</a>", path, linkText));
						}
						else
							body = body.Replace("[#VIEWTICKETONLINE#]", "");
					}
				}
				catch
				{
					body = body.Replace("[#VIEWTICKETONLINE#]", "");
				}

				// Replace the [#CLIENTEMAILCONTENTS#] or #CLIENTEMAILCONTENTS# token with the client's email contents
				try
				{
					if (body.IndexOf("[#CLIENTEMAILCONTENTS#]") != -1)
					{
						var clientEmailContent = new System.Text.StringBuilder();
						clientEmailContent.Append("<hr />");
						clientEmailContent.AppendFormat("<b>From:</b> {0}<br />", System.Web.HttpUtility.HtmlEncode(customerMessage.FromAddress));
						clientEmailContent.AppendFormat("<b>Sent:</b> {0} {1}<br />", customerMessage.DateReceivedUTC.ToLocalTime().ToLongDateString(),
								customerMessage.DateReceivedUTC.ToLocalTime().ToShortTimeString());
						clientEmailContent.AppendFormat("<b>To:</b> {0}<br />", System.Web.HttpUtility.HtmlEncode(customerMessage.ToAddress));
						clientEmailContent.AppendFormat("<b>Subject:</b> {0}<br /><br />", System.Web.HttpUtility.HtmlEncode(customerMessage.Subject));
						if (!string.IsNullOrEmpty(customerMessage.BodyHtml))
							clientEmailContent.Append(customerMessage.BodyHtml);
						else
							clientEmailContent.Append(HtmlConverter.PlainTextToHtmlNoDecode(customerMessage.BodyText));
						body = body.Replace("[#CLIENTEMAILCONTENTS#]", clientEmailContent.ToString());
					}
				}
				catch
				{
					body = body.Replace("[#CLIENTEMAILCONTENTS#]", "");
				}

				// Generate the text and html body, and encode them, and build and store a message
				string textBody = body;
				EncodedResult textBodyResult = Encoder.EncodeBodyString(HtmlConverter.EmbeddableHtmlToPlainTextWithAConvert(textBody),
					GlobalSettings.Settings.EmailTextEncoding);
				body = textBodyResult.text;

				string htmlBody = textBody;
				EncodedResult htmlBodyResult = Encoder.EncodeBodyString(htmlBody, GlobalSettings.Settings.EmailTextEncoding);
				htmlBody = htmlBodyResult.text;
				// In multipart/alternative the last part is the preferred one (RFC 2046), so the
				// HTML part is added after the plain-text part.
				Abderaware.Net.Mime.Message m = new Abderaware.Net.Mime.Message("multipart", "alternative");

				Abderaware.Net.Mime.Part textPart = new Abderaware.Net.Mime.Part("text", "plain");
				textPart.Body = body;
				// The charset is removed before it is added so the part never carries two charset
				// parameters.
				textPart.ContentSubtypeParameters.Remove("charset");
				textPart.ContentSubtypeParameters.Add("charset", textBodyResult.encoding.BodyName);
				textPart.Headers["Content-Transfer-Encoding"] = new Abderaware.Net.Mime.Header("Content-Transfer-Encoding",
					textBodyResult.transferEncoding == EncodedResult.TransferEncodings.QP ? "quoted-printable" : "7bit");
				m.Parts.Add(textPart);

				Abderaware.Net.Mime.Part htmlPart = new Abderaware.Net.Mime.Part("text", "html");
				htmlPart.Body = htmlBody;
				htmlPart.ContentSubtypeParameters.Remove("charset");
				htmlPart.ContentSubtypeParameters.Add("charset", htmlBodyResult.encoding.BodyName);
				htmlPart.Headers["Content-Transfer-Encoding"] = new Abderaware.Net.Mime.Header("Content-Transfer-Encoding",
						htmlBodyResult.transferEncoding == EncodedResult.TransferEncodings.QP ? "quoted-printable" : "7bit");
				m.Parts.Add(htmlPart);

				EncodedResult subject = Encoder.EncodeHeaderString(String.Format("re: [{0}] {1}",
					ticket.TicketNumber, message.Subject), GlobalSettings.Settings.EmailTextEncoding, "Subject: ");
				m.Subject = subject.text;

				EncodedResult friendlyFrom = Encoder.EncodeHeaderString(smtpAccount.FromFriendlyName, GlobalSettings.Settings.EmailTextEncoding, "From: \"", false);
				m.From = StringUtilities.ToFriendlyEmail(smtpAccount.FromAddress, friendlyFrom.text);
				m.ReplyTo = m.From;
				m.To = GetEmails(from);
				m.Date = Abderaware.Net.Mime.Rfc822DateTime.ToString(DateTime.Now);
				Abderaware.Net.Mime.Header header = new Abderaware.Net.Mime.Header()
				                                    	{
				                                    		Name = "Message-ID",
				                                    		Value = String.Format("<{0}{1}>", Guid.NewGuid().ToString().Replace("-", ""), "@BridaNix")
				                                    	};

				m.Headers.Add(header);

				// Auto-Submitted: auto-replied (RFC 3834) marks this as an automatic reply, so
				// other responders can suppress answering it.
				header = new Abderaware.Net.Mime.Header()
				         	{
				         		Name = "Auto-Submitted",
				         		Value = "auto-replied"
				         	};

				m.Headers.Add(header);

				// If we have the original msg id, add it to the headers
				if (!String.IsNullOrEmpty(originalMsgID))
				{
					header = new Abderaware.Net.Mime.Header()
					         	{
					         		Name = "In-Reply-To",
					         		Value = originalMsgID
					         	};

					m.Headers.Add(header);
				}

				// Store the department ID in the header
				List<string> recipients = MailHelper.ExtractEmailAddresses(from);
				m.Headers.Add(new Abderaware.Net.Mime.Header("x-st-department", dept.DepartmentID.ToString()));
				m.Headers.Add(new Abderaware.Net.Mime.Header("x-st-recipients", MailHelper.GetXRecipientHeaderValue(recipients)));
				// The message is written as an .eml file into the outgoing spool directory rather
				// than sent here. A GUID name without dashes keeps spool files from colliding.
				string messageFile = Guid.NewGuid().ToString().Replace("-", "") + ".eml";
				string fileName = Path.Combine(GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut, messageFile);
				m.WriteToFile(fileName);
				m.Dispose();
			}
			catch (Exception ex)
			{
				// Every failure is rethrown with the parsed and original sender and the ticket ID.
				// SendAutoResponderIfNeeded catches it and reports it.
				throw new Exception("Failed to send autoresponse to " + from + " (originally " + message.FromAddress
					+ ") for Ticket ID " + message.TicketID + "\r\n\r\nException:\r\n" + ex);
			}
		}

		private static string GetEmails(string toText)
		{
			return GetEmails(toText, string.Empty);
		}

		private static string GetEmails(string toText, string excludeAddress)
		{
			excludeAddress = excludeAddress.ToLowerInvariant();
			toText = toText.Replace('<', ' ').Replace('>', ' ').Replace(',', ' ').Replace(';', ' ').Replace('"', ' ');
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			foreach (string email in toText.Split(' '))
			{
				// Empty pieces from repeated spaces and display-name words fail the '@' test. The
				// exclusion is case-insensitive, and an empty exclusion matches nothing.
				if (email.IndexOf('@') > -1 && EmailParser.IsValidEmail(email) && email.ToLowerInvariant() != excludeAddress)
				{
					if (buffer.Length != 0)
						buffer.Append(',');
					buffer.AppendFormat("<{0}>", email);
				}
			}
			return buffer.ToString();
		}

		public static bool IsADepartmentEmail(string emailAddress)
		{
			return IsADepartmentEmail(emailAddress, null);
		}

		public static bool IsADepartmentPOPEmail(string emailAddress)
		{
			return IsADepartmentPOPEmail(emailAddress, null);
		}

		/// <summary>
		/// Checks if the given e-mail address is a POP account belonging to an active department.
		/// </summary>
		/// <param name="emailAddress">The e-mail address to check.</param>
		/// <param name="excludeDeptID">The DepartmentID to exclude from the check, or null if no exclusions apply.</param>
		/// <returns></returns>
		public static bool IsADepartmentPOPEmail(string emailAddress, int? excludeDeptID)
		{
			foreach (PopAccountEntity popAccount in PopAccountEntity.GetAll())
			{
				if (excludeDeptID != null)
				{
					if (excludeDeptID.Value.Equals(popAccount.DepartmentID))
						continue;
				}

				DepartmentEntity department = DepartmentCache.Get(popAccount.DepartmentID);
				// Only active, non-internal departments with a non-blank login name count, and the
				// comparison is an exact, case-insensitive match of the whole address.
				if (!department.IsDeleted && !department.IsInternal && popAccount.LoginName.HasValue() && emailAddress.EqualsInvariant(popAccount.LoginName))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Checks if the given e-mail address is a POP or SMTP account belonging to an active department.
		/// </summary>
		/// <param name="emailAddress">The e-mail address to check.</param>
		/// <param name="excludeDeptID">The DepartmentID to exclude from the check, or null if no exclusions apply.</param>
		public static bool IsADepartmentEmail(string emailAddress, int? excludeDeptID)
		{
			// check POP accounts
			if (IsADepartmentPOPEmail(emailAddress, excludeDeptID))
			{
				return true;
			}
			// check Smtp accounts
			foreach (SmtpAccountEntity smtpAccount in SmtpAccountEntity.GetAll())
			{
				foreach (DepartmentEntity department in DepartmentEntity.GetBySmtpAccountID(smtpAccount.SmtpAccountID))
				{
					if (department != null && !department.IsDeleted && !department.IsInternal)
					{
						if (excludeDeptID != null)
						{
							if (department.DepartmentID.Equals(excludeDeptID.Value))
								continue;
						}

						if (smtpAccount.FromAddress.HasValue() && emailAddress.EqualsInvariant(smtpAccount.FromAddress))
							return true;
					}
				}
			}
			return false;
		}

		public static void SendForwardToAgent(TicketEntity ticket)
		{
			// Tickets with no agent or sitting in the queue are never forwarded.
			if (ticket.UserID == 0 || ticket.UserID == UserEntity.User_Queue)
				return;

			// Get the user's forward address
			UserEntity user = UserCache.GetByUserID(ticket.UserID);
			SendForwardToAgent(ticket, user);
		}

		public static void SendForwardToAgent(TicketEntity ticket, UserEntity user)
		{
			if (user == null)
				return;
			if (user.IsDeleted)
				return;
			if (!UserSettingsCache.GetBoolSetting(user.UserID, UserSettingEntity.Keys.ForwardingEnabled, false))
				return;
			string forwardAddress = UserSettingsCache.GetSetting(user.UserID, UserSettingEntity.Keys.ForwardingAddress);
			if (string.IsNullOrEmpty(forwardAddress))
				return;
			// Make sure that the forward address isn't a current department POP3 account
			if (IsADepartmentPOPEmail(forwardAddress))
				return;

			string contents, subject = ticket.Subject;

			// Merge all child messages together, stopping at the first customer message found (backwards)
			List<TicketMessageEntity> ticketMessages = TicketMessageEntity.GetByTicket(ticket.TicketID, true);
			string currentBody;
			contents = "";
			List<TicketAttachmentEntity> attachments = new List<TicketAttachmentEntity>();

			// Iterate all messages, merging them into one contents and adding attachments
			bool customerMessageFound = false;
			// Messages are merged in the order returned until the first customer message, which is
			// included and then ends the loop. Later messages are not forwarded.
			foreach (TicketMessageEntity t in ticketMessages)
			{
				if (t.MessageDirection != TicketMessageEntity.Direction_FromCustomer)
				{
					if (customerMessageFound)
						break;
				}

				// Only customer messages contribute attachments to the forward.
				if (t.MessageDirection == TicketMessageEntity.Direction_FromCustomer)
					attachments.AddRange(TicketAttachmentEntity.GetByReply(t.TicketMessageID));

				// Preset the subject to use
				subject = string.Format("fw: [{0}] {1}",
					ticket.TicketNumber, TicketHelperFunctions.StripDownEmailSubject(t.Subject, true));

				// if message is an outgoing message, then just pull the content
				// but if message is an incoming type then merge and forward it.  always use html if available and not plain amongst emails and replies
				if (t.MessageDirection == TicketMessageEntity.Direction_FromCustomer)
				{
					currentBody = t.BodyHtml.Trim();
					if (currentBody.Length == 0)
						currentBody = HtmlConverter.PlainTextToHtml(System.Web.HttpUtility.HtmlEncode(t.BodyText));
				}
				else
					//  already in html
					currentBody = t.BodyContent;

				// Handle an HTML page, and delimit messages if more than the customer message
				if (contents.Length > 0)
				{
					contents = contents + "<br/><div>" + TicketHelperFunctions.GetEmailHeadersAreaHtml(t) + "</div><br/>";
				}

				// append the new body to the bottom of the body string
				contents = contents + currentBody;

				//  handle setting the subject suffix for the client's message
				if (t.MessageDirection == TicketMessageEntity.Direction_FromCustomer)
				{
					customerMessageFound = true;
					subject = subject + String.Format(" (from {0})", t.FromAddress);
					break;
				}
			}

			// Add the suffix that includes the ticket ID
			contents = MailHelper.AppendForwardSuffixToHtmlBody(contents, ticket.TicketNumber);

			// Get the department email address, to use as the From
			DepartmentEntity assignedDept = DepartmentCache.Get(ticket.DepartmentID);
			SmtpAccountEntity assignedDeptAccount = SmtpAccountEntity.Get(assignedDept.SmtpAccountID);
			string from = StringUtilities.ToFriendlyEmail(assignedDeptAccount.FromAddress, assignedDeptAccount.FromFriendlyName);

			// Send the reply
			MailHelper.AddMessageToSpool(ticket.TicketNumber, "", assignedDept, forwardAddress, from, subject, string.Empty, string.Empty, contents, true, attachments.ToArray(), MessageType.TicketReply);

			// Log the event
			TicketEventLogEntity.StoreEvent(EventTypeEntity.EventTypes.Ticket_ForwardSent, ticket, user.UserID, InterfaceUsedTypes.Email);
		}

		public static void EnsureTicketAssigned(TicketEntity ticket, TicketDistributionMethods? method)
		{
			// Verify the agent is still active and valid
			int previousUserID = ticket.UserID;
			UserEntity agentUser = UserCache.GetByUserID(ticket.UserID);
			if (agentUser == null || ticket.UserID == UserEntity.User_Queue || agentUser.IsDeleted)
			{
				// User is no longer valid, so wipe it out
				ticket.UserID = UserEntity.User_Queue;
			}

			//user is valid so ensure that they are active for ticket assignments and still a member of the ticket's group.
			if (ticket.UserID != UserEntity.User_Queue && ticket.UserID != 0)
			{
				//ensure that the user is in the currently assigned group, else throw it in the queue
				UserInGroupEntity uig = UserInGroupCache.GetByGroupAndUserID(ticket.GroupID, ticket.UserID);
				// A ticket pinned to an agent stays with them even when they are inactive for
				// tickets, but only while they remain in the ticket's group.
				if (uig == null || (!uig.IsActiveForTickets && !ticket.IsPinnedToAgent))
				{
					//remove from the agent and throw it in the queue
					ticket.UserID = UserEntity.User_Queue;
				}
				else if (ticket.IsPinnedToAgent || uig.IsActiveForTickets)
				{
					//user belongs to the group and is flagged to accept tickets so just return.
					return;
				}
			}

			if (ticket.UserID == UserEntity.User_Queue)
			{
				// Restore the UserID for the ticket, then try to transfer it (so the info is handled properly in the logs)
				ticket.UserID = previousUserID;

				// When no available agent takes the ticket, it is assigned to the queue in its
				// current department and group.
				if (!BridaNix.Business.Tickets.TicketAssignments.AssignTicketToAvailableAgent(ticket, UserEntity.User_Queue, InterfaceUsedTypes.Email, method))
				{
					// Assign the ticket to the default department, forcing it to end in the queue
					BridaNix.Business.Tickets.TicketAssignments.AssignTicket(ticket, ticket.DepartmentID, ticket.GroupID, UserEntity.User_Queue, UserEntity.User_Queue, InterfaceUsedTypes.Email);
				}
			}
		}

		public static void RedistributeTickets(int UserID, GroupEntity group, InterfaceUsedTypes interfaceType, bool includePinned)
		{
			List<TicketEntity> tickets = TicketEntity.GetOpenByUser(UserID, group.GroupID, false);
			foreach (TicketEntity ticket in tickets)
			{
				if (includePinned || !ticket.IsPinnedToAgent)
				{
					// Each ticket has its own try, so one failed transfer is reported and the
					// remaining tickets are still redistributed.
					try
					{
						// The order is transfer, then make sure an agent was actually assigned,
						// then forward to that agent.
						BridaNix.Business.Tickets.TicketAssignments.TransferTicket(ticket, UserID, group.DepartmentID, group.GroupID, 0, interfaceType, null);
						EnsureTicketAssigned(ticket, null);
						SendForwardToAgent(ticket);
					}
					catch (Exception ex)
					{
						ProblemHandler.ReportProblem(ex, "Error handing-off ticket", true, false);
					}
				}
			}
		}
	}
}
