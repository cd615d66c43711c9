/*
 * Copies the knowledge base articles whose IDs are held in the session under "KBArticlesToCopy"
 * into the category picked in this popup. Page_Load fills the category list on the first request
 * and flags an empty selection. OkIcon_Click creates a new article for each permitted source
 * article and re-creates its brand and translation links against the copy. Both buttons end in
 * CloseWindow, which removes the session key and tells the browser to close the popup, so a
 * selection is used only once.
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
    public class frmKBCopy : HelperClasses.CustomPage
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
            Title = GlobalStrings.CopyKBArticles;

            PopupStyle = PopupType.NoTabStripLeftMargin;

            // An empty or absent session list only sets the failure message; the form still loads,
            // and OK with nothing selected simply closes.
            if (SelectedKBArticles.Count == 0)
                ResultFailure = GlobalStrings.NoArticlesSelected;

            // The list is filled only on the first request, so on a postback OkIcon_Click reads
            // the category the user left selected.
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

            // A value that does not parse as an integer, for example an empty selection, returns
            // without closing, which leaves the popup open and the session list in place.
            if (!int.TryParse(ddlKBFolder.SelectedValue, out categoryId))
                return;

            // Set when any ID lacks copy permission; such IDs are skipped rather than failing the
            // batch, and the rest are still copied.
            var foundRestrictedArticle = false;

            foreach (var systemId in SelectedKBArticles)
            {
                if (!UserHelper.ManagementUser.HasPermission(RolePageActionPermissionTypes.CopyKBArticle, systemId))
                {
                    foundRestrictedArticle = true;

                    continue;
                }

                var article = KbArticleEntity.Cache.Get(systemId);

                // Articles missing from the cache or marked deleted are passed over without
                // raising the warning.
                if (article == null || article.IsDeleted)
                    continue;

                // One timestamp is used for both created and modified so they match on the copy,
                // while the last-reviewed date is carried over from the source.
                var now = DateTime.UtcNow;

                // Only the listed fields are taken from the source; every other property keeps the
                // value a new entity starts with, and the category comes from the dropdown.
                var newArticle = new KbArticleEntity
                                    {
                                        KbCategoryID = categoryId,
                                        IsPrivate = article.IsPrivate,
                                        IsDraft = article.IsDraft,
                                        IsFlaggedForReview = article.IsFlaggedForReview,
                                        Body = article.Body,
                                        DateCreatedUTC = now,
                                        DateLastReviewedUTC = article.DateLastReviewedUTC,
                                        DateModifiedUTC = now,
                                        DisplayInAllBrands = article.DisplayInAllBrands,
                                        LanguageID = article.LanguageID,
                                        OtherKeywords = article.OtherKeywords,
                                        ShortSummary = article.ShortSummary,
                                        Subject = article.Subject
                                    };

                // Saved before the loops below because they read newArticle.KbArticleID for the
                // link rows.
                newArticle.Save(UserHelper.ManagementUser.UserID);

                // Each brand link of the source gets a matching row pointing at the copy, so the
                // copy is shown under the same brands.
                foreach (var brand in KbArticlesBrandEntity.GetByKbArticleID(article.KbArticleID))
                {
                    var brandLink = new KbArticlesBrandEntity
                                        {
                                            BrandID = brand.BrandID,
                                            KbArticleID = newArticle.KbArticleID
                                        };

                    brandLink.Save();
                }

                // Each translation child of the source becomes a secondary of the copy, with the
                // copy as primary; the source's own link rows are left unchanged.
                foreach (var translationId in KbArticleTranslationEntity.GetChildrenIDs(article.KbArticleID))
                {
                    var translationLink = new KbArticleTranslationEntity
                                            {
                                                KbArticleID_Primary = newArticle.KbArticleID,
                                                KbArticleID_Secondary = translationId
                                            };

                    translationLink.Save();
                }
            }

            // Registered before the script from CloseWindow, so when any ID was refused the page
            // runs ReturnData(true) as well as ClosePopup().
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
            // Once the key is removed, SelectedKBArticles returns an empty list.
            Session.Remove("KBArticlesToCopy");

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
                var mailMessagesToMove = Session["KBArticlesToCopy"];

                // An absent key yields a new empty list, so callers never receive null.
                return mailMessagesToMove != null ? (List<int>)mailMessagesToMove : new List<int>();
            }
        }

        #endregion
    }
}
