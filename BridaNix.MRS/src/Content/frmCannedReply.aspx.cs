/*
 * Edits one canned reply in a tabbed page. Page_Load reads the reply id ("edit") and category id
 * ("categoryid") from the query string. On the first request it fills the category, language,
 * visibility and type lists, and only then does ShowResponse copy a stored reply (or blanks for a
 * new one) into the controls, because ShowResponse selects values that exist only once those lists
 * are filled. SaveButton_Click loads or creates the reply and copies flags, category and language
 * onto it; ApplySettingsToResponse maps the visibility choice and text back, and then the reply is
 * saved and the window is closed by script. The two id fields are set on every request, so
 * postback handlers rely on them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.ReportEngine;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Content
{
    public partial class frmCannedReply : CustomPage
    {
        /// <summary>
        /// Id of the reply being edited, taken from "edit"; 0 means a new reply, which hides the
        /// mark-reviewed and delete icons and shows a blank form.
        /// </summary>
        private int CannedReplyID;
        /// <summary>
        /// Category to preselect, taken from "categoryid"; for an existing reply, ShowResponse
        /// later replaces it with the reply's own category.
        /// </summary>
        private int CannedCategoryID;
        
        protected override void OnInit(EventArgs e)
        {
            // Wired in OnInit so the handler is attached before ASP.NET raises postback events for
            // the icon.
            MarkReviewedIcon.Click += new EventHandler(MarkReviewedIcon_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = BridaNix.Data.GlobalStrings.CannedReplies;
            ((EvbeDex.MasterPages.V5.Inner)Master).HideTitleBar = true;
            ((EvbeDex.MasterPages.V5.Inner)Master).ShouldPadContents = false;
            HideTabStripBreak = true;
            STRadHelper.Setup(TabStrip, MP1, this);
            
            CannedCategoryID = GetQueryInt("categoryid");
            CannedReplyID = GetQueryInt("edit");

            // Reviewing applies only to a reply that already exists.
            MarkReviewedIcon.Visible = CannedReplyID != 0;

            // Links the tab strip to the multipage by its UniqueID so that clicking a tab switches
            // the page view.
            TabStrip.MultiPageID = MP1.UniqueID;

            // Controls are filled only on the first request; on postbacks view state keeps the
            // user's edits, which refilling would overwrite.
            if (!IsPostBack)
            {
                // Registers a script that only defines InitialFocus, which focuses the name box by
                // its client id; the function still has to be called elsewhere.
                ScriptManager.RegisterClientScriptBlock(this.Page, GetType(), "Focus", "function InitialFocus() { document.getElementById('" + txtResponseName.ClientID + "').focus(); }", true);
                
                SetupComposeArea();
                FillCategories();
                FillLanguages();
                FillAssignTo();

                // Set Ticket / Chat Selection
                FillTypes();

                if (CannedReplyID != 0)
                {
                    ShowResponse(CannedReplyEntity.Get(CannedReplyID));
                    DeleteIcon.Visible = true;
                    // Passes the reply id to the client-side DeleteReportPopup function.
                    DeleteIcon.ClientSideScriptOnClick = "javascript:DeleteReportPopup('" + CannedReplyID + "');";
                }
                else
                {
                    ShowResponse(null);
                    DeleteIcon.Visible = false;
                }
            }
        }

        /// <summary>
        /// Marks the stored reply reviewed by the current management user, then updates the options
        /// tab: the review box is unchecked and enabled again, the note and stale box are hidden,
        /// and a success message shows the user's name and local time. Nothing happens if the reply
        /// cannot be loaded.
        /// </summary>
        public void MarkReviewedIcon_Click(object sender, EventArgs e)
        {
            CannedReplyEntity resp = CannedReplyEntity.Get(CannedReplyID);
            if(resp != null)
            {
                resp.MarkReviewed(UserHelper.ManagementUser.UserID);

                chkNeedsReview.Enabled = true;
                
                // Since we're marking it reviewed now, let's not show the want need attention things
                txtNeedsAttentionNote.Visible = false;
                chkNeedsReview.Checked = false;
                txtNeedsAttentionNote.Visible = false;
                chkStale.Visible = false;
                

                // Display message
                ResultSuccess = 
                    string.Format(BridaNix.Data.GlobalStrings.ReviewOkay,                        
                        UserHelper.ManagementUser.UserData.DisplayName, 
                        UserHelper.ManagementUser.TimeZone.ConvertFromUtc(DateTime.UtcNow));

                // Regenerate this grid
                CannedReplyStatisticsPanel1.TheCannedReply = resp;
                // Rebuilds the statistics grids from the freshly reviewed entity.
                CannedReplyStatisticsPanel1.GenerateGrids();
            }
        }

        // Fills the Who Can See It Dropdown
        private void FillAssignTo()
        {
            // Item values carry a prefix: "U_" plus a user id, "E" for everyone, "D_" plus a
            // department id. ShowResponse and ApplySettingsToResponse parse the same prefixes. The
            // current user is added first, so index 0 is "Myself".
            lstAssignTo.Items.Clear();

            lstAssignTo.Items.Add(BridaNix.Data.Strings.Content.frmCannedReply.Myself, "U_" + UserHelper.ManagementUser.UserID);
            lstAssignTo.Items.Add(GlobalStrings.Everyone, "E");

            List<DepartmentEntity> deps;
            // Sysadmins may pick any department; other users only see departments returned for
            // their own user id.
            if (UserHelper.ManagementUser.IsSysAdmin)
            {
                deps = DepartmentCache.GetAll();
            }
            else
            {
                deps = DepartmentCache.GetByUser(UserHelper.ManagementUser.UserID);
            }

            foreach (DepartmentEntity d in deps)
            {
                // Deleted and internal departments are not offered.
                if (!d.IsDeleted && !d.IsInternal)
                {
                    ListItem i = new ListItem(string.Format(BridaNix.Data.Strings.Content.frmCannedReply.DepartmentFormat, TranslationHelper.GetTranslation(d.DisplayName)), "D_" + d.DepartmentID.ToString());
                    lstAssignTo.Items.Add(i);
                }
            }

          
            // Only sysadmins can assign a reply to other agents; the queue user and the current
            // user (already listed as Myself) are skipped.
            if (UserHelper.ManagementUser.IsSysAdmin)
            {
                List<UserEntity> agents;
  
                agents = UserCache.GetByRoleID(RoleEntity.Role_Agent);
                

                foreach (UserEntity u in agents)
                {
                    if (!u.IsDeleted && u.UserID != UserEntity.User_Queue && u.UserID != UserHelper.ManagementUser.UserID)
                    {
                        ListItem i = new ListItem(string.Format(BridaNix.Data.Strings.Content.frmCannedReply.AgentFormat, u.DisplayName), "U_" + u.UserID.ToString());
                        lstAssignTo.Items.Add(i);
                    }
                }

                lstAssignTo.SelectedIndex = 0;
            }


        }

        //I put this in it's own method so I can easily overwrite it later..
        private void SetupComposeArea()
        {
            // UseNiceBox chooses between the rich RadEditor and the plain text box; ShowResponse
            // and ApplySettingsToResponse check the same setting to read and write the body in the
            // matching form.
            if(Global.Settings.UseNiceBox)
            {
                STRadHelper.Setup(RadText, this, Request.Browser);

                RadText.Visible = true;
                txtResponseBodyPlain.Visible = false;
            }
            else
            {
                RadText.Visible = false;
                txtResponseBodyPlain.Visible = true;
            }
        }


        /// <summary>
        /// Does setup logic of the ticket/chat selector
        /// </summary>
        public void FillTypes()
        {
            ddlCannedReplyType.Items.Clear();

            ddlCannedReplyType.Items.Add(GlobalStrings.TicketsAndChats, "Both");
            ddlCannedReplyType.Items.Add(GlobalStrings.Tickets, "Ticket");
            ddlCannedReplyType.Items.Add(GlobalStrings.LiveChats, "Chat");

            // Maps the two stored flags to one choice: both set gives Both, tickets only gives
            // Ticket, chats only gives Chat; with neither set, no value is selected here.
            if (CannedReplyID != 0)
            {
                CannedReplyEntity theReply = CannedReplyEntity.GetByCannedReplyID(CannedReplyID);

                if(theReply.IsForTickets && theReply.IsForChats)
                    ddlCannedReplyType.SelectedValue = "Both";
                else if(theReply.IsForTickets)
                    ddlCannedReplyType.SelectedValue = "Ticket";
                else if(theReply.IsForChats)
                    ddlCannedReplyType.SelectedValue = "Chat";
            }
            else
            {
                ddlCannedReplyType.SelectedValue = "Both";
            }
        }

        public void FillCategories()
        {
            lstCategory.Items.Clear();

            // Each root category is written depth-first, so every child follows its parent in the
            // list.
            List<CannedCategoryEntityWithChildren> cats = CannedCategoryEntityWithChildren.GetHierarchy();
            foreach (CannedCategoryEntityWithChildren cat in cats)
            {
                FillCategoryRecursive(cat, 0);                
            }

            // Selecting a category id that is not in the list throws; the empty catch then leaves
            // the default selection.
            try
            {
                if (CannedCategoryID != 0)
                    lstCategory.SelectedValue = CannedCategoryID.ToString();
            }
            catch
            { }

        }

        private void FillLanguages()
        {
            lstLanguage.Items.Clear();

            IList<LanguageEntity> langs = LanguageEntity.GetAll(true);

            // Value 0 stands for all languages; SaveButton_Click stores the selected value as
            // LanguageID.
            lstLanguage.Items.Add(GlobalStrings.AllLanguages, 0);

            foreach (LanguageEntity l in langs)
            {
                lstLanguage.Items.Add(l.DisplayName, l.LanguageID);
            }

            // An unknown language id throws when selected and is ignored, leaving "all languages"
            // selected.
            try
            {
                if (CannedReplyID != 0)
                {
                    var theReply = CannedReplyEntity.Get(CannedReplyID);
                    if (theReply != null)
                        lstLanguage.SelectedValue = theReply.LanguageID.ToString();
                }
                    
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Prefixes each name with an indent: none at level 0, otherwise the root marker plus one
        /// level marker per level, so a level-2 child gets root+N+N. The item value is the category
        /// id, which SaveButton_Click parses back as an int.
        /// </summary>
        public void FillCategoryRecursive(CannedCategoryEntityWithChildren cat, int level)
        {
            string levelStr = "";
            if (level > 0)
            {
                levelStr = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                {
                    levelStr += GlobalString("Special_IndentListLevelN");
                }
            }
            
            lstCategory.Items.Add(levelStr + " " + cat.CategoryName, cat.CannedCategoryID);

            foreach (CannedCategoryEntityWithChildren child in cat.Children)
            {
                FillCategoryRecursive(child, level + 1);
            }
        }

        /// <summary>
        /// A null reply resets the compose fields for a new entry; otherwise the method copies
        /// visibility, body, name, statistics, category and review state into the controls.
        /// </summary>
        public void ShowResponse(CannedReplyEntity resp)
        {
            if (resp == null)
            {
                lstAssignTo.SelectedIndex = 0;
        
                RadText.Content = string.Empty;

                txtResponseBodyPlain.Text = string.Empty;

                txtResponseName.Text = string.Empty;
            }
            else
            {                
                try
                {
                    // Reverses ApplySettingsToResponse: a real user id wins, then a department,
                    // then Everyone when both ids are 0. For example, UserID = User_Queue with
                    // DepartmentID 5 selects "D_5". If no matching item exists, the catch falls
                    // back to the first item.
                    if (resp.UserID != 0 && resp.UserID != UserEntity.User_Queue)
                        lstAssignTo.SelectedValue = "U_" + resp.UserID.ToString();
                    else if (resp.DepartmentID != 0)
                        lstAssignTo.SelectedValue = "D_" + resp.DepartmentID.ToString();
                    else if (resp.UserID == 0 && resp.DepartmentID == 0)
                        lstAssignTo.SelectedValue = "E";
                }
                catch
                {
                    lstAssignTo.SelectedIndex = 0;
                }


                if(Global.Settings.UseNiceBox)
                {
                    RadText.Content = resp.Body;
                }
                else
                {
                    // The plain box shows the stored HTML body converted to trimmed plain text.
                    txtResponseBodyPlain.Text = HtmlConverter.HtmlToPlainText(resp.Body).Trim();
                }

                txtResponseName.Text = resp.Subject;

                CannedReplyStatisticsPanel1.TheCannedReply = resp;
                CannedReplyStatisticsPanel1.GenerateGrids();


                if (resp.CannedCategoryID != 0)
                    lstCategory.SelectedValue = resp.CannedCategoryID.ToString();
                else
                    lstCategory.SelectedValue = "";

                // Staleness is judged against the DB_KBStaleDays setting; a stale or flagged reply
                // shows the attention note.
                var isStale = resp.IsStale(Global.Settings.DB_KBStaleDays);

                // Draft / Review
                chkDraft.Checked = resp.IsDraft;
                chkNeedsReview.Checked = resp.IsFlaggedForReview;                

                // Display/Hide messages
                chkNeedsReview.Enabled = !chkNeedsReview.Checked;
                chkStale.Visible = isStale;
                txtNeedsAttentionNote.Visible = chkNeedsReview.Checked ? true : isStale;
            }
        }
        
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Validate that subject and/or body is entered
            if(txtResponseName.Text.Trim().Length == 0)
            {
                // The save is rejected only when the name and the body are both empty; a body with
                // no name, or a name with no body, is accepted.
                if(Global.Settings.UseNiceBox && RadText.Html.Trim().Length == 0 || !Global.Settings.UseNiceBox && txtResponseBodyPlain.Text.Trim().Length == 0)
                {
                    this.ResultFailure = BridaNix.Data.Strings.Content.frmCannedReply.ErrorNoTitleOrBody;
                    return;
                }
            }


            CannedReplyEntity resp = null;
            if (CannedReplyID != 0)
                resp = CannedReplyEntity.Get(CannedReplyID);
            // This also covers an id whose reply cannot be loaded: a new reply is created instead,
            // with its created and last-reviewed times set to now.
            if (resp == null)
            {
                resp = new CannedReplyEntity();

                // New Reply = Last time we know you reviewed it...
                resp.DateCreatedUTC = DateTime.UtcNow;
                resp.DateLastReviewedUTC = DateTime.UtcNow;
            }

            resp.DateModifiedUTC = DateTime.UtcNow;

            resp.IsDraft = chkDraft.Checked;
            // The type value sets two flags: "both" sets both, while "ticket" and "chat" set one
            // each.
            var repType = ddlCannedReplyType.SelectedValue.ToLowerInvariant();
            resp.IsForTickets = (repType == "both" || repType == "ticket");
            resp.IsForChats = (repType == "both" || repType == "chat");

            // Only update the review flag while the checkbox can still be changed
            if (chkNeedsReview.Enabled)
                resp.IsFlaggedForReview = chkNeedsReview.Checked;


            // The category value is the id written by FillCategoryRecursive.
            resp.CannedCategoryID = int.Parse(lstCategory.SelectedValue);
            
            resp.LanguageID = Convert.ToInt32(lstLanguage.SelectedValue);

            ApplySettingsToResponse(resp);

            resp.Save(UserHelper.ManagementUser.UserID);
                                
            // The window closes through client script once the postback returns, after the
            // opener's grid has been asked to refresh.
            RegisterCloseWindow();
        }
  

        // When a save occurs
        public void RegisterCloseWindow()
        {
            // Calls UpdateGrid on the opener when it exists; any error there is swallowed so that
            // window.close still runs.
            string js = "try {  if (window.opener && window.opener.UpdateGrid) window.opener.UpdateGrid(); } catch(err) {} window.close();";
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "CloseWindow", js, true);
        }
  

        /// <summary>
        /// Decodes the visibility prefix. "E" clears both ids, "U_" sets the user and sets the
        /// department to InternalUnassigned, and "D_" sets the queue user and the department. For
        /// example, "D_12" gives UserID = User_Queue and DepartmentID = 12, while a non-numeric
        /// suffix leaves DepartmentID at 0.
        /// </summary>
        public void ApplySettingsToResponse(CannedReplyEntity resp)
        {
            string who = lstAssignTo.SelectedValue;
            if (who.StartsWith("E"))
            {
                resp.UserID = 0;
                resp.DepartmentID = 0;
            }
            else if (who.StartsWith("U_"))
            {
                resp.UserID = Convert.ToInt32(who.Substring(2));
                resp.DepartmentID = DepartmentEntity.Department_InternalUnassigned;
            }
            else if (who.StartsWith("D_"))
            {
                int id = 0;
                int.TryParse(who.Substring(2), out id);

                resp.UserID = UserEntity.User_Queue;
                resp.DepartmentID = id;
            }
          
            resp.Subject = txtResponseName.Text.Trim();
            
            // If using the plain text box, encode the body and turn line breaks into <br>
            if (Global.Settings.UseNiceBox)
            {
                resp.Body = RadText.Content;
            }
            else
            {
                // Plain text is HTML-encoded and Windows line breaks become <br>, so "a<b\r\nc" is
                // stored as "a&lt;b<br>c".
                resp.Body = HttpUtility.HtmlEncode(txtResponseBodyPlain.Text.Trim()).Replace("\r\n", "<br>");
            }
        }

       
        /// <summary>
        /// Closes the window without saving anything.
        /// </summary>
        protected void CancelButton_Click(object sender, EventArgs e)
        {
            RegisterCloseWindow();
        }


        
        // sub class for the stats summary grid
        protected class SummaryGridItem
        {
            /// <summary>
            /// Holds one summary row; both values start as empty strings rather than null.
            /// </summary>
            private string _Summary = "";
            private string _Description = "";

            public string Summary
            {
                get { return _Summary; }
                set { _Summary = value; }
            }

            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
        }
    }
}
