/*
 * Provides a text box that, when Enter is pressed, runs the client script of a button located by
 * ID suffix and triggers that button's postback. Render searches the page for a ButtonBarIcon,
 * then for a SimpleButton, whose ClientID ends with ButtonName. It then emits a key-handler script
 * and hooks it to onkeydown before rendering the input.
 */
namespace EvbeDex.Web.Controls
{
    using System;
    using System.ComponentModel.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.ComponentModel;

    /// <summary>
    /// HyperTextBox is a textbox that runs the javascript of a named button when Enter is pressed
    /// </summary>
    public class HyperTextBox : System.Web.UI.WebControls.TextBox
    {
        #region Private Variables...
        private string _buttonName = "";
        #endregion

        #region Constructor...
        public HyperTextBox()
        {
        }
        #endregion

        #region Properties...
        [Category("Behavior")]
        [Bindable(true)]
        [DefaultValue("")]
        public string ButtonName
        {
            get
            {
                return _buttonName;
            }
            set
            {
                _buttonName = value;
            }
        }
        #endregion

        #region Methods...

        /// <summary>
		/// Returns a reference to the specified control.  If the control can not be found, then it returns null.
		/// </summary>
        public T FindControl<T>(string id) where T : Control
		{
            return FindControl<T>(this.Page, id);
        }

        /// <summary>
        /// Depth-first search in control order that returns the first T whose ClientID ends with
        /// id. Only non-T controls are descended into, so the children of a non-matching T are
        /// never searched. Suffix matching means btnSave also matches ctl00_Main_OldbtnSave, and an
        /// empty id matches the first T found.
        /// </summary>
        public static T FindControl<T>(Control startingControl, string id) where T : Control
        {
            T ctlReturn = null;
            int ctlCount = startingControl.Controls.Count;
            if (ctlCount > 0)
            {
                for (int i = 0; i < ctlCount; i++)
                {
                    Control ctl = startingControl.Controls[i];
                    if (ctl is T)
                    {
                        ctlReturn = startingControl.Controls[i] as T; 
                        if (ctlReturn.ClientID.EndsWith(id))
                            break;
                        else
                            ctlReturn = null;
                    }
                    else
                    {
                        ctlReturn = FindControl<T>(ctl, id);
                        if (ctlReturn != null)
                            break;
                    }
                }
            }
            return ctlReturn;
        }
        #endregion

        #region Display...
        /// <summary>
        /// Override Render method to set the client side behaviors
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Both searches always run, and a ButtonBarIcon wins over a SimpleButton.
            ButtonBarIcon bbi = FindControl<ButtonBarIcon>(ButtonName);            
            SimpleButton bb = FindControl<SimpleButton>(ButtonName);
            // If neither button is found, the text box renders without the Enter key handler.
            if (bbi != null)
            {
                // Set before base.Render so the attribute appears on the input. The handler reads
                // keyCode from window.event where document.all exists, and e.which otherwise. On
                // 13 (Enter) it runs the button's pre-postback script, posts back and returns
                // false, which cancels the browser's default form submit.
                Attributes["onkeydown"] = "return " + ClientID + "_KeyPressHandler(event);";                               
                writer.WriteLine(@"
<script type='text/javascript'>
function {0}_KeyPressHandler(e)
{{
	if((document.all?window.event.keyCode:e.which) == 13) 
	{{
		{2};
		{1};
		return false;
	}}
}}
</script>
", ClientID, Page.ClientScript.GetPostBackEventReference( bbi, "" ), bbi.JavascriptBeforePostback );
                    
                base.Render(writer);
            }
            else if (bb != null)
            {
                // Same handler, wired to the SimpleButton's postback and pre-postback script.
                Attributes["onkeydown"] = "return " + ClientID + "_KeyPressHandler(event);";
                writer.WriteLine(@"
<script type='text/javascript'>
function {0}_KeyPressHandler(e)
{{
	if((document.all?window.event.keyCode:e.which) == 13) 
	{{
		{2};
		{1};
		return false;
	}}
}}
</script>
", ClientID, Page.ClientScript.GetPostBackEventReference(bb, ""), bb.JavascriptBeforePostback);
                base.Render(writer);
            }
            else
            {
                base.Render(writer);
            }
        }
        #endregion
    }
}
