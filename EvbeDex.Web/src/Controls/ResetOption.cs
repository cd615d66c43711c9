using System;
using EvbeDex.Common;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Used to render anchor buttons to the page that 'reset' a control (ListView, DropDown, etc) and
    /// posts back to the page on click
    /// </summary>
    [DefaultProperty("Text"), 
     ToolboxData("<{0}:ResetOption runat=server />")]
    public class ResetOption : Button
    {
        /// <summary>
        /// Bound event that should be fired when the control is 'reset'.
        /// </summary>
        public ResetDelegate Reset;

        /// <summary>
        /// Delegate for delegatestyle binding
        /// </summary>
        public delegate void ResetDelegate();

        /// <summary>
        /// Extends OnClick event to fire Reset delegate
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            // Reset is a public delegate field with no null check, so it must be assigned before
            // any click or this throws NullReferenceException.
            Reset();
            // Reset runs before Click handlers, so those handlers see the control already reset.
            base.OnClick(e);
        }



    }
}
