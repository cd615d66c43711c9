/*
 * Print-preview page that shows report markup kept in session and asks the browser to print it.
 * Page_Load first runs the permission checks. On a first request with stored markup it fills the
 * literal, picks a window title from the query string and registers window.print(). With no stored
 * markup it redirects to root.aspx, and any postback disables the timer and closes the window
 * instead.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using EvbeDex.Common;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Reporting;
using BridaNix.MRS.HelperClasses;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using EvbeDex.ReportEngine;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Reports
{
  public partial class frmPrintPreview : System.Web.UI.Page
  {
    /// <summary>
    /// Empty string when the session key is missing, which Page_Load treats as nothing to print.
    /// </summary>
    public string PrintCode 
    { 
      get 
      {
        if (Session["LastPrintReportCode"] != null)
          return Session["LastPrintReportCode"].ToString();
        else
          return "";
      }
      set 
      { 
        Session["LastPrintReportCode"] = value; 
      } 
    }

    protected override void OnPreInit(EventArgs e)
    {
      // Theme can only be set up to PreInit, so the user's skin is applied here.
      Theme = UserHelper.SelectedSkin;
      base.OnPreInit(e);
    }

    protected override void OnInit(EventArgs e)
    {
      EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this, "SV5_Reports;Print_Preview");
      base.OnInit(e);
    }

    protected void Page_Load( object sender, EventArgs e )
    {
      // Check that the user may view the report
      ValidatePermissions();

      // A postback ends the preview: the timer is stopped and the window closes itself without
      // printing.
      if (IsPostBack)
      {
        tmr1.Enabled = false;
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "CloseWindow", "window.close();", true);
        return;
      }

      if (!IsPostBack && PrintCode != "")
      {
        litReport.Text = PrintCode;
        // The "reportitem" title also needs reportId. "favorite" and "custom" use fixed strings,
        // and any other type leaves the default title.
        if ((Request.QueryString["reportId"] != null) && (Request.QueryString["type"] != null) && (Request.QueryString["type"].EqualsInvariant("reportitem")))
        {
          Title = ReportingEngine.GetReportTitle(Request.QueryString["reportId"]);
        }
        else if ((Request.QueryString["type"] != null) && (Request.QueryString["type"].EqualsInvariant("favorite")))
        {
          Title = GlobalStrings.FavoriteReport;
        }
        else if ((Request.QueryString["type"] != null) && (Request.QueryString["type"].EqualsInvariant("custom")))
        {
          Title = GlobalStrings.CustomReport;
        }
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "PrintWindow", "window.print();", true);
      }
      else
      {
        Response.Redirect(WebPath.VirtualAppPath + "root.aspx");
      }
    }

    /// <summary>
    /// Redirects to Default.aspx when enterprise functionality is off and the request names a
    /// customId or an enterprise-only report, or when the management user lacks permission for
    /// reportId. A missing reportId is checked as an empty string. Response.Redirect(url) ends the
    /// response, so a failed check stops later checks and Page_Load.
    /// </summary>
    private void ValidatePermissions()
    {
      string reportId = Request.QueryString["reportId"] ?? "";

      if (!CustomPage.HasEnterpriseFunctionality)
      {
        if (Request.QueryString["customId"] != null)
          Response.Redirect("~/Default.aspx");

        if (ReportHelper.IsEnterpriseOnlyReport(reportId))
          Response.Redirect("~/Default.aspx");
      }

      if (!UserHelper.ManagementUser.HasPermission(reportId))
        Response.Redirect("~/Default.aspx");
    }
  }
}
