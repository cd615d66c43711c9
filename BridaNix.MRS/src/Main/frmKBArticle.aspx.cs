/*
 * Displays one knowledge base article after deciding whether the current user may see it.
 * Page_Load reads articleid and loads the article from cache. It redirects away when the article
 * is missing, limited to other brands, not permitted for the user, private or draft for a
 * non-agent, or filed under a private category. It also redirects to a version in the viewer's
 * language, or to the language-neutral version, when one exists. After the checks it applies agent
 * review actions, sets the title and meta description, hands the article to the panels through
 * SetAllControls, and logs the view for visitors.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Languages;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.Main.KBPanels;
using Tracking = BridaNix.HelperClasses.Tracking;

namespace BridaNix.MRS.Main
{
    /// <summary>
    /// Represents the KB Article display page
    /// </summary>
    public class frmKBArticle : CustomPage
    {
        protected WebParts.BreadcrumbsPanel BreadcrumbsPanel1;
        protected KBInfoPanel KBInfoPanel1;
        protected KBActionsPanel KBActionsPanel1;
        protected KBRateArticlePanel KBRateArticlePanel1;
        protected WebParts.SocialNetworkPart SocialNetworkPart1;
        protected WebParts.TipTextPanel TipTextPanel1;
        protected KBContentPanel KBContentPanel1;
        protected KBRelatedItemsPanel KBRelatedItemsPanel2;
        protected KBTranslationsPanel KbTranslationsPanel1;
        protected KBCommentsPanel KBCommentsPanel1;

        /// <summary>
        /// The user viewing the article: the portal or management user that is logged in.
        /// </summary>
        protected UserBase CurrentUser
        {
            get { return UserHelper.GetCurrentUser(Context); }
        }

        #region Event Handlers
        protected override void OnInit(EventArgs e)
        {
            // Any KBSearchID in the query, even an empty or non-numeric one, marks the content
            // panel with the string "true".
            if (Request.QueryString["KBSearchID"] != null)
            {
                KBContentPanel1.KBFromSearch = "true";
            }

            base.OnInit(e);

            // View state is switched off after base initialization. Page_Load rebuilds the panels
            // from the article on each request.
            EnableViewState = false;
        }

        /// <summary>
        /// Page Load event for page.  Populates and checks all data and permissions for the article
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            var currentUser = UserHelper.GetCurrentUser(Context);
            // searchID falls back to 0, which the tracking code below reads as "not reached from a
            // search". articleid has no default, so its absence is detected just below.
            var searchID = Request.QueryInt("KBSearchID", 0);
            var articleIDNullable = Request.QueryInt("articleid");
            var languageID = LanguageHelper.GetCurrentLanguageId();

            if (!articleIDNullable.HasValue)
            {
                Response.Redirect(UrlFactory.KBRoot());
                return;
            }
            
            try
            {
                KbArticleEntity article = KBArticleCache.Get(articleIDNullable.Value);
                if (article != null)
                {
                    // A brand-limited article is shown only when the current brand is among the
                    // article's brand links. With no current brand, foundIt stays false and the
                    // user is sent to Default.aspx.
                    if (!article.DisplayInAllBrands)
                    {
                        bool foundIt = false;
                        var brand = BrandCache.GetCurrentBrandFromContext(this.Context);

                        if (brand != null)
                        {
                            foreach (var relatedBrand in KbArticleBrandEntity.GetAllForKbArticle(article.KbArticleID))
                            {
                                if (relatedBrand.BrandID == brand.BrandID)
                                {
                                    foundIt = true;
                                    break;
                                }
                            }
                        }

                        if (!foundIt)
                        {
                            Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx");
                            return;
                        }
                    }
                }
                else
                {
                    Response.Redirect(string.Format("~/Portal/KB/root.aspx"));
                }

                // Ensure permission to view article
                if (!this.CurrentUser.HasPermission(RolePageActionPermissionTypes.KbArticle_View, article.KbCategoryID))
                {
                    Response.Redirect("~/Main/Default.aspx");
                }

                if (article == null || ((article.IsPrivate || article.IsDraft) && !currentUser.IsLocalAgent))
                {
                    Response.Redirect(UrlFactory.KBRoot());
                    return;
                }

                // See if there was a translated article for the selected language
                if (article.LanguageID != 0 && article.LanguageID != languageID && languageID != 0 && (Request["trans"] ?? "") != "1")
                {
                    // This runs only when the article and the session both have a non-zero
                    // language, the two differ, and the request does not carry trans=1.
                    List<KbArticleEntity> otherVersions = KbArticleTranslationEntity.GetAllRelated(article.KbArticleID, true);
                    bool found = false;
                    KbArticleEntity backupArticle = null;
                    foreach (KbArticleEntity otherVersion in otherVersions)
                    {
                        // A related version with language 0 becomes the fallback. If several
                        // exist, the last one seen is used.
                        if (otherVersion.LanguageID == 0)
                        {
                            found = true;
                            backupArticle = KBArticleCache.Get(otherVersion.KbArticleID);
                        }

                        // A version in the viewer's language redirects at once, even when a
                        // fallback was already found.
                        if (otherVersion.LanguageID == languageID)
                        {
                            Response.Redirect(UrlFactory.KBArticlePage(otherVersion.KbArticleID, otherVersion.Subject));
                            return;
                        }
                    }

                    // With no exact match the language-neutral version is shown. If neither
                    // exists, the current article stays.
                    if (found)
                    {
                        // Fall back to the article's actual language as a backup
                        Response.Redirect(UrlFactory.KBArticlePage(backupArticle.KbArticleID, backupArticle.Subject));
                        return;
                    }
                }

                if (!this.CurrentUser.IsLocalAgent)
                {
                    // Check if Category is private
                    Dictionary<int, KbCategoryEntity> allCategories = KbCategoryCache.GetDictionary();
                    int startID = article.KbCategoryID;
                    // Walks from the article's category up through its parents until ID 0. Any
                    // private ancestor sends a non-agent to the KB root.
                    while (startID != 0)
                    {
                        KbCategoryEntity theCategory;
                        // A category ID that is not in the cached dictionary also redirects to the
                        // KB root.
                        if (!allCategories.TryGetValue(startID, out theCategory))
                            Response.Redirect(UrlFactory.KBRoot());
                        if (theCategory.IsPrivate)
                        {
                            Response.Redirect(UrlFactory.KBRoot());
                        }
                        // A category that names itself as parent ends the walk, so a
                        // self-referencing root cannot loop forever.
                        if (startID != theCategory.KbCategoryID_Parent)
                            startID = theCategory.KbCategoryID_Parent;
                        else
                            break;
                    }
                }

                // Incase something about the article should be updated -- category name, etc.
                UrlFactory.CheckKBArticlePage(article.KbArticleID, article.Subject);

                // Meta Tags
                if (!string.IsNullOrEmpty(article.ShortSummary) && (Master as CustomMasterPage) != null)
                    ((CustomMasterPage)Master).MetaDescription = article.ShortSummary;

                // Only agents can act here. "reviewed=true" takes priority over "needsreview=true"
                // when both are present.
                if (Request["reviewed"] == "true" && this.CurrentUser.IsLocalAgent)
                {
                    article.MarkReviewed(this.CurrentUser.UserData);
                    ResultSuccess = string.Format(GlobalStrings.ReviewOkay, this.CurrentUser.UserData.DisplayName, this.CurrentUser.TimeZone.ConvertFromUtc(DateTime.UtcNow));
                }
                else if (Request["needsreview"] == "true" && this.CurrentUser.IsLocalAgent)
                {
                    article.IsFlaggedForReview = true;
                    article.Save(this.CurrentUser.UserID);
                    ResultSuccess = GlobalStrings.ItemFlaggedForReview;
                }

                // Once article has been determined to be actionable for this User, we can trust Articles and things can proceed
                Title = article.Subject;

                // This runs after the review updates, so every attached panel gets the article
                // with those changes applied.
                SetAllControls(Controls, article);

                // The needs-review notice appears only when no other success message was set on
                // this request, so it never replaces the review confirmation.
                if (article.IsFlaggedForReview && string.IsNullOrEmpty(ResultSuccess) && UserHelper.GetCurrentUser(Context).IsLocalAgent)
                {
                    ResultSuccess = BridaNix.Data.Strings.Main.frmKBArticle.NeedsReview;
                }

                // Views are logged only for non-agents who have a tracking ID. The hit is queued,
                // and any exception while building or queuing it is ignored.
                if (!CurrentUser.IsLocalAgent)
                {
                    VisitorInfo vi = VisitorInfo.GetInstance(Context);
                    if (vi.TrackingGuid != 0)
                    {
                        try
                        {
                            KbViewLogEntity kbhit = new KbViewLogEntity { KbArticleID = articleIDNullable.Value, UserTrackingCookieID = vi.TrackingGuid, KbSearchLogID = searchID, DateClickUTC = DateTime.UtcNow };
                            Tracking.KBHitQueue.Add(kbhit);
                        }
                        catch { }
                        // The click on the search result is registered separately from the queued
                        // hit, and it runs even when queuing failed.
                        if (searchID != 0)
                            KbSearchLogEntity.RegisterKBSearchResultClicked(searchID);
                    }
                }
            }
            catch (FormatException)
            {
                // A FormatException from anywhere in the block is reported as a missing article,
                // with the raw articleid and the referrer. The user is then sent to the KB root.
                ProblemHandler.ReportProblem("Article ID '" + Request.QueryString["articleid"] + "' not found - Referrer=" + Request.UrlReferrer, true, false);
                Response.Redirect(UrlFactory.KBRoot());
            }
        }
        #endregion

        /// <summary>
        /// Sets up the breadcrumbs and all other Controls on the Page.
        /// </summary>
        public void SetAllControls(ControlCollection cc, KbArticleEntity theArticle)
        {
            // Walks the control tree depth-first. Article-aware controls and breadcrumb panels are
            // handled directly, and their own children are not searched. Every other control is
            // searched recursively.
            foreach (Control item in cc)
            {
                var kbbase = item as KBArticleControlBase;
                if (kbbase != null)
                    kbbase.AttachArticle(theArticle);
                else if (item is KBArticleSideControlBase)
                    ((KBArticleSideControlBase)item).AttachArticle(theArticle);
                else if (item is WebParts.BreadcrumbsPanel)
                {
                    WebParts.BreadcrumbsPanel panel = (WebParts.BreadcrumbsPanel)item;
                    // The breadcrumb order is Home, Knowledge Base, the article's category chain,
                    // and finally the article subject.
                    panel.AddBreadcrumb(GlobalString("~BreadCrumb_Home"), EvbeDex.Web.WebPath.VirtualAppPath + "Main/Default.aspx");
                    panel.AddBreadcrumb(GlobalString("~BreadCrumb_KnowledgeBase"), UrlFactory.KBCategoryPage((KbCategoryEntity)null));
                    panel.AddKBCategoryBreadcrumbs(theArticle);
                    // The last crumb, the current article, gets an empty URL.
                    panel.AddBreadcrumb(theArticle.Subject, "");
                }
                else
                    SetAllControls(item.Controls, theArticle);
            }
        }
    }
}
