using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.MasterPages.V5
{
  /// <summary>
  /// This master page is the master page for the inner portion of a popup (the part that the actual popup contains).
  /// </summary>
  public partial class InnerPopup : BridaNix.HelperClasses.CustomMasterPage
  {
    /// <summary>
    /// Indicates whether or not the padding should be hidden.
    /// </summary>
    public bool HidePadding = true;

    /// <summary>
    /// Handles the page load event
    /// </summary>
    /// <param name="sender">The object that called this event</param>
    /// <param name="e">The event arguments</param>
    protected void Page_Load( object sender, EventArgs e )
    {
      // Portal pages must never be served from a cache, so every popup page using this master
      // sends no-cache.
      Response.CacheControl = "no-cache"; // for security, there shouldn't be ANY cached pages in the portal ever in any case

      // The semicolon-separated names are common stylesheets registered for every popup page in a
      // single call.
      EvbeDex.Web.HttpHandlers.CommonCssHandler.RegisterCommonCssFile( this, "SM5_Compose;ST3;SV5;temp;Telerik" );
    }

    /// <summary>
    /// Sets the button bar to blue.
    /// </summary>
    public void SetBlueButtonBar()
    {
      Button.Attributes[ "class" ] = "PopupButtonBarNone";
    }

    /// <summary>
    /// Handles the page pre-render event
    /// </summary>
    /// <param name="e">The event arguments</param>
    protected override void OnPreRender( EventArgs e )
    {
      // Only the title copy is guarded by this null check; the tip-text and popup-style code below
      // dereference the page directly and will throw if the page is not a CustomPage.
      BridaNix.MRS.HelperClasses.CustomPage customPage = Page as BridaNix.MRS.HelperClasses.CustomPage;
      if ( customPage != null )
      {
        Page.Header.Title = customPage.Title;
      }
      // A non-empty tip shows the tip box and hides the padding; an empty tip does the reverse.
      // Either way an async postback must trigger the frame resize from a startup script.
      if ( ( Page as BridaNix.MRS.HelperClasses.CustomPage ).TipText.Length > 0 )
      {
        // Async resize call would not kick the resize frame function because it was being called too early
        if ( ScriptManager.IsInAsyncPostBack )
          ScriptManager.RegisterStartupScript( Page, GetType(), "Resize", "if (document.ResizeEvent) document.ResizeEvent();", true );

        litTipText.Text = ( Page as BridaNix.MRS.HelperClasses.CustomPage ).TipText;
        TipTextDiv.Style.Add( "display", "" );
        Padding.Style.Add( "display", "none" );
      }
      else
      {
        // Async resize call would not kick the resize frame function because it was being called too early
        if ( ScriptManager.IsInAsyncPostBack )
          ScriptManager.RegisterStartupScript( Page, GetType(), "Resize", "if (document.ResizeEvent) document.ResizeEvent();", true );

        TipTextDiv.Style.Add( "display", "none" );
        Padding.Style.Add( "display", "" );
      }

      // HidePadding defaults to true, so unless a page clears it, the padding is removed from
      // output whatever the tip branch chose.
      if ( HidePadding )
      {
        Padding.Visible = false;
      }

      // The tab strip row and its break row show only when the page put controls into the tab
      // placeholder.
      trTabStripBreak.Visible = TPH.HasControls();
      trTabStrip.Visible = TPH.HasControls();

      // The popup style picks the content CSS class. None also resets the button bar class, and
      // unknown styles fall back to plain ContentDiv.
      switch ( customPage.PopupStyle )
      {
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.NoneBlueButtonBar:
          PopupDisplay.Attributes[ "class" ] = "";
          break;
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.None:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv";
          Button.Attributes[ "class" ] = "PopupButtonBarNone";
          break;
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.Confirmation:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv ContentDiv_PopupConf";
          break;
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.Warning:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv ContentDiv_PopupWarn";
          break;
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.DataEntry:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv ContentDiv_PopupData";
          break;
        case BridaNix.MRS.HelperClasses.CustomPage.PopupType.Information:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv ContentDiv_PopupInfo";
          break;
        default:
          PopupDisplay.Attributes[ "class" ] = "ContentDiv";
          break;
      }

      base.OnPreRender( e );
    }

    /// <summary>
    /// Handles the rendering.
    /// </summary>
    /// <param name="writer">The html writer</param>
    protected override void Render( HtmlTextWriter writer )
    {
      // Decided at render time rather than in PreRender so that buttons added late in the
      // lifecycle still make the bar visible.
      if ( BPH.HasControls() || BrPH.HasControls() )
      {
        Button.Visible = true;
      }
      else
      {
        Button.Visible = false;
      }
      base.Render( writer );
    }

    /// <summary>
    /// Enable page methods on the script manager
    /// </summary>
    public void EnablePageMethods()
    {
      // Call this before render so the page's static methods are exposed to client script.
      ScriptManager.EnablePageMethods = true;
    }
  }
}
