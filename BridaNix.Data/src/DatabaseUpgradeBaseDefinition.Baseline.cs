using System.Collections.Generic;
using BridaNix.Data.Database;

namespace BridaNix.Data
{
    /// <summary>
    /// The baseline schema: the tables of the entity classes that the later upgrade tasks alter or
    /// rely on, their columns as the entity classes read and write them. Columns that a later task
    /// adds are left to that task. Every column but the keys takes NULL, since the entities write
    /// NULL for their empty values.
    /// </summary>
    public partial class DatabaseUpgradeBaseDefinition
    {
        /// <summary>
        /// Appends the baseline tasks, one CREATE TABLE task per table, in a fixed order; the
        /// count fixes the index of every later task.
        /// </summary>
        public static void CreateBaselineTasks(List<Task> tasks)
        {
            CreateTableTask task;

            // AutoResponders (AutoResponderEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "AutoResponders");
            task.AddColumn(new IntColumn("AutoResponderID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsHtml", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("Body", Nullable, Utf8));
            task.AddColumn(new IntColumn("KbSearchCategoryID", Nullable));
            task.AddColumn(new IntColumn("KbSearchMaxResults", Nullable));
            task.AddColumn(new TextColumn("ViewOnlineLinkText", Nullable, Utf8));
            task.AddColumn(new BitColumn("ViewOnlineLinkEnabled", Nullable));
            tasks.Add(task);

            // CannedCategories (CannedCategoryEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CannedCategories");
            task.AddColumn(new IntColumn("CannedCategoryID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CannedCategoryID_Parent", Nullable));
            task.AddColumn(new VarCharColumn("CategoryName", 250, Nullable, Utf8));
            tasks.Add(task);

            // CannedReplies (CannedReplyEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CannedReplies");
            task.AddColumn(new IntColumn("CannedReplyID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CannedCategoryID", Nullable));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateCreatedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateModifiedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateLastReviewedUTC", Nullable));
            task.AddColumn(new TextColumn("Body", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsDraft", Nullable));
            task.AddColumn(new BitColumn("IsFlaggedForReview", Nullable));
            tasks.Add(task);

            // CannedReplyEventLogs (CannedReplyEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CannedReplyEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("CannedReplyID", PrimaryKey));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserIDTakingAction", Nullable));
            tasks.Add(task);

            // ChatComments (ChatCommentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "ChatComments");
            task.AddColumn(new IntColumn("ChatCommentID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CommentTypeID", Nullable));
            task.AddColumn(new IntColumn("ChatID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new DateTimeColumn("DateEnteredUTC", Nullable));
            task.AddColumn(new TextColumn("CommentText", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsIndexed", Nullable));
            tasks.Add(task);

            // ChatEventLogs (ChatEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "ChatEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("ChatID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", Nullable));
            task.AddColumn(new IntColumn("InterfaceUsed", Nullable));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new IntColumn("OldDepartmentID", Nullable));
            task.AddColumn(new IntColumn("OldGroupID", Nullable));
            task.AddColumn(new IntColumn("OldUserID", Nullable));
            tasks.Add(task);

            // ChatImageConfigs (ChatImageConfigEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "ChatImageConfigs");
            task.AddColumn(new IntColumn("ChatImageConfigID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("FileID_OnlineImage", Nullable));
            task.AddColumn(new IntColumn("FileID_OfflineImage", Nullable));
            task.AddColumn(new VarCharColumn("Title", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("OnlineCssTag", Nullable, Utf8));
            task.AddColumn(new TextColumn("OnlineImageHref", Nullable, Utf8));
            task.AddColumn(new TextColumn("OnlineText", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("OnlineUrl", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("OnlineTarget", Nullable, Utf8));
            task.AddColumn(new TextColumn("OfflineCssTag", Nullable, Utf8));
            task.AddColumn(new TextColumn("OfflineImageHref", Nullable, Utf8));
            task.AddColumn(new TextColumn("OfflineText", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("OfflineUrl", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("OfflineTarget", Nullable, Utf8));
            task.AddColumn(new IntColumn("RefreshSeconds", Nullable));
            tasks.Add(task);

            // ChatMessages (ChatMessageEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "ChatMessages");
            task.AddColumn(new BigIntColumn("ChatMessageID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("ChatID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new DateTimeColumn("DateSubmittedUTC", Nullable));
            task.AddColumn(new IntColumn("ChatSenderType", Nullable));
            task.AddColumn(new TextColumn("TextSubmitted", Nullable, Utf8));
            task.AddColumn(new IntColumn("ViewRestriction", Nullable));
            task.AddColumn(new BitColumn("IsHTML", Nullable));
            tasks.Add(task);

            // Chats (ChatEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Chats");
            task.AddColumn(new IntColumn("ChatID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new IntColumn("CustomerUserID", Nullable));
            task.AddColumn(new TextColumn("ChatGuid", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("ChatNumber", 250, Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateStartedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateQueuedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateEndedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateDeletedUTC", Nullable));
            task.AddColumn(new IntColumn("SessionLengthInSeconds", Nullable));
            task.AddColumn(new IntColumn("AverageIdleSeconds", Nullable));
            task.AddColumn(new IntColumn("LongestIdleSeconds", Nullable));
            task.AddColumn(new IntColumn("InitialResponseSeconds", Nullable));
            task.AddColumn(new IntColumn("QueueWaitSeconds", Nullable));
            task.AddColumn(new TextColumn("CustomerIP", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("CustomerDisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsIndexed", Nullable));
            tasks.Add(task);

            // CommentTypes (CommentTypeEntity.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CommentTypes");
            task.AddColumn(new IntColumn("CommentTypeID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IncludeInSearchIndex", Nullable));
            task.AddColumn(new BitColumn("ShowInlineWithEmails", Nullable));
            tasks.Add(task);

            // CustomDataFields (CustomDataFieldEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataFields");
            task.AddColumn(new IntColumn("CustomFieldID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("DataType", Nullable));
            task.AddColumn(new TextColumn("DefaultValue", Nullable, Utf8));
            task.AddColumn(new TextColumn("SpecialMapping", Nullable, Utf8));
            task.AddColumn(new TextColumn("Options", Nullable, Utf8));
            tasks.Add(task);

            // CustomDataFieldsInChats (CustomDataFieldInChatEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsInChats");
            task.AddColumn(new IntColumn("ChatID", PrimaryKey));
            task.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            task.AddColumn(new TextColumn("DataContent", Nullable, Utf8));
            tasks.Add(task);

            // CustomDataFieldsInCustomTemplates (CustomDataFieldInCustomTemplateEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsInCustomTemplates");
            task.AddColumn(new IntColumn("CustomTemplateID", PrimaryKey));
            task.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsVisible", Nullable));
            task.AddColumn(new BitColumn("IsRequired", Nullable));
            task.AddColumn(new IntColumn("SortOrder", Nullable));
            tasks.Add(task);

            // CustomDataFieldsInTickets (CustomDataFieldInTicketEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsInTickets");
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            task.AddColumn(new TextColumn("DataContent", Nullable, Utf8));
            tasks.Add(task);

            // CustomDataSearchInputs (CustomDataSearchInputEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataSearchInputs");
            task.AddColumn(new IntColumn("CustomDataSearchInputID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CustomDataSearchID", Nullable));
            task.AddColumn(new VarCharColumn("FieldFriendlyName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("QueryParameterName", Nullable, Utf8));
            task.AddColumn(new IntColumn("SortOrder", Nullable));
            task.AddColumn(new BitColumn("IsPassword", Nullable));
            tasks.Add(task);

            // CustomDataSearchOutputs (CustomDataSearchOutputEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataSearchOutputs");
            task.AddColumn(new IntColumn("CustomDataSearchID", PrimaryKey));
            task.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            task.AddColumn(new TextColumn("QueryResultFieldName", Nullable, Utf8));
            tasks.Add(task);

            // CustomDataSearches (CustomDataSearchEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataSearches");
            task.AddColumn(new IntColumn("CustomDataSearchID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("QueryType", Nullable));
            task.AddColumn(new TextColumn("HttpQueryUrl", Nullable, Utf8));
            task.AddColumn(new TextColumn("DatabaseQueryConnection", Nullable, Utf8));
            task.AddColumn(new TextColumn("DatabaseQueryText", Nullable, Utf8));
            tasks.Add(task);

            // CustomDataSearchesInCustomTemplates (CustomDataSearchInCustomTemplateEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomDataSearchesInCustomTemplates");
            task.AddColumn(new IntColumn("CustomTemplateID", PrimaryKey));
            task.AddColumn(new IntColumn("CustomDataSearchID", PrimaryKey));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsVisible", Nullable));
            task.AddColumn(new IntColumn("SortOrder", Nullable));
            tasks.Add(task);

            // CustomReportItems (CustomReportItemEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomReportItems");
            task.AddColumn(new IntColumn("CustomReportID", Nullable));
            task.AddColumn(new IntColumn("CustomReportItemID", PrimaryKey, AutoNumber));
            task.AddColumn(new GuidColumn("ReportItemGuid", Nullable));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("DisplayOrder", Nullable));
            task.AddColumn(new TextColumn("DateRange", Nullable, Utf8));
            task.AddColumn(new IntColumn("MaxRows", Nullable));
            task.AddColumn(new TextColumn("SortBy", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("ChartType", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("ChartColumns", Nullable, Utf8));
            task.AddColumn(new TextColumn("GroupBy", Nullable, Utf8));
            task.AddColumn(new TextColumn("FilterBy", Nullable, Utf8));
            tasks.Add(task);

            // CustomReports (CustomReportEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomReports");
            task.AddColumn(new IntColumn("CustomReportID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("DateRange", Nullable, Utf8));
            tasks.Add(task);

            // CustomTemplates (CustomTemplateEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "CustomTemplates");
            task.AddColumn(new IntColumn("CustomTemplateID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            tasks.Add(task);

            // Departments (DepartmentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Departments");
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("FileDirectoryID", Nullable));
            task.AddColumn(new IntColumn("SmtpAccountID", Nullable));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsInternal", Nullable));
            task.AddColumn(new BitColumn("IsAutoResponderEnabled", Nullable));
            task.AddColumn(new IntColumn("AutoResponderID", Nullable));
            task.AddColumn(new BitColumn("ChatEnabled", Nullable));
            task.AddColumn(new TextColumn("ChatWaitMessage", Nullable, Utf8));
            task.AddColumn(new IntColumn("ChatAverageQueueWaitSeconds", Nullable));
            task.AddColumn(new TextColumn("ChatNoAgentsMessage", Nullable, Utf8));
            task.AddColumn(new BitColumn("TicketsEnabled", Nullable));
            task.AddColumn(new BitColumn("TicketsRequireEmailVerification", Nullable));
            task.AddColumn(new BitColumn("AutoCloseEnabled", Nullable));
            task.AddColumn(new IntColumn("AutoCloseHours", Nullable));
            task.AddColumn(new BitColumn("AutoCloseSendEmailToClient", Nullable));
            task.AddColumn(new BitColumn("AutoDeleteEnabled", Nullable));
            task.AddColumn(new IntColumn("AutoDeleteDays", Nullable));
            task.AddColumn(new BitColumn("AutoDeleteIncludeResolvedTickets", Nullable));
            task.AddColumn(new BitColumn("AutoPurgeEnabled", Nullable));
            task.AddColumn(new IntColumn("AutoPurgeDays", Nullable));
            task.AddColumn(new BitColumn("AutoPurgeSpamEnabled", Nullable));
            task.AddColumn(new IntColumn("AutoPurgeSpamDays", Nullable));
            task.AddColumn(new IntColumn("CustomTemplateID_Chat", Nullable));
            task.AddColumn(new IntColumn("CustomTemplateID_Ticket", Nullable));
            task.AddColumn(new SmallIntColumn("TicketsRequireRole", Nullable));
            tasks.Add(task);

            // DepartmentsInChatImageConfigs (DepartmentInChatImageConfigEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "DepartmentsInChatImageConfigs");
            task.AddColumn(new IntColumn("ChatImageConfigID", PrimaryKey));
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            tasks.Add(task);

            // EmailAddresses (EmailAddressEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EmailAddresses");
            task.AddColumn(new IntColumn("EmailAddressID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("Address", 250, Nullable, Utf8));
            tasks.Add(task);

            // EmailReports (EmailReportEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EmailReports");
            task.AddColumn(new IntColumn("EmailReportID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CustomReportID", Nullable));
            task.AddColumn(new BitColumn("IsEnabled", Nullable));
            task.AddColumn(new IntColumn("FrequencyType", Nullable));
            task.AddColumn(new DateTimeColumn("DateNextSendUTC", Nullable));
            task.AddColumn(new TextColumn("EmailTo", Nullable, Utf8));
            task.AddColumn(new TextColumn("EmailCc", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("EmailSubject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("EmailBody", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsHtml", Nullable));
            task.AddColumn(new BitColumn("ShowCharts", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            tasks.Add(task);

            // EmailTemplates (EmailTemplateEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EmailTemplates");
            task.AddColumn(new IntColumn("EmailTemplateID", PrimaryKey));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsHtml", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("Body", Nullable, Utf8));
            tasks.Add(task);

            // EventGroups (EventGroupEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EventGroups");
            task.AddColumn(new IntColumn("EventGroupID", PrimaryKey, AutoNumber));
            task.AddColumn(new TextColumn("UserID", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("EventGroupName", 250, Nullable, Utf8));
            tasks.Add(task);

            // EventProfiles (EventProfileEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EventProfiles");
            task.AddColumn(new IntColumn("EventProfileID", PrimaryKey, AutoNumber));
            task.AddColumn(new TextColumn("UserID", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("Name", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("DoPopup", Nullable));
            task.AddColumn(new BitColumn("DoEmail", Nullable));
            task.AddColumn(new BitColumn("DoSms", Nullable));
            task.AddColumn(new BitColumn("DoMsn", Nullable));
            task.AddColumn(new VarCharColumn("EmailAddress", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("SmsAddress", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("MsnAddress", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsDefaultProfile", Nullable));
            tasks.Add(task);

            // EventReminders (EventReminderEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EventReminders");
            task.AddColumn(new IntColumn("ReminderID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("BodyText", Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("TimeOccurredUTC", Nullable));
            task.AddColumn(new DateTimeColumn("SnoozeTimeUTC", Nullable));
            tasks.Add(task);

            // EventTypes (EventTypeEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "EventTypes");
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            tasks.Add(task);

            // FavoriteReports (FavoriteReportEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "FavoriteReports");
            task.AddColumn(new IntColumn("FavoriteReportID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new GuidColumn("ReportItemGuid", Nullable));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("DateRange", Nullable, Utf8));
            task.AddColumn(new IntColumn("MaxRows", Nullable));
            task.AddColumn(new TextColumn("SortBy", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("ChartType", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("ChartColumns", Nullable, Utf8));
            task.AddColumn(new TextColumn("GroupBy", Nullable, Utf8));
            task.AddColumn(new TextColumn("FilterBy", Nullable, Utf8));
            tasks.Add(task);

            // FileDirectories (FileDirectoryEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "FileDirectories");
            task.AddColumn(new IntColumn("FileDirectoryID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("FileDirectoryID_Parent", Nullable));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            tasks.Add(task);

            // Files (FileEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Files");
            task.AddColumn(new IntColumn("FileID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("FileDirectoryID", Nullable));
            task.AddColumn(new TextColumn("FileNameOriginal", Nullable, Utf8));
            task.AddColumn(new TextColumn("FileNameOnDisk", Nullable, Utf8));
            task.AddColumn(new IntColumn("Length", Nullable));
            task.AddColumn(new BigIntColumn("CRC", Nullable));
            tasks.Add(task);

            // Groups (GroupEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Groups");
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new IntColumn("GroupID", PrimaryKey));
            task.AddColumn(new VarCharColumn("GroupName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("GroupDescription", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsFrontLine", Nullable));
            task.AddColumn(new BitColumn("IsInternal", Nullable));
            task.AddColumn(new SmallIntColumn("AlertOption", Nullable));
            task.AddColumn(new VarCharColumn("AlertAddress", 250, Nullable, Utf8));
            tasks.Add(task);

            // KbArticles (KbArticleEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "KbArticles");
            task.AddColumn(new IntColumn("KbArticleID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("KbCategoryID", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateCreatedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateModifiedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateLastReviewedUTC", Nullable));
            task.AddColumn(new BitColumn("IsPrivate", Nullable));
            task.AddColumn(new BitColumn("IsDraft", Nullable));
            task.AddColumn(new BitColumn("IsIndexed", Nullable));
            task.AddColumn(new BitColumn("IsFlaggedForReview", Nullable));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new TextColumn("Body", Nullable, Utf8));
            task.AddColumn(new TextColumn("OtherKeywords", Nullable, Utf8));
            task.AddColumn(new TextColumn("ShortSummary", Nullable, Utf8));
            tasks.Add(task);

            // KbCategories (KbCategoryEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "KbCategories");
            task.AddColumn(new IntColumn("KbCategoryID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("KbCategoryID_Parent", Nullable));
            task.AddColumn(new VarCharColumn("CategoryName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("IsPrivate", Nullable));
            tasks.Add(task);

            // KbEventLogs (KbEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "KbEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("KbArticleID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", PrimaryKey));
            tasks.Add(task);

            // KbSearchLogs (KbSearchLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "KbSearchLogs");
            task.AddColumn(new IntColumn("KbSearchLogID", PrimaryKey, AutoNumber));
            task.AddColumn(new BigIntColumn("UserTrackingCookieID", Nullable));
            task.AddColumn(new DateTimeColumn("DateSearchUTC", Nullable));
            task.AddColumn(new TextColumn("SearchText", Nullable, Utf8));
            task.AddColumn(new IntColumn("ArticleResultCount", Nullable));
            task.AddColumn(new IntColumn("ArticleViewCount", Nullable));
            tasks.Add(task);

            // KbViewLogs (KbViewLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "KbViewLogs");
            task.AddColumn(new IntColumn("KbViewLogID", PrimaryKey, AutoNumber));
            task.AddColumn(new BigIntColumn("UserTrackingCookieID", Nullable));
            task.AddColumn(new IntColumn("KbArticleID", Nullable));
            task.AddColumn(new IntColumn("KbSearchLogID", Nullable));
            task.AddColumn(new DateTimeColumn("DateClickUTC", Nullable));
            tasks.Add(task);

            // NewsEventLogs (NewsEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "NewsEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("NewsItemID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", PrimaryKey));
            tasks.Add(task);

            // NewsItems (NewsItemEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "NewsItems");
            task.AddColumn(new IntColumn("NewsItemID", PrimaryKey, AutoNumber));
            task.AddColumn(new GuidColumn("NewsItemGuid", Nullable));
            task.AddColumn(new DateTimeColumn("EventDateUTC", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("SummaryShort", Nullable, Utf8));
            task.AddColumn(new TextColumn("SummaryLong", Nullable, Utf8));
            task.AddColumn(new TextColumn("Body", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsPrivate", Nullable));
            task.AddColumn(new BitColumn("IsDraft", Nullable));
            task.AddColumn(new BitColumn("IsFlaggedForReview", Nullable));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            tasks.Add(task);

            // NewsViewLogs (NewsViewLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "NewsViewLogs");
            task.AddColumn(new IntColumn("NewsViewLogID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("NewsItemID", Nullable));
            task.AddColumn(new BigIntColumn("UserTrackingCookieID", Nullable));
            task.AddColumn(new DateTimeColumn("DateClickUTC", Nullable));
            tasks.Add(task);

            // PopAccounts (PopAccountEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "PopAccounts");
            task.AddColumn(new IntColumn("PopAccountID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new VarCharColumn("ServerName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("ServerPort", Nullable));
            task.AddColumn(new VarCharColumn("LoginName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("LoginPassword", Nullable, Utf8));
            task.AddColumn(new IntColumn("ImportFrequencyMinutes", Nullable));
            task.AddColumn(new BitColumn("IsEnabled", Nullable));
            task.AddColumn(new BitColumn("AllowNewTickets", Nullable));
            tasks.Add(task);

            // Roles (RoleEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Roles");
            task.AddColumn(new SmallIntColumn("RoleID", PrimaryKey));
            task.AddColumn(new VarCharColumn("RoleName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("LoweredRoleName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("Description", Nullable, Utf8));
            task.AddColumn(new IntColumn("DisplayOrder", Nullable));
            tasks.Add(task);

            // SearchFields (SearchFieldEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchFields");
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("isKBField", Nullable));
            task.AddColumn(new BitColumn("isTicketField", Nullable));
            task.AddColumn(new BitColumn("isTicketCommentField", Nullable));
            task.AddColumn(new BitColumn("isChatField", Nullable));
            task.AddColumn(new BitColumn("isChatCommentField", Nullable));
            tasks.Add(task);

            // SearchFieldsInSearchTypes (SearchFieldInSearchTypeEntityBase.gen.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchFieldsInSearchTypes");
            task.AddColumn(new IntColumn("SearchTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new FloatColumn("Weight", Nullable));
            tasks.Add(task);

            // SearchTokenStats (SearchTokenStatEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokenStats");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new DateTimeColumn("DateCalculatedUTC", Nullable));
            task.AddColumn(new FloatColumn("WeightFactor", Nullable));
            tasks.Add(task);

            // SearchTokens (SearchTokenEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokens");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey, AutoNumber));
            task.AddColumn(new TextColumn("TokenText", Nullable, Utf8));
            tasks.Add(task);

            // SearchTokensInChatComments (SearchTokenInChatCommentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokensInChatComments");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new IntColumn("ChatCommentID", PrimaryKey));
            task.AddColumn(new IntColumn("ChatID", PrimaryKey));
            task.AddColumn(new IntColumn("TokenCount", Nullable));
            tasks.Add(task);

            // SearchTokensInChats (SearchTokenInChatEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokensInChats");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new IntColumn("ChatID", PrimaryKey));
            task.AddColumn(new IntColumn("TokenCount", Nullable));
            tasks.Add(task);

            // SearchTokensInKBArticles (SearchTokenInKBArticleEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokensInKBArticles");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new IntColumn("ArticleID", PrimaryKey));
            task.AddColumn(new IntColumn("TokenCount", Nullable));
            tasks.Add(task);

            // SearchTokensInTicketComments (SearchTokenInTicketCommentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokensInTicketComments");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new IntColumn("TicketCommentID", PrimaryKey));
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new IntColumn("TokenCount", Nullable));
            tasks.Add(task);

            // SearchTokensInTickets (SearchTokenInTicketEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTokensInTickets");
            task.AddColumn(new IntColumn("SearchTokenID", PrimaryKey));
            task.AddColumn(new IntColumn("SearchFieldID", PrimaryKey));
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new IntColumn("TokenCount", Nullable));
            tasks.Add(task);

            // SearchTypes (SearchTypeEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SearchTypes");
            task.AddColumn(new IntColumn("SearchTypeID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            tasks.Add(task);

            // SmtpAccounts (SmtpAccountEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "SmtpAccounts");
            task.AddColumn(new IntColumn("SmtpAccountID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("ServerName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("ServerPort", Nullable));
            task.AddColumn(new VarCharColumn("LoginName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("LoginPassword", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("FromAddress", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("FromFriendlyName", 250, Nullable, Utf8));
            task.AddColumn(new BitColumn("UseAuthentication", Nullable));
            tasks.Add(task);

            // TicketAttachments (DataLayer.TicketAttachmentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketAttachments");
            task.AddColumn(new BigIntColumn("TicketMessageID", Nullable));
            task.AddColumn(new IntColumn("TicketID", Nullable));
            task.AddColumn(new IntColumn("TicketAttachmentID", PrimaryKey, AutoNumber));
            task.AddColumn(new TextColumn("FileNameOriginal", Nullable, Utf8));
            task.AddColumn(new TextColumn("FileNameOnDisk", Nullable, Utf8));
            task.AddColumn(new VarCharColumn("CidTagName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("Length", Nullable));
            task.AddColumn(new BigIntColumn("CRC", Nullable));
            task.AddColumn(new DateTimeColumn("CreationDateUTC", Nullable));
            tasks.Add(task);

            // TicketComments (BridaNix.Data.TicketCommentEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketComments");
            task.AddColumn(new IntColumn("TicketID", Nullable));
            task.AddColumn(new IntColumn("TicketCommentID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("CommentTypeID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new DateTimeColumn("DateEnteredUTC", Nullable));
            task.AddColumn(new TextColumn("CommentText", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsIndexed", Nullable));
            tasks.Add(task);

            // TicketEventLogs (TicketEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", Nullable));
            task.AddColumn(new IntColumn("InterfaceUsed", Nullable));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new IntColumn("TicketStatusID", Nullable));
            task.AddColumn(new IntColumn("TicketPriorityID", Nullable));
            task.AddColumn(new BigIntColumn("TicketMessageID", Nullable));
            task.AddColumn(new IntColumn("EmailAddressID", Nullable));
            task.AddColumn(new IntColumn("OldDepartmentID", Nullable));
            task.AddColumn(new IntColumn("OldGroupID", Nullable));
            task.AddColumn(new IntColumn("OldUserID", Nullable));
            task.AddColumn(new IntColumn("OldTicketStatusID", Nullable));
            task.AddColumn(new IntColumn("OldTicketPriorityID", Nullable));
            tasks.Add(task);

            // TicketLinks (TicketLinkEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketLinks");
            task.AddColumn(new IntColumn("TicketLinkID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("TicketID", Nullable));
            task.AddColumn(new IntColumn("TicketID_Secondary", Nullable));
            task.AddColumn(new IntColumn("ChatID", Nullable));
            tasks.Add(task);

            // TicketMessages (TicketMessageEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketMessages");
            task.AddColumn(new BigIntColumn("TicketMessageID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("TicketID", Nullable));
            task.AddColumn(new DateTimeColumn("DateReceivedUTC", Nullable));
            task.AddColumn(new IntColumn("UserID_From", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("BodyText", Nullable, Utf8));
            task.AddColumn(new TextColumn("BodyHtml", Nullable, Utf8));
            task.AddColumn(new IntColumn("MessageDirection", Nullable));
            task.AddColumn(new VarCharColumn("FromAddress", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("ToAddress", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("CcAddresses", Nullable, Utf8));
            task.AddColumn(new IntColumn("DeliveryStatus", Nullable));
            task.AddColumn(new TextColumn("LastDeliveryError", Nullable, Utf8));
            task.AddColumn(new IntColumn("FileIDRawContent", Nullable));
            task.AddColumn(new TextColumn("SmtpMessageGuid", Nullable, Utf8));
            tasks.Add(task);

            // TicketPriorities (BridaNix.Data.TicketPriority.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketPriorities");
            task.AddColumn(new IntColumn("TicketPriorityID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("SortOrder", Nullable));
            tasks.Add(task);

            // TicketReadFlags (TicketReadFlagEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketReadFlags");
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            tasks.Add(task);

            // TicketStatuses (TicketStatusEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketStatuses");
            task.AddColumn(new IntColumn("TicketStatusID", PrimaryKey));
            task.AddColumn(new VarCharColumn("EnglishName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("SortOrder", Nullable));
            task.AddColumn(new BitColumn("IsOpen", Nullable));
            task.AddColumn(new BitColumn("IsActive", Nullable));
            task.AddColumn(new BitColumn("IsLocked", Nullable));
            tasks.Add(task);

            // TicketTimings (TicketTimingEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TicketTimings");
            task.AddColumn(new DateTimeColumn("TimingStartUTC", PrimaryKey));
            task.AddColumn(new IntColumn("TicketID", PrimaryKey));
            task.AddColumn(new DateTimeColumn("TimingEndUTC", Nullable));
            task.AddColumn(new BigIntColumn("ElapsedSeconds", Nullable));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new IntColumn("TicketStatusID", Nullable));
            task.AddColumn(new IntColumn("TicketPriorityID", Nullable));
            task.AddColumn(new BitColumn("CountInResponseTime", Nullable));
            task.AddColumn(new BitColumn("CountInInitialResponseTime", Nullable));
            tasks.Add(task);

            // Tickets (TicketEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Tickets");
            task.AddColumn(new IntColumn("TicketID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("TicketNumber", 250, Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateOpenedUTC", Nullable));
            task.AddColumn(new IntColumn("TicketPriorityID", Nullable));
            task.AddColumn(new IntColumn("TicketStatusID", Nullable));
            task.AddColumn(new IntColumn("DepartmentID", Nullable));
            task.AddColumn(new IntColumn("GroupID", Nullable));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new VarCharColumn("Subject", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("CustomerEmailAddress", 250, Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("IdleStartTimeUTC", Nullable));
            task.AddColumn(new IntColumn("ReplyCountIn", Nullable));
            task.AddColumn(new IntColumn("ReplyCountOut", Nullable));
            task.AddColumn(new BitColumn("IsIndexed", Nullable));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsSpam", Nullable));
            task.AddColumn(new BitColumn("IsPinnedToAgent", Nullable));
            task.AddColumn(new DateTimeColumn("DateDeletedUTC", Nullable));
            tasks.Add(task);

            // TimeEstimates (TimeEstimateEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "TimeEstimates");
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new IntColumn("GroupID", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new FloatColumn("MinuteCost", Nullable));
            task.AddColumn(new FloatColumn("DefaultHourlyPayRate", Nullable));
            tasks.Add(task);

            // UserEventLogs (UserEventLogEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UserEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new IntColumn("GroupID", PrimaryKey));
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", PrimaryKey));
            tasks.Add(task);

            // UserSettings (UserSettingEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UserSettings");
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            task.AddColumn(new VarCharColumn("SettingName", 100, PrimaryKey, Utf8));
            task.AddColumn(new TextColumn("SettingValue", Nullable, Utf8));
            tasks.Add(task);

            // UserTimings (UserTimingEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UserTimings");
            task.AddColumn(new DateTimeColumn("TimingStartUTC", PrimaryKey));
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new IntColumn("GroupID", PrimaryKey));
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            task.AddColumn(new DateTimeColumn("TimingEndUTC", Nullable));
            task.AddColumn(new IntColumn("ElapsedSeconds", Nullable));
            task.AddColumn(new BitColumn("ActiveForTickets", Nullable));
            task.AddColumn(new BitColumn("ActiveForChats", Nullable));
            tasks.Add(task);

            // UserTrackingCookies (UserTrackingCookieEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UserTrackingCookies");
            task.AddColumn(new BigIntColumn("UserTrackingCookieID", PrimaryKey, AutoNumber));
            task.AddColumn(new TextColumn("UserID", Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateFirstVisitUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateLastVisitUTC", Nullable));
            task.AddColumn(new TextColumn("BrowserUserAgent", Nullable, Utf8));
            task.AddColumn(new TextColumn("BrowserInitialReferrer", Nullable, Utf8));
            tasks.Add(task);

            // UserWebSessions (UserWebSessionEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UserWebSessions");
            task.AddColumn(new IntColumn("UserWebSessionID", PrimaryKey, AutoNumber));
            task.AddColumn(new IntColumn("UserID", Nullable));
            task.AddColumn(new TextColumn("SessionIdentifier", Nullable, Utf8));
            task.AddColumn(new DateTimeColumn("DateStartedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateLastActionUTC", Nullable));
            task.AddColumn(new TextColumn("context_param_kv", Nullable, Utf8));
            tasks.Add(task);

            // Users (UserEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "Users");
            task.AddColumn(new IntColumn("UserID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("UserName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("LoweredUserName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("Email", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("LoweredEmail", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("Password", Nullable, Utf8));
            task.AddColumn(new IntColumn("PasswordFormat", Nullable));
            task.AddColumn(new VarCharColumn("PasswordSalt", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("AuthenticationType", Nullable));
            task.AddColumn(new VarCharColumn("AuthenticationDomain", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("Language", 250, Nullable, Utf8));
            task.AddColumn(new IntColumn("TimeZone", Nullable));
            task.AddColumn(new IntColumn("FileID_Avatar", Nullable));
            task.AddColumn(new DateTimeColumn("DateCreatedUTC", Nullable));
            task.AddColumn(new DateTimeColumn("DateLastLoginUTC", Nullable));
            task.AddColumn(new IntColumn("FileDirectoryID", Nullable));
            task.AddColumn(new FloatColumn("HourlyPayRate", Nullable));
            task.AddColumn(new BitColumn("IsAvatarApproved", Nullable));
            task.AddColumn(new BitColumn("IsDeleted", Nullable));
            task.AddColumn(new BitColumn("IsEmailVerified", Nullable));
            task.AddColumn(new BitColumn("IsLockedOut", Nullable));
            task.AddColumn(new BitColumn("IsPrimaryAdmin", Nullable));
            task.AddColumn(new BitColumn("IsQueue", Nullable));
            tasks.Add(task);

            // UsersInGroups (UserInGroupEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UsersInGroups");
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            task.AddColumn(new IntColumn("GroupID", PrimaryKey));
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            task.AddColumn(new IntColumn("TicketWeight", Nullable));
            task.AddColumn(new IntColumn("ChatWeight", Nullable));
            task.AddColumn(new BitColumn("IsActiveForTickets", Nullable));
            task.AddColumn(new BitColumn("IsActiveForChats", Nullable));
            task.AddColumn(new BitColumn("IsGroupAdmin", Nullable));
            task.AddColumn(new BitColumn("IdleShouldHandoff", Nullable));
            task.AddColumn(new BitColumn("IdleShouldAlertAdmin", Nullable));
            task.AddColumn(new BitColumn("ChatIdleShouldHandoff", Nullable));
            task.AddColumn(new BitColumn("ChatIdleShouldAlertAdmin", Nullable));
            task.AddColumn(new IntColumn("IdleLogoffMinutes", Nullable));
            task.AddColumn(new IntColumn("ChatIdleLogoffMinutes", Nullable));
            tasks.Add(task);

            // UsersInRoles (UserInRoleEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "UsersInRoles");
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            task.AddColumn(new SmallIntColumn("RoleID", PrimaryKey));
            task.AddColumn(new DateTimeColumn("DateAddedUTC", Nullable));
            tasks.Add(task);

            // WebCustomActions (WebCustomActionEntityBase.cs)
            task = new CreateTableTask(Constants.DBPrefix + "WebCustomActions");
            task.AddColumn(new IntColumn("WebCustomActionID", PrimaryKey, AutoNumber));
            task.AddColumn(new SmallIntColumn("RoleID", Nullable));
            task.AddColumn(new IntColumn("FileID_Icon", Nullable));
            task.AddColumn(new VarCharColumn("Title", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("Description", Nullable, Utf8));
            task.AddColumn(new BitColumn("IsEnabled", Nullable));
            task.AddColumn(new IntColumn("DisplayOrder", Nullable));
            task.AddColumn(new VarCharColumn("LinkUrl", 250, Nullable, Utf8));
            task.AddColumn(new TextColumn("LinkTarget", Nullable, Utf8));
            tasks.Add(task);

        }
    }
}
