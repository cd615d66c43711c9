/*
 * Keeps the ordered list of schema upgrade tasks and tracks how far a database has got through it,
 * using each task's list index as the minor part of a version of the form 1.index. The static
 * constructor fills the list once, and the list's last index becomes the software version. The
 * database version is read from a global setting and written back to it, with a short cache in
 * front. Callers compare the two through NeedsUpgrade, take a start and a stop index, and record
 * progress per task with SetTaskComplete. EnsureCommonObjectsLoaded separately seeds default rows,
 * guarded by a lock and a stored progress counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BridaNix.Data.Database;
using BridaNix.Data.Utilities;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
    public static class DatabaseUpgrade
    {
        /// <summary>
        /// Option strings passed as extra arguments to the column constructors below, next to names
        /// and sizes; each call lists only the options that column uses.
        /// </summary>
        const string AutoNumber = "autonumber";
        const string Nullable = "null";
        const string PrimaryKey = "pk";
        const string Utf8 = "utf8";

        /// <summary>
        /// Shared lock object for EnsureCommonObjectsLoaded. Because it is static, two concurrent
        /// callers in this process cannot both read the sample-data counter as unset and seed the
        /// same defaults twice.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Version of the last task the code knows about, as 1.(count-1). The 0.0 initializer is
        /// replaced by the static constructor before any member can read it.
        /// </summary>
        private static Version CurrentSoftwareVersion = new Version(0, 0);
        /// <summary>
        /// Earliest UTC time at which NeedsUpgrade queries the database version again. Starting at
        /// MinValue makes the very first read always perform the check.
        /// </summary>
        private static DateTime nextDBCheckUTC = DateTime.MinValue;

        //This is the list of all database upgrade tasks.
        public static System.Collections.Generic.List<Task> UpgradeTasks = new System.Collections.Generic.List<Task>();

        public static Dictionary<Version, int> VersionStartingPoints = new Dictionary<Version, int>();

        /// <summary>
        /// Static field initializers run before this body, so UpgradeTasks already exists when
        /// LoadAllTasks appends to it and sets CurrentSoftwareVersion. An exception thrown here
        /// surfaces as a TypeInitializationException on first use of the class, as is standard in
        /// .NET.
        /// </summary>
        static DatabaseUpgrade()
        {
            //Load up the tasks
            LoadAllTasks();
        }

        /// <summary>
        /// Gets whether or not an upgrade is needed based on versions
        /// </summary>
        public static bool NeedsUpgrade
        {
            // A comparison happens only once the five-minute window has expired. When the database
            // is behind, true is returned without moving the window forward, so every later read
            // checks again until the upgrade is recorded. Only an up-to-date result suppresses
            // checks for the next five minutes.
            get
            {
                //Cache for current version for five minutes
                if (nextDBCheckUTC < DateTimeProxy.UtcNow)
                {
					// Version compares the major part, then the minor part. Software 1.119 against
					// database 1.40 gives true, while against 1.119 or 1.130 it gives false. Every
					// software version here has major 1, so an unset database (0.0) always counts
					// as behind.
					if (CurrentSoftwareVersion > CurrentDBVersion)
						return true;
					else
						nextDBCheckUTC = DateTimeProxy.UtcNow.AddMinutes(5);
                }

                // Inside the window this returns false even if the stored version has changed in
                // the meantime.
                return false;
            }
        }

        /// <summary>
        /// Gets/sets the current database version as a Version
        /// </summary>
        public static Version CurrentDBVersion
        {
            // Returns 0.0 when no connection string is configured, and also when the setting is
            // absent or empty. Callers therefore cannot tell an unconfigured system from a fresh
            // database by this value alone.
            get
            {
                // Checked first, so no cache or setting lookup is attempted without a connection
                // string.
                if (string.IsNullOrEmpty(Constants.SqlConString))
                    return new Version(0, 0);

                //Cache for five minutes
                string settingName = "BridaNix.Data.DatabaseUpgrade.CurrentDBVersion";
                // The raw string, not a Version, is what gets cached under this key. The setter
                // clears the same key.
                string currentVerStr = CacheObject.Get(settingName) as string;
                // Null means nothing is cached. An empty string from the setting is cached as it
                // is, so an unset version is also served from cache for the 300-second span that
                // the comment above calls five minutes.
                if (currentVerStr == null)
                {
                    currentVerStr = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Database, "Schema Version");
                    CacheObject.Add(settingName, currentVerStr, 300);
                }
                // A non-empty but malformed string makes the Version(string) constructor throw.
                // Since that string stays cached, every read within the cache span throws the same
                // way.
                if (!string.IsNullOrEmpty(currentVerStr))
                    return new Version(currentVerStr);
                else
                    return new Version(0, 0);
            }
            // The cache is cleared before writing, so the next getter call falls through to the
            // setting and sees the new value instead of the old cached string.
            set
            {
                //Clear cache value of the version
                CacheObject.Clear("BridaNix.Data.DatabaseUpgrade.CurrentDBVersion");

                // Stored as Version.ToString(), so version 1.57 becomes "1.57", which the getter's
                // Version(string) constructor reads back.
                GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Database, "Schema Version", value.ToString());
            }
        }

        /// <summary>
        /// Maps a task count to the version of the last task: 120 tasks give 1.119. A count of 0
        /// would give a minor part of -1, which the Version constructor rejects with an exception.
        /// </summary>
        private static void SetCurrentVersionPoint(int taskcount)
        {
            CurrentSoftwareVersion = new Version(1, taskcount - 1);
        }

        /// <summary>
        /// Gets the value of the task to start running on
        /// </summary>
        /// <returns></returns>
        public static int GetStartTaskIndex()
        {
            Version currentVersion = CurrentDBVersion;
            // A stored minor of 0 means start at the first task; otherwise the run resumes one
            // past the last completed index. For example, stored 1.40 gives 41. Stored 0.0 and
            // stored 1.0 both give 0, so after only task 0 has been recorded, task 0 is returned
            // as the start again.
            if (currentVersion.Minor == 0)
                return 0;
            else
                return currentVersion.Minor + 1;
        }

        /// <summary>
        /// Gets a value indicating when to end the tasks
        /// </summary>
        /// <returns></returns>
        public static int GetStopTaskIndex()
        {
            // The last valid index into UpgradeTasks (count minus one), so a loop running up to
            // this value must include it to execute the final task. It reflects the list as last
            // loaded or refreshed.
            return CurrentSoftwareVersion.Minor;
        }

        /// <summary>
        /// Gets called when a task has finished running
        /// </summary>
        public static void SetTaskComplete(int index)
        {
            // Records index as the minor part: index 57 stores 1.57, which GetStartTaskIndex later
            // turns into a resume point of 58. The call goes through the CurrentDBVersion setter,
            // so it clears the cached version and writes the setting straight away.
            CurrentDBVersion = new Version(1, index);
        }

        /// <summary>
        /// Redefines all of the upgrade tasks
        /// </summary>
        public static void RefreshAllTasks()
        {
            // Clearing first is required. Appending onto the old entries would double the list,
            // and the software version derived from its count would no longer match the task
            // positions stored in databases.
            UpgradeTasks.Clear();

            LoadAllTasks();
        }
        
        /// <summary>
        /// Adds all of the upgrade tasks in order, with the final having the highest index
        /// </summary>
        private static void LoadAllTasks()
        {
            // This order defines each task's index and therefore its version number. Databases
            // store an index, so new tasks must go at the end of the last group. Inserting or
            // removing an entry earlier would shift every later index and make stored versions
            // point at the wrong task.
            CreateBaseline3xDatabaseTasks();
            CreateAdditional3xDatabaseTasks();
            CreateAdditional4xDatabaseTasks();

			// Computed only after all groups have been appended, so the software version reflects
			// the final count.
			SetCurrentVersionPoint(UpgradeTasks.Count);
        }

        /// <summary>
        /// Runs the 4.0 group before the later group, because the later one alters tables and
        /// foreign keys that the 4.0 group creates.
        /// </summary>
        private static void CreateAdditional4xDatabaseTasks()
        {            
            CreateTasks_4_0_3310();
            CreateTasks_NextMajorBuild();
        }

		/// <summary>
		/// Each task in this group touches one table. Several steps on the same table are split
		/// into separate tasks so that their order in the list is explicit.
		/// </summary>
		private static void CreateTasks_NextMajorBuild()
		{
            AlterTableTask a;

            a = new AlterTableTask(Constants.DBPrefix + "SurveyQuestions");
            a.ColumnsToAdd.Add(new IntColumn("QuestionNumber"));
            UpgradeTasks.Add(a);

            // The constraint name is built in the FK_{prefix}{table}_{prefix}{target} form that
            // the explicit ForeignKeyDefinition names in this class also use.
            a = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            a.FKsToDrop.Add("FK_" + Constants.DBPrefix + "SurveyQuestionAnswers_" + Constants.DBPrefix + "SurveyQuestions");
            UpgradeTasks.Add(a);

            // Drop, type change and re-add are three tasks in this order. The column becomes
            // nullable only after the constraint on it is gone, and the new constraint comes last.
            a = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            a.ColumnsToChangeType.Add(new IntColumn("SurveyQuestionID", Nullable));
            UpgradeTasks.Add(a);

            // Replaces the CascadeDelete constraint that the 4.0 group added between these tables.
            // A SET NULL referential action requires a nullable referencing column, which the
            // preceding type change provides.
            a = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            a.AddFK("SurveyQuestionID", Constants.DBPrefix + "SurveyQuestions", AlterTableTask.FKCascadeMode.SetNull);
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "Departments");
            a.ColumnsToAdd.Add(new TextColumn("PostChatText", Nullable, Utf8));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "Languages");
            // Widens LanguageName from the 6 characters it had when the 3.x Languages table was
            // created to 20, keeping it nullable.
            a.ColumnsToChangeType.Add(new VarCharColumn("LanguageName", 20, Nullable));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "ChatChannelInvites");
            a.ColumnsToAdd.Add(new BitColumn("IsAutoPopup"));
            UpgradeTasks.Add(a);

            // DateInactiveUTC and StartedBy (added by the next task) are the columns that
            // CreateSampleDataTasks2 fills in for the default chat room, so seeding that room
            // expects both tasks to have run.
            a = new AlterTableTask(Constants.DBPrefix + "ChatChannels");
            a.ColumnsToAdd.Add(new DateTimeColumn("DateInactiveUTC", Nullable));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "ChatChannels");
            a.ColumnsToAdd.Add(new VarCharColumn("StartedBy", 500, Utf8));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "Departments");
            a.ColumnsToAdd.Add(new IntColumn("SurveyDefinitionIDAfterTicket", Nullable));
            UpgradeTasks.Add(a);

            // Uses the overload with an explicit referenced column, because the local column name
            // differs from SurveyDefinitionID. The trailing "AfterTicket" argument sets this
            // definition apart from the SurveyDefinitionIDAfterChat key that the 4.0 group adds to
            // the same table and target.
            a = new AlterTableTask(Constants.DBPrefix + "Departments");
            a.AddFK("SurveyDefinitionIDAfterTicket", Constants.DBPrefix + "SurveyDefinitions", "SurveyDefinitionID", AlterTableTask.FKCascadeMode.None, "AfterTicket");
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "Departments");
            a.ColumnsToAdd.Add(new TextColumn("NextInQueueMessage", Utf8));
            UpgradeTasks.Add(a);

            // BrandName and PublicSiteTitle were created with 50 characters in the 4.0 group; this
            // task and the next widen each to 255.
            a = new AlterTableTask(Constants.DBPrefix + "Brands");
            a.ColumnsToChangeType.Add(new VarCharColumn("BrandName", 255, Utf8));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "Brands");
            a.ColumnsToChangeType.Add(new VarCharColumn("PublicSiteTitle", 255, Utf8));
            UpgradeTasks.Add(a);

            // Replaces the TranslatedStrings-to-Languages constraint, added with
            // FKCascadeMode.None in the 4.0 group, by one with CascadeDelete. Drop and add are
            // separate tasks, so the old constraint is removed before the new one is created.
            a = new AlterTableTask(Constants.DBPrefix + "TranslatedStrings");
            a.FKsToDrop.Add("FK_" + Constants.DBPrefix + "TranslatedStrings_" + Constants.DBPrefix + "Languages");
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "TranslatedStrings");
            a.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(a);

            //NOOP
            UpgradeTasks.Add(new NoOpTask());

            // NoOpTask entries hold their positions in the list. Each still takes an index and a
            // version number, so removing one would renumber every task after it.
            UpgradeTasks.Add(new NoOpTask());

            a = new AlterTableTask(Constants.DBPrefix + "ChatImageConfigs");
            a.ColumnsToAdd.Add(new BitColumn("OnlineIsPlainText", false));
            UpgradeTasks.Add(a);

            a = new AlterTableTask(Constants.DBPrefix + "ChatImageConfigs");
            a.ColumnsToAdd.Add(new BitColumn("OfflineIsPlainText", false));
            UpgradeTasks.Add(a);

            //NOOP
            UpgradeTasks.Add(new NoOpTask());

            UpgradeTasks.Add(new NoOpTask());

			UpgradeTasks.Add(new NoOpTask());

            UpgradeTasks.Add(new NoOpTask());

			UpgradeTasks.Add(new NoOpTask());

            //CREATE: TransferServers (other installations that tickets are handed on to)
            CreateTableTask task = new CreateTableTask(Constants.DBPrefix + "TransferServers");
            // TransferServers is the last task appended and so holds the highest index, which
            // becomes the minor part of the software version. Any further tasks belong after it.
            task.AddColumn(new IntColumn("TransferServerID", PrimaryKey, AutoNumber));
            task.AddColumn(new VarCharColumn("DisplayName", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("ServerUrl", 500, Nullable));
            task.AddColumn(new VarCharColumn("Username", 250, Nullable, Utf8));
            task.AddColumn(new VarCharColumn("Password", 250, Nullable, Utf8));
            UpgradeTasks.Add(task);
		}

		/// <summary>
		/// This will create an administrator and other data that is commonly used.
		/// </summary>
		public static void EnsureCommonObjectsLoaded(string adminUsername, string adminPassword)
        {
			// The whole sequence runs under the lock. A second caller waits, then re-reads the
			// counter, which by then reflects any seeding the first caller finished.
			lock (locker)
			{
                // Progress counter stored as text: 0 means nothing seeded, 1 means the first pass
                // is done, and 2 means both passes are done.
                int sampleDataCreatedPosition = 0;
                string sampleDataCreatedStr = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, "SampleDataCreated");
                // The return value is ignored. When the setting is missing or not a number,
                // TryParse sets the out value to 0, so both seeding passes run.
                int.TryParse(sampleDataCreatedStr, out sampleDataCreatedPosition);

                // Each pass records its own number when it finishes, so a run interrupted after
                // the first pass resumes at the second one next time.
                if (sampleDataCreatedPosition < 1)
                    CreateSampleDataTasks();

                if (sampleDataCreatedPosition < 2)
                    CreateSampleDataTasks2();

                // These Ensure calls run on every call, whatever the counter holds. Their order
                // matters where later rows refer to earlier ones, as the brand and department note
                // below shows.
                EventTypeEntity.EnsureEventTypesCreated();
                CommentTypeEntity.EnsureCommentTypesCreated();
                SearchTypeEntity.EnsureSearchTypesCreated();
                SearchFieldEntity.EnsureSearchTypesCreated();
                SearchFieldInSearchTypeEntity.EnsureSearchTypesCreated();
                TicketStatusEntity.EnsureTypesCreated();
                TicketPriorityEntity.EnsureTypesCreated();
                // The internal department takes the default brand, so the brand comes first.
                BrandEntity.EnsureDefaultExists();
                DepartmentEntity.EnsureTypesCreated();
                GroupEntity.EnsureTypesCreated();
                RoleEntity.EnsureTypesCreated();
                // The admin username and password are passed only to the user step, which runs
                // after roles have been ensured.
                UserEntity.EnsureTypesCreated(adminUsername, adminPassword);
                EventProfileEntity.EnsureTypesCreated();

                // Placed after both the default-brand step and the department step, so both kinds
                // of rows are in place before departments are checked for a brand.
                DepartmentEntity.EnsureAllDepartmentsHaveBrand();
                SignatureEntity.EnsureBaseSignatureCreated();

                // Permission types are ensured before the role-area step that follows, and both
                // come after roles exist.
                RolePageActionPermissionTypeEntity.EnsureRolePermissionTypesCreated();
                RoleAreaPermissionEntity.EnsureCommonObjects();
            }
        }

        /// <summary>
        /// First seeding pass. It creates the two special-mapping custom fields, then the default
        /// chat and ticket templates that use them, then default news and knowledge-base entries,
        /// each only when absent, and finally records position 1.
        /// </summary>
        private static void CreateSampleDataTasks()
        {
            // Any existing role is taken as the sign of an installation that already holds data,
            // so the pass is marked done without creating anything.
            if (RoleEntity.GetAll().Count > 0)
            {
                SetSampleDataCreated(1);
                return;
            }

            //Create the custom data fields behind the scenes
            CustomDataFieldEntity customField_DisplayName = null;
            CustomDataFieldEntity customField_EmailAddress = null;

            // Fields are matched by SpecialMapping rather than by display name. If several fields
            // share a mapping, the last one enumerated wins.
            foreach (CustomDataFieldEntity customField in CustomDataFieldEntity.GetAll())
            {
                if (customField.SpecialMapping == "UserDisplayName")
                    customField_DisplayName = customField;
                else if (customField.SpecialMapping == "UserEmailAddress")
                    customField_EmailAddress = customField;
            }

            // Both fields must exist after these two blocks, because the template links below read
            // their CustomFieldID.
            if (customField_DisplayName == null)
            {
                customField_DisplayName = new CustomDataFieldEntity();
                customField_DisplayName.DataType = CustomDataFieldEntity.DataTypes.SingleLineText;
                customField_DisplayName.DisplayName = "@UserDisplayName";
                customField_DisplayName.SpecialMapping = "UserDisplayName";
                customField_DisplayName.IsGlobal = false;
                customField_DisplayName.Save();
                // The field cache is cleared after each save, so anything read from it afterwards
                // includes the new field.
                CustomDataFieldCache.Clear();
            }

            if (customField_EmailAddress == null)
            {
                customField_EmailAddress = new CustomDataFieldEntity();
                customField_EmailAddress.DataType = CustomDataFieldEntity.DataTypes.SingleLineText;
                customField_EmailAddress.DisplayName = "@UserEmailAddress";
                customField_EmailAddress.SpecialMapping = "UserEmailAddress";
                customField_EmailAddress.IsGlobal = false;
                customField_EmailAddress.Save();
                CustomDataFieldCache.Clear();
            }

            //Create the custom templates if there are none
            CustomTemplateEntity template_Chat = null;
            CustomTemplateEntity template_Ticket = null;

            // Templates are matched by exact display name. A template whose name differs from
            // these values is not found, and a new default is created beside it.
            foreach (CustomTemplateEntity customTemplate in CustomTemplateEntity.GetAll())
            {
                if (customTemplate.DisplayName == "@DefaultChatTemplate")
                    template_Chat = customTemplate;
                else if (customTemplate.DisplayName == "@DefaultTicketTemplate")
                    template_Ticket = customTemplate;
            }

            // The two templates are checked and created separately, so an install that has only
            // one of them gets just the missing one.
            if (template_Chat == null)
            {
                template_Chat = new CustomTemplateEntity();
                template_Chat.DisplayName = "@DefaultChatTemplate";
                template_Chat.Save();

                // Links are written only for a newly created template; an existing template keeps
                // whatever fields it already has. The template is saved before its
                // CustomTemplateID is copied into the link.
                CustomDataFieldInCustomTemplateEntity fields = new CustomDataFieldInCustomTemplateEntity();
                fields.CustomFieldID = customField_DisplayName.CustomFieldID;
                fields.CustomTemplateID = template_Chat.CustomTemplateID;
                fields.DisplayName = customField_DisplayName.DisplayName;
                fields.IsRequired = true;
                fields.IsVisible = true;
                fields.IsVisibleToAgents = true;
                fields.SortOrder = 1;
                fields.Save();

                fields = new CustomDataFieldInCustomTemplateEntity();
                fields.CustomFieldID = customField_EmailAddress.CustomFieldID;
                fields.CustomTemplateID = template_Chat.CustomTemplateID;
                fields.DisplayName = customField_EmailAddress.DisplayName;
                // On the chat template the email field is optional (IsRequired false) while the
                // display name is required. The ticket template below requires both.
                fields.IsRequired = false;
                fields.IsVisible = true;
                fields.IsVisibleToAgents = true;
                fields.SortOrder = 2;
                fields.Save();
            }

            if (template_Ticket == null)
            {
                template_Ticket = new CustomTemplateEntity();
                template_Ticket.DisplayName = "@DefaultTicketTemplate";
                template_Ticket.Save();

                CustomDataFieldInCustomTemplateEntity fields = new CustomDataFieldInCustomTemplateEntity();
                fields.CustomFieldID = customField_DisplayName.CustomFieldID;
                fields.CustomTemplateID = template_Ticket.CustomTemplateID;
                fields.DisplayName = customField_DisplayName.DisplayName;
                fields.IsRequired = true;
                fields.IsVisible = true;
                fields.IsVisibleToAgents = true;
                fields.SortOrder = 1;
                fields.Save();

                fields = new CustomDataFieldInCustomTemplateEntity();
                fields.CustomFieldID = customField_EmailAddress.CustomFieldID;
                fields.CustomTemplateID = template_Ticket.CustomTemplateID;
                fields.DisplayName = customField_EmailAddress.DisplayName;
                fields.IsRequired = true;
                fields.IsVisible = true;
                fields.IsVisibleToAgents = true;
                fields.SortOrder = 2;
                fields.Save();
            }

            // Event types and roles are ensured here as well, because this pass runs before the
            // same calls in EnsureCommonObjectsLoaded.
            EventTypeEntity.EnsureEventTypesCreated();

            //Create some role/roles to display for the end user
            RoleEntity.EnsureTypesCreated();

            // The queue user must exist before the news and knowledge-base saves below, which pass
            // UserEntity.User_Queue.
            UserEntity.EnsureQueueCreated();

            //News item done only if there are none created
            if (NewsItemEntity.GetAll().Count == 0)
            {
                // The news default and the knowledge-base default are each skipped when any item
                // of that kind already exists.
                NewsItemEntity news = new NewsItemEntity();
                news.Body = "This is a default News Item.  To manage News Items, enter the Management Interface and click on the Knowledge Button in the Main Toolbar.";
                news.EventDateUTC = DateTimeProxy.UtcNow;
                news.IsDraft = false;
                news.IsPrivate = false;
                news.Subject = "Default News Item";
                news.SummaryShort = "This is a default News Item";
                news.Save(UserEntity.User_Queue);
            }

            //KBArticle item done only if there are none created
            if (KbCategoryEntity.GetAll().Count == 0)
            {
                // The article needs a category ID, so the default category is ensured first and
                // its KbCategoryID is copied over.
                KbCategoryEntity category = KbCategoryEntity.EnsureDefaultExists();
                KbArticleEntity kb = new KbArticleEntity();
                kb.KbCategoryID = category.KbCategoryID;
                kb.Body = "This is a default Knowledge Base Item.  To manage Knowledge Base Items, enter the Management Interface and click on the Knowledge Button in the Main Toolbar.";
                kb.DateCreatedUTC = DateTimeProxy.UtcNow;
                kb.IsDraft = false;
                kb.IsIndexed = true;
                kb.IsPrivate = false;
                kb.ShortSummary = "This is a default Knowledge Base Item";
                kb.Subject = "Default Knowledge Base Article";
                // The modified and last-reviewed dates copy the creation time, so all three dates
                // match.
                kb.DateModifiedUTC = kb.DateCreatedUTC;
                kb.DateLastReviewedUTC = kb.DateCreatedUTC;
                kb.Save(UserEntity.User_Queue);
            }

            // Reached only when no role existed; the early return above records the same position.
            SetSampleDataCreated(1);
        }

        /// <summary>
        /// Second seeding pass. It creates one default chat room only when no chat channel exists,
        /// then records position 2 whether or not it created anything.
        /// </summary>
        private static void CreateSampleDataTasks2()
        {
            if (ChatChannelEntity.GetAll().Count == 0)
            {
                //Create default chat room
                ChatChannelEntity lobbyChannel = new ChatChannelEntity();
                lobbyChannel.ChatChannelName = GlobalStrings.DefaultChatRoom;
                lobbyChannel.DateCreatedUTC = DateTime.UtcNow;
                lobbyChannel.DateDeletedUTC = null;
                lobbyChannel.DateEndedUTC = null;
                // DateInactiveUTC and StartedBy exist only after the late upgrade tasks have added
                // them, so this pass relies on the schema being current.
                lobbyChannel.DateInactiveUTC = null;
                lobbyChannel.DateModifiedUTC = DateTime.UtcNow;
                lobbyChannel.IsEnabled = true;
                lobbyChannel.IsShortLivedChannel = false;
                lobbyChannel.StartedBy = GlobalStrings.Administrator;
                lobbyChannel.Save();

                // One permission row with every scope column null and IsAllowed true. The channel
                // is saved first and its ChatChannelID is then read for this row.
                ChatChannelPermissionEntity permission = new ChatChannelPermissionEntity();
                permission.ChatChannelID = lobbyChannel.ChatChannelID;
                permission.DepartmentID = null;
                permission.GroupID = null;
                permission.IsAllowed = true;
                permission.RoleID = null;
                permission.UserID = null;
                permission.Save();
            }

            SetSampleDataCreated(2);
        }

        /// <summary>
        /// Overwrites the counter with pos, so the passes must run in ascending order.
        /// </summary>
        private static void SetSampleDataCreated(int pos)
        {
            GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "SampleDataCreated", pos);
        }

        /// <summary>
        /// The 4.0 group. Most tables follow one pattern: a CreateTableTask defines the columns,
        /// and a separate AlterTableTask then adds the foreign keys. A key is therefore added only
        /// after its own table and the tables it references, created earlier in the list, are in
        /// place.
        /// </summary>
        private static void CreateTasks_4_0_3310()
        {
            CreateTableTask create;
            AlterTableTask alter;

            //create: TranslatableStrings
            create = new CreateTableTask(Constants.DBPrefix + "TranslatableStrings");
            create.AddColumn(new IntColumn("TranslatableStringID", PrimaryKey, AutoNumber));
            create.AddColumn(new VarCharColumn("TranslatableString", 150, Utf8));
            create.AddColumn(new VarCharColumn("TranslatableDescription", 1000, Utf8));
            UpgradeTasks.Add(create);

            //create: TranslatedStrings
            create = new CreateTableTask(Constants.DBPrefix + "TranslatedStrings");
            create.AddColumn(new IntColumn("TranslatedStringID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("TranslatableStringID"));
            create.AddColumn(new IntColumn("LanguageID"));
            create.AddColumn(new TextColumn("TranslatedValue", Utf8));
            UpgradeTasks.Add(create);

            // Languages is created in the 3.x group, which runs before this one, so both targets
            // already exist at this point.
            alter = new AlterTableTask(Constants.DBPrefix + "TranslatedStrings");
            alter.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.None);
            alter.AddFK("TranslatableStringID", Constants.DBPrefix + "TranslatableStrings", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: Brands
            create = new CreateTableTask(Constants.DBPrefix + "Brands");
            create.AddColumn(new IntColumn("BrandID", PrimaryKey, AutoNumber));
            // Created with 50 characters; the later group widens BrandName and PublicSiteTitle to
            // 255.
            create.AddColumn(new VarCharColumn("BrandName", 50, Utf8));
            create.AddColumn(new TextColumn("HostHeaderValue"));
            create.AddColumn(new BitColumn("IsDefaultBrand"));
            create.AddColumn(new VarCharColumn("PublicSiteTitle", 50, Utf8));
            create.AddColumn(new IntColumn("PublicSiteLogoFileID", Nullable));
            create.AddColumn(new VarCharColumn("PublicSiteLogoNavigateUrl", 255));
            create.AddColumn(new BitColumn("PublicSiteLogoEnabled"));
            create.AddColumn(new IntColumn("SmtpAccountID", Nullable));
            create.AddColumn(new BitColumn("DisplayPortalTrafficForWhosOn", true));
            create.AddColumn(new TextColumn("RelatedURLs"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "Brands");
            alter.AddFK("SmtpAccountID", Constants.DBPrefix + "SmtpAccounts", AlterTableTask.FKCascadeMode.None);
            // The local column name differs from FileID in Files, so the target column is given
            // explicitly.
            alter.AddFK("PublicSiteLogoFileID", Constants.DBPrefix + "Files", "FileID", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: KbArticlesBrands
            create = new CreateTableTask(Constants.DBPrefix + "KbArticlesBrands");
            // Both columns are marked PrimaryKey, forming a composite key of article and brand, so
            // each pairing can occur only once.
            create.AddColumn(new IntColumn("KbArticleID", PrimaryKey));
            create.AddColumn(new IntColumn("BrandID", PrimaryKey));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "KbArticlesBrands");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("KbArticleID", Constants.DBPrefix + "KbArticles", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: NewsItemsBrands
            create = new CreateTableTask(Constants.DBPrefix + "NewsItemsBrands");
            create.AddColumn(new IntColumn("NewsItemID", PrimaryKey));
            create.AddColumn(new IntColumn("BrandID", PrimaryKey));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "NewsItemsBrands");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("NewsItemID", Constants.DBPrefix + "NewsItems", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: WebCustomActionsBrands
            create = new CreateTableTask(Constants.DBPrefix + "WebCustomActionsBrands");
            create.AddColumn(new IntColumn("WebCustomActionID", PrimaryKey));
            create.AddColumn(new IntColumn("BrandID", PrimaryKey));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "WebCustomActionsBrands");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("WebCustomActionID", Constants.DBPrefix + "WebCustomActions", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //alter: Departments
            alter = new AlterTableTask(Constants.DBPrefix + "Departments");
            // Both new ID columns are nullable, so existing department rows can take them before
            // any brand or language is set. The foreign keys are added in the next task.
            alter.ColumnsToAdd.Add(new IntColumn("BrandID", Nullable));
            alter.ColumnsToAdd.Add(new IntColumn("LanguageID", Nullable));
            alter.ColumnsToAdd.Add(new BitColumn("TicketRequireResolution"));
            UpgradeTasks.Add(alter);

            alter = new AlterTableTask(Constants.DBPrefix + "Departments");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.None);
            alter.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //alter: WebCustomActions
            alter = new AlterTableTask(Constants.DBPrefix + "WebCustomActions");
            alter.ColumnsToAdd.Add(new BitColumn("DisplayInAllBrands", true));
            UpgradeTasks.Add(alter);

            //alter: KbArticles
            alter = new AlterTableTask(Constants.DBPrefix + "KbArticles");
            alter.ColumnsToAdd.Add(new BitColumn("DisplayInAllBrands", true));
            UpgradeTasks.Add(alter);

            //alter: NewsItems
            alter = new AlterTableTask(Constants.DBPrefix + "NewsItems");
            alter.ColumnsToAdd.Add(new BitColumn("DisplayInAllBrands", true));
            UpgradeTasks.Add(alter);

            //create: WhosOnFilter
            create = new CreateTableTask(Constants.DBPrefix + "WhosOnFilter");
            create.AddColumn(new IntColumn("FilterID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("BrandID", Nullable));
            create.AddColumn(new VarCharColumn("FilterName", 255, Utf8));
            create.AddColumn(new BitColumn("IsEnabled"));
            create.AddColumn(new BitColumn("IsDefault"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "WhosOnFilter");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete); //Delete and otherwise it's across brands and not something we really want to do
            UpgradeTasks.Add(alter);

            //create: WhosOnFilterCondition
            create = new CreateTableTask(Constants.DBPrefix + "WhosOnFilterCondition");
            create.AddColumn(new IntColumn("ConditionID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("FilterID"));
            create.AddColumn(new TextColumn("ConditionValue", Utf8));
            create.AddColumn(new IntColumn("Operator"));
            create.AddColumn(new IntColumn("Field"));
            create.AddColumn(new BitColumn("IsEnabled"));
            create.AddColumn(new BitColumn("IsDefault"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "WhosOnFilterCondition");
            alter.AddFK("FilterID", Constants.DBPrefix + "WhosOnFilter", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: ChatChannels
            create = new CreateTableTask(Constants.DBPrefix + "ChatChannels");
            create.AddColumn(new IntColumn("ChatChannelID", PrimaryKey, AutoNumber));
            create.AddColumn(new VarCharColumn("ChatChannelName", 250, Utf8));
            create.AddColumn(new DateTimeColumn("DateCreatedUTC"));
            create.AddColumn(new DateTimeColumn("DateModifiedUTC"));
            create.AddColumn(new DateTimeColumn("DateEndedUTC", Nullable));
            create.AddColumn(new DateTimeColumn("DateDeletedUTC", Nullable));
            create.AddColumn(new BitColumn("IsEnabled"));
            create.AddColumn(new BitColumn("IsShortLivedChannel"));
            UpgradeTasks.Add(create);

            //create: ChatChannelEventLogs
            create = new CreateTableTask(Constants.DBPrefix + "ChatChannelEventLogs");
            // Event rows are keyed by date, Uniquifier, event type and channel together. Two
            // events of the same type on the same channel with the same timestamp therefore need
            // different Uniquifier values.
            create.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            create.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            create.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            create.AddColumn(new IntColumn("ChatChannelID", PrimaryKey));
            create.AddColumn(new IntColumn("UserID", Nullable));
            create.AddColumn(new IntColumn("UserIDTakingAction", Nullable));
            create.AddColumn(new IntColumn("InterfaceUsed"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "ChatChannelEventLogs");
            alter.AddFK("UserID", Constants.DBPrefix + "Users", AlterTableTask.FKCascadeMode.None);
            // Two keys from this table point at Users. The second passes the target column UserID
            // explicitly plus a trailing argument, which keeps its definition distinct from the
            // first.
            alter.AddFK("UserIDTakingAction", Constants.DBPrefix + "Users", "UserID", AlterTableTask.FKCascadeMode.None, "_TakingAction");
            alter.AddFK("ChatChannelID", Constants.DBPrefix + "ChatChannels", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: ChatChannelInvites
            create = new CreateTableTask(Constants.DBPrefix + "ChatChannelInvites");
            create.AddColumn(new IntColumn("ChatChannelInviteID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("ChatChannelID"));
            create.AddColumn(new IntColumn("UserID_From"));
            create.AddColumn(new IntColumn("UserID_To"));
            create.AddColumn(new VarCharColumn("RelatedChatNumber", 32, Nullable));
            create.AddColumn(new VarCharColumn("RelatedTicketNumber", 32, Nullable));
            create.AddColumn(new IntColumn("InviteStatus"));
            create.AddColumn(new IntColumn("InviteType"));
            create.AddColumn(new DateTimeColumn("DateIssuedUTC"));
            create.AddColumn(new DateTimeColumn("DateRespondedUTC", Nullable));
            create.AddColumn(new TextColumn("InvitationMessage", Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "ChatChannelInvites");
            alter.AddFK("ChatChannelID", Constants.DBPrefix + "ChatChannels", AlterTableTask.FKCascadeMode.CascadeDelete);
            // Same approach as above: From and To both reference Users.UserID and differ only by
            // their trailing argument.
            alter.AddFK("UserID_From", Constants.DBPrefix + "Users", "UserID", AlterTableTask.FKCascadeMode.None, "From");
            alter.AddFK("UserID_To", Constants.DBPrefix + "Users", "UserID", AlterTableTask.FKCascadeMode.None, "To");
            UpgradeTasks.Add(alter);

            //create: ChatChannelMessages
            create = new CreateTableTask(Constants.DBPrefix + "ChatChannelMessages");
            create.AddColumn(new IntColumn("ChatChannelMessageID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("ChatChannelID"));
            create.AddColumn(new IntColumn("UserID", Nullable)); //null when original message was system or customer generated message and the customer has left the channel anyway
            create.AddColumn(new IntColumn("ChatSenderType"));
            create.AddColumn(new DateTimeColumn("DateSubmittedUTC"));
            create.AddColumn(new TextColumn("TextSubmitted", Utf8));
            create.AddColumn(new BitColumn("IsHTML"));
            create.AddColumn(new IntColumn("ViewRestriction"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "ChatChannelMessages");
            alter.AddFK("ChatChannelID", Constants.DBPrefix + "ChatChannels", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("UserID", Constants.DBPrefix + "Users", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //create: ChatChannelPermissions
            create = new CreateTableTask(Constants.DBPrefix + "ChatChannelPermissions");
            create.AddColumn(new IntColumn("ChatChannelPermissionID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("ChatChannelID"));
            create.AddColumn(new IntColumn("UserID", Nullable));
            create.AddColumn(new IntColumn("GroupID", Nullable));
            create.AddColumn(new IntColumn("DepartmentID", Nullable));
            create.AddColumn(new IntColumn("RoleID", Nullable));
            create.AddColumn(new BitColumn("IsAllowed"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "ChatChannelPermissions");
            alter.AddFK("ChatChannelID", Constants.DBPrefix + "ChatChannels", AlterTableTask.FKCascadeMode.CascadeDelete);
            // A two-column key given as a comma-separated list, referencing Groups on DepartmentID
            // and GroupID together. The same form appears for Signatures and
            // CustomDataFieldsForGroups.
            alter.AddFK("DepartmentID,GroupID", Constants.DBPrefix + "Groups", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("UserID", Constants.DBPrefix + "Users", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //alter: KbArticles
            alter = new AlterTableTask(Constants.DBPrefix + "KbArticles");
            // Inside the object initializer, Nullable names the column's own property, not the
            // class constant of the same name.
            alter.ColumnsToAdd.Add(new IntColumn("LanguageID") { Nullable = true });
            UpgradeTasks.Add(alter);

            alter = new AlterTableTask(Constants.DBPrefix + "KbArticles");
            alter.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //create: Signatures
            create = new CreateTableTask(Constants.DBPrefix + "Signatures");
            create.AddColumn(new IntColumn("SignatureID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("BrandID", Nullable));
            create.AddColumn(new IntColumn("DepartmentID", Nullable));
            create.AddColumn(new IntColumn("GroupID", Nullable));
            create.AddColumn(new TextColumn("Signature"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "Signatures");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("DepartmentID,GroupID", Constants.DBPrefix + "Groups", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //alter: NewsItems
            alter = new AlterTableTask(Constants.DBPrefix + "NewsItems");
            alter.ColumnsToAdd.Add(new IntColumn("LanguageID") { Nullable = true});
            UpgradeTasks.Add(alter);
            
            alter = new AlterTableTask(Constants.DBPrefix + "NewsItems");
            alter.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //alter: CustomDataFields
            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFields");
            alter.ColumnsToAdd.Add(new BitColumn("IsGlobal", false));
            UpgradeTasks.Add(alter);

            //create: CustomDataFieldsForBrands
            create = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsForBrands");
            create.AddColumn(new IntColumn("BrandID", PrimaryKey));
            create.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            create.AddColumn(new VarCharColumn("DataContent", 512, Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsForBrands");
            alter.AddFK("BrandID", Constants.DBPrefix + "Brands", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("CustomFieldID", Constants.DBPrefix + "CustomDataFields", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: CustomDataFieldsForDepartments
            create = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsForDepartments");
            create.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            create.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            create.AddColumn(new VarCharColumn("DataContent", 512, Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsForDepartments");
            alter.AddFK("DepartmentID", Constants.DBPrefix + "Departments", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("CustomFieldID", Constants.DBPrefix + "CustomDataFields", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: CustomDataFieldsForGroups
            create = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsForGroups");
            create.AddColumn(new IntColumn("GroupID", PrimaryKey));
            create.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            create.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            create.AddColumn(new VarCharColumn("DataContent", 512, Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsForGroups");
            alter.AddFK("CustomFieldID", Constants.DBPrefix + "CustomDataFields", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("DepartmentID,GroupID", Constants.DBPrefix + "Groups", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: CustomDataFieldsForUsers
            create = new CreateTableTask(Constants.DBPrefix + "CustomDataFieldsForUsers");
            create.AddColumn(new IntColumn("UserID", PrimaryKey));
            create.AddColumn(new IntColumn("CustomFieldID", PrimaryKey));
            create.AddColumn(new VarCharColumn("DataContent", 512, Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsForUsers");
            alter.AddFK("CustomFieldID", Constants.DBPrefix + "CustomDataFields", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("UserID", Constants.DBPrefix + "Users", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

			//alter: CannedReplies
			alter = new AlterTableTask(Constants.DBPrefix + "CannedReplies");
            alter.ColumnsToAdd.Add(new IntColumn("LanguageID", Nullable));
			UpgradeTasks.Add(alter);

            alter = new AlterTableTask(Constants.DBPrefix + "CannedReplies");
            alter.AddFK("LanguageID", Constants.DBPrefix + "Languages", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //alter: Roles
            alter = new AlterTableTask(Constants.DBPrefix + "Roles");
            alter.ColumnsToAdd.Add(new BitColumn("IsCustomRole", false));
			// Here the object initializer sets the column's Nullable property to false after
			// construction.
			alter.ColumnsToAdd.Add(new BitColumn("ApplyParentKbCategoryPermissions", true) { Nullable = false });
			alter.ColumnsToAdd.Add(new IntColumn("RoleCategory"));
			UpgradeTasks.Add(alter);

			//Add: RolePageActionPermissionTypes
			create = new CreateTableTask(Constants.DBPrefix + "RolePageActionPermissionTypes");
			create.AddColumn(new IntColumn("RolePageActionPermissionTypeID", PrimaryKey));
			create.AddColumn(new VarCharColumn("EnglishName", 100, Utf8));
			create.AddColumn(new VarCharColumn("DisplayName", 100, Utf8));
			create.AddColumn(new IntColumn("RolePermissionsArea"));
			UpgradeTasks.Add(create);

			//Add: RoleAreaPermissions
            create = new CreateTableTask(Constants.DBPrefix + "RoleAreaPermissions");
			create.AddColumn(new IntColumn("RoleAreaPermissionsID", AutoNumber, PrimaryKey));
			create.AddColumn(new SmallIntColumn("RoleID"));
			create.AddColumn(new IntColumn("RolePermissionsArea"));
			create.AddColumn(new IntColumn("PagePermissionType"));
			UpgradeTasks.Add(create);

			alter = new AlterTableTask(Constants.DBPrefix + "RoleAreaPermissions");
			alter.AddFK("RoleID", Constants.DBPrefix + "Roles", AlterTableTask.FKCascadeMode.CascadeDelete);
			UpgradeTasks.Add(alter);

			//Add: RolePermissions
            create = new CreateTableTask(Constants.DBPrefix + "RolePermissions");
			create.AddColumn(new IntColumn("RolePermissionID", PrimaryKey, AutoNumber));
			create.AddColumn(new SmallIntColumn("RoleID"));
			create.AddColumn(new IntColumn("RolePageActionPermissionTypeID"));
			create.AddColumn(new BitColumn("IsAllowed"));
			create.AddColumn(new IntColumn("KbCategoryID", Nullable));
			create.AddColumn(new VarCharColumn("ReportItemGuid", 45, Utf8, Nullable));
			create.AddColumn(new IntColumn("RoleAreaPermissionsID"));
			UpgradeTasks.Add(create);

			alter = new AlterTableTask(Constants.DBPrefix + "RolePermissions");
			alter.AddFK("RoleID", Constants.DBPrefix + "Roles", AlterTableTask.FKCascadeMode.CascadeDelete);
			alter.AddFK("RolePageActionPermissionTypeID", Constants.DBPrefix + "RolePageActionPermissionTypes", AlterTableTask.FKCascadeMode.None);
			alter.AddFK("KbCategoryID", Constants.DBPrefix + "KbCategories", AlterTableTask.FKCascadeMode.CascadeDelete);
			alter.AddFK("RoleAreaPermissionsID", Constants.DBPrefix + "RoleAreaPermissions", AlterTableTask.FKCascadeMode.None);
			UpgradeTasks.Add(alter);
            
            //create: SurveyDefinitions
            create = new CreateTableTask(Constants.DBPrefix + "SurveyDefinitions");
            create.AddColumn(new IntColumn("SurveyDefinitionID", PrimaryKey, AutoNumber));
            create.AddColumn(new TextColumn("HeaderText", Utf8));
            create.AddColumn(new TextColumn("ThankYouText", Utf8));
            create.AddColumn(new VarCharColumn("SurveyName", 255, Utf8));
            create.AddColumn(new TextColumn("SurveyOfferEmailTemplate", Utf8));

            UpgradeTasks.Add(create);

            //create: SurveyOfferedUserContext
            create = new CreateTableTask(Constants.DBPrefix + "SurveyOfferedUserContext");
            create.AddColumn(new IntColumn("SurveyOfferedUserContextID", PrimaryKey, AutoNumber));
            // Created as an integer; a later task in this group changes VisitorID to a nullable
            // 50-character varchar.
            create.AddColumn(new IntColumn("VisitorID", Nullable));
            create.AddColumn(new IntColumn("UserID", Nullable));
            create.AddColumn(new VarCharColumn("EmailAddress", 255, Nullable));
            create.AddColumn(new IntColumn("TicketID", Nullable));
            create.AddColumn(new IntColumn("ChatID", Nullable));

            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "SurveyOfferedUserContext");
            // ChatID and TicketID use SetNull, which needs the nullable columns declared above;
            // UserID uses None.
            alter.AddFK("ChatID", Constants.DBPrefix + "Chats", AlterTableTask.FKCascadeMode.SetNull);
            alter.AddFK("TicketID", Constants.DBPrefix + "Tickets", AlterTableTask.FKCascadeMode.SetNull);
            alter.AddFK("UserID", Constants.DBPrefix + "Users", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //create: SurveysOffered
            create = new CreateTableTask(Constants.DBPrefix + "SurveysOffered");
            create.AddColumn(new IntColumn("SurveyOfferedID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("SurveyDefinitionID"));
            create.AddColumn(new IntColumn("SurveyOfferedUserContextID"));
            create.AddColumn(new GuidColumn("SurveyGuid"));
            create.AddColumn(new DateTimeColumn("OfferedAt"));
            create.AddColumn(new DateTimeColumn("ViewedAt", Nullable));
            create.AddColumn(new DateTimeColumn("AnsweredAt", Nullable));
            create.AddColumn(new FloatColumn("Rating", Nullable));

            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "SurveysOffered");
            alter.AddFK("SurveyDefinitionID", Constants.DBPrefix + "SurveyDefinitions", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("SurveyOfferedUserContextID", Constants.DBPrefix + "SurveyOfferedUserContext", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: SurveyQuestions
            create = new CreateTableTask(Constants.DBPrefix + "SurveyQuestions");
            create.AddColumn(new IntColumn("SurveyQuestionID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("SurveyDefinitionID"));
            create.AddColumn(new IntColumn("QuestionType"));
            create.AddColumn(new TextColumn("Question", Utf8));
            create.AddColumn(new FloatColumn("Weight"));
            create.AddColumn(new DateTimeColumn("QuestionAdded"));
            create.AddColumn(new DateTimeColumn("QuestionEdited", Nullable));
            create.AddColumn(new BitColumn("IsRequired"));
            create.AddColumn(new IntColumn("RenderOption", Nullable));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "SurveyQuestions");
            alter.AddFK("SurveyDefinitionID", Constants.DBPrefix + "SurveyDefinitions", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: SurveyQuestionPredefinedAnswers
            create = new CreateTableTask(Constants.DBPrefix + "SurveyQuestionPredefinedAnswers");
            create.AddColumn(new IntColumn("AnswerID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("SurveyQuestionID"));
            create.AddColumn(new VarCharColumn("AnswerText", 500, Utf8));
            create.AddColumn(new FloatColumn("AnswerValue"));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionPredefinedAnswers");
            alter.AddFK("SurveyQuestionID", Constants.DBPrefix + "SurveyQuestions", AlterTableTask.FKCascadeMode.CascadeDelete);
            UpgradeTasks.Add(alter);

            //create: SurveyQuestionAnswers
            create = new CreateTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            create.AddColumn(new IntColumn("SurveyQuestionAnswerID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("SurveyOfferedID"));
            create.AddColumn(new IntColumn("SurveyQuestionID"));
            create.AddColumn(new TextColumn("TextAnswerValue", Nullable, Utf8));
            create.AddColumn(new FloatColumn("NumericAnswerValue", Nullable));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            alter.AddFK("SurveyQuestionID", Constants.DBPrefix + "SurveyQuestions", AlterTableTask.FKCascadeMode.CascadeDelete);
            alter.AddFK("SurveyOfferedID", Constants.DBPrefix + "SurveysOffered", AlterTableTask.FKCascadeMode.None);
            UpgradeTasks.Add(alter);

            //create: BroadcastMessages
            create = new CreateTableTask(Constants.DBPrefix + "BroadcastMessages");
            create.AddColumn(new IntColumn("BroadcastMessageID", PrimaryKey, AutoNumber));
            create.AddColumn(new IntColumn("BrandID", Nullable));
            create.AddColumn(new IntColumn("WhosOnFilterID", Nullable));
            create.AddColumn(new BitColumn("IsForAgents"));
            create.AddColumn(new BitColumn("IsForUsers"));
            create.AddColumn(new TextColumn("Message", Utf8));
            create.AddColumn(new TextColumn("Name", Utf8));
            UpgradeTasks.Add(create);

            alter = new AlterTableTask(Constants.DBPrefix + "BroadcastMessages");
            // Built with an explicit ForeignKeyDefinition, so the constraint name and both cascade
            // actions are set directly. The name follows FK_{prefix}{table}_{prefix}{target}.
            alter.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "BroadcastMessages_" + Constants.DBPrefix + "Brands", "BrandID", Constants.DBPrefix + "Brands", "BrandID", ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(alter);

            alter = new AlterTableTask(Constants.DBPrefix + "BroadcastMessages");
            alter.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "BroadcastMessages_" + Constants.DBPrefix + "WhosOnFilter", "WhosOnFilterID", Constants.DBPrefix + "WhosOnFilter", "FilterID", ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(alter);

            //alter: Departments
            alter = new AlterTableTask(Constants.DBPrefix + "Departments");
            alter.ColumnsToAdd.Add(new IntColumn("SurveyDefinitionIDAfterChat", Nullable));
            alter.ColumnsToAdd.Add(new BitColumn("ForceSurveyAfterChat", false));
            UpgradeTasks.Add(alter);

            alter = new AlterTableTask(Constants.DBPrefix + "Departments");
            // SetNull fits the nullable SurveyDefinitionIDAfterChat column added in the previous
            // task.
            alter.AddFK("SurveyDefinitionIDAfterChat", Constants.DBPrefix + "SurveyDefinitions", "SurveyDefinitionID", AlterTableTask.FKCascadeMode.SetNull);
            UpgradeTasks.Add(alter);

            //alter: CustomDataFieldsInCustomTemplates
            alter = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsInCustomTemplates");
            alter.ColumnsToAdd.Add(new BitColumn("IsRequiredToAgentRespondTicket"));
            alter.ColumnsToAdd.Add(new BitColumn("IsRequiredToAgentCloseTicket"));
            UpgradeTasks.Add(alter);

			//alter: WebCustomActions
            alter = new AlterTableTask(Constants.DBPrefix + "WebCustomActions");
            alter.ColumnsToAdd.Add(new BitColumn("DisplayAsTab"));
            UpgradeTasks.Add(alter);

            //alter: SurveyQuestionAnswers
            alter = new AlterTableTask(Constants.DBPrefix + "SurveyQuestionAnswers");
            alter.ColumnsToAdd.Add(new TextColumn("QuestionAsAsked", Utf8));
            alter.ColumnsToAdd.Add(new FloatColumn("MaxQuestionValueAsAsked"));
            alter.ColumnsToAdd.Add(new FloatColumn("WeightAsAsked"));
            UpgradeTasks.Add(alter);

            //alter: SurveyDefinitions
            alter = new AlterTableTask(Constants.DBPrefix + "SurveyDefinitions");
            // Drops the column that this group's SurveyDefinitions create task added, so databases
            // that upgrade through both tasks end up without it.
            alter.ColumnsToDrop.Add("SurveyOfferEmailTemplate");
            UpgradeTasks.Add(alter);
            
            //alter: SurveyOfferedUserContext
            alter = new AlterTableTask(Constants.DBPrefix + "SurveyOfferedUserContext");
            // Changes VisitorID from the integer it was created as to a nullable 50-character
            // varchar.
            alter.ColumnsToChangeType.Add(new VarCharColumn("VisitorID", 50, Nullable));
            UpgradeTasks.Add(alter);

			//alter: Brand
			alter = new AlterTableTask(Constants.DBPrefix + "Brands");
			alter.ColumnsToAdd.Add(new VarCharColumn("PublicPortalTabText", 100, Utf8));
			UpgradeTasks.Add(alter);

			//create: NewsItemTranslations
            create = new CreateTableTask(Constants.DBPrefix + "NewsItemTranslations");
			create.AddColumn(new IntColumn("NewsItemTranslationID", PrimaryKey, AutoNumber));
			create.AddColumn(new IntColumn("NewsItemID_Primary"));
			create.AddColumn(new IntColumn("NewsItemID_Secondary"));
			UpgradeTasks.Add(create);

			alter = new AlterTableTask(Constants.DBPrefix + "NewsItemTranslations");
			// Both columns reference NewsItems.NewsItemID. The second key passes a trailing
			// "Secondary" argument, so the two definitions differ; KbArticleTranslations below
			// uses the same layout.
			alter.AddFK("NewsItemID_Primary", Constants.DBPrefix + "NewsItems", "NewsItemID", AlterTableTask.FKCascadeMode.None);
			alter.AddFK("NewsItemID_Secondary", Constants.DBPrefix + "NewsItems", "NewsItemID", AlterTableTask.FKCascadeMode.None, "Secondary");
			UpgradeTasks.Add(alter);

			//create: KbArticleTranslations
            create = new CreateTableTask(Constants.DBPrefix + "KbArticleTranslations");
			create.AddColumn(new IntColumn("KbArticleTranslationID", PrimaryKey, AutoNumber));
			create.AddColumn(new IntColumn("KbArticleID_Primary"));
			create.AddColumn(new IntColumn("KbArticleID_Secondary"));
            UpgradeTasks.Add(create);

			alter = new AlterTableTask(Constants.DBPrefix + "KbArticleTranslations");
			alter.AddFK("KbArticleID_Primary", Constants.DBPrefix + "KbArticles", "KbArticleID", AlterTableTask.FKCascadeMode.None);
			alter.AddFK("KbArticleID_Secondary", Constants.DBPrefix + "KbArticles", "KbArticleID", AlterTableTask.FKCascadeMode.None, "Secondary");
			UpgradeTasks.Add(alter);

            // Runs after every other 4.0 change and sets LanguageName to NULL on the LCID 1033 row
            // that the 3.x group inserts. The table name comes from LanguageEntity.TableName
            // rather than from the prefix.
            UpgradeTasks.Add(new QueryTask(string.Format("UPDATE {0} set LanguageName=NULL where LCID=1033", LanguageEntity.TableName)));
        }

        /// <summary>
        /// Second 3.x group. It runs after the baseline group, so every table it alters must have
        /// been created there or earlier in this method.
        /// </summary>
        private static void CreateAdditional3xDatabaseTasks()
        {            
            AlterTableTask t = new AlterTableTask(Constants.DBPrefix + "TicketEventLogs");
            // The index name is given without the table prefix, unlike the constraint names built
            // elsewhere in this class.
            t.IndexesToAdd.Add(new IndexDefinition("IDX_TicketEventLogs_TicketID_EventDateUTC", "TicketID", "EventDateUTC"));
            UpgradeTasks.Add(t);

            UpgradeTasks.Add(new NoOpTask());

            t = new AlterTableTask(Constants.DBPrefix + "SearchTokens");
            t.IndexesToAdd.Add(new IndexDefinition("IDX_SearchTokens_TokenText", "TokenText"));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "Chats");
            t.ColumnsToAdd.Add(new IntColumn("MessageCountIn"));
            t.ColumnsToAdd.Add(new IntColumn("MessageCountOut"));
            t.ColumnsToAdd.Add(new VarCharColumn("CustomerEmailAddress", 250, Nullable, Utf8));
            t.ColumnsToAdd.Add(new VarCharColumn("CustomerLanguage", 20, Nullable));
            t.ColumnsToAdd.Add(new BigIntColumn("UserTrackingCookieID", Nullable));
            // Explicit key with two cascade actions, NoAction and SetNull. The SetNull action
            // needs UserTrackingCookieID to be nullable, as it is declared above.
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "Chats_" + Constants.DBPrefix + "UserTrackingCookies", "UserTrackingCookieID", Constants.DBPrefix + "UserTrackingCookies",
                "UserTrackingCookieID", ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.SetNull));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "UsersInGroups");
            t.ColumnsToAdd.Add(new BitColumn("IsAfk"));
            t.ColumnsToAdd.Add(new DateTimeColumn("DateAfkStartedUTC", Nullable));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "UserTimings");
            t.ColumnsToAdd.Add(new BitColumn("IsAfk"));
            UpgradeTasks.Add(t);
            
            t = new AlterTableTask(Constants.DBPrefix + "Departments");
            t.ColumnsToAdd.Add(new BitColumn("IsRestrictedToMemberAgents"));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "Tickets");
            t.ColumnsToAdd.Add(new IntColumn("UserID_Customer", Nullable));
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "Tickets_" + Constants.DBPrefix + "Users_Customer", "UserID_Customer", Constants.DBPrefix + "Users", "UserID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.SetNull));
            UpgradeTasks.Add(t);
            
            t = new AlterTableTask(Constants.DBPrefix + "CannedReplies");
            t.ColumnsToAdd.Add(new BitColumn("IsForTickets", true));
            t.ColumnsToAdd.Add(new BitColumn("IsForChats", true));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "CustomDataFieldsInCustomTemplates");
            t.ColumnsToAdd.Add(new BitColumn("IsVisibleToAgents"));
            // The column is added in its own task before the query below copies IsVisible into it.
            // That QueryTask carries two statements: one uses SQL Server's [dbo] bracket quoting
            // and the other uses plain names.
            UpgradeTasks.Add(t);
            
            //Set IsVisibleToAgents = IsVisible
            UpgradeTasks.Add(new QueryTask(string.Format("update [dbo].[{0}] set IsVisibleToAgents = IsVisible", Constants.DBPrefix + "CustomDataFieldsInCustomTemplates"),
                string.Format("update {0} set IsVisibleToAgents = IsVisible", Constants.DBPrefix + "CustomDataFieldsInCustomTemplates")));

            #region GeneralEventLogs

            // Keyed like the chat event log: date, Uniquifier and event type together form the
            // primary key.
            var task = new CreateTableTask(Constants.DBPrefix + "GeneralEventLogs");
            task.AddColumn(new DateTimeColumn("EventDateUTC", PrimaryKey));
            task.AddColumn(new SmallIntColumn("Uniquifier", PrimaryKey));
            task.AddColumn(new IntColumn("EventTypeID", PrimaryKey));
            task.AddColumn(new IntColumn("UserIDTakingAction", Nullable));
            task.AddColumn(new IntColumn("InterfaceUsed"));
            task.AddColumn(new IntColumn("DepartmentID"));
            task.AddColumn(new IntColumn("GroupID"));
            task.AddColumn(new IntColumn("UserID", Nullable));
            UpgradeTasks.Add(task);

            t = new AlterTableTask(Constants.DBPrefix + "GeneralEventLogs");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "GeneralEventLogs_" + Constants.DBPrefix + "EventTypes", "EventTypeID", Constants.DBPrefix + "EventTypes", "EventTypeID",
                ForeignKeyDefinition.CascadeActions.Cascade, ForeignKeyDefinition.CascadeActions.Cascade));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "GeneralEventLogs");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "GeneralEventLogs_" + Constants.DBPrefix + "Groups", "DepartmentID,GroupID", Constants.DBPrefix + "Groups", "DepartmentID,GroupID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "GeneralEventLogs");
            // Mirrors ChatChannelEventLogs: a constraint name ending in _TakingAction keeps this
            // key to Users apart from the plain UserID key that follows.
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "GeneralEventLogs_" + Constants.DBPrefix + "Users_TakingAction", "UserIDTakingAction", Constants.DBPrefix + "Users", "UserID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "GeneralEventLogs");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "GeneralEventLogs_" + Constants.DBPrefix + "Users", "UserID", Constants.DBPrefix + "Users", "UserID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(t);

            #endregion GeneralEventLogs

            //Chat.IsFromAgentInvite
            t = new AlterTableTask(Constants.DBPrefix + "Chats");
            t.ColumnsToAdd.Add(new BitColumn("IsFromAgentInvite"));
            UpgradeTasks.Add(t);

            //TicketMessage vars
            t = new AlterTableTask(Constants.DBPrefix + "TicketMessages");
            t.ColumnsToAdd.Add(new BitColumn("IsFirstMessageOfTicket"));
            UpgradeTasks.Add(t);

            #region Auto-Assignment of Tickets

            t = new AlterTableTask(Constants.DBPrefix + "Groups");
            t.ColumnsToAdd.Add(new IntColumn("TicketDistributionMethod"));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "TicketMessages");
            t.ColumnsToChangeType.Add(new VarCharColumn("ToAddress", 1024, Utf8));
            UpgradeTasks.Add(t);

            //ALTER: UsersInGroups
            t = new AlterTableTask(Constants.DBPrefix + "UsersInGroups");
            t.ColumnsToAdd.Add(new DateTimeColumn("DateLastTicketAssignedUTC", Nullable));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "UsersInGroups");
            t.ColumnsToAdd.Add(new IntColumn("RecentTicketAssignments"));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "UsersInGroups");
            t.ColumnsToAdd.Add(new IntColumn("MaxNewTickets"));
            UpgradeTasks.Add(t);

            //CREATE: RebalanceRules
            task = new CreateTableTask(Constants.DBPrefix + "RebalanceRules");
            task.AddColumn(new AutoNumberColumn("RebalanceRuleID", true));
            task.AddColumn(new VarCharColumn("RuleName", 200, Utf8));
            task.AddColumn(new IntColumn("DepartmentID"));
            task.AddColumn(new IntColumn("GroupID"));
            task.AddColumn(new BitColumn("IncludeAllUsersInGroup"));
            task.AddColumn(new DateTimeColumn("DateLastRunUTC", Nullable));
            task.AddColumn(new IntColumn("HoldSecondsCompose", Nullable));
            task.AddColumn(new IntColumn("HoldSecondsTicketRead", Nullable));
            task.AddColumn(new IntColumn("HoldSecondsTicketAssigned", Nullable));
            task.AddColumn(new IntColumn("HoldSecondsPinnedTicket", Nullable));
            task.AddColumn(new IntColumn("ExecuteOnIntervalSeconds", Nullable));
            task.AddColumn(new BitColumn("ExecuteOnAgentActivate"));
            task.AddColumn(new BitColumn("ExecuteOnAgentDeactivate"));
            task.AddColumn(new DateTimeColumn("ExecuteAtTimeUTC1", Nullable));
            task.AddColumn(new DateTimeColumn("ExecuteAtTimeUTC2", Nullable));
            task.AddColumn(new DateTimeColumn("ExecuteAtTimeUTC3", Nullable));
            UpgradeTasks.Add(task);

            //CREATE: UsersInRebalanceRules
            task = new CreateTableTask(Constants.DBPrefix + "UsersInRebalanceRules");
            // Composite key of rule and user. The keys to RebalanceRules and Users come in the
            // next task, after both tables exist.
            task.AddColumn(new IntColumn("RebalanceRuleID", PrimaryKey));
            task.AddColumn(new IntColumn("UserID", PrimaryKey));
            UpgradeTasks.Add(task);

            t = new AlterTableTask(Constants.DBPrefix + "UsersInRebalanceRules");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "UsersInRebalanceRules_" + Constants.DBPrefix + "RebalanceRules", "RebalanceRuleID", Constants.DBPrefix + "RebalanceRules", "RebalanceRuleID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.Cascade));
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "UsersInRebalanceRules_" + Constants.DBPrefix + "Users", "UserID", Constants.DBPrefix + "Users", "UserID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.Cascade));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "RebalanceRules");
            // Added in its own task after the UsersInRebalanceRules keys; it ties each rule to a
            // group through the two-column key.
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "RebalanceRules_" + Constants.DBPrefix + "Groups", "DepartmentID,GroupID", Constants.DBPrefix + "Groups", "DepartmentID,GroupID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.NoAction));
            UpgradeTasks.Add(t);

            //Tickets hold columns
            t = new AlterTableTask(Constants.DBPrefix + "Tickets");
            t.ColumnsToAdd.Add(new DateTimeColumn("HoldStartAssignedUTC", Nullable));
            t.ColumnsToAdd.Add(new DateTimeColumn("HoldStartComposeUTC", Nullable));
            t.ColumnsToAdd.Add(new DateTimeColumn("HoldStartPinnedUTC", Nullable));
            t.ColumnsToAdd.Add(new DateTimeColumn("HoldStartReadUTC", Nullable));
            UpgradeTasks.Add(t);

            #endregion Auto-Assignment of Tickets

            t = new AlterTableTask(Constants.DBPrefix + "TicketMessages");
            t.ColumnsToAdd.Add(new BitColumn("ShowAllMessageContent"));
            UpgradeTasks.Add(t);

            #region UserAgents

            task = new CreateTableTask(Constants.DBPrefix + "UserAgents");
            task.AddColumn(new AutoNumberColumn("UserAgentID"));
            task.AddColumn(new VarCharColumn("PlatformName", 200, Nullable));
            task.AddColumn(new VarCharColumn("PlatformVersion", 100, Nullable));
            task.AddColumn(new VarCharColumn("BrowserName", 200, Nullable));
            task.AddColumn(new VarCharColumn("BrowserVersion", 50, Nullable));
            task.AddColumn(new BitColumn("IsBot"));
            task.AddColumn(new BitColumn("IsMobileDevice"));
            UpgradeTasks.Add(task);

            t = new AlterTableTask(Constants.DBPrefix + "UserTrackingCookies");
            t.ColumnsToAdd.Add(new IntColumn("UserAgentID", Nullable));
            // One task both adds UserAgentID and drops the two browser columns. The key to
            // UserAgents follows as the next task, after that table has been created above.
            t.ColumnsToDrop.Add("BrowserUserAgent");
            t.ColumnsToDrop.Add("BrowserInitialReferrer");
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "UserTrackingCookies");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "UserTrackingCookies_" + Constants.DBPrefix + "UserAgents", "UserAgentID", Constants.DBPrefix + "UserAgents", "UserAgentID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.SetNull));
            UpgradeTasks.Add(t);

            #endregion UserAgents

            //Change filename on disk to utf8
            t = new AlterTableTask(Constants.DBPrefix + "Files");
            // This task and the next retype both FileNameOnDisk columns to a 256-character UTF-8
            // varchar.
            t.ColumnsToChangeType.Add(new VarCharColumn("FileNameOnDisk", 256, Utf8));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "TicketAttachments");
            t.ColumnsToChangeType.Add(new VarCharColumn("FileNameOnDisk", 256, Utf8));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "SmtpAccounts");
            t.ColumnsToAdd.Add(new BitColumn("UseSSL"));
            t.ColumnsToAdd.Add(new VarCharColumn("LoginPasswordEncrypted", 300));
            t.ColumnsToAdd.Add(new VarCharColumn("LoginPasswordSalt", 20));
            UpgradeTasks.Add(t);

            t = new AlterTableTask(Constants.DBPrefix + "PopAccounts");
            t.ColumnsToAdd.Add(new BitColumn("UseSSL"));
            t.ColumnsToAdd.Add(new VarCharColumn("LoginPasswordEncrypted", 300));
            t.ColumnsToAdd.Add(new VarCharColumn("LoginPasswordSalt", 20));
            UpgradeTasks.Add(t);

            #region Languages

            task = new CreateTableTask(Constants.DBPrefix + "Languages");
            // Created in this group so that the 4.0 group can add LanguageID keys to Departments,
            // KbArticles, NewsItems, CannedReplies and TranslatedStrings.
            task.AddColumn(new IntColumn("LanguageID", AutoNumber, PrimaryKey));
            task.AddColumn(new IntColumn("LCID"));
            task.AddColumn(new VarCharColumn("CultureName", 6));
            // LanguageName starts at 6 characters; the later group widens it to 20.
            task.AddColumn(new VarCharColumn("LanguageName", 6, Nullable));
            task.AddColumn(new BitColumn("IsDefault", false));
            task.AddColumn(new BitColumn("IsVisible", false));
            UpgradeTasks.Add(task);

            // Seeds one visible default row (LCID 1033, culture 'en') right after the table
            // exists. The 4.0 group later clears its LanguageName.
            UpgradeTasks.Add(new QueryTask(string.Format("INSERT INTO {0} (LCID,CultureName,LanguageName,IsDefault,IsVisible)VALUES(1033,'en',NULL,1,1)", LanguageEntity.TableName)));

            #endregion

            #region DepartmentSettings

            task = new CreateTableTask(Constants.DBPrefix + "DepartmentSettings");
            task.AddColumn(new IntColumn("DepartmentID", PrimaryKey));
            // Keyed by department and setting name together, so each department holds at most one
            // value per name.
            task.AddColumn(new VarCharColumn("SettingName", 100, PrimaryKey));
            task.AddColumn(new TextColumn("SettingValue", Utf8));
            UpgradeTasks.Add(task);

            t = new AlterTableTask(Constants.DBPrefix + "DepartmentSettings");
            t.FKsToAdd.Add(new ForeignKeyDefinition("FK_" + Constants.DBPrefix + "DepartmentSettings_" + Constants.DBPrefix + "Departments", "DepartmentID", Constants.DBPrefix + "Departments", "DepartmentID",
                ForeignKeyDefinition.CascadeActions.NoAction, ForeignKeyDefinition.CascadeActions.Cascade));
            UpgradeTasks.Add(t);

            #endregion DepartmentSettings
        }

        /// <summary>
        /// The baseline group, always run first. Its tasks take the lowest indices, starting with
        /// GlobalSettings at index 0.
        /// </summary>
        private static void CreateBaseline3xDatabaseTasks()
        {
            #region GlobalSettings

            // Category plus name form the key, matching the (category, name) pairs passed to
            // GlobalSettingEntity in this class, including Schema Version and SampleDataCreated.
            var task = new CreateTableTask(Constants.DBPrefix + "GlobalSettings");
            task.AddColumn(new VarCharColumn("SettingCategory", 100, PrimaryKey));
            task.AddColumn(new VarCharColumn("SettingName", 100, PrimaryKey));
            task.AddColumn(new TextColumn("SettingValue", Utf8));
            UpgradeTasks.Add(task);

            #endregion GlobalSettings

            // Handed the shared list, so whatever it adds comes after GlobalSettings and before
            // both additional groups.
            DatabaseUpgradeBaseDefinition.CreateBaselineTasks(UpgradeTasks);
        }
    }
}
