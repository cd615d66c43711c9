/*
 * Moves the knowledge base articles whose IDs are held in the session under "KBArticlesToMove"
 * into the category picked in this popup. It changes each article's category and saves the same
 * record. Page_Load fills the category list on the first request and flags an empty selection.
 * OkIcon_Click updates each permitted article, and CloseWindow removes the session key and closes
 * the popup, so a selection is used only once.
 */
using System;
using System.Collections.Generic;
using EvbeDex.HyperControls;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching.Permissions;
using BridaNix.Data.Enums;
using BridaNix.Data.Permissions;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Modals
{
    public class frmKBMove : HelperClasses.CustomPage
    {
        #region Web Form Designer generated code

        protected EvbeDex.Web.Controls.ButtonBarIcon CancelButton;
        protected EvbeDex.Web.Controls.ButtonBarIcon OkIcon;
        protected SettingsContainer SettingsContainer2;
        protected DropDownSetting ddlKBFolder;

        protected override
                void OnInit(EventArgs e)
        {
            OkIcon.Click += OkIcon_Click;
            CancelButton.Click += CancelButton_Click;

            base.OnInit(e);
        }

        #endregion

        #region Page setup

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.MoveKBArticles;

            PopupStyle = PopupType.NoTabStripLeftMargin;

            if (SelectedKBArticles.Count == 0)
                ResultFailure = GlobalStrings.NoArticlesSelected;

            if (!IsPostBack)
                DropDownHelper.FillKbCategories(ref ddlKBFolder.DropDownList);
        }

        #endregion

        #region Save

        protected void OkIcon_Click(object sender, EventArgs e)
        {
            if (!UserHelper.ManagementUser.IsAuthenticated)
                CloseWindow();

            var categoryId = 0;

            // A non-integer value returns early, so the popup stays open and the session list is
            // kept.
            if (!int.TryParse(ddlKBFolder.SelectedValue, out categoryId))
                return;

            var foundRestrictedArticle = false;

            foreach (var systemId in SelectedKBArticles)
            {
                // Moving needs ModifyKBArticle on each ID; a refused ID only sets the warning
                // flag, and the other articles are still moved.
                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.ModifyKBArticle, systemId))
                {
                    foundRestrictedArticle = true;

                    continue;
                }

                var kbArticle = KbArticleEntity.Cache.Get(systemId);

                // IDs with no cached article are skipped without raising the warning.
                if (kbArticle == null)
                    continue;

                // Only the category changes and the existing record is saved, so its ID and its
                // links stay as they were.
                kbArticle.KbCategoryID = categoryId;
                kbArticle.Save(UserHelper.ManagementUser.UserID);
            }

            // Registered before the close script, so ReturnData(true) runs alongside ClosePopup()
            // when any ID was refused.
            if (foundRestrictedArticle)
                ScriptManager.RegisterStartupScript(this,
                                                GetType(),
                                                "ShowWarningMessage",
                                                "ReturnData(true);",
                                                true);

            CloseWindow();
        }

        protected void CancelButton_Click(object sender, EventArgs e)
        {
            CloseWindow();
        }

        public void CloseWindow()
        {
            // With the key removed, SelectedKBArticles returns an empty list.
            Session.Remove("KBArticlesToMove");

            ScriptManager.RegisterStartupScript(this,
                                            GetType(),
                                            "CloseWindow",
                                            "ClosePopup();",
                                            true);
        }

        #endregion

        #region Properties

        public List<int> SelectedKBArticles
        {
            get
            {
                var mailMessagesToMove = Session["KBArticlesToMove"];

                // An absent key gives a new empty list rather than null.
                return mailMessagesToMove != null ? (List<int>)mailMessagesToMove : new List<int>();
            }
        }

        #endregion
    }
}
