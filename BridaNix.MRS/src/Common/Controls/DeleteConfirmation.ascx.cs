/*
 * Sets the dialog's header text and, on a page's first ordinary request, emits client script that
 * defines confirmationDialogKeys, a lookup from keys such as '@Delete' and '@PurgeConfirm' to
 * localized delete and purge messages.
 */
using System;
using System.Web.UI;
using BridaNix.Data;

namespace BridaNix.MRS.Common.Controls
{
    public partial class DeleteConfirmation : UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = GlobalStrings.Message;
            // The script is registered only on a first full load, not on async, callback or
            // postback requests. The key "DeleteConfirmation", together with the control type,
            // stops a second copy from being registered. Each message is JavaScript-encoded so it
            // can sit inside the single-quoted literals. The generic delete text has a span with
            // id deletecount, starting at 0, placed into its format slot.
            if (!Page.IsAsync && !Page.IsCallback && !Page.IsPostBack)
                ScriptManager.RegisterStartupScript(Page, GetType(), "DeleteConfirmation", string.Format("var confirmationDialogKeys = new Object(); \r\n" +
                                                                                                    "confirmationDialogKeys['@Delete'] = '{0}';\r\n" +
                                                                                                    "confirmationDialogKeys['@GenericDelete'] = confirmationDialogKeys['@Delete'];\r\n" +
                                                                                                    "confirmationDialogKeys['@DeleteConfirm'] = '{1}';\r\n" +
                                                                                                    "confirmationDialogKeys['@PurgeConfirm'] = '{2}';",
                                                                                                    System.Web.HttpUtility.JavaScriptStringEncode(string.Format(GlobalStrings.GenericDelete, "<span id=\"deletecount\">0</span>")),
                                                                                                    System.Web.HttpUtility.JavaScriptStringEncode(GlobalStrings.DeleteConfirm),
                                                                                                    System.Web.HttpUtility.JavaScriptStringEncode(GlobalStrings.PurgeConfirm)), true);
        }
    }
}
