/*
 * Renders a button bar icon whose anchor calls a generated DoTransferQuery_ client function. That
 * function counts the rows selected in a HyperGrid, found on the page by HyperGridControl. Only
 * when the count is above zero does it show a confirmation window in the parent frame. The window
 * is given the DoTransfer_ function name, which posts back to this control. The confirmation text
 * is resolved from ConfirmResourceIDGlobal.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// A button bar icon that transfers the selected grid rows.
    /// </summary>
    public class ButtonBarTransferIcon : ButtonBarIcon
    {
        public ButtonBarTransferIcon()
            : base()
        {
            this.ResourceIDGlobal = "@Transfer";
        }

        protected override void Render(HtmlTextWriter output)
        {
            // Fills in the resource ID, the selected-row count expression (used both in the guard
            // and as an argument), an empty third argument and the callback name. For grid
            // "ctl00_G1" and icon "ctl00_I1" this gives "if (ctl00_G1.GetSelectedRows().length >
            // 0)
            // parent.ShowConfirmRadWindow('@GenericTransfer',ctl00_G1.GetSelectedRows().length,'',DoTransfer_ctl00_I1);".
            // HyperGridControl must match a HyperGrid, or FindControl returns null and reading
            // ClientID throws.
            string jsFunc = string.Format("if ({1} > 0) parent.ShowConfirmRadWindow('{0}',{1},'{2}',{3});",
                this.ConfirmResourceIDGlobal,
                FindControl<HyperGrid>(this.HyperGridControl).ClientID + ".GetSelectedRows().length",
                "",
                "DoTransfer_" + this.ClientID);

            base.Render(output);
            // Doubled braces come out as literal braces. DoTransfer_ holds the postback call with
            // an empty event argument.
            output.Write(
                @"
<script type='text/javascript'>
function DoTransferQuery_{0}()
{{
	{2};
}}
function DoTransfer_{0}() {{ {1}; }}
</script>",
                this.ClientID,
                this.Page.ClientScript.GetPostBackEventReference(this, ""),
                jsFunc
                );
        }


        /// <summary>
        /// Gets or sets the confirmation message to be displayed before committing the transfer.
        /// </summary>
        [DefaultValue("@GenericTransfer")]
        [Category("Appearance")]
        [Bindable(true)]
        public string ConfirmResourceIDGlobal
        {
            get
            {
                // An unset ViewState entry is null, so the getter falls back to the same value as
                // DefaultValue.
                string s = (string)this.ViewState["ConfirmResourceIDGlobal"];

                if (s == null)
                    return "@GenericTransfer";
                else
                    return s;
            }

            set
            {
                this.ViewState["ConfirmResourceIDGlobal"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the HyperGrid control to find the selected rows to transfer
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        public string HyperGridControl
        {
            get
            {
                return (string)this.ViewState["HyperGridControl"];
            }
            set
            {
                this.ViewState["HyperGridControl"] = value;
            }
        }

        public string GetJavascriptCommand()
        {
            // The name must match the function emitted in Render, because the anchor calls it.
            return "DoTransferQuery_" + this.ClientID;
        }

        protected override string GetBeginAnchorTag(int tabindex)
        {
            // Returning false stops the browser from following href "#".
            return string.Format("<a class=\"ButtonBarAnchor\" href=\"#\" tabindex='{1}' onclick=\"{0}(); return false;\">", this.GetJavascriptCommand(), tabindex);
        }

        public T FindControl<T>(string id) where T : Control
        {
            return FindControl<T>(this.Page, id);
        }


        /// <summary>
        /// Walks the tree depth-first from startingControl and returns the first T whose ClientID
        /// equals id, ignoring case, or ends with "_" + id. For example, "Grid1" matches
        /// "ctl00_Main_Grid1". A control of type T that doesn't match is not searched into. The
        /// result is null when nothing matches.
        /// </summary>
        public static T FindControl<T>(Control startingControl, string id) where T : Control
        {
            T Retobj;
            Retobj = null;

            int numControls = startingControl.Controls.Count;

            if (numControls > 0)
            {
                for (int i = 0; i < numControls; i++)
                {
                    Control child = startingControl.Controls[i];
                    if (child is T)
                    {
                        Retobj = startingControl.Controls[i] as T;

                        if (string.Compare(id, Retobj.ClientID, true) == 0 || Retobj.ClientID.EndsWith("_" + id))
                            break;

                        // Clears the non-matching candidate so that a loop ending without a match
                        // returns null.
                        Retobj = null;
                    }
                    else
                    {
                        Retobj = FindControl<T>(child, id);
                        if (Retobj != null)
                            break;
                    }
                }//end for
            }

            return Retobj;
        }

    }
}
