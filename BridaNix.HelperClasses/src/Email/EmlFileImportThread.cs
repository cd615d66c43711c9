using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using EvbeDex.Common.Text;
using EvbeDex.HyperControls;
using EvbeDex.SmarterMail.Mime;
using EvbeDex.Web;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses.LoginProviderProxy;
using BridaNix.HelperClasses.Translation;
using System.IO;
using System.Web;


namespace BridaNix.HelperClasses.Email
{
	/// <summary>
	/// Class used to spool in emails in EML files from BridaNix.Communications and suchlike
	/// and import them into the database.  This class was created to reduce the lower-bound delay
	/// as well as the upper bound delay.
	/// </summary>
	public class EmlFileImportThread
	{
		private readonly object locker = new object();

		/// <summary>
		/// the duplicate email checker
		/// </summary>
		public static DuplicateEmailChecker DupEmailChecker = new DuplicateEmailChecker(new TimeSpan(0, 30, 0), 3);

		/// <summary>
		/// The maximum length of the subject field.
		/// </summary>
		public const int MaxSubjectLength = 1024;

		/// <summary>
		/// the hold list of pop accounts we should skip over for the bit
		/// </summary>
		public static Dictionary<int, DateTime> Holds = new Dictionary<int, DateTime>();

		#region Fields

		private bool isRunning;
		private Thread runThread;

		#endregion

		/// <summary>
		/// Start the thread
		/// </summary>
		public void Start()
		{
			lock (locker)
			{
				if (isRunning || runThread != null && runThread.IsAlive)
					return;

				runThread = new Thread(DoWork);
				runThread.IsBackground = true;
				runThread.Name = "EmlFileImportThread";
				runThread.Start();
			}
		}

		/// <summary>
		/// Stop the thread
		/// </summary>
		public void Stop()
		{
			lock (locker)
			{
				isRunning = false;
			}
		}

		private void DoWork()
		{
			isRunning = true;

			try
			{
				while (isRunning)
				{
					// delay the specified lower bound between execution cycles (in case of no mails waiting to be retrieved)
					for (var i = 0; i < 100; i++)
					{
						if (!isRunning)
							break;

						Thread.Sleep(150);
					}

					ImportTickets();
				}
			}
			catch
			{
				isRunning = false;
			}
		}

		private void ImportTickets()
		{
			try
			{
				// Make sure we're ready to go
				if (Data.DatabaseUpgrade.NeedsUpgrade || !MRS.HelperClasses.Licensing.IsLicenseActivated)
					return;

				// Process POP accounts
				var accounts = Data.PopAccountEntity.GetAll();
                int failures; string problems;
				foreach (Data.PopAccountEntity pop in accounts)
				{
                    problems = ImportFromEmail(pop, out failures);
                    if (failures > 0)
                    {
                        var readTimeout = problems.IndexOf("Read timeout") == -1;
                        MRS.HelperClasses.ProblemHandler.ReportProblem(string.Format("FAILED TO IMPORT RETRIEVED MAIL FOR {0}!!!\r\n{1}", pop.PopAccountID, problems.Replace("<br>", "\r\n")), true, readTimeout);
                    }
				}
			}
			catch (ThreadAbortException)
			{
			}
			catch (Exception ex)
			{
				MRS.HelperClasses.ProblemHandler.ReportProblem(ex,
					"Could not import EML files into database", true, false);
			}
		}



		/// <summary>
		/// Imports emails from specified POP configuration (POP)
		/// </summary>
		/// <param name="pop">POP that we are retrieving emails from</param>
        /// <param name="failures">number of failures in importing</param>
		/// <returns>any status messages worthy of reporting</returns>
        public string ImportFromEmail(PopAccountEntity pop, out int failures)
        {
            DateTime holdtime;
            if (Holds.TryGetValue(pop.PopAccountID, out holdtime) && holdtime > DateTime.UtcNow)
            {
                failures = 0;
                return "";
            }
            Dictionary<string, UserEntity> htForwarding = new Dictionary<string, UserEntity>();
            DuplicateEmailChecker dup = DupEmailChecker;
            StringBuilder sb = new StringBuilder();
            failures = 0;
            try
            {

                if (pop.DepartmentID == 0)
                {
                    sb.AppendLine("Skipping (no department is attached to this pop account)");
                    return sb.ToString();
                }

                // Get the department
                DepartmentEntity dept = DepartmentCache.Get(pop.DepartmentID);
                if (dept.IsDeleted)
                {
                    sb.AppendLine("Skipping " + TranslationHelper.GetTranslation(dept.DisplayName) + " (this dept has been deleted)");
                    return sb.ToString();
                }

                // Get the front line group
                GroupEntity frontLineGroup = GroupCache.GetFrontLineGroup(dept.DepartmentID);
                if (frontLineGroup == null)
                {
                    sb.AppendLine("No front line group for " + TranslationHelper.GetTranslation(dept.DisplayName));
                    return sb.ToString();
                }

                // See where the import spool path is (where the communications user put em)
                string depSpoolPath = Path.Combine(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.SpoolDirectory, string.Format("IN-{0}", pop.PopAccountID));
                
                //spool directory doesn't exist so don't bother
                if (!Directory.Exists(depSpoolPath))
                    return sb.ToString();

                // Make sure the external software has write permission to the folder
                // If we don't have permission, don't pick up mail, just log that permission is wrong
                var haveWritePermission = false;
                var filename = Guid.NewGuid().ToString("n") + ".deleteme";
                try
                {
                    var fileFullPath = Path.Combine(depSpoolPath, filename);

                    File.WriteAllText(fileFullPath, "This file is a test of the inbound spool permissions.  It may be deleted.");
                    Thread.Sleep(250);
                    File.Delete(fileFullPath);
                    Thread.Sleep(750);

                    if (!File.Exists(fileFullPath))
                        haveWritePermission = true;
                    else
                        MRS.HelperClasses.ProblemHandler.ReportProblem("Problem Starting Inbound Spool - Check NTFS permissions for " + depSpoolPath + "\r\n", true, false);
                }
                catch (Exception ex)
                {
                    MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Problem Starting Inbound Spool - Check NTFS permissions for " + depSpoolPath + "\r\n", true, false);
                }

                try
                {
                    DirectoryInfo DI = new DirectoryInfo(depSpoolPath);
                    foreach (FileInfo fi in DI.GetFiles("*.deleteme"))
                    {
                        fi.Delete();
                    }
                }
                catch { }

                //most of the time we will be able to write to the folder
                if (haveWritePermission)
                {

                    // Grab a list of .eml files, just in the top directory (ignore excluded)
                    DirectoryInfo DI2 = new DirectoryInfo(depSpoolPath);
                    FileInfo[] emlFiles = DI2.GetFiles("*.eml", SearchOption.TopDirectoryOnly);
                    if (MRS.HelperClasses.GlobalSettings.Settings.DB_EmailDeliveryDelay > 0)
                    {
                        DateTime cutoffDate = DateTime.UtcNow.AddSeconds(-1 * MRS.HelperClasses.GlobalSettings.Settings.DB_EmailDeliveryDelay);
                        emlFiles = emlFiles.Where(f => f.CreationTimeUtc <= cutoffDate).ToArray();
                    }
                    var userdata = new PopUserData() {assignedTicketNumber = "", dept = dept, htForwarding = htForwarding, sb = sb, dup = dup};
                    foreach (FileInfo fi in emlFiles)
                    {
                        ImportEmailFile(fi.FullName, userdata, depSpoolPath);

                    }
                }
                else
                {
                    Holds[pop.PopAccountID] = DateTime.UtcNow.AddMinutes(5);
                }
            }
            catch (Exception ex)
            {
                failures++;
                sb.AppendLine("UNHANDLED EXCEPTION:\r\n" + ex);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Imports emails from the specified eml file
        /// </summary>
        /// <param name="fileName">file name to import</param>
        /// <param name="userdata">plumbing relevant to the current operation</param>
        /// <param name="depSpoolPath">the department spoll path to file under or not</param>
        public static void ImportEmailFile(string fileName, PopUserData userdata, string depSpoolPath)
        {
            List<MimePart> attachments = new List<MimePart>();
            StringBuilder sbHtml = new StringBuilder();
            StringBuilder sbText = new StringBuilder();

            string failDir = Path.Combine(depSpoolPath, "Failed");

            // Parse the header and stuff
            try
            {
                MimeParser parser = new MimeParser(fileName);

                MimePart primaryPart = parser.Parse();

                //If we have a mime error, or we were not able to parse anything
                //we want to move the multipart message and continue on
                if (primaryPart == null || primaryPart.Size == 0)
                {
                    MRS.HelperClasses.ProblemHandler.ReportProblem("Could not import downloaded message " + fileName + " - Moved to In-Failed folder", true, false);
                    try { Directory.CreateDirectory(failDir); }
                    catch{}
                    var emailPath = Path.Combine(failDir, Path.GetFileName(fileName));
                    File.Copy(fileName, emailPath);
                    File.Delete(fileName);
                    return;
                }

                // Go through all the parts linearly and collect the text, html and attachments
                List<MimePart> allParts = primaryPart.GetLinearPartList();
                foreach (MimePart part in allParts)
                {
                    if (part.IsPrimaryPlainTextPart)
                        sbText.Append(part.DecodeText(part.ReadPartData(fileName)));
                    else if (part.IsPrimaryHtmlPart)
                        sbHtml.Append(part.DecodeText(part.ReadPartData(fileName)));
                    else if (part.HasFilename || part.IsMarkedAsAttachment || part.IsCommonAttachmentType)
                        attachments.Add(part);
                }

                // Bounces are processed differently
                bool bounceMessage = IsBounceMessage(primaryPart);
                if (bounceMessage)
                    HandleBounceMessage(primaryPart, userdata, fileName, sbText, depSpoolPath);
                else
                    HandleRegularMessage(fileName, primaryPart, userdata, fileName, sbText, sbHtml, attachments);
            }
            catch (FormatException ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Could not import downloaded message " + fileName + " - Moved to In-Failed folder", true, true);
                try { Directory.CreateDirectory(failDir); }
                catch { }
                string emailPath = Path.Combine(failDir, Path.GetFileName(fileName));
                try
                {
                    File.Copy(fileName, emailPath);
                }
                catch
                {

                }
                try
                {
                    File.Delete(fileName);
                }
                catch
                {

                }

            }
            catch (Exception ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Could not import downloaded message " + fileName, true, true);
                try { Directory.CreateDirectory(failDir); }
                catch { }
                string emailPath = Path.Combine(failDir, Path.GetFileName(fileName));
                try
                {
                File.Copy(fileName, emailPath);

                }
                catch
                {

                }
                try
                {
                    File.Delete(fileName);

                }
                catch
                {

                }
            }

        }

        private static string CleanEmail(string FromAddress)
        {
            var fromaddressCleaned = "";
            try
            {
                foreach (var address in EmailParser.GetEmailAddressesWithRegex(FromAddress))
                {
                    fromaddressCleaned = address;
                    break;
                }
            }
            catch
            {
                
            }
            return fromaddressCleaned;
        }

        private static void HandleRegularMessage(string originalEmlFilename, MimePart primaryPart, PopUserData userdata, string fileName,  StringBuilder sbText, StringBuilder sbHtml, List<MimePart> attachments)
        {

            var pops = PopAccountEntity.GetByDepartmentID(userdata.dept.DepartmentID);
            var spoolDirName = Path.GetFileName(Path.GetDirectoryName(originalEmlFilename));
            var pop = pops.FirstOrDefault(p => string.Format("IN-{0}", p.PopAccountID) == spoolDirName) ?? pops[0];


            MessageInfo info = new MessageInfo();
            info.Parse(primaryPart);

            if (sbText.ToString().Length == 0)
                sbText.Append(HttpUtility.HtmlEncode(HtmlConverter.EmbeddableHtmlToPlainTextWithAConvert(sbHtml.ToString()).Trim()));
            else
                sbText = new StringBuilder(HttpUtility.HtmlEncode(sbText.ToString()));


            userdata.assignedTicketNumber = info.TicketNumber;


            UserEntity theAgent;
            bool foundAgent = FindAgentByEmail(info.FromAddressCleaned, out theAgent);
            if (!info.IsNewTicket && foundAgent && !info.FromAddressCleaned.EqualsInvariant(CleanEmail(info.TheTicket.CustomerEmailAddress)))
            {
                //only pass the message through to the customer when the agent's setting allows it
                if (UserSettingsCache.GetBoolSetting(theAgent.UserID, UserSettingEntity.Keys.ForwardingReplies, false))
                {
                    //see if the agent's personal emails have it in them by parsing out their additionalemailaddress and personal email address appended together
                    bool foundEmail = false;
                    string agentemails = theAgent.Email + ";" + UserSettingsCache.GetSetting(theAgent.UserID, UserSettingEntity.Keys.ForwardingAddress) + ";" + UserSettingsCache.GetSetting(theAgent.UserID, UserSettingEntity.Keys.AdditionalPersonalEmailAddresses);
                    foreach (var address in EmailParser.GetEmailAddressesWithRegex(agentemails))
                    {
                        if (info.FromAddressCleaned.EqualsInvariant(address))
                        {
                            foundEmail = true;
                            break;
                        }
                    }
                    if (foundEmail)
                    {
                        HandleOutgoingPassThroughEmail(originalEmlFilename, primaryPart, userdata, fileName, sbText, sbHtml, attachments, info, theAgent);

                        File.Delete(fileName);
                        return;
                    }
                    //else tickets from agents should process as normal, and fail and succeed as normal, and send autoresponders and flood control as always
                }
            }




            TicketStatusEntity tickstat;
            if (!info.IsNewTicket)
            {
                tickstat = TicketStatusCache.Get(info.TheTicket.TicketStatusID);
                if (!tickstat.IsOpen && tickstat.IsLocked)
                {
                    userdata.dup.CountReplyRecieved(info.FromAddress);
                    if (info.FromAddress.IndexOf('@') != -1 && !userdata.dup.IsRepeat(info.FromAddress))
                    {
                        MailHelper.SendTicketPermaClosedAutoResponse(userdata.dept, info.FromAddress, info.Subject);

                        Log(userdata.sb, "rejected message because ticket is marked as closed and locked\r\n");
                    }
                    // toss aside
                    File.Delete(fileName);
                    return;
                }
            }

            if (info.IsNewTicket)
                userdata.dup.CountReplyRecieved(info.FromAddress);

            if (info.IsNewTicket && !pop.AllowNewTickets)
            {
                // When disabled, not allowed to create a new ticket.
                if (info.FromAddress.IndexOf('@') != -1 && !userdata.dup.IsRepeat(info.FromAddress))
                {
                    MailHelper.SendNoEmailSubmissionsAutoResponse(userdata.dept, info.FromAddress, info.Subject);

                    Log(userdata.sb, "rejected new message without a ticket number with auto-response\r\n");
                }
                // toss aside
                File.Delete(fileName);
                return;
            }

            bool ticketIsNew = false;



            try
            {
                bool ticketWasOpen = true;

                // create new ticket
                if (info.IsNewTicket)
                {

                    //call out to a webservice to start creating a ticket
                    // only if enterprise, and only if webservice setting for ticket provider
                    Dictionary<int, string> customFields = new Dictionary<int, string>();
                    string message;
                    int? newDepartmentID;

                    if (!CallCustomTicketProvider(info.TicketNumber, userdata.dept, info.FromAddress, info.Subject, customFields, out message, out newDepartmentID))
                    {
                        Log(userdata.sb, "rejected new ticket because of web service result: " + message + "\r\n");
                        File.Delete(fileName);
                        return;
                    }

                    if (newDepartmentID.HasValue)
                    {
                        DepartmentEntity newDept = DepartmentCache.Get(newDepartmentID.Value);
                        if (newDept != null)
                            userdata.dept = newDept;
                    }



                    Log(userdata.sb, "opening a new ticket");

                    int assignedTo = 0;
                    GroupEntity gTicket = GroupCache.GetFrontLineGroup(userdata.dept.DepartmentID);
                    UserEntity theBestUser = TicketAssignments.GetBestUser(gTicket.GroupID);

                    if (theBestUser != null)
                    {
                        assignedTo = theBestUser.UserID;
                    }

                    // build the new ticket
                    info.TheTicket = new TicketEntity()
                    {
                        TicketNumber = info.TicketNumber,
                        Subject = info.Subject,
                        TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open,
                        DateOpenedUTC = DateTime.UtcNow,
                        CustomerEmailAddress = info.FromAddress ?? "",
                        IdleStartTimeUTC = DateTime.UtcNow,
                        TicketPriorityID = (int)TicketPriorityEntity.TicketPriorityTypes.Normal
                    };

                    //assign the ticket and save it
                    TicketAssignments.SaveAndAssignTicket(info.TheTicket, gTicket.DepartmentID, gTicket.GroupID, assignedTo, UserEntity.User_Queue, InterfaceUsedTypes.Email);

                    // update the ticket copy to get any trigger effects that modify things
                    info.TheTicket = TicketEntity.Get(info.TheTicket.TicketID);

                    // refresh the group the ticket ended up in
                    gTicket = GroupCache.Get(info.TheTicket.GroupID);

                    //mark this ticket as special, since we need to process it after the main body
                    ticketIsNew = true;

                    Data.UserInGroupEntity.CountTicketAssigned(gTicket.GroupID, assignedTo);

                    #region Populate customdatafields

                    //populate special too
                    Data.CustomDataFieldInTicketEntity specialTarget = null;
                    Data.CustomDataFieldInTicketEntity specialTargetDisplayName = null;
                    foreach (CustomDataFieldEntity custom in Data.Caching.CustomDataFieldCache.GetAll())
                    {
                        try
                        {
                            if (custom.SpecialMapping == "UserEmailAddress")
                            {
                                specialTarget = new Data.CustomDataFieldInTicketEntity();
                                specialTarget.CustomFieldID = custom.CustomFieldID;
                                specialTarget.DataContent = info.FromAddressCleaned;
                                specialTarget.TicketID = info.TheTicket.TicketID;
                                specialTarget.Save();
                            }
                            if (custom.SpecialMapping == "UserDisplayName")
                            {
                                specialTargetDisplayName = new Data.CustomDataFieldInTicketEntity();
                                specialTargetDisplayName.CustomFieldID = custom.CustomFieldID;
                                specialTargetDisplayName.DataContent = EmailParser.GetEmailFriendlyNameString(info.FromAddress);
                                specialTargetDisplayName.TicketID = info.TheTicket.TicketID;
                                specialTargetDisplayName.Save();
                            }
                        }
                        catch (Exception ex)
                        {
                            MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Problem parsing email address", true, false);
                        }
                    }


                    // overwrite specialTarget if provided by webservice
                    if (customFields != null && customFields.Count > 0)
                    {
                        foreach (KeyValuePair<int, string> pair in customFields)
                        {
                            try
                            {
                                if (pair.Key != 0 && !string.IsNullOrEmpty(pair.Value))
                                {
                                    if (specialTarget != null && specialTarget.CustomFieldID == pair.Key)
                                    {
                                        specialTarget.DataContent = pair.Value;
                                        specialTarget.Save();
                                    }
                                    else if (specialTargetDisplayName != null && specialTargetDisplayName.CustomFieldID == pair.Key)
                                    {
                                        specialTargetDisplayName.DataContent = pair.Value;
                                        specialTargetDisplayName.Save();
                                    }
                                    else
                                    {
                                        Data.CustomDataFieldInTicketEntity cd = new Data.CustomDataFieldInTicketEntity();
                                        cd.CustomFieldID = pair.Key;
                                        cd.DataContent = pair.Value;
                                        cd.TicketID = info.TheTicket.TicketID;
                                        cd.Save();
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Problem saving passed custom fields", true, false);
                            }
                        }
                    }


                    #endregion




                }
                else
                {
                    //weird, set it to open
                    ticketWasOpen = info.TheTicket.TicketStatusID == (int)TicketStatusEntity.TicketStatusTypes.Open;
                    info.TheTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                }
                info.TheTicket.ReplyCountIn++;

                // Message
                TicketMessageEntity reply = new TicketMessageEntity();
                reply.BodyHtml = sbHtml.ToString().Trim();
                if (reply.BodyHtml.Length == 0)
                    reply.BodyHtml = HtmlConverter.PlainTextToHtml(sbText.ToString());

                reply.BodyHtml = MailHelper.TrimBodyContent(reply.BodyHtml, info.IsNewTicket);
                reply.BodyText = sbText.ToString().Trim();
                reply.BodyText = MailHelper.TrimBodyContent(reply.BodyText, info.IsNewTicket);
                reply.CcAddresses = primaryPart.DecodedHeaderValue("CC") ?? "";
                reply.DateReceivedUTC = DateTime.UtcNow;
                reply.FileIDRawContent = SaveRawContent(fileName);
                reply.FromAddress = info.FromAddress;
                reply.MessageDirection = TicketMessageEntity.Direction_FromCustomer;

                reply.SmtpMessageGuid = primaryPart.DecodedHeaderValue("Message-ID") ?? "";

                // Subject was already processed
                reply.Subject = info.Subject;
                if (reply.Subject.Length > MaxSubjectLength)
                    reply.Subject = reply.Subject.Substring(0, MaxSubjectLength);
                reply.TicketID = info.TheTicket.TicketID;
                reply.ToAddress = primaryPart.DecodedHeaderValue("To") ?? "";
                reply.ToCustomer = false;
                reply.UserID_From = 0;
                reply.IsFirstMessageOfTicket = info.IsNewTicket;
                reply.ShowAllMessageContent = false;


                info.TheTicket.Save(0, InterfaceUsedTypes.Email);
                reply.Save(UserEntity.User_Queue, InterfaceUsedTypes.Email, out info.TheTicket);

                List<TicketAttachmentEntity> includedAttachments = new List<TicketAttachmentEntity>();
                // Store the attachments
                StoreAllAttachments(originalEmlFilename, attachments, reply, includedAttachments);

                // If already had a message, touch it so it doesn't need indexing and isn't showing up as unread (unless we ought to, see below)
                List<TicketMessageEntity> allmsgs = TicketMessageEntity.GetByTicket(info.TheTicket.TicketID, true); //sucky but gets us the rest, still need to sort just in case
                bool noReqResponse = true;
                foreach (TicketMessageEntity tme in allmsgs)
                {
                    if (tme.TicketMessageID != reply.TicketMessageID)
                    {
                        if (tme.MessageDirection == TicketMessageEntity.Direction_ToCustomer)
                            break; //adding a new request, ok to touch
                        else
                        {
                            noReqResponse = false;
                            break;
                        }
                    }
                }
                if (noReqResponse || !ticketWasOpen)
                    info.TheTicket.IdleStartTimeUTC = DateTime.UtcNow; //adding a new request, bring the ticket back to life, or updating a recently created ticket with all messages at once
                //else we are adding a new response to a request, don't bring back IdleStartTimeUTC unless this is first request update

                info.TheTicket.IsIndexed = false;
                info.TheTicket.Save(0, InterfaceUsedTypes.Email);

                //if we havent assigned it by now, yes right quick, lets assign it.
                TicketHandling.EnsureTicketAssigned(info.TheTicket, null);

                //try and send any forwards to the agent now
                try
                {
                    TicketHandling.SendForwardToAgent(info.TheTicket);
                }
                catch (Exception ex)
                {
                    MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Problem sending forward for ticket " + info.TheTicket.TicketNumber + ".  Ticket will continue to be processed.", false, true);
                }

                try
                {
                    if (info.IsNewTicket && !info.IsIncomingAutoResponder && !userdata.dup.IsRepeat(info.FromAddress))
                    {
                        DepartmentEntity dep = DepartmentCache.Get(userdata.dept.DepartmentID);
                        TicketHandling.SendAutoResponderIfNeeded(dep, reply, primaryPart.DecodedHeaderValue("Message-ID") ?? "");
                    }
                }
                catch (Exception ex)
                {
                    MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Problem sending auto-responder for ticket " + info.TheTicket.TicketNumber + ".  Ticket will continue to be processed.", false, true);
                }

            }
            catch (Exception)
            {
                if (ticketIsNew && info.TheTicket != null)
                {
                    TicketEntity.PurgeFromDatabase(info.TheTicket.TicketID);
                }
                throw;
            }
            Log(userdata.sb, "saved in db and deleted message from mailbox\r\n");

            File.Delete(fileName);
        }



        private static void HandleOutgoingPassThroughEmail(string originalEmlFilename, MimePart primaryPart, PopUserData userdata, string fileName, StringBuilder sbText, StringBuilder sbHtml, IEnumerable<MimePart> attachments, MessageInfo info, UserEntity theAgentIfFromAgent)
        {
            // Message
            TicketMessageEntity reply = new TicketMessageEntity();
            reply.BodyHtml = sbHtml.ToString().Trim();
            if (reply.BodyHtml.Length == 0)
                reply.BodyHtml = HtmlConverter.PlainTextToHtml(sbText.ToString());

            reply.BodyHtml = MailHelper.StripForwardSuffixLinkFromHtml(reply.BodyHtml);
            reply.BodyText = sbText.ToString().Trim();
            reply.BodyText = MailHelper.StripForwardSuffixLinkFromPlainText(reply.BodyText);
            reply.CcAddresses = primaryPart.DecodedHeaderValue("CC") ?? "";
            reply.DateReceivedUTC = DateTime.UtcNow;
            reply.FileIDRawContent = SaveRawContent(fileName);
            reply.FromAddress = info.FromAddress;
            reply.MessageDirection = TicketMessageEntity.Direction_ToCustomer;

            reply.SmtpMessageGuid = primaryPart.DecodedHeaderValue("Message-ID") ?? "";

            // Subject was already processed
            reply.Subject = info.Subject;
            if (reply.Subject.Length > MaxSubjectLength)
                reply.Subject = reply.Subject.Substring(0, MaxSubjectLength);
            reply.TicketID = info.TheTicket.TicketID;
            reply.ToAddress = primaryPart.DecodedHeaderValue("To") ?? "";
            reply.ToCustomer = true;
            reply.UserID_From = theAgentIfFromAgent.UserID;

            info.TheTicket.Save(0, InterfaceUsedTypes.Email);
            reply.Save(UserEntity.User_Queue, InterfaceUsedTypes.Email, out info.TheTicket);

            List<TicketAttachmentEntity> includedAttachments = new List<TicketAttachmentEntity>();

            // Store the attachments
            StoreAllAttachments(originalEmlFilename, attachments, reply, includedAttachments);

            info.TheTicket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.WaitingForCustomer;
            info.TheTicket.ReplyCountOut++;

            // Touch it so it doesn't need indexing and isn't showing up as unread
            info.TheTicket.IdleStartTimeUTC = DateTime.UtcNow;
            info.TheTicket.IsIndexed = false;
            info.TheTicket.Save(0, InterfaceUsedTypes.Email);

            try
            {
                Log(userdata.sb, "Starting a forward from an agent to a customer");

                var fakeSubject = string.Format("re: [{0}] {1}", info.TheTicket.TicketNumber ,info.TheTicket.Subject);


                // important to not send from a different user. Does not have to be this user of course, but for
                // now we dont allow anything else
                if (info.TheTicket.UserID != theAgentIfFromAgent.UserID)
                {
                    Log(userdata.sb, "Skipped forwarding. (The ticket no longer belongs to the replying agent)");
                    MailHelper.SendDepartmentMail(reply.TicketID.ToString(), reply.TicketMessageID.ToString(), userdata.dept, info.FromAddress, string.Empty, string.Empty, fakeSubject, "Failed to send your response to " +info.TheTicket.CustomerEmailAddress + " because the ticket is no longer assigned to you.", false);
                }
                else
                {


                    var alldepts = DepartmentCache.GetAll();
                    //OMG no its a customer, so we need to send to the customer!!
                    bool AmNotCollaborationEmailAccount = false;
                    //very expensive checking every DEPARTMENT as you will rarely use these emails
                    //it actually might be too expensive now that its automatically using everything
                    //looks like we will need to track the information on validity of said emails as a summary table
                    foreach (DepartmentEntity dep in alldepts)
                    {
                        SmtpAccountEntity acct = SmtpAccountEntity.Get(dep.SmtpAccountID);
                        if (acct != null && acct.FromAddress.ToLowerInvariant().Trim() == info.TheTicket.CustomerEmailAddress.ToLowerInvariant().Trim())
                        {
                            AmNotCollaborationEmailAccount = true;
                        }
                    }

                    if (!AmNotCollaborationEmailAccount)//send it to the customer
                    {
                        var bccAddress = TicketHandling.GetBccWithQualityControl(theAgentIfFromAgent.UserID, "");

                        MailHelper.AddMessageToSpool(info.TicketNumber, reply.TicketMessageID.ToString(), userdata.dept, info.TheTicket.CustomerEmailAddress,
                                                        MailHelper.GetDeptFromAddress(userdata.dept), fakeSubject, string.Empty, bccAddress,
                                                        reply.BodyHtml, true, includedAttachments.ToArray(), MessageType.TicketReply);

                    }


                    Log(userdata.sb, "Finished forwarding from an agent to a customer");
                }



            }
            catch (Exception ex)
            {

                MRS.HelperClasses.ProblemHandler.ReportProblem(ex,
                    "Failed to send a ticket to a customer from an agent's forwarding account", true, true);
            }

        }

        private static void StoreAllAttachments(string originalEmlFilename, IEnumerable<MimePart> attachments,
                                                TicketMessageEntity reply, List<TicketAttachmentEntity> includedAttachments)
        {
            int attachIndex = 1;
            foreach (MimePart attach in attachments)
            {
                string fileName = string.Empty;
                string CID = string.Empty;

                MimeHeaderField typeField = attach.Header["content-type"];
                MimeHeaderField dispField = attach.Header["content-disposition"];
                MimeHeaderField cidField = attach.Header["content-id"];
                if (dispField != null)
                    fileName = dispField["filename"];

                if (fileName == null || fileName.Trim().Length == 0)
                    fileName = typeField["name"];


                if (cidField != null)
                {
                    CID = cidField.Value.Trim();
                    // Strip off the brackets from the CID if needed
                    if (CID.StartsWith("<") && CID.EndsWith(">") && CID.Length > 2)
                        CID = CID.Substring(1, CID.Length - 2);
                }

                if (fileName == null || fileName.Trim().Length == 0)
                    fileName = string.Format("Attachment {0}", attachIndex++);
                else
                    fileName = EvbeDex.Common.Text.Encoder.DecodeHeaderString(fileName);

                if (IsWinmailDatFile(typeField))
                {
                    includedAttachments.AddRange(SaveTnefAttachments(originalEmlFilename, CID, fileName, attach, reply));
                }
                else
                {
                    TicketAttachmentEntity ah = SaveAttachment(originalEmlFilename, CID, fileName, attach, reply);

                    if (ah != null)
                        includedAttachments.Add(ah);
                }
            }
        }

        private static bool FindAgentByEmail(string fromaddressCleaned, out UserEntity theUser)
        {
            bool found = false;
            theUser = null;
            if (!string.IsNullOrEmpty(fromaddressCleaned))
            {
                foreach (UserEntity ent in UserCache.GetAllAgents())
                {
                    foreach (var address in EmailParser.GetEmailAddressesWithRegex(ent.Email))
                    {
                        if (fromaddressCleaned.EqualsInvariant(address))
                        {
                            found = true;
                            theUser = ent;
                            break;
                        }
                    }

                    //see if the agent's personal emails have it in them by parsing out their additionalemailaddress and personal email address appended together
                    string agentemails = UserSettingsCache.GetSetting(ent.UserID, UserSettingEntity.Keys.ForwardingAddress) + ";" + UserSettingsCache.GetSetting(ent.UserID, UserSettingEntity.Keys.AdditionalPersonalEmailAddresses);
                    foreach (var address in EmailParser.GetEmailAddressesWithRegex(agentemails))
                    {
                        if (fromaddressCleaned.EqualsInvariant(address))
                        {
                            found = true;
                            theUser = ent;
                            break;
                        }
                    }
                    if (found)
                        break;
                }
            }
            return found;
        }

        private static int SaveRawContent(string filenameOriginal)
        {
            //ok lets not blast this into SQL as its expensive.  lets just put it on disk

            int rawContentMaxSize = MRS.HelperClasses.GlobalSettings.Settings.DB_RawContentMaxKB;
            if (rawContentMaxSize < 1)
                rawContentMaxSize = int.MaxValue;
            else
                rawContentMaxSize *= 1024; //convert kilobytes to bytes

            string diskfilename = string.Format("{0}.eml", Guid.NewGuid().ToString("n"));
            string filename = Path.Combine(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.RawContentDirectory, diskfilename);

            //make the essential directories

            try
            {
                Directory.CreateDirectory(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.RawContentDirectory);
            }
            catch { }

            if (rawContentMaxSize == int.MaxValue)
            {
                File.Copy(filenameOriginal, filename);
            }
            else
            {
                byte[] buffer = new byte[rawContentMaxSize];

                FileStream fs = null;
                try
                {
                    fs = new FileStream(filenameOriginal, FileMode.Open, FileAccess.Read);
                    int total = fs.Read(buffer, 0, buffer.Length);
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                    fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                    fs.Write(buffer, 0, total);
                    fs.Close();
                }
                catch
                {

                }
                finally
                {
                    if (fs != null)
                        fs.Dispose();
                }
            }

            FileEntity raw = new FileEntity() { CRC = 0, FileNameOnDisk = "RawContent\\" + diskfilename, FileNameOriginal = diskfilename, Length = (int)new FileInfo(filename).Length};
            raw.Save();

            return raw.FileID;
        }

        /// <summary>
        /// Log any diagnostics and actions taken.
        /// </summary>
        /// <param name="message">message to log</param>
        /// <param name="sb">stringbuilder to append to</param>
        /// <param name="objs">objects to stringify into the message</param>
        private static void Log(StringBuilder sb, string message, params object[] objs)
        {
            string varMessage = message ?? "";
            string newmessage = string.Format(varMessage, objs);
            sb.AppendFormat("{0}\r\n", newmessage);
        }

        private static bool CallCustomTicketProvider(string NewTicketNumber, DepartmentEntity dept, string emailFrom, string subject, Dictionary<int, string> customFields, out string message, out int? newDepartmentID)
        {
            // only if enterprise, and only if webservice setting for ticket provider
            newDepartmentID = null;
            message = "";
            bool result = true;
            if (MRS.HelperClasses.CustomPage.HasEnterpriseFunctionality )
            {
                if (MRS.HelperClasses.GlobalSettings.Settings.DB_TicketProvider == "webservice")
                {
                    try
                    {
                        // Create the proxy for the web service 
                        var loginProvider = new MyBridaNixProvider();

                        // Set the endpoint for the web service
                        loginProvider.Url = MRS.HelperClasses.GlobalSettings.Settings.DB_TicketProvider_WebServiceUrl;


                        // Call the method
                        ExternalTicketProviderInputs inputs = new ExternalTicketProviderInputs();
                        var varList = new List<string>
                                               {
                                                   "authPW=" + MRS.HelperClasses.GlobalSettings.Settings.DB_TicketProvider_WebServiceAuthPW,
                                                   "emailFrom=" + emailFrom,
                                                   "departmentName=" + TranslationHelper.GetTranslation(dept.DisplayName),
                                                   "ticketNumber=" + NewTicketNumber,
                                                   "subject=" + subject
                                               };

                        inputs.InputVariables = varList.ToArray();
                        ExternalTicketProviderResult resp = loginProvider.StartTicket(inputs);
                        if (!resp.Success)
                        {
                            message = resp.Message;
                            return false;
                        }

                        List<CustomDataFieldEntity> allCdfs = CustomDataFieldEntity.GetAll();
                        //work out other custom variables
                        foreach (string output in resp.OutputVariables)
                        {
                            if (output.StartsWithInvariant("departmentname=") && output.Length > "departmentname=".Length)
                            {
                                string newDepartmentName = output.Substring("departmentname=".Length).Trim();
                                if (newDepartmentName.Length > 0)
                                {
                                    foreach (Data.DepartmentEntity dep in DepartmentCache.GetAll())
                                    {
                                        if (!dep.IsInternal && !dep.IsDeleted && dep.DisplayName.ToLowerInvariant().Trim() == newDepartmentName.ToLowerInvariant().Trim())
                                        {
                                            newDepartmentID = dep.DepartmentID;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (output.StartsWithInvariant("ticketcreation=") && output.Length > "TicketCreation=".Length)
                            {
                                result = bool.Parse(output.Substring("TicketCreation=".Length));
                                message = resp.Message;
                            }
                            if(output.StartsWith("cf_") && output.Length > 3)
                            {
                                string[] parts = output.Split(new char[] { '=' }, 2);
                                if(parts.Length == 2)
                                {
                                    foreach(CustomDataFieldEntity field in allCdfs)
                                    {
                                        if(field.DisplayName.EqualsInvariant(parts[0].Substring(3)))
                                        {
                                            customFields[field.CustomFieldID] = parts[1];
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        message = GlobalStrings.ExternalProviderError;
                        MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "BridaNix could not connect to the external provider. The server is unavailable or the url is incorrect.", true, false);
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>Returns weather the contentType is of application/ms-tnef</summary>
        /// <param name="contentType">The content type of an email</param>
        /// <returns>Whether or not the email contentType is of application/ms-tnef</returns>
        public static bool IsWinmailDatFile(MimeHeaderField contentType)
        {
            return contentType != null && contentType.PrimaryValue != null && contentType.PrimaryValue.EqualsInvariant("application/ms-tnef");
        }

        /// <summary>
        /// Save an attachment for the specified ticket to the database and attachments dir
        /// </summary>
        /// <param name="originalEmlFilename">The physical location of the uncorrupted source file.</param>
        /// <param name="CID">The content-id of the file.</param>
        /// <param name="fileName">The filename of the attachment</param>
        /// <param name="part">The mime part related to this attachment</param>
        /// <param name="reply">The ticket message entity that contains the attachment</param>
        private static TicketAttachmentEntity SaveAttachment(string originalEmlFilename, string CID, string fileName, MimePart part, TicketMessageEntity reply)
        {
            try
            {
                fileName = AttachmentHelper.FixFilename(fileName);

                // generate the full path on disk (git rid of windows weirdness)
                var realFileName = AttachmentStore.GetUniqueFilenameForTicket(reply.TicketID, fileName);

                // physical path to save attachment as
                string attachmentPath = AttachmentStore.GetNewAttachmentPhysicalPath(realFileName);

                //Technically the length that we enter here isn't the actual received length downloaded.
                // We can't really upgrade the length at this point in time since we've already saved to the database.
                // The gain for adding this methodolgy doesn't outweigh the 'penalty' for doing this. So we adjust this based
                // upon the actual read number of bytes.

                int length;
                uint val;
                SaveAttachmentToDisk(originalEmlFilename, attachmentPath, part, out length, out val);

                // if after preprocessing, the length is now 0, skip and kill the attachment
                if (length == 0)
                {
                    if (File.Exists(attachmentPath))
                        File.Delete(attachmentPath);

                    // We continue to the next attachment here
                    return null;
                }
                else
                {
                    // Save it off in database, (we then do something with it later again in another differnt format ugh)
                    TicketAttachmentEntity attach = new TicketAttachmentEntity()
                    {
                        FileNameOriginal = fileName,
                        FileNameOnDisk = realFileName,
                        TicketID = reply.TicketID,
                        TicketMessageID = reply.TicketMessageID,
                        CidTagName = CID,
                        //Note, we record the crc because this is extremely fast to compute, and actually go to the effort
                        // of doing integrity checks when we send out the email because of load balancing and such.
                        // It is also possible for a broken file to be resent on several ticket with the same CRC
                        // to avoid redundancy we can look it up.
                        CRC = (long)val,

                        // This isn't perfect, but this gives us an idea of the length of the file.
                        // It is important to note that it is possible to fool us here and give us false information
                        // which could then hose whichever unfortunate piece of software asks down time.  This is
                        // an acceptable compromise to increasing the number of database calls to the database to keep track
                        // of this.  This is benign except in the chart attachment downloads exceeds space on disk.  And that's
                        // just for analytics.
                        Length = length,
                        CreationDateUTC = DateTime.UtcNow
                    };
                    attach.Save();
                    return attach;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        private static void SaveAttachmentToDisk(string originalEmlFilename, string filePath, MimePart part, out int length, out uint crcVal)
        {
            crcVal = 0;
            length = 0;

            FileStream l_fs = null;
            CrcStream crcWriter = null;

            try
            {
                l_fs = new FileStream(filePath, FileMode.Create);
                crcWriter = new CrcStream(l_fs);
                byte[] data = part.ReadPartData(originalEmlFilename);
                crcWriter.Write(data, 0, data.Length);
                crcVal = crcWriter.WriteCrc;
            }
            catch (FormatException)
            {
            }
            catch (Exception ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Failed to save an attachment", true, true);
            }
            finally
            {
                if (crcWriter != null)
                    crcWriter.Close();
                if (l_fs != null)
                    l_fs.Close();
            }

            //figure out how long the attachment is.  We will only record it to the database if its
            //the first version of the attachment.  This should allow people to maintain an entire ticket
            //and see how much disk space they actually need by using the superduper handy statistics
            //

            try
            {
                FileInfo fi = new FileInfo(filePath);
                length = (int) fi.Length;
            }
            catch
            {

            }
        }

        private static List<TicketAttachmentEntity> SaveTnefAttachments(string originalEmlFilename, string CID, string fileName, MimePart part, TicketMessageEntity reply)
        {

            List<TicketAttachmentEntity> ah = new List<TicketAttachmentEntity>();
            try
            {

                byte[] data = part.ReadPartData(originalEmlFilename);

                EvbeDex.Common.TNEF.TnefFile file = EvbeDex.Common.TNEF.TnefFile.ParseFromWinmailData(data);

                foreach (EvbeDex.Common.TNEF.TnefAttachment attach in file.Attachments)
                {
                    try
                    {
                        if (attach.Data == null || attach.Data.Length == 0)
                            continue;

                        string attachName = AttachmentHelper.FixFilename(string.IsNullOrEmpty(attach.FileName) ? fileName : attach.FileName);

                        // generate the full path on disk (git rid of windows weirdness)
                        var realFileName = AttachmentStore.GetUniqueFilenameForTicket(reply.TicketID, attachName);

                        // physical path to save attachment as
                        string attachmentFile = AttachmentStore.GetNewAttachmentPhysicalPath(realFileName);

                        TicketAttachmentEntity attachment = new TicketAttachmentEntity()
                        {
                            FileNameOriginal = attachName,
                            FileNameOnDisk = realFileName,
                            TicketID = reply.TicketID,
                            TicketMessageID = reply.TicketMessageID,
                            CidTagName = CID,
                            CRC = 0,
                            Length = attach.Data.Length,
                            CreationDateUTC = DateTime.UtcNow
                        };
                        attachment.Save();
                            ah.Add(attachment);

                        using (FileStream objAttachmentBuilder = new FileStream(attachmentFile,
                                                                        FileMode.Create))
                        {
                            objAttachmentBuilder.Write(attach.Data, 0, attach.Data.Length);
                        }
                    }
                    catch { }
                }
            }
            catch (FormatException)
            {
            }
            catch (Exception ex)
            {
                MRS.HelperClasses.ProblemHandler.ReportProblem(ex, "Failed to save an attachment", true, true);
            }
            return ah;
        }


        /// <summary>
        /// Handle an email that is a bounce email.
        /// </summary>
        /// <param name="primaryPart">the parsed email message</param>
        /// <param name="userdata">plumbing relevant to the current operation</param>
        /// <param name="fileName">the raw message file ont eh disk</param>
        /// <param name="sbText">the body of the message</param>
        /// <param name="depSpoolPath">the spool path for this pop account</param>
        private static void HandleBounceMessage(MimePart primaryPart, PopUserData userdata, string fileName, StringBuilder sbText, string depSpoolPath)
        {
            List<TicketEntity> tickets = EmailBounceHelper.LocateTicketsFromBounce(primaryPart, userdata, sbText);

            string failDir = Path.Combine(depSpoolPath, "Failed");

            // If no ticket, move it to the failure folder
            if (tickets.Count == 0)
            {
                try
                {
                    Directory.CreateDirectory(failDir);
                }
                catch
                {
                }
                var emailPath = Path.Combine(failDir, Path.GetFileName(fileName));
                try
                {
                    File.Copy(fileName, emailPath);
                }
                catch
                {
                }
                try
                {
                    File.Delete(fileName);
                }
                catch
                {
                }
                return;
            }

            var rawContentId = SaveRawContent(fileName);

            foreach (TicketEntity ticket in tickets)
            {
                var rawContentHtml = UrlFactory.GetRawContentUrl(rawContentId);

                // avoid the situation where we have no link yet we say view the raw content!!
                var replyWasSent = ticket.ReplyCountOut > 0;

                string commentText;
                if (replyWasSent && tickets.Count == 1)
                {
                    commentText = Data.Strings.System.Messages.BounceMessageRecieved;
                }
                else if (replyWasSent && tickets.Count != 1)
                {
                    commentText = Data.Strings.System.Messages.BounceMessageRecievedMultiple;
                }
                else
                {
                    commentText = Data.Strings.System.Messages.BounceMessageRecievedAutoResponder;
                }

                // add a comment about the bounce
                var comment = new TicketCommentEntity()
                                  {
                                      CommentText = commentText + string.Format(" <a href=\"javascript:GenericPopup('{0}', 'rawcontent{1}', 'width=850,height=500,resizable=yes,scrollbars=yes')\">{2}</a>", rawContentHtml, rawContentId, Data.Strings.UserControls.TicketControls.TicketViewer.RawContent),
                                      CommentTypeID = (int) CommentTypeEntity.CommentTypes.Note,
                                      DateEnteredUTC = Data.Utilities.DateTimeProxy.UtcNow,
                                      IsIndexed = true,
                                      TicketID = ticket.TicketID,
                                      UserID = UserEntity.User_Queue
                                  };
                comment.Save(UserEntity.User_Queue);

                //open it and assign it if we sent a message
                if (replyWasSent)
                {
                    ticket.TicketStatusID = (int)TicketStatusEntity.TicketStatusTypes.Open;
                    ticket.Save(UserEntity.User_Queue, InterfaceUsedTypes.Email);
                    TicketHandling.EnsureTicketAssigned(ticket, null);
                }
            }
            File.Delete(fileName);
        }

        /// <summary>
        /// Determines if the message was a bounce message, return path is <> and no from, headers are in all caps
        /// and subject contains subject like failed deliver, undeliverable
        /// </summary>
        /// <param name="part">parsed MimeParser object</param>
        /// <returns>true if a bounce message | false otherwise</returns>
        /// <remarks>This might not be accurate compared to regular import logic because the original import looked at .Header["X-Failed-Recipients"]
        /// at the ticket level instead of the message level</remarks>
        private static bool IsBounceMessage(MimePart part)
        {
            int failures = 0;

            // Check for return-path as <>
            foreach (MimeHeaderField mhf in part.Header.Fields)
            {
                if (mhf.Name.EqualsInvariant("return-path") && mhf.Value == "<>")
                {
                    failures++;
                    break;
                }
            }

            // Check for a from and subject that contains the term failure or undeliverable
            MimeHeaderField fromField = part.Header["From"];
            string fromAddress = "";
            if (fromField != null)
                fromAddress = fromField.Value ?? "";
            List<string> addresses = EmailParser.GetEmailAddressesWithRegex(fromAddress);
            if (addresses == null || addresses.Count == 0)
                failures++;
            MimeHeaderField subjectField = part.Header["Subject"];
            string subject = "";
            if (subjectField != null)
                subject = subjectField.Value ?? "";
            string sL = subject.ToLowerInvariant();
            if (sL.IndexOf("failure") != -1 || sL.IndexOf("undeliverable") != -1)
                failures++;
            return (failures > 1);
        }

        /// <summary>
        /// The information about a ticket that needs to be parsed out of an email message
        /// </summary>
        private class MessageInfo
        {
            /// <summary>
            /// the from field information with/without friender name
            /// </summary>
            public string FromAddress;
            public string FromAddressCleaned;
            public bool IsIncomingAutoResponder;
            public bool IsNewTicket;
            public string Subject;
            public TicketEntity TheTicket;
            public string TicketNumber;

            /// <summary>
            /// Fills out this messageinfo object from the source information and MimeParse object
            /// </summary>
            /// <param name="primaryPart">the parsed email message</param>
            public void Parse(MimePart primaryPart)
            {
                Subject = primaryPart.DecodedHeaderValue("Subject") ?? "";

                // Figure out the ticket number
                TicketNumber = TicketEntity.ParseOutTicketNumber(Subject);

                bool ticketNumberFormatCorrect = TicketEntity.VerifyTicketNumber(TicketNumber);
                IsNewTicket = string.IsNullOrEmpty(TicketNumber) || !ticketNumberFormatCorrect;

                if (!IsNewTicket)
                {
                    TheTicket = TicketEntity.GetByTicketNumber(TicketNumber);
                    if (TheTicket == null)
                        IsNewTicket = true;
                }

                if (IsNewTicket)
                    TicketNumber = TicketEntity.GenerateTicketNumber(DateTime.UtcNow);

                FromAddressCleaned = "";

                try
                {
                    FromAddress = primaryPart.DecodedHeaderValue("Reply-To");
                    if(string.IsNullOrEmpty(FromAddress) || !EmailParser.IsValidEmail(FromAddress))
                        FromAddress =  primaryPart.DecodedHeaderValue("From");

                    foreach (var address in EmailParser.GetEmailAddressesWithRegex(FromAddress))
                    {
                        FromAddressCleaned = address;
                        break;
                    }
                }
                catch
                {
                }

                FromAddress = FromAddress ?? "";
                FromAddressCleaned = FromAddressCleaned ?? "";

                IsIncomingAutoResponder = false;
                MimeHeaderField autosubmit = primaryPart.Header["Auto-Submitted"];
                if (autosubmit != null && !string.IsNullOrEmpty(autosubmit.Value) && autosubmit.Value.ToLowerInvariant() != "no")
                {
                    IsIncomingAutoResponder = true;
                }
            }
        }
    }
}
