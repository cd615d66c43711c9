/*
 * Iframe popup page that shows one of two fixed messages, chosen by the "type" query string value.
 * The value is trimmed and compared without regard to case; a missing or unknown type leaves the
 * note with its markup text.
 */
using System;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
    /// <summary>
    /// Generic message popup page
    /// </summary>
    public class frmGenericMessage : CustomPage
    {
        #region Controls
        protected EvbeDex.Web.Controls.ButtonBarIcon btnOK;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.SettingsHeader txtNote;
        #endregion

        #region Life Cycle Events
        /// <summary>
        /// Handles initial page load
        /// </summary>
        /// <param name="sender">Page</param>
        /// <param name="e">Event args</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Data.GlobalStrings.Message;
            PopupStyle = CustomPage.PopupType.IFRAME;
            // A missing type becomes an empty string and falls through to the default case.
            string type = Request.QueryString["type"] ?? "";
            switch (type.Trim().ToUpperInvariant())
            {
                case "NOCHATINVITES":
                    this.txtNote.Text = Data.Strings.UserControls.Popups.frmGenericMessage.NoChatInvites;
                    break;
                case "CANNOTDELETEDEFAULTFILTERS":
                    this.txtNote.Text = Data.Strings.UserControls.Popups.frmGenericMessage.CannotDeleteDefaultFilters;
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
