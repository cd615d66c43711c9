/*
 * Popup page that shows a fixed auto-AFK note and runs the client close script when OK is pressed.
 */
using System;
using System.Web.UI;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.UserControls.Popups
{
    public class frmAutoAFK : CustomPage
    {
        protected ButtonBarIcon btnOK;
        protected SettingsContainer SettingsContainer1;
        protected SettingsHeader txtNote;

        protected override void OnInit(EventArgs e)
        {
            // Attached in OnInit so the handler is in place before postback events are raised.
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Message;
            PopupStyle = PopupType.DontResize;

            txtNote.Text = global::BridaNix.Data.Strings.UserControls.Popups.frmAutoAFK.AutoAfk;
        }

        protected void btnOK_Click(object sender, System.EventArgs e)
        {
            // The OK postback returns a page whose startup script calls the client function
            // ClosePopup as it loads.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
        }
    }
}
