/*
 * Asks the user to confirm a callback to the phone number from the query string. On OK, it queues
 * an asynchronous CallBack notification for the current management user. The OK handler is
 * attached in OnInit rather than declared in markup. If the user's VoIP heartbeat is not active,
 * or no number was passed, it sets a failure message and leaves the popup open. Otherwise it
 * closes the popup through a startup script.
 */
using System;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.HelperClasses.AsyncNotifications;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Modals
{
    public class frmCallConfirmation : HelperClasses.CustomPage
    {
        protected UpdatePanel UP1;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnOK;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.SettingsHeader txtNote;

        /// <summary>
        /// Read from the query string on each access. It is null when phonenumber is missing, which
        /// btnOK_Click reports as VoIP not available.
        /// </summary>
        public string Phone
        {
            get { return Request.QueryString["phonenumber"]; }
        }
      
        protected override void OnInit(EventArgs e)
        {
            btnOK.Click += new EventHandler(btnOK_Click);
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Title = GlobalStrings.Message;
        }

        protected void btnOK_Click(object sender, EventArgs e)
        {
            // Write to the queue to have the extension call the user
            if(!VoipHeartbeatManager.IsUserActive(UserHelper.ManagementUser.UserID) || Phone.IsNullOrEmpty())
            {
                base.ResultFailure = GlobalStrings.VOIPNotAvailable;
                return;
            }
                
            // Only reached when the check above passed, so PhoneNumber is never null or empty
            // here.
            AsyncNotificationManager.AddNotification(UserHelper.ManagementUser.UserID,new AsyncNotification()
                                    {
                                        AsyncNotificationType = AsyncNotificationTypes.CallBack,
                                        UserID = UserHelper.ManagementUser.UserID,
                                        DateAddedUtc = DateTime.UtcNow,
                                        PhoneNumber = Phone,
                                    }, 0);
            
            // The script runs when the response loads in the browser. The CloseWindow key stops it
            // from being registered twice for this page type.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ClosePopup();", true);
            
        }
    }
}
