using System;
using System.Web;
using System.Web.UI;
using BridaNix.Data;
using EvbeDex.Common;

namespace BridaNix.MRS.UserControls {
    /// <summary>
    /// Control that handles the confirmation dialog when trying to delete a ticket
    /// </summary>
    public partial class DeleteConfirmation : UserControl {
        /// <summary>
        /// Called to set initial values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e) {
            HeaderText.Text = GlobalStrings.Message;
            ScriptManager.RegisterStartupScript(Page, GetType(), "DeleteConfirmation", 
                "var confirmationDialogKeys = new Object(); \r\n" + 
                "confirmationDialogKeys['@Delete'] = '" + HttpUtility.JavaScriptStringEncode(string.Format(GlobalStrings.GenericDelete, "<span id=\"DeleteConfirmCount\">0</span>")) + "';\r\n" + 
                "confirmationDialogKeys['@GenericDelete'] = confirmationDialogKeys['@Delete'];\r\n" + 
                "confirmationDialogKeys['@DeleteConfirm'] = '" + HttpUtility.JavaScriptStringEncode(GlobalStrings.DeleteConfirm) + "';\r\n" + 
                "confirmationDialogKeys['@PurgeConfirm'] = '" + HttpUtility.JavaScriptStringEncode(GlobalStrings.PurgeConfirm) + "';", true);
    }
}
}
