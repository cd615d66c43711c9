/*
 * Code-behind of a nested master page that frames each content page. On load it registers shared
 * CSS and the chat service proxies, and it passes the page path and help page ID to the parent
 * window. During pre-render it shows or hides the search row, tip text, tab strip, footer, button
 * row and share info. Those choices come from flags on the content page, which is cast to
 * CustomPage, and from whether the placeholders TPH, BPH, BrPH and SPH hold controls. PTAB's class
 * attribute is shared state read and written by ShouldPadContents, SetPTabClass and the pre-render
 * padding step.
 */
using System;
using BridaNix.HelperClasses;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web;
using EvbeDex.Common;

namespace EvbeDex.MasterPages.V5
{
  public partial class Inner : CustomMasterPage
  {
    /// <summary>
    /// Extra class appended to TipTextDiv's class in OnPreRender whenever tip text is shown, so set
    /// it before pre-render.
    /// </summary>
    public string TipTextCssClass = "";

    /// <summary>
    /// Write-only: true hides the header panel. Nothing resets it later, so the last value set
    /// stands for the request.
    /// </summary>
    public bool HideTitleBar
    {
      set
      {
        HeaderPanel.Visible = !value;
      }
    }

    /// <summary>
    /// Reads and writes PTAB's class directly, so the getter is true only when the class is exactly
    /// "PadTopAndBottom". After SetPTabClass with any other name it reads false.
    /// </summary>
    public bool ShouldPadContents
    {
      get
      {
        return (PTAB.Attributes["class"] == "PadTopAndBottom");
      }
      set
      {
        PTAB.Attributes["class"] = (value ? "PadTopAndBottom" : "DoNotPadTopAndBottom");
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik;SM5_Compose");
      // Client proxies for both chat services are added on every load, postbacks included.
      ScriptManager1.Services.Add(new ServiceReference("~/Services/svcLocalChat.asmx"));
      ScriptManager1.Services.Add(new ServiceReference("~/Services/svcAgentChat.asmx"));
      // Only on the first request is the parent frame told the page path plus query string. The
      // script does nothing when the parent defines no UpdateHash.
      if (IsPostBack == false)
      {
        Page.ClientScript.RegisterStartupScript(
          this.GetType(), "UpdateHash","if (parent.UpdateHash) { parent.UpdateCurrentPage('" + TextHelper.EscapeString(Request.Path) + "?" + TextHelper.EscapeString(Request.QueryString.ToString()) + "'); }", true);
      }
      // The main screen's Help link (HelpID) opens the help of the page shown in its content frame.
      Page.ClientScript.RegisterStartupScript(GetType(), "HelpID", "parent.HelpID = '" + TextHelper.EscapeString((Page as BridaNix.MRS.HelperClasses.CustomPage).HelpPageID) + "';", true);

      base.OnLoad(e);
    }

    /// <summary>
    /// Opt-in grid service proxy for pages that need it; call it before the ScriptManager renders.
    /// </summary>
    public void RegisterSuperHyperGridService()
    {
      ScriptManager1.Services.Add(new ServiceReference("~/Services/svcLocalGrid.asmx"));
    }

    /// <summary>
    /// Runs after the content page's load and events, so flags set there decide what shows. Every
    /// branch assumes Page derives from CustomPage; with any other page the "as" cast yields null
    /// and the member access throws.
    /// </summary>
    protected override void OnPreRender(EventArgs e)
    {
      // Search Row
      if (!(Page as BridaNix.MRS.HelperClasses.CustomPage).ShowSearchRow)
      {
        // Hidden through CSS rather than Visible, so the row is still rendered and
        // SearchRowClientID still points at an element on the page.
        SearchRow.Style["display"] = "none";
      }
      else
      {
        SearchRow.Style["display"] = "";
      }

      // Tip text
      if ((Page as BridaNix.MRS.HelperClasses.CustomPage).TipText.Length > 0)
      {
        // In an async postback the client is told to resize only when the tip div turns from
        // hidden to shown; the else branch handles the opposite change.
        if ((!TipTextDiv.Visible) && (ScriptManager1.IsInAsyncPostBack))
        {
          ScriptManager.RegisterStartupScript(Page, this.GetType(), "Resize", "if (document.ResizeEvent) document.ResizeEvent();", true);
        }

        litTipText.Text = (Page as BridaNix.MRS.HelperClasses.CustomPage).TipText;
        TipTextDiv.Visible = true;
        // Appends rather than replaces, so the class given in markup is kept.
        TipTextDiv.Attributes["class"] = TipTextDiv.Attributes["class"] + " " + TipTextCssClass;
      }
      else
      {
        if ((TipTextDiv.Visible) && (ScriptManager1.IsInAsyncPostBack))
        {
          ScriptManager.RegisterStartupScript(Page, this.GetType(), "Resize", "if (document.ResizeEvent) document.ResizeEvent();", true);
        }

        TipTextDiv.Visible = false;
      }

      // Tab strip
      if ((!TPH.HasControls()) || ((Page as BridaNix.MRS.HelperClasses.CustomPage).HideTabStripBreak) || (!ShouldPadContents))
      {
        PTAB.Attributes["class"] = "DoNotPadTopAndBottom";
      }
      else
      {
        PTAB.Attributes["class"] = "PadTopAndBottom";
      }

      // Tab Strip Row
      if (TPH.HasControls())
      {
        trTabStrip.Visible = true;
      }
      else
      {
        trTabStrip.Visible = false;
      }

      if ((Page as BridaNix.MRS.HelperClasses.CustomPage).ShowGridFooter)
        Footer.Visible = true;
      else
        Footer.Visible = false;

      // Button row
      if ((BPH.HasControls()) || (BrPH.HasControls()))
      {
        ButtonRow.Visible = true;
      }
      else
      {
        ButtonRow.Visible = false;
      }

      // Share info
      if ((Page as BridaNix.MRS.HelperClasses.CustomPage).ShowShareInfo)
      {
        ShareInfo.Visible = true;
      }
      else
      {
        ShareInfo.Visible = false;
      }

      // Find out if we need to detect search shortcuts (CTRL+SHIFT+S)
      if (SPH.HasControls())
      {
        ScriptManager.RegisterStartupScript(Page, this.GetType(), "CtrlShiftS", "document.onkeypress = DetectSearch;", true);
      }

      base.OnPreRender(e);
    }

    /// <summary>
    /// For webmethods, etc
    /// </summary>
    public void EnablePageMethods()
    {
      ScriptManager1.EnablePageMethods = true;
    }

    /// <summary>
    /// Override the CSS class of the PTAB
    /// </summary>
    public void SetPTabClass(string className)
    {
      // When called before OnPreRender, the class set here is replaced there by one of the two
      // padding classes.
      PTAB.Attributes["class"] = className;
    }

    /// <summary>
    /// The rendered client IDs let client script find these elements inside the master's naming
    /// container.
    /// </summary>
    public string FooterClientID
    {
      get
      {
        return Footer.ClientID;
      }
    }

    public string TipTextDivClientID
    {
      get
      {
        return TipTextDiv.ClientID;
      }
    }

    public string SearchRowClientID
    {
      get
      {
        return SearchRow.ClientID;
      }
    }
  }
}
