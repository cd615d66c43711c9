#region Using Directives
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.XSS;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using BridaNix.Data;
using BridaNix.Data.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
#endregion

namespace BridaNix.MRS.KnowledgeBase
{
  public partial class frmKBComment : CustomPage
  {
    /// <summary>
    /// Initialize event wiring up the menu button click handlers
    /// </summary>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The data for <see cref="OnInit" />.
    ///   </para>
    /// </param>
    protected override void OnInit(EventArgs e)
    {
      // The handlers are attached before base.OnInit so they are in place before postback events
      // are raised.
      btnOpen.Click += new EventHandler(btnOpen_Click);
      btnApprove.Click += new EventHandler(btnApprove_Click);
      btnBlock.Click += new EventHandler(btnBlock_Click);
      btnEdit.Click += new EventHandler(btnEdit_Click);
      btnDelete.Click += new EventHandler(btnDelete_Click);
      base.OnInit(e);
    }

    /// <summary>
    /// Page load event
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    ///   <para>
    ///     Type: <see cref="System.Object" />
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="EventArgs" /> instance containing the event data.
    ///   </para>
    ///   <para>
    ///     Type: <see cref="System.EventArgs" />
    ///   </para>
    /// </param>
    protected void Page_Load(object sender, EventArgs e)
    {
      Title = GlobalStrings.Feedback;

      // Clearing the ViewState copy makes the getter below reload the comment from the "commentid"
      // query value on every request, so each render and each button handler, which run after
      // Page_Load, sees the stored row rather than the copy from the previous postback.
      TheComment = null;

      // Users without the knowledge base rate-and-comment permission are sent to the start page
      // before any comment data is read.
      if (!UserHelper.ManagementUser.HasPermission(RolePermissionsArea.KnowledgeBase, RolePageActionPermissionTypes.RateAndComment))
        Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");

      HideTabStripBreak = true;
      tiledDetails.HeaderText = GlobalStrings.Details;
      tiledBodyText.HeaderText = GlobalStrings.Feedback;

      // The close button shows only when the query has popup=true. A missing or unreadable value
      // counts as false.
      btnClose.Visible = Request.QueryBool("popup") ?? false;

      if (TheComment != null)
      {
        // A comment that is already rejected cannot be blocked again, so the button is hidden.
        if (TheComment.IsRejected)
          btnBlock.Visible = false;

        string userName = TheComment.DisplayName;
        // Comments left by a known user show that user's full name. Otherwise, or when the user is
        // not in the cache, the name entered with the comment is shown.
        if (TheComment.UserID != null)
        {
          UserEntity user = UserEntity.Cache.Get(TheComment.UserID.Value);
          if (user != null)
            userName = user.FullName;
        }

        List<KbArticleCommentAbuseEntity> reportCollection = KbArticleCommentAbuseEntity.GetByKbArticleCommentID(TheComment.KbArticleCommentID, "DateReportedUTC");

        tiledDetails.AddSubHeader(GlobalStrings.CreatedBy, userName.ToStringOrNA());
        tiledDetails.AddSubHeader(GlobalStrings.Created, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheComment.DateCreatedUTC).ToShortDateAndTimeString());
        tiledDetails.AddSubHeader(GlobalStrings.Email, TheComment.Email.ToStringOrNA());
        tiledDetails.AddSubHeader(GlobalStrings.IPAddress, TheComment.IPAddress.ToStringOrNA());

        string reportedBy = GlobalStrings.NA;
        KbArticleCommentAbuseEntity lastReport = null;
        if (reportCollection.Count > 0)
        {
          // The list is requested ordered by DateReportedUTC, so the last entry is taken as the
          // latest report. It is only read when at least one report exists.
          lastReport = reportCollection.Last();
          UserEntity reportingUser = UserEntity.Cache.Get(lastReport.UserID);
          if (reportingUser != null)
            reportedBy = reportingUser.FullName;
        }

        tiledDetails.AddSubHeader(GlobalStrings.AbuseReports, reportCollection.Count.ToInvariantString());
        tiledDetails.AddSubHeader(GlobalStrings.LastReportedBy, reportedBy);
        tiledDetails.AddSubHeader(GlobalStrings.DateLastReported, lastReport != null ? UserHelper.ManagementUser.TimeZone.ConvertFromUtc(lastReport.DateReportedUTC).ToShortDateAndTimeString() : GlobalStrings.NA);

        string articleSubject = GlobalStrings.NA;
        string folderName = GlobalStrings.NA;
        // If the article or its folder is no longer in the cache, N/A is shown instead of failing.
        KbArticleEntity article = KbArticleEntity.Cache.Get(TheComment.KbArticleID);
        if (article != null)
        {
          KbCategoryEntity category = KbCategoryEntity.Cache.Get(article.KbCategoryID);
          articleSubject = article.Subject;
          if (category != null)
            folderName = category.CategoryName;
        }
        tiledDetails.AddSubHeader(GlobalStrings.ArticleTitle, articleSubject);
        tiledDetails.AddSubHeader(GlobalStrings.Folder, folderName);

        // The text is sanitized before the line breaks are added, so the inserted <br /> tags are
        // not escaped with it. "\r\n" is replaced first so a Windows line ending gives one break
        // instead of two.
        tiledBodyText.BodyText = XSSHelper.SanitizeForHtml(TheComment.BodyText).Replace("\r\n", "<br />").Replace("\n", "<br />");
      }
    }


    /// <summary>
    /// Called when the delete button is clicked
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="System.EventArgs" /> instance containing the event data.
    ///   </para>
    /// </param>
    protected void btnDelete_Click(object sender, EventArgs e)
    {
      KbArticleCommentEntity.Delete(UserHelper.ManagementUser.UserID, TheComment.KbArticleCommentID, true);
      // The client reloads the whole page so that lists showing this comment reflect the deletion.
      ScriptManager.RegisterStartupScript(this, GetType(), "FullPageUpdate", "FullPageUpdate();", true);
    }

    /// <summary>
    /// Called when the open button is clicked
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="System.EventArgs" /> instance containing the event data.
    ///   </para>
    /// </param>
    protected void btnOpen_Click(object sender, EventArgs e)
    {
      // The article opens in a separate 800 by 600 popup named KBArticleView, and this page stays
      // as it is.
      ScriptManager.RegisterStartupScript(this, GetType(), "OpenArticle", "GenericPopup('" + WebPath.VirtualAppPath + "KnowledgeBase/frmKBArticle.aspx?articleid=" + TheComment.KbArticleID + "', 'KBArticleView', 'width:800,height:600');", true);
    }

    /// <summary>
    /// Called when the approve button is clicked
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="System.EventArgs" /> instance containing the event data.
    ///   </para>
    /// </param>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
      TheComment.Approve(UserHelper.ManagementUser.UserID);
      ScriptManager.RegisterStartupScript(this, GetType(), "FullPageUpdate", "FullPageUpdate();", true);
    }

    /// <summary>
    /// Called when the block button is clicked
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="System.EventArgs" /> instance containing the event data.
    ///   </para>
    /// </param>
    protected void btnBlock_Click(object sender, EventArgs e)
    {
      // Block returns false when the comment cannot be blocked. In that case a message is shown
      // and the page is not refreshed.
      if (!TheComment.Block(UserHelper.ManagementUser.UserID))
      {
        ResultFailure = GlobalStrings.CannotBlockInternal;
        return; // Because we don't want to reload the page.
      }

      ScriptManager.RegisterStartupScript(this, GetType(), "FullPageUpdate", "FullPageUpdate();", true);
    }

    /// <summary>
    /// Called when the edit button is clicked
    /// </summary>
    /// <param name="sender" type="object">
    ///   <para>
    ///     The source of the event.
    ///   </para>
    /// </param>
    /// <param name="e" type="System.EventArgs">
    ///   <para>
    ///     The <see cref="System.EventArgs" /> instance containing the event data.
    ///   </para>
    /// </param>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
      // OnCommentClose is the client callback that runs when the edit window closes. The window
      // size is 500 by 275.
      ScriptManager.RegisterStartupScript(this, GetType(), "ShowEditWindow", "SpawnHyperWindow('" + WebPath.VirtualAppPath + "KnowledgeBase/Modals/frmEditKBComment.aspx?commentid=" + TheComment.KbArticleCommentID + "', 500, 275, OnCommentClose);", true);
    }

    /// <summary> 
    /// Gets or sets the KB Article Comment entity for the details.
    /// </summary>
    public KbArticleCommentEntity TheComment
    {
      set
      {
        ViewState["Comment"] = value;
      }
      get
      {
        // On a postback the ViewState copy is returned as is. On a first request, or when the
        // value has been cleared, the comment is read again from the "commentid" query value and
        // stored back into ViewState.
        KbArticleCommentEntity comment = ViewState["Comment"] as KbArticleCommentEntity;
        if (comment != null && IsPostBack)
          return comment;

        int? commentID = Request.QueryInt("commentid");
        // With no "commentid" in the query the getter returns null and the page shows no details.
        if (commentID.HasValue)
          ViewState["Comment"] = comment = KbArticleCommentEntity.Get(commentID.Value);
        return comment;
      }
    }
  }
}
