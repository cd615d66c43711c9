using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using BridaNix.HelperClasses;
using System.Collections;
using System.Linq;

namespace BridaNix.MRS.UserControls.Popups {
    public partial class frmCustomDataResolution : CustomPage {

        /// <summary>
        /// This object manages the dynamic controls on the form
        /// </summary>
        private readonly DynamicControlManager controlManager = new DynamicControlManager();
        /// <summary>
        /// The current ticket id for the "primary" ticket, when the operation is ticket->ticket or ticket->chat
        /// </summary>
        private int TicketIdPrimary { get; set; }
        /// <summary>
        /// The current ticket id for the "secondary" ticket, when the operation is ticket->ticket
        /// </summary>
        private int TicketIdSecondary { get; set; }
        /// <summary>
        /// The current chat id for the "primary" chat, when the operation is chat->chat
        /// </summary>
        private int ChatIdPrimary { get; set; }
        /// <summary>
        /// The current chat id for the "secondary" chat, when the operation is chat->chat or ticket->chat (primary=ticket,secondary=chat)
        /// </summary>
        private int ChatIdSecondary { get; set; }

        #region Page and Control Events
        #region OnInit
        /// <summary>
        /// Hooks up any event handlers needed, then continues on base init
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e) {
            btnSave.Click += btnSave_Click;
            base.OnInit(e);

            // A missing or unparsable parameter is treated as 0, meaning "not part of this
            // operation".
            TicketIdPrimary = GetQueryInt("ticketid");
            TicketIdSecondary = GetQueryInt("ticketid_Secondary");
            ChatIdPrimary = GetQueryInt("chatid");
            ChatIdSecondary = GetQueryInt("ChatId_Secondary");

            // This runs from OnInit on every request, postbacks included, so the dynamic controls
            // exist before posted values are loaded into them. It also means AutoResolveConflicts
            // runs again on each postback.
            SetupCustomFieldResolution();
        }
        #endregion



        #region Page_Load
        /// <summary>
        /// Called just before rendering, just used to set up the page even
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e) {
            // This sets the popup's button style on every request.
            PopupStyle = PopupType.ComboOptionOK;
            AddNoCacheHeadItems();
        }
        #endregion
        #endregion




        #region Form Helpers
        /// <summary>
        /// Main initialization of the form.  Depending on the type of conflict (ticket->ticket, ticket->chat, or chat->chat) it will
        /// grab the lists of conflicts/calculate them and then write to the table.
        /// </summary>
        private void SetupCustomFieldResolution() {
            // The first matching pair decides the mode. Ticket->chat is tested first, so if the
            // query string carries both ticketid_Secondary and ChatId_Secondary alongside
            // ticketid, the chat is the secondary. When no pair is complete, conflicts stays null
            // and the popup closes.
            List<Conflict> conflicts = null;

            // The primary is the record that is kept. The secondary's data is merged into it and
            // then deleted on save.
            if (TicketIdPrimary != 0 && ChatIdSecondary != 0) {
                conflicts = GetConflictsTicketToChat();
            } else if (TicketIdPrimary != 0 && TicketIdSecondary != 0) {
                conflicts = GetConflictsTicketToTicket();
            } else if (ChatIdPrimary != 0 && ChatIdSecondary != 0) {
                conflicts = GetConflictsChatToChat();
            }

            // With nothing left to resolve (for example, every difference was auto-resolved), the
            // popup closes at once and hdnDynamicControls is never filled.
            if (conflicts == null || conflicts.Count == 0) {
                HandleClose();
                return;
            }

            foreach (Conflict conflict in conflicts) {
                WriteConflictResolutionRow(conflict);
            }

            // The registration list is kept in a hidden field so btnSave_Click can rebuild it if
            // this method registered nothing on the postback.
            hdnDynamicControls.Value = controlManager.Serialize();
        }

        /// <summary>
        /// Gets the conflicts between the primary ticket and secondary chat.  In this operation,
        /// the primary is always the ticket to which the chat will convert.  The secondary is the chat being converted
        /// </summary>
        /// <returns></returns>
        private List<Conflict> GetConflictsTicketToChat() {
            // Each dictionary maps CustomFieldID to DataContent. A duplicate field id keeps the
            // last value read.
            var primaryValues = new Dictionary<int, string>();
            var secondaryValues = new Dictionary<int, string>();

            foreach (CustomDataFieldInTicketEntity entity in CustomDataFieldInTicketEntityBase.GetByTicketID(TicketIdPrimary))
                primaryValues[entity.CustomFieldID] = entity.DataContent;

            foreach (CustomDataFieldInChatEntity entity in CustomDataFieldInChatEntityBase.GetByChatID(ChatIdSecondary))
                secondaryValues[entity.CustomFieldID] = entity.DataContent;

            AutoResolveConflicts(primaryValues, secondaryValues);
            return CalculateConflicts(primaryValues, secondaryValues);
        }

        /// <summary>
        /// Gets the conflicts between the primary and secondary chat.  In this operation,
        /// the data of the secondary chat will be moved to the primary chat, which is considered the "master"
        /// </summary>
        /// <returns></returns>
        private List<Conflict> GetConflictsChatToChat() {
            var primaryValues = new Dictionary<int, string>();
            var secondaryValues = new Dictionary<int, string>();
            foreach (CustomDataFieldInChatEntity entity in CustomDataFieldInChatEntityBase.GetByChatID(ChatIdPrimary))
                primaryValues[entity.CustomFieldID] = entity.DataContent;

            foreach (CustomDataFieldInChatEntity entity in CustomDataFieldInChatEntityBase.GetByChatID(ChatIdSecondary))
                secondaryValues[entity.CustomFieldID] = entity.DataContent;

            AutoResolveConflicts(primaryValues, secondaryValues);
            return CalculateConflicts(primaryValues, secondaryValues);
        }

        /// <summary>
        /// Gets the conflicts between the primary and secondary ticket.  In this operation,
        /// the data of the secondary ticket will be moved to the primary ticket, which is considered the "master"
        /// </summary>
        /// <returns></returns>
        private List<Conflict> GetConflictsTicketToTicket() {
            var primaryValues = new Dictionary<int, string>();
            var secondaryValues = new Dictionary<int, string>();
            foreach (CustomDataFieldInTicketEntity entity in CustomDataFieldInTicketEntityBase.GetByTicketID(TicketIdPrimary))
                primaryValues[entity.CustomFieldID] = entity.DataContent;

            foreach (CustomDataFieldInTicketEntity entity in CustomDataFieldInTicketEntityBase.GetByTicketID(TicketIdSecondary))
                secondaryValues[entity.CustomFieldID] = entity.DataContent;

            AutoResolveConflicts(primaryValues, secondaryValues);
            return CalculateConflicts(primaryValues, secondaryValues);
        }

        /// <summary>
        /// Autoresolves conflicts in the smartest way possible.  When one of the fields is blank,
        /// and the other has data, use the one with data.  The change is also persisted so 
        /// that the conflict will go away when the page loads
        /// </summary>
        /// <param name="primaryValues"></param>
        /// <param name="secondaryValues"></param>
        private void AutoResolveConflicts(IDictionary<int, string> primaryValues, IDictionary<int, string> secondaryValues) {
            string dataValue;
            string otherValue;
            
            // do primary->secondary 
            foreach(var kvp in primaryValues) {
                dataValue = (kvp.Value ?? string.Empty).Trim();
                if(secondaryValues.TryGetValue(kvp.Key, out otherValue)){
                    otherValue = (otherValue ?? string.Empty).Trim();
                } else {
                    otherValue = string.Empty;
                }

                // This comparison uses trimmed values, but the value copied across is the
                // original, untrimmed one.
                if(!dataValue.EqualsInvariant(otherValue)) {
                    if(otherValue.IsNullOrEmpty()) {
                        secondaryValues[kvp.Key] = kvp.Value;
                    }
                }
            }
            // do secondary->primary
            CustomDataFieldInChatEntity chatEnt;
            CustomDataFieldInTicketEntity ticketEnt;
            bool primaryContainsKey;
            // Pass 2 saves any non-blank secondary value into the primary record when the
            // primary's value is missing or empty. Example: primary {1:"", 2:"A"}, secondary
            // {1:"B"}. Pass 1 sets secondary[2]="A". Pass 2 saves "B" to field 1 of the primary.
            // No conflicts remain.
            foreach (var kvp in secondaryValues) {
                dataValue = (kvp.Value ?? string.Empty).Trim();
                
                primaryContainsKey = primaryValues.TryGetValue(kvp.Key, out otherValue);
                // A missing key and a null value are both treated as empty here. This value is not
                // trimmed.
                if (!primaryContainsKey || otherValue == null) {
                    otherValue = string.Empty;
                }
                
                if (!dataValue.IsNullOrEmpty() && otherValue.IsNullOrEmpty()) {
                    // The record saved to is the primary ticket if one is set, otherwise the
                    // primary chat. In ticket->chat mode this is always the ticket.
                    if (TicketIdPrimary != 0) {
                        ticketEnt = null;
                        if (primaryContainsKey) {
                            // could potentially be an insert even if the key exists in the list
                            ticketEnt = CustomDataFieldInTicketEntity.Get(TicketIdPrimary, kvp.Key);
                        }
                        if (ticketEnt == null) {
                            ticketEnt = new CustomDataFieldInTicketEntity() {
                                CustomFieldID = kvp.Key,
                                TicketID = TicketIdPrimary
                            };

                            
                        }
                        ticketEnt.DataContent = dataValue;
                        ticketEnt.Save();
                    } else if(ChatIdPrimary != 0) {
                        chatEnt = null;
                        if (primaryContainsKey) {
                            // could potentially be an insert even if the key exists in the list
                            chatEnt = CustomDataFieldInChatEntity.Get(ChatIdPrimary, kvp.Key);
                        }
                        if (chatEnt == null) {
                            chatEnt = new CustomDataFieldInChatEntity() {
                                CustomFieldID = kvp.Key,
                                ChatID = ChatIdPrimary
                            };


                        }
                        chatEnt.DataContent = dataValue;
                        chatEnt.Save();
                    }

                    // no need to update secondaryValues, it has already been updated (that is where the value came from for primaryValues)
                    primaryValues[kvp.Key] = dataValue;
                }
            }
        }

        /// <summary>
        /// Returns a list of Conflicts, given two sets of fields (with the key being the customfieldid, and the value being the data content for the field in that ticket/chat).
        /// </summary>
        /// <param name="primaryValues"></param>
        /// <param name="secondaryValues"></param>
        /// <returns></returns>
        private static List<Conflict> CalculateConflicts(IDictionary<int, string> primaryValues, IDictionary<int, string> secondaryValues) {
            List<Conflict> conflicts = new List<Conflict>();
            string dataValue;
            string otherValue;

            //go through the list of the first item (order matters, since primaryValues is preferred in the dialog)
            foreach (var kvp in primaryValues) {
                dataValue = (kvp.Value ?? string.Empty).Trim();
                if (secondaryValues.TryGetValue(kvp.Key, out otherValue)) {
                    otherValue = (otherValue ?? string.Empty).Trim();
                } else {
                    otherValue = string.Empty;
                }


                if (!dataValue.EqualsInvariant(otherValue)) {
                        conflicts.Add(new Conflict() {
                            Field = CustomDataFieldCache.Get(kvp.Key),
                            ValuePrimary = dataValue,
                            ValueSecondary = otherValue
                        });
                }
            }

           //go through the list of the second item, for values that the first item didn't have (invert the value/othervalue assignments)
            foreach (var kvp in secondaryValues) {
                dataValue = (kvp.Value ?? string.Empty).Trim();
                if (!primaryValues.TryGetValue(kvp.Key, out otherValue) && dataValue.Length > 0) {
                    otherValue = string.Empty;
                    conflicts.Add(new Conflict() {
                        Field = CustomDataFieldCache.Get(kvp.Key),
                        ValuePrimary = otherValue,
                        ValueSecondary = dataValue
                    });
                }
            }
            return conflicts;
        }

        /// <summary>
        /// Class that represents a single conflict
        /// </summary>
        private class Conflict {
            public string ValuePrimary { get; set; }
            public string ValueSecondary { get; set; }
            public CustomDataFieldEntity Field { get; set; }
        }
        #endregion


        #region Table/Dynamic Control Helpers
        /// <summary>
        /// Writes a conflict resolution row
        /// </summary>
        /// <param name="conflict"> </param>
        private void WriteConflictResolutionRow(Conflict conflict) {
            CustomDataFieldEntity columnType = conflict.Field;
            //if an input field can't be created for this type, don't register any of the row's controls (since an older version of the app obviously made it).
            if (!IsInputDataTypeSupported(columnType)) {
                return;
            }

            int custFieldId = columnType.CustomFieldID;

            TableRow newRow = new TableRow();
            string groupName = string.Format("rbGroup_{0}", custFieldId);
            //===========================================================
            HiddenField hdnCustFieldId = new HiddenField() {
                ID = string.Format("hdnCustomDataColumnId_{0}", custFieldId),
                Value = custFieldId.ToString()
            };


            //===========================================================
            Label lblCustFieldName = new Label() {
                ID = string.Format("lblCustFieldName_{0}", custFieldId)
            };

            string propName = columnType.DisplayName;
            // A display name starting with "@" is a resource key and is resolved to its text.
            if (propName.StartsWith("@")) {
                propName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(propName);
            }
            lblCustFieldName.Text = propName;
            //===========================================================

            //write out the field name
            WriteFieldNameCell(hdnCustFieldId, lblCustFieldName, newRow);
            // The registration order per row is: hidden id, label, primary radio, primary input,
            // secondary radio, secondary input. btnSave_Click depends on this order (stride 6,
            // offsets 0, 2, 3, 5).
            controlManager.AddControl(WebControlType.Hidden, hdnCustFieldId.ID);
            controlManager.AddControl(WebControlType.Label, lblCustFieldName.ID);

            //now, write out the options for primary
            RadioButton rb = new RadioButton() {
                ID = string.Format("rbCustomFieldResolution_primary_{0}", custFieldId),
                GroupName = groupName,
                Checked = true
            };
            WriteRadioButtonCell(rb, newRow);
            controlManager.AddControl(WebControlType.RadioButton, rb.ID, new[] { rb.GroupName });

            //write out the input for the primary
            //if writing one of the input fields fails (it returned false) then we couldn't create it and we don't want to add the rest of the tr (since an older version of the app obviously made it).
            if (!WriteInputField(columnType, conflict.ValuePrimary, "primary", newRow, true)) {
                return;
            }

            //write out the option for the secondary
            rb = new RadioButton() {
                ID = string.Format("rbCustomFieldResolution_secondary_{0}", custFieldId),
                GroupName = groupName,
                Checked = false
            };
            WriteRadioButtonCell(rb, newRow);
            controlManager.AddControl(WebControlType.RadioButton, rb.ID, new[] { rb.GroupName });

            //write out the field for the secondary
            //if writing one of the input fields fails (it returned false) then we couldn't create it and we don't want to add the rest of the tr (since an older version of the app obviously made it).
            if (!WriteInputField(columnType, conflict.ValueSecondary, "secondary", newRow, false)) {
                return;
            }
            // The row is added to the table only after all of its cells were written.
            tblCustomFieldConflicts.Rows.Add(newRow);
        }

        /// <summary>
        /// Returns whether WriteInputField can create an input for the field's data type
        /// </summary>
        /// <param name="columnType"></param>
        private static bool IsInputDataTypeSupported(CustomDataFieldEntity columnType) {
            switch (columnType.DataType) {
                case CustomDataFieldEntity.DataTypes.Boolean:
                case CustomDataFieldEntity.DataTypes.Choice:
                case CustomDataFieldEntity.DataTypes.MultipleLineText:
                case CustomDataFieldEntity.DataTypes.DateTime:
                case CustomDataFieldEntity.DataTypes.Number:
                case CustomDataFieldEntity.DataTypes.SingleLineText:
                case CustomDataFieldEntity.DataTypes.URL:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes out a radiobutton cell at the end of a table row
        /// </summary>
        /// <param name="rb"></param>
        /// <param name="row"></param>
        private static void WriteRadioButtonCell(RadioButton rb, TableRow row) {
            TableCell cell = new TableCell() {
                HorizontalAlign = HorizontalAlign.Right
            };
            cell.Controls.Add(rb);
            row.Cells.Add(cell);

        }


        /// <summary>
        /// Writes out a label cell at the end of a table row
        /// </summary>
        /// <param name="hiddenField"> </param>
        /// <param name="lbl"></param>
        /// <param name="row"></param>
        private static void WriteFieldNameCell(HiddenField hiddenField, Label lbl, TableRow row) {
            TableCell cell = new TableCell() {
                CssClass = "Fixed"
            };
            cell.Controls.Add(hiddenField);
            cell.Controls.Add(lbl);
            row.Cells.Add(cell);
        }

        /// <summary>
        /// Writes the input field for a CustomColumn for a ticket row in the app
        /// </summary>
        /// <param name="columnType"></param>
        /// <param name="dataValue"></param>
        /// <param name="fieldTypePrefix"> </param>
        /// <param name="row"></param>
        /// <param name="inputEnabled"> </param>
        private bool WriteInputField(CustomDataFieldEntity columnType, string dataValue, string fieldTypePrefix, TableRow row, bool inputEnabled) {
            TextBox tb;
            DropDownList ddl;
            Control control = null;
            string[] values;
            string id = string.Format("{0}CustomFieldResolutionInput_{1}", fieldTypePrefix, columnType.CustomFieldID);
            switch (columnType.DataType) {
                case CustomDataFieldEntity.DataTypes.Boolean:
                    ddl = new DropDownList();
                    // The array alternates display text and value. Each pair becomes one item, and
                    // the whole array is also registered with the control manager.
                    values = new[] { GlobalStrings.ChooseOne, "", GlobalStrings.Yes, "true", GlobalStrings.No, "false" };
                    for (int i = 0; i < values.Length; i += 2)
                        ddl.Items.Add(new ListItem(values[i], values[i + 1]));
                    try {
                        // DropDownList throws when the value is not among its items, so an
                        // unexpected stored value falls back to the field's default.
                        ddl.SelectedValue = dataValue;
                    } catch {
                        ddl.SelectedValue = columnType.DefaultValue;
                    }
                    // Only the primary input is editable. The secondary is shown disabled for
                    // reference.
                    ddl.Enabled = inputEnabled;
                    control = ddl;
                    controlManager.AddControl(WebControlType.DropDownList, id, values);

                    break;
                case CustomDataFieldEntity.DataTypes.Choice:
                    {
                        ddl = new DropDownList();
                        var stringList = new List<string>() { GlobalStrings.ChooseOne, "" };
                        // Options are separated by line breaks. Splitting on both '\r' and '\n'
                        // leaves empty entries between a CR/LF pair, and those are skipped like
                        // blank lines. Example: "Red\r\nBlue" gives [ChooseOne, "", Red, Red,
                        // Blue, Blue], where each option is both its text and its value.
                        foreach (string str in columnType.Options.Split(new[] { '\r', '\n' }, StringSplitOptions.None)) {
                            if (str.Trim().Length > 0) {
                                stringList.Add(str.Trim());
                                stringList.Add(str.Trim());
                            }
                        }
                        values = stringList.ToArray();
                        for (int i = 0; i < values.Length; i += 2)
                            ddl.Items.Add(new ListItem(values[i], values[i + 1]));
                        try {
                            ddl.SelectedValue = dataValue;
                        } catch {
                            ddl.SelectedValue = columnType.DefaultValue;
                        }
                        ddl.Enabled = inputEnabled;
                        control = ddl;
                        controlManager.AddControl(WebControlType.DropDownList, id, values);
                    }
                    break;
                case CustomDataFieldEntity.DataTypes.MultipleLineText:
                    tb = new TextBox() {
                        Rows = 3,
                        TextMode = TextBoxMode.MultiLine,
                        Text = dataValue,
                        Enabled = inputEnabled,
                        Columns = 22
                    };
                    control = tb;
                    controlManager.AddControl(WebControlType.TextBox, id, new[] { tb.Rows.ToString() });
                    break;
                case CustomDataFieldEntity.DataTypes.DateTime:
                case CustomDataFieldEntity.DataTypes.Number:
                case CustomDataFieldEntity.DataTypes.SingleLineText:
                case CustomDataFieldEntity.DataTypes.URL:
                    // DateTime, Number and URL fields are edited as plain single-line text here.
                    tb = new TextBox() {
                        Text = dataValue,
                        Columns = 22,
                        Enabled = inputEnabled
                    };
                    control = tb;
                    // A single-line TextBox has Rows of 0, so "0" is what gets registered here.
                    controlManager.AddControl(WebControlType.TextBox, id, new[] { tb.Rows.ToString() });
                    break;
            }
            // A null control means the data type has no input. The caller then stops writing the
            // row.
            if (control != null) {
                control.ID = id;
                TableCell newCell = new TableCell() {
                    CssClass = "Setting",
                    Width = Unit.Percentage(35)
                };
                newCell.Controls.Add(control);
                row.Cells.Add(newCell);
                return true;
            }
            return false;
        }
        #endregion

        #region Post Back Event Handlers
        /// <summary>
        /// Handles the closing of the form
        /// </summary>
        private void HandleClose() {
            // The script key is fixed, so calling this more than once in a request registers the
            // script only once.
            ClientScript.RegisterStartupScript(GetType(), "CloseScript", "<script type=\"text/javascript\">CustomDataResolution_HandleClose();</script>");
        }
        #endregion

        #region FormEvents
        /// <summary>
        /// Saves all of the data based on the choices that the user made in the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e) {
            // Normally OnInit has already rebuilt the registrations on this postback. The hidden
            // field is only the fallback when nothing was registered.
            if (controlManager.DynamicControls.Length == 0) {
                controlManager.Deserialize(hdnDynamicControls.Value);
            }

            DynamicControl[] controls = controlManager.DynamicControls;

            // ChatIdPrimary is set only in chat->chat mode. Ticket->ticket and ticket->chat both
            // save into the primary ticket.
            if(ChatIdPrimary != 0) {
                // chat to chat
                IList<CustomDataFieldInChatEntity> existingFields = CustomDataFieldInChatEntity.GetByChatID(ChatIdPrimary);
                lblOutput.Text = "";
                    // Each field takes six registered controls. The label (i+1) and the secondary
                    // radio (i+4) are not needed: if the primary radio is unchecked, the secondary
                    // was chosen.
                    for (int i = 0; i < controls.Length; i += 6) {
                        DynamicControl hdnCustFieldId = controls[i];

                        DynamicControl rbPrimary = controls[i + 2];
                        DynamicControl tbPrimary = controls[i + 3];
                        DynamicControl tbSecondary = controls[i + 5];

                        string strFieldId = controlManager.GetControlValue(Master, hdnCustFieldId);
                        int custFieldId = 0;
                        // If the id does not parse, custFieldId stays 0.
                        int.TryParse(strFieldId, out custFieldId);

                        string primaryStr = controlManager.GetControlValue(Master, rbPrimary);

                        // bool.Parse throws unless the radio's value is "True" or "False"
                        // (case-insensitive).
                        bool primaryChecked = bool.Parse(primaryStr);

                        string dataContent = controlManager.GetControlValue(Master, primaryChecked ? tbPrimary : tbSecondary);

                        bool foundMatch = false;
                        // An existing row for the field is updated. Otherwise a new row is
                        // inserted for the primary.
                        foreach (CustomDataFieldInChatEntity field in existingFields) {
                            if (field.CustomFieldID == custFieldId) {
                                field.DataContent = dataContent;
                                field.Save();
                                foundMatch = true;
                                break;
                            }
                        }
                        if (!foundMatch) {
                            CustomDataFieldInChatEntity field = new CustomDataFieldInChatEntity() {
                                ChatID = ChatIdPrimary,
                                CustomFieldID = custFieldId,
                                DataContent = dataContent
                            };
                            field.Save();
                        }
                }
            } else if(TicketIdPrimary != 0) {
                IList<CustomDataFieldInTicketEntity> existingFields = CustomDataFieldInTicketEntity.GetByTicketID(TicketIdPrimary);
                lblOutput.Text = "";
                for (int i = 0; i < controls.Length; i += 6) {
                    DynamicControl hdnCustFieldId = controls[i];

                    DynamicControl rbPrimary = controls[i + 2];
                    DynamicControl tbPrimary = controls[i + 3];
                    DynamicControl tbSecondary = controls[i + 5];

                    string strFieldId = controlManager.GetControlValue(Master, hdnCustFieldId);
                    int custFieldId = 0;
                    int.TryParse(strFieldId, out custFieldId);

                    string primaryStr = controlManager.GetControlValue(Master, rbPrimary);

                    bool primaryChecked = bool.Parse(primaryStr);

                    string dataContent = controlManager.GetControlValue(Master, primaryChecked ? tbPrimary : tbSecondary);

                    bool foundMatch = false;
                    foreach (CustomDataFieldInTicketEntity field in existingFields) {
                        if (field.CustomFieldID == custFieldId) {
                            field.DataContent = dataContent;
                            field.Save();
                            foundMatch = true;
                            break;
                        }
                    }
                    if (!foundMatch) {
                        CustomDataFieldInTicketEntity field = new CustomDataFieldInTicketEntity() {
                            TicketID = TicketIdPrimary,
                            CustomFieldID = custFieldId,
                            DataContent = dataContent
                        };
                        field.Save();
                    }
                }
            }

            // SECOND TICKET/CHAT DELETION HANDLING
            if(ChatIdSecondary != 0) {
                CustomDataFieldInChatEntity.DeleteForChat(ChatIdSecondary);
            } else if(TicketIdSecondary != 0) {
                CustomDataFieldInTicketEntity.DeleteForTicket(TicketIdSecondary);
            }
            
            HandleClose();
        }
        #endregion
    }
}
