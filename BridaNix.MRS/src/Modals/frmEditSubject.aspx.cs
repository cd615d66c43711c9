/*
 * Popup for editing a ticket's subject. TicketId reads the ticketId query value, and Page_Load
 * loads the ticket on every request but shows its subject only on the first. Save trims the new
 * subject, refuses a blank one and saves the ticket only when the subject really changed. Both
 * buttons close the popup by writing a script into the InjectScript label.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.Controls.TextBoxes;
using EvbeDex.Common.CustomTypes;

namespace BridaNix.MRS.Modals
{
    public class frmEditSubject : CustomPage
    {
        protected System.Web.UI.WebControls.Label InjectScript;
        protected ButtonBarIcon CancelIcon;
        protected ButtonBarIcon SaveIcon;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected EvbeDex.HyperControls.TextSetting txtSubject;

        /// <summary>
        /// Zero means not parsed yet, and it also stays zero for a missing or non-numeric value, so
        /// the parse is retried on every read.
        /// </summary>
        private int _ticketId;
        private int TicketId 
        {
            get
            {
                if (_ticketId == 0)
                {
                    string q = Request.QueryString["ticketId"];
                    if (q != null)
                        int.TryParse(q, out _ticketId);
                }

                return _ticketId;
            }
        }
        
        #region Form Code
        override protected void OnInit(EventArgs e)
        {
            SaveIcon.Click += new EventHandler(SaveIcon_Click);
            CancelIcon.Click += new EventHandler(CancelIcon_Click);
            base.OnInit(e);
        }
        #endregion

        private TicketEntity TheTicket;
        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.Popup;
            AddNoCacheHeadItems();

            // TheTicket is a plain field, so the ticket is loaded again on every request,
            // postbacks included.
            if (TheTicket == null && this.TicketId != 0)
                TheTicket = TicketEntity.GetByTicketID(this.TicketId);

            if (!IsPostBack)
            {
                Title = GlobalStrings.Subject;
                if (TheTicket != null)
                    txtSubject.Text = TheTicket.Subject;
            }

            txtSubject.Focus();
        }
        private void SaveIcon_Click(object sender, EventArgs e)
        {
            if (TheTicket != null)
            {
                txtSubject.Text = txtSubject.Text.Trim();
                // A blank subject sets ResultFailure and returns without closing, so the user can
                // correct it.
                if (txtSubject.Text == String.Empty)
                {
                    ResultFailure = GlobalStrings.SubjectBlank;
                    return;
                }
                else if (TheTicket.Subject.Trim() != txtSubject.Text)
                {
                    TheTicket.Subject = txtSubject.Text;
                    TheTicket.Save(UserHelper.ManagementUser.UserID, InterfaceUsedTypes.WebInterface, true);
                }
            }

            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }
        private void CancelIcon_Click(object sender, EventArgs e)
        {
            InjectScript.Text = "<script language=\"javascript\" type=\"text/javascript\">ClosePopup();</script>";
        }
    }
}
