/*
 * Edits one custom template: its display name, its ordered list of custom fields and which search
 * definitions it offers. The template and its field links live in the SessionPage session
 * (SessionInstance and SessionChildren) while the user works, so moving, deleting, adding and
 * editing fields change only that session copy and rebuild the grid. The field editor page is
 * reached with the session GUID and comes back to this page with it. Search rows are rebuilt as
 * controls in OnInit on every request, and OnLoad fills them from stored links on first load only.
 * Save commits the template, then its fields, then rewrites the search links, clears the session
 * and returns to the list page.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses;
using System.Linq;

using EvbeDex.Web.Controls;
using EvbeDex.Web.ValidatedControls;
using EvbeDex.Web;

using EvbeDex.HyperControls;

using EvbeDex.Common;

namespace BridaNix.MRS.Settings.CustomFields
{
    public partial class frmTemplate : SessionPage<CustomTemplateEntity, CustomDataFieldInCustomTemplateEntity>
    {
        #region Fields (3)

        /// <summary>
        /// CustomTemplateID comes from the query string on each load and only decides, on first
        /// load, whether a stored template is fetched. searches maps each CustomDataSearchID to its
        /// row control, so OnLoad and Save can find a row by search ID.
        /// </summary>
        private int CustomTemplateID; private readonly Dictionary<int, SearchControl> searches = new
        Dictionary<int, SearchControl>();

        /// <summary>
        /// Gives the client-side script that posts back as a click on btnEdit, with an empty event
        /// argument.
        /// </summary>
        public string EditButtonPostbackScript
        {
            get
            {
                return Page.ClientScript.GetPostBackEventReference(btnEdit, "");
            }
        }

        #endregion Properties

        #region Methods (19)

        #region Public Methods (5)

        /// <summary>
        /// The template is saved before the loop so that the ID copied onto each child is the one
        /// it holds after saving. Children stored earlier and now marked deleted are deleted by
        /// their key pair. Children marked deleted but never stored are skipped. Every other child
        /// is saved.
        /// </summary>
        public override void CommitSession()
        {
            SessionInstance.Save();
            foreach (KeyValuePair<int, CustomDataFieldInCustomTemplateEntity> pair in SessionChildren)
            {
                if (!pair.Value.SessionNew && pair.Value.SessionDeleted)
                    CustomDataFieldInCustomTemplateEntity.Delete(pair.Value.CustomTemplateID, pair.Value.CustomFieldID);
                else if (!pair.Value.SessionDeleted)
                {
                    pair.Value.CustomTemplateID = SessionInstance.CustomTemplateID;
                    pair.Value.Save();
                }
            }
            base.CommitSession();
        }

        /// <summary>
        /// Fills the session with the template's stored field links, one child per link, before the
        /// base class finishes loading.
        /// </summary>
        public override void LoadSessionChildren(CustomTemplateEntity entity)
        {
            foreach (CustomDataFieldInCustomTemplateEntity newField in CustomDataFieldInCustomTemplateEntity.GetByCustomTemplateID(entity.CustomTemplateID))
            {
                AddChild(newField, false);
            }
            base.LoadSessionChildren(entity);
        }

        /// <summary>
        /// Copies the trimmed text box value onto the session template. If OnLoad replaced an @ key
        /// with its resource text, that text is what gets written back.
        /// </summary>
        public override void SaveSession()
        {
            SessionInstance.DisplayName = txtDisplayName.Text.Trim();
            base.SaveSession();
        }

        /// <summary>
        /// Handlers are wired and search rows are created here, on every request, so that the
        /// controls exist when posted form values are applied to them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Tab Control
            this.TabStrip.MultiPageID = this.MP1.UniqueID;

            // Button Bar
            this.CancelIcon.Click += new EventHandler(this.CancelIcon_Click);

            // hyperlist
            this.btnAddField.Click += new EventHandler(btnAddField_Click);
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnEdit.Click += new EventHandler(btnEdit_Click);

            RefreshHiddenField.Click += new EventHandler(RefreshHiddenField_Click);
            HyperGrid1.OnMoveItemUp += new HyperGrid.MoveItemUp(HyperGrid1_OnMoveItemUp);
            HyperGrid1.OnMoveItemDown += new HyperGrid.MoveItemDown(HyperGrid1_OnMoveItemDown);
            base.OnInit(e);

            // Dynamically create searches
            SearchDefinitions.Controls.Clear();

            // The dictionary is cleared so each request starts with an empty map before the
            // controls are rebuilt.
            searches.Clear();
            List<CustomDataSearchEntity> allSearches = CustomDataSearchEntity.GetAll("DisplayName");
            // Each row starts hidden, numbered by its position in the list and offered N order
            // choices, where N is the number of searches. With three searches the rows default to
            // orders 1, 2 and 3. The dropdown items are only built in SearchControl.OnInit, so at
            // this point the SortOrder setter only stores the value. OnInit then preselects it.
            foreach (CustomDataSearchEntity search in allSearches)
            {
                //We don't know if we are going to add any yet, so our "count" will be the original count
                SearchControl control = new SearchControl(allSearches.Count) { ID = "search" + search.CustomDataSearchID, DisplayName = search.DisplayName.StartsWith("@") ? ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(search.DisplayName) : search.DisplayName, ItemVisible = false, SortOrder = searches.Count + 1 };
                // HeaderText keeps the search's own name, or its resource text for an @ key. Save
                // falls back to it when the user blanks the name.
                control.HeaderText = control.DisplayName;

                searches[search.CustomDataSearchID] = control;

                SearchDefinitions.Controls.Add(control);
            }
            // The "no searches" message shows only when no search rows were added.
            NoSearchDefinitionsDiv.Visible = SearchDefinitions.Controls.Count == 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Redirect with one argument ends the response, so nothing below runs when custom
            // fields are disabled.
            if (!Global.Settings.CustomFieldsEnabled)
                Response.Redirect("~/default.aspx");

            CustomTemplateID = GetQueryInt("templateid");
            HyperContextMenu1.CreateMenu(HyperGrid1, (RadMenuEventHandler)null, new object[] { btnEdit, btnDelete });

            if (!IsPostBack)
            {
                // Without sguid this is a fresh visit and the session is loaded from the template.
                // With sguid the page is coming back from the field editor and keeps the session
                // it already has, so unsaved field changes survive.
                if (Request.QueryString["sguid"] == null)
                {
                    CustomTemplateEntity template = new CustomTemplateEntity();
                    if (CustomTemplateID != 0)
                        template = CustomTemplateEntity.Get(CustomTemplateID);
                    LoadSession(template);
                }
                if (SessionInstance != null)
                {
                    txtDisplayName.Text = SessionInstance.DisplayName;
                    if (txtDisplayName.Text.StartsWith("@"))
                    {
                        txtDisplayName.Text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(txtDisplayName.Text);
                    }

                    // Stored links override the defaults set in OnInit: name, visibility and
                    // order. Links whose search has no row are ignored. This runs on first load
                    // only. On postbacks the rows keep the values the user posted.
                    foreach (CustomDataSearchInCustomTemplateEntity templateSearch in CustomDataSearchInCustomTemplateEntity.GetByCustomTemplateID(SessionInstance.CustomTemplateID))
                    {
                        SearchControl control;
                        if (searches.TryGetValue(templateSearch.CustomDataSearchID, out control))
                        {
                            control.DisplayName = templateSearch.DisplayName;
                            if (control.DisplayName.StartsWith("@"))
                            {
                                control.DisplayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(control.DisplayName);
                            }
                            control.ItemVisible = templateSearch.IsVisible;
                            control.SortOrder = templateSearch.SortOrder;
                        }
                    }
                }
                GenerateGrid();
            }
            base.OnLoad(e);

            // Returning from the field editor opens the second tab and page (index 1) instead of
            // the first. This is done after base.OnLoad.
            if (!IsPostBack && Request.QueryString["sguid"] != null)
            {
                MP1.SelectedIndex = 1;
                TabStrip.SelectedIndex = 1;
            }
        }

        public void LoadDefaultFields()
        {
        }

        #endregion Public Methods

        #region Private Methods (12)

        /// <summary>
        /// Discards the session copy, so no edits are written, and returns to the template list.
        /// </summary>
        protected void CancelIcon_Click(object sender, EventArgs e)
        {
            ClearSession();
            Response.Redirect("frmTemplates.aspx");
        }

        /// <summary>
        /// A postback from the hidden link button only rebuilds the grid from the session children.
        /// </summary>
        protected void RefreshHiddenField_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Swaps the SortOrder of the moved field with the field holding the neighbouring position.
        /// Only session children change. Nothing is stored until Save. Example: moving up a field
        /// at 3 finds the field at 2. The moved field becomes 2 and the other becomes 3. Any
        /// exception during the swap is caught, and the grid is rebuilt either way.
        /// </summary>
        private void MoveItemInList(MoveType moveMode, int fieldIDMoving)
        {
            bool goodMove = true;
            // fieldIDMoving is the session child key that the grid's sort column passes, not a
            // CustomFieldID.
            CustomDataFieldInCustomTemplateEntity customTemplateInfoMoved = GetChild(fieldIDMoving);
            CustomDataFieldInCustomTemplateEntity customTemplateInfoAffected = null;
            try
            {
                switch (moveMode)
                {
                    case MoveType.MoveUp:
                        //Move the item up. Find which item occupies the spot we are trying to move to,
                        //and switch its order position with the order position of the field we're moving.
                        if (customTemplateInfoMoved.SortOrder - 1 < 0)
                            goodMove = false;
                        //Get customfield at moveToPosition (swap positions)
                        customTemplateInfoAffected = GetByOrderPosition(customTemplateInfoMoved.SortOrder - 1);
                        // When no live child holds the target position, nothing changes. This is
                        // what stops the top row moving up: a field at 1 looks for position 0.
                        if (customTemplateInfoAffected == null)
                            goodMove = false;
                        if (!goodMove)
                            break;
                        customTemplateInfoMoved.SortOrder -= 1;
                        if (goodMove && customTemplateInfoAffected.SortOrder + 1 > SessionChildren.Count)
                            goodMove = false;
                        customTemplateInfoAffected.SortOrder += 1;
                        break;
                    case MoveType.MoveDown:
                        //Move the item down. Find which item occupies the spot we are trying to move to,
                        //and switch its order position with the order position of the field we're moving.
                        if (customTemplateInfoMoved.SortOrder + 1 > SessionChildren.Count)
                            goodMove = false;
                        //Get customfield at moveToPosition (swap positions)
                        customTemplateInfoAffected = GetByOrderPosition(customTemplateInfoMoved.SortOrder + 1);
                        // Likewise, the last row finds no child one position below and stays put.
                        if (customTemplateInfoAffected == null)
                            goodMove = false;
                        if (!goodMove)
                            break;
                        customTemplateInfoMoved.SortOrder += 1;
                        if (goodMove && customTemplateInfoAffected.SortOrder - 1 < 0)
                            goodMove = false;
                        customTemplateInfoAffected.SortOrder -= 1;
                        break;
                }
            }
            catch (Exception)
            {
            }

            GenerateGrid();
        }

        /// <summary>
        /// Returns the first non-null child with that SortOrder, or null if none has it. Deleted
        /// children are skipped.
        /// </summary>
        public CustomDataFieldInCustomTemplateEntity GetByOrderPosition(int orderPosition)
        {
            // A linear scan over all children. If two children share a SortOrder, the one met
            // first in dictionary order is returned.
            foreach (KeyValuePair<int, CustomDataFieldInCustomTemplateEntity> pair in SessionChildren)
            {
                if (pair.Value.SortOrder == orderPosition && !pair.Value.SessionDeleted)
                    return pair.Value;
            }
            return null;
        }

        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            // When validation fails, nothing is saved and the page stays.
            if (!base.ValidateSettings())
                return;
            // SaveSession runs first so that the typed name is on the template before
            // CommitSession stores it. The search links are written afterwards because they need
            // the committed template's ID.
            SaveSession();
            CommitSession();

            // The template's links are rewritten: the old ones are removed and only searches
            // ticked as visible are written, so unticking hides a linked search.
            CustomDataSearchInCustomTemplateEntity.DeleteForCustomTemplate(SessionInstance.CustomTemplateID);
            // Each row's order comes straight from its dropdown, so two searches can be saved with
            // the same SortOrder.
            foreach (int id in searches.Keys)
            {
                SearchControl control = searches[id];
                if (control.ItemVisible)
                {
                    CustomDataSearchInCustomTemplateEntity info = new CustomDataSearchInCustomTemplateEntity() { CustomDataSearchID = id, CustomTemplateID = SessionInstance.CustomTemplateID, DisplayName = control.DisplayName.Trim(), IsVisible = true, SortOrder = control.SortOrder };
                    // A blank name is replaced by the search's own name kept in HeaderText.
                    if (info.DisplayName.Length == 0)
                        info.DisplayName = control.HeaderText;
                    info.Save();
                }
            }
            // The session is cleared only after every write has finished.
            ClearSession();
            Response.Redirect("frmTemplates.aspx");
        }

        // GenerateGrid methods

        public void GenerateGrid()
        {
            // Columns are rebuilt on every call. The edit URL carries the session GUID, and {0}
            // becomes the row Key, so the field editor works on this session's child, not on the
            // stored row.
            HyperGrid1.Columns.Clear();
            HGUrlColumn editColumn = new HGUrlColumn("Key", WebPath.VirtualAppPath + "Settings/CustomFields/frmTemplateField.aspx?sguid=" + SessionGUID + "&scid={0}");
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Key"));
            HyperGrid1.Columns.Add(editColumn);
            HyperGrid1.DoubleClickUrlColumn = editColumn;
            HyperGrid1.DoubleClickCallback = "DoubleClickBehavior";
            // The sort column is bound to Key, so its up and down events hand the session key to
            // the move handlers below.
            HGSortColumn sortOrderColumn = new HGSortColumn("Key", GlobalStrings.Move);
            sortOrderColumn.UpImageUrl = string.Format("{0}Images/Misc/Up.gif", WebPath.VirtualSkinPath + Page.Theme + "/");
            sortOrderColumn.DownImageUrl = string.Format("{0}Images/Misc/Down.gif", WebPath.VirtualSkinPath + Page.Theme + "/");
            sortOrderColumn.DashOnEmpty = true;
            HyperGrid1.Columns.Add(sortOrderColumn);
            HyperGrid1.Columns.Add(new HGDataColumn("InternalName", GlobalStrings.InternalName));
            HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.DisplayName));
            HyperGrid1.Columns.Add(new HGBooleanColumn("IsUserVisible", GlobalStrings.VisibleToUsers) { DashOnEmpty = true });
            HyperGrid1.Columns.Add(new HGBooleanColumn("IsUserRequired", GlobalStrings.RequiredByUsers) { DashOnEmpty = true });
            HyperGrid1.Columns.Add(new HGBooleanColumn("IsAgentVisible", GlobalStrings.VisibleToAgents) { DashOnEmpty = true });
            HyperGrid1.Columns.Add(new HGBooleanColumn("IsAgentRequired", GlobalStrings.RequiredByAgents) { DashOnEmpty = true });

            // Builds one row per live child. Children marked deleted are left out.
            List<FieldDefinitionGI> fields = new List<FieldDefinitionGI>();
            foreach (KeyValuePair<int, CustomDataFieldInCustomTemplateEntity> field in SessionChildren)
            {
                if (!field.Value.SessionDeleted)
                {
                    string localDisplayName = field.Value.DisplayName;
                    // Each row fetches its field, one lookup per row. InternalName shows the
                    // field's own name, while DisplayName shows the name given to it in this
                    // template. An @ key in either is replaced by its resource text.
                    string fieldDisplayName = CustomDataFieldEntity.Get(field.Value.CustomFieldID).DisplayName;
                    if (localDisplayName.StartsWith("@"))
                    {
                        localDisplayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(localDisplayName);
                    }
                    if (fieldDisplayName.StartsWith("@"))
                    {
                        fieldDisplayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(fieldDisplayName);
                    }
                    FieldDefinitionGI item = new FieldDefinitionGI 
                    { Key = field.Key,
                     FieldID = field.Value.CustomFieldID,
                     TemplateID = field.Value.CustomTemplateID,
                     InternalName = fieldDisplayName,
                     DisplayName = localDisplayName,
                     SortOrder = field.Value.SortOrder ,
                     IsUserVisible = field.Value.IsVisible,
                     IsUserRequired = field.Value.IsRequired,
                     IsAgentVisible = field.Value.IsVisibleToAgents,
                     IsAgentRequired = field.Value.IsRequiredToAgentRespondTicket || field.Value.IsRequiredToAgentCloseTicket
                    };
                    // A field counts as agent-required when it is required either to respond to or
                    // to close a ticket.
                    fields.Add(item);
                }
            }
            // Rows are sorted by SortOrder so the grid follows the session order, not dictionary
            // order. OrderBy is stable, so equal orders keep their enumeration order.
            fields = new List<FieldDefinitionGI>(fields.OrderBy(p => p.SortOrder));
            HyperGrid1.UseAutoSelect = true;
            HyperGrid1.UseAutoFocus = false;
            HyperGrid1.QuickBind(fields);
        }

        #endregion Private Methods

        #region Protected Methods (2)

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            // With nothing checked, the grid is only rebuilt.
            if (HyperGrid1.CheckedRows == null || HyperGrid1.CheckedRows.Count == 0)
            {
                GenerateGrid();
                return;
            }
            // SaveSession keeps the typed name in the session before leaving. Only the first
            // checked row is edited, and any others are ignored.
            SaveSession();
            string url = string.Format("{0}Settings/CustomFields/frmTemplateField.aspx?sguid=" + SessionGUID + "&scid={1}", WebPath.VirtualAppPath, HyperGrid1.CheckedRows[0]);
            Response.Redirect(url);
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Each checked row key is removed from the session children. The stored rows are
            // deleted only when CommitSession runs on Save.
            foreach (int id in HyperGrid1.CheckedRowIntegers)
            {
                RemoveChild(id);
            }
            //Reorder sort order now that some have been removed
            IOrderedEnumerable<KeyValuePair<int, CustomDataFieldInCustomTemplateEntity>> orderedQuery = SessionChildren.Where(p => !p.Value.SessionDeleted).OrderBy(p => p.Value.SortOrder);
            // The remaining live children are renumbered from 1 in their current order. For
            // example, orders 1, 2, 3 and 4 with 2 deleted become 1, 2 and 3. Each child is
            // written back under its own key.
            int newOrder = 1;
            foreach (KeyValuePair<int, CustomDataFieldInCustomTemplateEntity> pair in orderedQuery)
            {
                pair.Value.SortOrder = newOrder;
                newOrder++;
                SaveChild(pair.Value, pair.Key);
            }
            GenerateGrid();
        }

        protected void btnAddField_Click(object sender, EventArgs e)
        {
            // Counts the non-global fields not already linked to this template, ignoring links
            // marked deleted. Example: five non-global fields with three linked, one of them
            // deleted, leave three available.
            int numFieldsAvailable = 0;
            List<CustomDataFieldEntity> fields = CustomDataFieldEntity.GetAllNonGlobalFields("DisplayName");
            foreach (CustomDataFieldEntity field in fields)
            {
                // Here found means the field is not yet in the template, which is the reverse of
                // what the word suggests.
                bool found = true;
                foreach (KeyValuePair<int, CustomDataFieldInCustomTemplateEntity> item in SessionChildren)
                {
                    if (item.Value.CustomFieldID == field.CustomFieldID && !item.Value.SessionDeleted)
                    {
                        found = false;
                        break; //We found this field in our list, don't count it as available
                    }
                }
                if (found)
                {
                    numFieldsAvailable++;
                }
            }
            // The typed name is kept in the session before a possible redirect to the field
            // editor.
            SaveSession();
            if (numFieldsAvailable == 0)
            {
                // The message text is placed inside a single-quoted script string that is run when
                // the page loads.
                ScriptManager.RegisterStartupScript(Page, GetType(), "OpenErrorWindow", "ShowAlertWindow('" + Data.Strings.Settings.CustomFields.frmTemplate.NoFieldsToAdd + "');", true);
            }
            else
            {
                // The URL has no scid, so the field editor opens to add a new field.
                Response.Redirect(WebPath.VirtualAppPath + "Settings/CustomFields/frmTemplateField.aspx?sguid=" + SessionGUID);
            }
            // Because Redirect ends the response, this line only runs after the alert path.
            GenerateGrid();
        }

        #endregion Private Methods

        #endregion Methods
        #region Grid Delegates

        protected void HyperGrid1_OnMoveItemDown(Object ID)
        {
            int iDMoving = 0;
            // The argument is cast to string and parsed as a session key. Text that is not a
            // number is ignored.
            if (int.TryParse((string)ID, out iDMoving))
                MoveItemInList(MoveType.MoveDown, iDMoving);
        }

        protected void HyperGrid1_OnMoveItemUp(Object ID)
        {
            int iDMoving = 0;
            if (int.TryParse((string)ID, out iDMoving))
                MoveItemInList(MoveType.MoveUp, iDMoving);
        }

        #endregion

        #region Search definitions code

        /// <summary>
        /// One search row: an order dropdown, a name box and a visible check box, laid out in a
        /// one-row table. It keeps no view state, so its values come from what OnLoad sets on first
        /// load and from posted form data after that.
        /// </summary>
        private class SearchControl :Panel
        {
            /// <summary>
            /// The dropdown offers the choices 1 to this count.
            /// </summary>
            readonly int countOfElements;

            public SearchControl(int count)
            {
                countOfElements = count;
            }

            readonly DropDownList sortorder = new DropDownList();
            readonly TokenTextBox displayName = new TokenTextBox();
            readonly CheckBox visible = new CheckBox();
            readonly Literal headerLabel = new Literal();
            /// <summary>
            /// Holds the order before the dropdown has items, and is the fallback whenever no
            /// numeric value is selected.
            /// </summary>
            int _sortorder = 1;
            public string DisplayName
            {
                get { return displayName.Text; }
                set { displayName.Text = value; }
            }

            public string HeaderText
            {
                get { return headerLabel.Text; }
                set { headerLabel.Text = value; }
            }

            public int SortOrder
            {
                get
                {
                    int selected;
                    // Before OnInit has built the items, SelectedValue is empty, so the stored
                    // _sortorder is returned. After that, the dropdown selection wins.
                    return int.TryParse(sortorder.SelectedValue, out selected) ? selected : _sortorder;
                }
                set
                {
                    _sortorder = value;
                    // A value outside 1 to count matches no item. The selection is then left
                    // unchanged and only _sortorder records the value.
                    ListItem item = sortorder.Items.FindByValue(value.ToString());
                    if (item != null)
                    {
                        // The old selection is cleared first because a DropDownList throws when
                        // more than one item is selected.
                        sortorder.ClearSelection();
                        item.Selected = true;
                    }
                }
            }

            public bool ItemVisible
            {
                get { return visible.Checked; }
                set { visible.Checked = value; }
            }

            protected override void OnInit(EventArgs e)
            {
                headerLabel.EnableViewState = false;
                // Child IDs are prefixed with the panel ID, such as search7sortorder for search 7,
                // so rows do not clash.
                headerLabel.ID = ID + "headerLabel";
                displayName.EnableViewState = false;
                displayName.ID = ID + "displayName";
                displayName.Mode = VTextBox.Modes.Text;
                visible.EnableViewState = false;
                visible.ID = ID + "visible";
                visible.Text = Data.GlobalStrings.Visible;
                
                sortorder.EnableViewState = false;
                sortorder.ID = ID + "sortorder";
                // With a count of 3 and _sortorder 2, the items are 1, 2 and 3, and 2 is selected.
                for (int x = 0; x < countOfElements; x++)
                {
                    ListItem item = new ListItem((x+1).ToString());
                    if (item.Text == _sortorder.ToString())
                    {
                        item.Selected = true;                        
                    }
                    sortorder.Items.Add(item);
                }
                Table table = new Table() { CssClass = "SettingsContainer" };

                TableRow row = new TableRow();
                // The label cell copies the name box's text once, at Init. On this page that is
                // the default name set before the row was added, and later changes to DisplayName
                // do not update it.
                TableCell cell = new TableCell() { CssClass = "Indent Fixed", Text = displayName.Text };
                row.Cells.Add(cell);
                
                cell = new TableCell() { CssClass = "Setting" };
                cell.Controls.Add(sortorder);
                cell.Controls.Add(new Label() { Text = " " });
                cell.Controls.Add(displayName);
                cell.Controls.Add(visible);

                row.Cells.Add(cell);



                table.Rows.Add(row);
                Controls.Add(table);
                EnableViewState = false;
                base.OnInit(e);
            }
        }

        #endregion

        /// <summary>
        /// The shape of one grid row. Its property names are the data fields that GenerateGrid
        /// binds its columns to, and Key is the session child key.
        /// </summary>
        public struct FieldDefinitionGI
        {
             public int Key {get;set;}
            public int FieldID {get;set;}
            public int TemplateID {get;set;}
            public int SortOrder {get;set;}
            public string DisplayName {get;set;}
            public string InternalName {get;set;}
            public bool IsUserVisible { get; set; }
            public bool IsUserRequired { get; set; }
            public bool IsAgentVisible { get; set; }
            public bool IsAgentRequired { get; set; }
        }
        
        /// <summary>
        /// The direction passed to MoveItemInList.
        /// </summary>
        public enum MoveType
        {
            MoveUp,
            MoveDown
        }
    }
}
