/*
 * Renders the title of the hosting CustomPageBase page as literal text and registers a startup
 * script that passes its HTMLTitle, escaped, to the client SetTopTitle function, so the browser
 * title follows the same value. In the designer a placeholder box is written instead.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.Web.Controls 
{
    [ToolboxData("<{0}:CustomPageTitle runat=server></{0}:CustomPageTitle>")]
    [DefaultProperty("Text")]
    public class CustomPageTitle : Literal
    {
        public bool JavascriptTitle = false;

        CustomPageBase ParentPage
        {
            get
            {
                CustomPageBase parentPage = null;
                Control found = this;
                // Walks up from this control and returns the closest CustomPageBase ancestor, or
                // null when there is none.
                while (!(found is CustomPageBase) && found != null)
                {
                    found = found.Parent;
                    CustomPageBase temp = found as CustomPageBase;
                    if (temp != null)
                        parentPage = temp;
                }
                return parentPage;
            }
        }
        protected override void Render(HtmlTextWriter output)
        {
            // The cast uses Page, not ParentPage. When the page is not a CustomPageBase, nothing
            // is written and no script is registered.
            CustomPageBase cpb = this.Page as CustomPageBase;
            // The title script key "ChangeTitle" is fixed, so with several titles on one page only
            // the first registration takes effect.
            if (Site != null && Site.DesignMode == true)
                output.Write(@" <div style=""border: 1px solid black; background-color:yellow; color: black"">[<i>TITLE</i>]</div> ");
            else if (cpb != null)
                output.Write(cpb.Title);

            // Keeps window title in sync
            if (cpb != null)
                ScriptManager.RegisterStartupScript(this,this.GetType(), "ChangeTitle", String.Format("$(function() {{ SetTopTitle('{0}'); }});\r\n", TextHelper.EscapeString(cpb.HTMLTitle)), true);
        }
    
    }
}
