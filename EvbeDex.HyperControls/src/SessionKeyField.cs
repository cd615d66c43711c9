/*
 * A hidden field that takes a fresh GUID as its value on every Init, written as 32 hex digits
 * without hyphens.
 */
using System;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    public class SessionKeyField : HiddenField
    {
        protected override void OnInit(EventArgs e)
        {
            this.Value = Guid.NewGuid().ToString("n");
            base.OnInit(e);
        }
    }
}
