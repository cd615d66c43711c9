/*
 * Shows one editable row per custom data field, loads their values from a chat, a ticket or the
 * session, writes them back, and can fill them from a configured SQL search. OnInit builds a
 * FieldControl for each cached field definition into FieldControls and the table, and fills the
 * search dropdown. A Load method then records the save target: SaveType plus the chat, ticket or
 * session id, kept in hidden fields. Later postbacks use that target for the Save and reload
 * buttons. ApplyTemplate decides which controls are shown and in what order, and saving writes
 * only shown controls. The controls are rebuilt on every request, so hidden fields and ViewState
 * carry the state between requests.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.SessionDataClasses;
using System.Web.UI.HtmlControls;

namespace BridaNix.MRS.UserControls
{
    public partial class CustomFields : System.Web.UI.UserControl
    {
        protected UpdatePanel UP1;
        protected HtmlGenericControl LoadingDiv;
        protected HtmlGenericControl LoadedDiv;
        protected Label Result;
        protected HtmlGenericControl NoResultsDiv;
        protected Label NoCustomFields;

        // Search parts
        protected Panel SearchPanel;
        protected DropDownSetting ddlSearchType;
        protected HtmlTableRow InputFieldRow1;
        protected Label InputFieldName1;
        protected HyperTextBox InputFieldText1;
        protected HtmlTableRow InputFieldRow2;
        protected Label InputFieldName2;
        protected HyperTextBox InputFieldText2;
        protected HtmlTableRow InputFieldRow3;
        protected Label InputFieldName3;
        protected HyperTextBox InputFieldText3;
        protected HtmlTableCell ButtonAreaLabel;
        protected ButtonBarIcon SearchIcon;

        // Custom Fields part
        protected Table CustomFieldTable;
        protected HtmlTable SaveRow;
        protected ButtonBarIcon SaveIcon;
        /// <summary>
        /// Keyed by CustomFieldID and refilled on every request in SetupCustomFields. Loading,
        /// saving and searching all read or fill these same controls, and the "session" mode puts
        /// this dictionary itself into Session.
        /// </summary>
        private readonly SerializableDictionary<int, FieldControl> FieldControls = new SerializableDictionary<int, FieldControl>();

        // Keeping track of where we are and what we're supposed to be saving to
        protected HiddenField hdnSaveType;
        /// <summary>
        /// Request-local cache for SaveType. Empty means the getter reads hdnSaveType again.
        /// </summary>
        private string _saveType = "";
        protected HiddenField hdnChatId;
        /// <summary>
        /// Request-local cache for ChatId. Zero means the getter parses hdnChatId again.
        /// </summary>
        private int _chatId = 0;
        protected HiddenField hdnTicketId;
        /// <summary>
        /// Request-local cache for TicketId. Zero means the getter parses hdnTicketId again.
        /// </summary>
        private int _ticketId = 0;
        protected HiddenField hdnSessionId;
        /// <summary>
        /// Request-local cache for SessionId. Empty means the getter reads hdnSessionId again.
        /// </summary>
        private string _sessionId = "";
        protected HiddenField hdnTemplateId;

        protected LinkButton CustomFieldsLinkButton;

        protected HiddenField hdnLoaded;
        /// <summary>
        /// Kept in a hidden field so it survives postbacks. Any non-empty value reads as true, and
        /// setting false writes an empty string.
        /// </summary>
        private bool IsLoaded
        {
            get
            {
                return hdnLoaded.Value.IsNullOrEmpty() == false;
            }
            set
            {
                hdnLoaded.Value = (value == true) ? "true" : "";
            }
        }

        /// <summary>
        /// SetupCustomFields copies this into each FieldControl during OnInit, so it must be set
        /// before init, for example from markup, to reach the field rows.
        /// </summary>
        private bool _useIndentedLabels;
        /// <summary>
        /// When indented labels is off, this control will get a different CSS class
        /// Used in certain honeypot cases
        /// </summary>
        public bool UseIndentedLabels
        {
            get
            {
                return _useIndentedLabels;
            }
            set
            {
                _useIndentedLabels = value;
            }
        }
        /// <summary>
        /// Attempt to get the control to focus on when reloading the page
        /// </summary>
        public System.Web.UI.Control FirstTextBoxObject
        {
            get
            {
                // Go with search if it's available
                if (SearchPanel.Visible == true && InputFieldText1.Visible == true)
                    return InputFieldText1;

                // Walks the cached field definitions in cache order and returns the inner control
                // of the first FieldControl that is visible. If none is visible, it falls back to
                // the first search box.
                if (FieldControls.Count > 0)
                {
                    foreach (CustomDataFieldEntity cdfe in CustomDataFieldCache.GetAll())
                    {
                        if (FieldControls[cdfe.CustomFieldID].Visible == true)
                        {
                            return FieldControls[cdfe.CustomFieldID].GetInnerControl();
                        }
                    }
                }

                // Okay, screw it, go with this one
                return InputFieldText1;
            }
        }

        /// <summary>
        /// Zero means no chat. When the cache is zero the getter parses the hidden field, and empty
        /// or unparsable text leaves it at zero because TryParse writes zero on failure. The setter
        /// updates both the cache and the hidden field.
        /// </summary>
        private int ChatId
        {
            get
            {
                if (_chatId == 0)
                {
                    string chatIdText = hdnChatId.Value;
                    if (chatIdText.Length > 0)
                        int.TryParse(chatIdText, out _chatId);
                }
                return _chatId;
            }
            set
            {
                _chatId = value;
                hdnChatId.Value = _chatId.ToString();
            }
        }

        /// <summary>
        /// Same scheme as ChatId: zero means no ticket, and the value is read back from hdnTicketId
        /// on a later postback.
        /// </summary>
        private int TicketId
        {
            get
            {
                if (_ticketId == 0)
                {
                    string ticketIdText = hdnTicketId.Value;
                    if (ticketIdText.Length > 0)
                        int.TryParse(ticketIdText, out _ticketId);
                }
                return _ticketId;
            }
            set
            {
                _ticketId = value;
                hdnTicketId.Value = _ticketId.ToString();
            }
        }

        /// <summary>
        /// Read from hdnSessionId when the cache is empty, so it is restored on postbacks after
        /// LoadForNewTicket set it.
        /// </summary>
        private string SessionId
        {
            get
            {
                if (_sessionId.Length == 0)
                    _sessionId = hdnSessionId.Value;
                return _sessionId;
            }
            set
            {
                _sessionId = value;
                hdnSessionId.Value = value;
            }
        }

        /// <summary>
        /// Stored in ViewState and read as 0 when unset. Page_Load replays it through ApplyTemplate
        /// because the field rows are rebuilt hidden on every request.
        /// </summary>
        private int TemplateID
        {
            get { return (int)(ViewState["TemplateID"] ?? 0); }
            set { ViewState["TemplateID"] = value; }
        }

        /// <summary>
        /// The Load methods set this to "chat", "ticket" or "session". The button handlers compare
        /// it in lower case and do nothing for any other value.
        /// </summary>
        private string SaveType
        {
            get
            {
                if (_saveType.Length == 0)
                    _saveType = hdnSaveType.Value;
                return _saveType;
            }
            set
            {
                _saveType = value; 
                hdnSaveType.Value = value;
            }
        }

        #region Common Code/Events

        /// <summary>
        /// Runs after OnInit has rebuilt every field row with the table hidden. Reapplying the
        /// stored template restores which rows show; with TemplateID 0 the no-results message
        /// stays.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // When indented labels are off, the button label cell gets the "Indent Fixed" class.
            if (UseIndentedLabels == false)
                ButtonAreaLabel.Attributes["class"] = "Indent Fixed";

            NoCustomFields.Text = Strings.UserControls.CustomFields.NoCustomFields;

            ApplyTemplate(TemplateID);
        }

        /// <summary>
        /// Handles the PreRender() event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPreRender(EventArgs e)
        {
            // LoadingDiv and LoadedDiv are always set opposite each other, so the loading block
            // shows until one of the Load methods has set IsLoaded.
            if (IsLoaded == true)
                LoadingDiv.Style[HtmlTextWriterStyle.Display] = "none";
            else
                LoadingDiv.Style[HtmlTextWriterStyle.Display] = "";

            if (IsLoaded == false)
                LoadedDiv.Style[HtmlTextWriterStyle.Display] = "none";
            else
                LoadedDiv.Style[HtmlTextWriterStyle.Display] = "";

            base.OnPreRender(e);
        }

        /// <summary>
        /// Order matters here. Handlers are wired first, then SetupCustomFields runs base.OnInit
        /// and creates the field rows. After that the search dropdown is refilled from the cache on
        /// every request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            SearchIcon.Click += new EventHandler(SearchIcon_Click);
            SaveIcon.Click += new EventHandler(SaveIcon_Click);
            CustomFieldsLinkButton.Click += new EventHandler(CustomFieldsLinkButton_Click);
            ddlSearchType.SelectedIndexChanged += new EventHandler(ddlSearchType_SelectedIndexChanged);

            Result.Text = "";

            SetupCustomFields(e);

            ddlSearchType.Items.Clear();
            foreach (CustomDataSearchEntity cdse in CustomDataSearchCache.GetAll())
                ddlSearchType.Items.Add(new ListItem(cdse.DisplayName, cdse.CustomDataSearchID.ToString()));

            // With no searches configured, the search area is hidden and the method returns before
            // the change handler, which would call Int32.Parse on an empty SelectedValue.
            if (ddlSearchType.Items.Count == 0)
            {
                SearchPanel.Visible = false;
                SearchIcon.Visible = false;
                return;
            }

            SearchPanel.Visible = true;
            SearchIcon.Visible = true;

            // Selecting index 0 and calling the handler lays out the input rows for the first
            // search. Posted values are applied after Init, so typed text and a different posted
            // selection still take effect, and a changed selection raises the change event again.
            ddlSearchType.SelectedIndex = 0;
            ddlSearchType_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Applies a custom template to the fields.  Must be called after the controls are created.
        /// </summary>
        /// <param name="templateID">Template to apply</param>
        public void ApplyTemplate(int templateID)
        {
            // Zero means no template. The current visibility is kept and the stored TemplateID is
            // not overwritten.
            if (templateID == 0)
                return;
            TemplateID = templateID;

            List<CustomDataFieldInCustomTemplateEntity> templateFields = CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(templateID);
            List<FieldControl> showControls = new List<FieldControl>();
            bool atLeastOne = false;

            // Every control is first hidden. It is shown again only if the template has an entry
            // with the same field id that is visible to agents, and the first such entry sets its
            // settings.
            foreach (FieldControl fc in FieldControls.Values)
            {
                fc.Visible = false;
                foreach (CustomDataFieldInCustomTemplateEntity cdifcte in templateFields)
                {
                    if (cdifcte.CustomFieldID == fc.Field.CustomFieldID && cdifcte.IsVisibleToAgents == true)
                    {
                        // A field counts as required if the template requires it either to close
                        // or to respond to a ticket.
                        fc.IsRequired = (cdifcte.IsRequiredToAgentCloseTicket || cdifcte.IsRequiredToAgentRespondTicket);
                        fc.Visible = cdifcte.IsVisibleToAgents;
                        fc.DisplayOrder = cdifcte.SortOrder;
                        fc.DisplayName = cdifcte.DisplayName;
                        // A display name beginning with "@" is treated as a global resource key
                        // and replaced by the resource text.
                        if (fc.DisplayName.StartsWith("@"))
                            fc.DisplayName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(fc.DisplayName);
                        
                        showControls.Add(fc);
                        atLeastOne = true;
                        break;
                    }
                }
            }

            // Uses FieldControl's own comparison to order the shown rows. For example, fields with
            // SortOrder 2 and 1 are added in field order and end up in the order the comparison
            // gives.
            showControls.Sort();

            // Hidden controls stay in FieldControls, so they can still be loaded and saved, but
            // they are no longer rows in the table. The rows go back in as the table's controls:
            // after Rows.Clear, Mono's Rows.Add drops a row that was in the table before.
            CustomFieldTable.Rows.Clear();
            foreach (FieldControl fc in showControls)
                CustomFieldTable.Controls.Add(fc);

            // With no matching template entries, the table and save row are hidden and the
            // no-results message shows instead.
            CustomFieldTable.Visible = atLeastOne;
            SaveRow.Visible = atLeastOne;
            NoResultsDiv.Visible = !atLeastOne;
        }

        /// <summary>
        /// Sets up the view to show the controls based on the template ID allowed
        /// </summary>
        /// <param name="templateID">Template ID to use in setup</param>
        public void SetupCustomFields(int templateID)
        {
            // Zero and negative ids are both ignored, so nothing changes.
            if (templateID <= 0)
                return;
            ApplyTemplate(templateID);
        }

        /// <summary>
        /// Hides all the controls
        /// </summary>
        public void ResetCustomFields()
        {
            // Only changes visibility. Values and TemplateID stay, so the next request's Page_Load
            // applies the template again.
            CustomFieldTable.Visible = false;
            SaveRow.Visible = false;
            NoResultsDiv.Visible = true;
        }

        /// <summary>
        /// Sets up all the custom fields
        /// </summary>
        /// <param name="e"></param>
        private void SetupCustomFields(EventArgs e)
        {
            // The base init runs here, after OnInit has wired the handlers and before the field
            // rows exist.
            base.OnInit(e);

            List<CustomDataFieldEntity> fields = CustomDataFieldCache.GetAll();

            // Every cached field definition gets a row, in cache order. The table stays hidden
            // until ApplyTemplate shows the fields its template allows.
            foreach (CustomDataFieldEntity cdfe in fields)
            {
                FieldControl fc = new FieldControl(cdfe);
                fc.UseIndentedLabels = _useIndentedLabels;
                FieldControls[cdfe.CustomFieldID] = fc;

                CustomFieldTable.Rows.Add(fc);
            }

            CustomFieldTable.Visible = false;
            NoResultsDiv.Visible = true;

            SaveRow.Visible = false;
        }

        #endregion

        #region Loading and Saving

        /// <summary>
        /// Loads the custom fields for the current chat ID
        /// </summary>
        /// <param name="chatId">Chat ID to load custom fields for and save changes to</param>
        public void LoadFromChat(int chatId)
        {
            // When the chat has attached tickets, the first ticket's values are loaded instead.
            // SaveType is then set back to "chat" because LoadFromTicket changed it to "ticket",
            // so saves still go through SaveToChat, which sends them on to the ticket.
            IsLoaded = true;

            ChatId = chatId;
            SaveType = "chat";

            List<TicketEntity> attachedTickets = TicketEntity.GetAttachedToChat(ChatId);
            if (attachedTickets.Count > 0)
            {
                TicketId = attachedTickets[0].TicketID;
                LoadFromTicket(TicketId);
                SaveType = "chat";
                return;
            }

            List<CustomDataFieldInChatEntity> fields = CustomDataFieldInChatEntity.GetByChatID(ChatId);
            // For each control, the first chat row with the same field id supplies its value. A
            // control with no row keeps whatever value it already had.
            foreach (KeyValuePair<int, FieldControl> k in FieldControls)
            {
                int fieldID = k.Key;
                FieldControl fieldControl = k.Value;
                foreach (CustomDataFieldInChatEntity field in fields)
                {
                    if (field.CustomFieldID == fieldID)
                    {
                        fieldControl.SetValue(field.DataContent);
                        break;
                    }
                }
            }

            // The department's chat template is applied after the values are set, and it decides
            // which rows are visible.
            ChatEntity chat = ChatEntity.Get(ChatId);
            if (chat != null)
            {
                DepartmentEntity department = DepartmentCache.Get(chat.DepartmentID);
                if (department != null)
                    ApplyTemplate(department.CustomTemplateID_Chat);
            }
        }

        /// <summary>
        /// Loads the custom fields for the current ticket ID
        /// </summary>
        /// <param name="ticketId">Ticket ID to load custom fields for and save changes to</param>
        public void LoadFromTicket(int ticketId)
        {
            // The target is set before the primary lookup, so SaveType is "ticket" even when the
            // ticket does not exist.
            IsLoaded = true;
            TicketId = ticketId;
            SaveType = "ticket";

            TicketEntity primaryTicket = TicketEntity.GetPrimaryTicket(ticketId);
            // Values are read from and later saved to the primary ticket. For example, loading
            // ticket 42 whose primary is 40 leaves TicketId at 40.
            if (primaryTicket != null)
                TicketId = primaryTicket.TicketID; // The primary ticket should have the info

            List<CustomDataFieldInTicketEntity> fields = CustomDataFieldInTicketEntity.GetByTicketID(TicketId);
            foreach (KeyValuePair<int, FieldControl> k in FieldControls)
            {
                int fieldID = k.Key;
                FieldControl fieldControl = k.Value;
                foreach (CustomDataFieldInTicketEntity field in fields)
                {
                    if (field.CustomFieldID == fieldID)
                    {
                        fieldControl.SetValue(field.DataContent);
                        break;
                    }
                }
            }

            // The template comes from the department of the primary ticket, or of the given ticket
            // when it has no primary.
            TicketEntity ticket = TicketEntity.Get(TicketId);
            if (ticket != null)
            {
                DepartmentEntity department = DepartmentCache.Get(ticket.DepartmentID);
                if (department != null)
                    ApplyTemplate(department.CustomTemplateID_Ticket);
            }
        }

        /// <summary>
        /// Loads for a new ticket based on session ID data stored for the current user
        /// </summary>
        /// <param name="sessionId">Current chat session ID, must be saved for later retrieval</param>
        public void LoadForNewTicket(string sessionId)
        {
            // Only records the target. No values are loaded and no template is applied, so rows
            // stay as Page_Load left them.
            IsLoaded = true;
            SessionId = sessionId;
            SaveType = "session";
        }

        /// <summary>
        /// Loads for a new ticket based on the chat ID and the chat session ID
        /// </summary>
        /// <param name="sessionId">Current chat session ID, must be saved for later retrieval</param>
        /// <param name="chatId">Current chat ID, can be multiple in a session</param>
        public void LoadForNewTicket(string sessionId, int chatId)
        {
            // LoadFromChat sets ChatId, the values and the chat template first. SaveType is then
            // switched to "session", so Save goes to Session rather than the database.
            IsLoaded = true;

            // Load the chat information first
            LoadFromChat(chatId);

            SessionId = sessionId;
            SaveType = "session";

            // Now we'll override them with the session data we have stored for this new ticket
            List<CustomDataFieldInChatEntity> fields = CustomDataFieldInChatEntity.GetByChatID(chatId);
            // Repeats the chat lookup. When the chat has attached tickets, this puts the chat's
            // own stored values over the ticket values LoadFromChat loaded; fields with no chat
            // row keep the ticket value.
            foreach (KeyValuePair<int, FieldControl> k in FieldControls)
            {
                int fieldID = k.Key;
                FieldControl fieldControl = k.Value;
                foreach (CustomDataFieldInChatEntity field in fields)
                {
                    if (field.CustomFieldID == fieldID)
                    {
                        fieldControl.SetValue(field.DataContent);
                        break;
                    }
                }
            }

            // The dictionary of controls is stored under a key built from the chat session id,
            // which is where SaveToSession also writes.
            string sessionID = SessionDataHelper.GetCustomFieldsSessionId(sessionId);
            Session[sessionID] = FieldControls;
        }

        #endregion

        /// <summary>
        /// Loads the information that we are supposed to be loading
        /// </summary>
        void CustomFieldsLinkButton_Click(object sender, EventArgs e)
        {
            // Reloads from whatever target the last Load method recorded. An empty or unknown
            // SaveType does nothing.
            switch (SaveType.ToLowerInvariant())
            {
                case "chat":
                    LoadFromChat(ChatId);
                    break;
                case "ticket":
                    LoadFromTicket(TicketId);
                    break;
                case "session":
                    // In session mode the last chat in the session's attached list is reloaded. An
                    // empty list or a chat id of 0 leaves the fields unchanged.
                    List<ChatEntity> chats = GetCurrentChatListFromSession();
                    if (chats.Count == 0)
                        return;
                    int chatId = chats[chats.Count - 1].ChatID;
                    if (chatId > 0)
                        LoadForNewTicket(SessionId, chatId);
                    break;
            }
        }

        #region Session Management

        /// <summary>
        /// Turns the session's id strings into chat entities in the same order. Non-numeric ids and
        /// chats that cannot be found are skipped.
        /// </summary>
        private List<ChatEntity> GetCurrentChatListFromSession()
        {
            List<string> chatIds = GetCurrentChatIdListFromSession();
            List<ChatEntity> chats = new List<ChatEntity>();
            foreach (string s in chatIds)
            {
                int chatId = 0;
                if (int.TryParse(s, out chatId) == true)
                {
                    ChatEntity cur = ChatEntity.Get(chatId);
                    if (cur != null)
                        chats.Add(cur);
                }
            }
            return chats;
        }

        /// <summary>
        /// The attached-chat list is read from Session under a key built from SessionId and is
        /// expected to be a string array. If nothing is stored, an empty list is returned.
        /// </summary>
        private List<string> GetCurrentChatIdListFromSession()
        {
            List<string> chatIds = new List<string>();
            string attachedChatSessionId = SessionDataHelper.GetAttachedChatSessionId(SessionId);
            object oAttachedChats = Session[attachedChatSessionId];
            if (oAttachedChats != null)
            {
                var sIds = (string[])oAttachedChats;
                chatIds.AddRange(sIds);
            }
            return chatIds;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Saving event handler
        /// </summary>
        void SaveIcon_Click(object sender, EventArgs e)
        {
            // Writes to the recorded target. The success message is set after the switch whatever
            // SaveType held.
            switch (SaveType.ToLowerInvariant())
            {
                case "chat":
                    SaveToChat();
                    break;
                case "session":
                    SaveToSession();
                    break;
                case "ticket":
                    SaveToTicket();
                    break;
            }

            Result.Text = "<div class='inlineTipTextSuccess'>" + GlobalStrings.SettingsSaved + "</div>";
        }

        /// <summary>
        /// Saves to the chat
        /// </summary>
        private void SaveToChat()
        {
            // When a ticket is attached, the values go to the first ticket instead. Since
            // SaveToTicket ends with LoadFromTicket, SaveType is "ticket" after this path.
            List<TicketEntity> attachedTickets = TicketEntity.GetAttachedToChat(ChatId);
            if (attachedTickets.Count > 0)
            {
                // Save to the first one on the list - they all will be linked anyways
                TicketId = attachedTickets[0].TicketID;
                SaveToTicket(); // We want the ticket to re-set things just in case
                return;
            }

            // Reapplying the department template before saving makes visibility match that
            // template, because hidden controls are skipped below.
            ChatEntity chat = ChatEntity.Get(ChatId);
            if (chat != null)
            {
                DepartmentEntity department = DepartmentCache.Get(chat.DepartmentID);
                if (department != null)
                    ApplyTemplate(department.CustomTemplateID_Chat);
            }

            List<CustomDataFieldInChatEntity> fields = CustomDataFieldInChatEntity.GetByChatID(ChatId);
            foreach (KeyValuePair<int, FieldControl> k in FieldControls)
            {
                int fieldID = k.Key;
                FieldControl fieldControl = k.Value;
                if (fieldControl.Visible == false)
                    continue;
                bool found = false;
                // The loop does not stop at the first match, so every stored row for the field
                // gets the same value.
                foreach (CustomDataFieldInChatEntity field in fields)
                {
                    if (field.CustomFieldID == fieldID)
                    {
                        found = true;
                        field.DataContent = fieldControl.GetValue();
                        field.Save();
                    }
                }

                // With no stored row for the field, a new chat row is created.
                if (found == false)
                {
                    CustomDataFieldInChatEntity cdfice = new CustomDataFieldInChatEntity();
                    cdfice.CustomFieldID = fieldID;
                    cdfice.DataContent = fieldControl.GetValue();
                    cdfice.ChatID = ChatId;
                    cdfice.Save();
                }
            }

            // Reloading refreshes the values from storage and applies the template again.
            LoadFromChat(ChatId);
        }

        /// <summary>
        /// Saves to the ticket
        /// </summary>
        private void SaveToTicket()
        {
            // The template is applied first so only the fields it shows are written, then the
            // values are reloaded from the primary ticket.
            TicketEntity ticket = TicketEntity.Get(TicketId);
            if (ticket != null)
            {
                DepartmentEntity department = DepartmentCache.Get(ticket.DepartmentID);
                if (department != null)
                    ApplyTemplate(department.CustomTemplateID_Ticket);
            }

            SaveToTicket(TicketId, FieldControls);
            LoadFromTicket(TicketId);
        }

        /// <summary>
        /// Saves the current field controls to a certain ticket
        /// </summary>
        /// <param name="ticketId">Ticket to save to</param>
        /// <param name="fieldControls">Controls to save in the ticket</param>
        public static void SaveToTicket(int ticketId, Dictionary<int, FieldControl> fieldControls)
        {
            // Works from any dictionary of controls keyed by field id: it skips hidden controls,
            // updates every matching ticket row and inserts a row when none matches. An empty
            // dictionary writes nothing.
            List<CustomDataFieldInTicketEntity> fields = CustomDataFieldInTicketEntity.GetByTicketID(ticketId);
            foreach (KeyValuePair<int, FieldControl> k in fieldControls)
            {
                int fieldID = k.Key;
                FieldControl fieldControl = k.Value;
                if (fieldControl.Visible == false)
                    continue;
                bool found = false;
                foreach (CustomDataFieldInTicketEntity field in fields)
                {
                    if (field.CustomFieldID == fieldID)
                    {
                        found = true;
                        field.DataContent = fieldControl.GetValue();
                        field.Save();
                    }
                }

                if (found == false)
                {
                    CustomDataFieldInTicketEntity cdfite = new CustomDataFieldInTicketEntity();
                    cdfite.CustomFieldID = fieldID;
                    cdfite.DataContent = fieldControl.GetValue();
                    cdfite.TicketID = ticketId;
                    cdfite.Save();
                }
            }
        }

        /// <summary>
        /// Saves to the session
        /// </summary>
        private void SaveToSession()
        {
            // No database write happens here; the controls are kept in Session under the key
            // derived from SessionId.
            string sessionID = SessionDataHelper.GetCustomFieldsSessionId(SessionId);
            Session[sessionID] = FieldControls;
        }

        #endregion

        #region Search

        /// <summary>
        /// Only searches of the SqlQuery type run; any other type leaves found false and shows the
        /// no-results message.
        /// </summary>
        void SearchIcon_Click(object sender, EventArgs e)
        {
            bool found = false;
            try
            {
                CustomDataSearchEntity cdse = CustomDataSearchEntity.Get(Int32.Parse(ddlSearchType.SelectedValue));

                if (cdse.QueryType == CustomDataSearchEntity.QueryTypes.SqlQuery)
                {
                    // Inputs are read in SortOrder and paired by position with the three search
                    // boxes, so input i takes the text of box i.
                    List<CustomDataSearchInputEntity> inputs = CustomDataSearchInputEntity.GetByCustomDataSearchID(cdse.CustomDataSearchID, "SortOrder");
                    TextBox[] boxes = new TextBox[] { InputFieldText1, InputFieldText2, InputFieldText3 };

                    List<SqlParameter> queryParameters = new List<SqlParameter>();
                    int i = 0;
                    foreach (CustomDataSearchInputEntity cdsie in inputs)
                    {
                        // A parameter named "?" is renamed to a fixed prefix plus its position, so
                        // each positional input gets a distinct name.
                        if (cdsie.QueryParameterName == "?")
                            cdsie.QueryParameterName = "@v153513" + i;
                        SqlParameter sqlInput = new SqlParameter(cdsie.QueryParameterName, boxes[i].Text.Trim());
                        queryParameters.Add(sqlInput);
                        // An empty box after trimming stops the search before any query runs and
                        // shows the no-results message.
                        if (boxes[i].Text.Trim().Length == 0)
                        {
                            Result.Text = "<div class='inlineTipTextFailure'>" + GlobalStrings.ErrorNoResultsForSearch + "</div>";
                            return;
                        }
                        i++;
                    }

                    List<CustomDataSearchOutputEntity> outputs = CustomDataSearchOutputEntity.GetByCustomDataSearchID(cdse.CustomDataSearchID, "QueryResultFieldName");

                    using (DataLayerImpersonate impersonator = new DataLayerImpersonate())
                    {
                        // The connection string and query text come from the search definition.
                        // The box text reaches the query only through SqlParameters.
                        using (SqlConnection connection = new SqlConnection(cdse.DatabaseQueryConnection))
                        {
                            connection.Open();
                            using (SqlCommand query = new SqlCommand(cdse.DatabaseQueryText, connection))
                            {
                                query.Parameters.AddRange(queryParameters.ToArray());
                                using (SqlDataReader reader = query.ExecuteReader())
                                {
                                    // Only the first result row is used. Each output copies one
                                    // named column into the control for its field id, and ids with
                                    // no FieldControl are skipped.
                                    if (reader.Read())
                                    {
                                        found = true;

                                        foreach (var cdsoe in outputs)
                                        {
                                            string value = reader[cdsoe.QueryResultFieldName].ToString();

                                            FieldControl foobar;
                                            if (FieldControls.TryGetValue(cdsoe.CustomFieldID, out foobar))
                                            {
                                                foobar.SetValue(value);
                                            }
                                        }
                                    }
                                    reader.Close();
                                }
                            }
                            connection.Close();
                        }
                    }   // Revert back to original impersonation
                }
            }
            catch { }

            // Any exception above, whether from parsing, connecting or reading a column, is caught
            // there. The message then depends on whether a row had already been read, since found
            // is set as soon as one is.
            if (found == false)
                Result.Text = "<div class='inlineTipTextFailure'>" + GlobalStrings.ErrorNoResultsForSearch + "</div>";
            else
                Result.Text = "<div class='inlineTipTextSuccess'>" + GlobalStrings.SearchSuccessful + "</div>";
        }

        /// <summary>
        /// Change event for the field selection drop down, upates GUI to match the required fields for the specified type
        /// </summary>
        protected void ddlSearchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the search input area: all three rows are hidden and all boxes cleared,
            // then one row is shown per input in SortOrder, up to three. For example, a search
            // with two inputs shows rows 1 and 2 and leaves row 3 hidden.
            int selectedCustomDataSearchID = Int32.Parse(ddlSearchType.SelectedValue);
            List<CustomDataSearchInputEntity> inputs = CustomDataSearchInputEntity.GetByCustomDataSearchID(selectedCustomDataSearchID, "SortOrder");

            Label[] labels = new Label[] { InputFieldName1, InputFieldName2, InputFieldName3 };
            TextBox[] boxes = new TextBox[] { InputFieldText1, InputFieldText2, InputFieldText3 };
            Control[] rowsControls = new Control[] { InputFieldRow1, InputFieldRow2, InputFieldRow3 };

            foreach (Control control in rowsControls)
                control.Visible = false;
            foreach (TextBox t in boxes)
                t.Text = "";

            int i = 0;
            foreach (CustomDataSearchInputEntity cdsie in inputs)
            {
                rowsControls[i].Visible = true;
                labels[i].Text = cdsie.FieldFriendlyName;
                // A password input switches its box to password mode, and all other inputs use
                // single-line text.
                boxes[i].TextMode = cdsie.IsPassword ? TextBoxMode.Password : TextBoxMode.SingleLine;
                i++;
                if (i == 3) break;
            }
        }

        #endregion
    }
}
