/*
 * Shows a modal that starts a product trial for the current license key, then refreshes the
 * license activation. Page_Load sets the default note, and the Next handler runs later in the same
 * request, replacing the note with the outcome.
 */
using System;
using EvbeDex.Web.Controls;
using BridaNix.Data.Strings;
using BridaNix.HelperClasses.Licensing;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.LicensingEx;
using RequestTrialStrings = BridaNix.Data.Strings.Modals.frmRequestTrial;

namespace BridaNix.MRS.Modals
{
    public partial class frmRequestTrial : CustomPage
    {
        private License _license;

        private License BridaNixLicense
        {
            get { return _license ?? (_license = LicensingHelper.ProductLicense); }
        }

        protected override void OnInit(EventArgs e)
        {
            btnNext.Click += btnNext_Click;
            base.OnInit(e);
        }

        void btnNext_Click(object sender, EventArgs e)
        {
            string description = "";
            // The button becomes a popup-closing Finish and Cancel is hidden before the request,
            // so this happens whether or not the trial starts.
            btnNext.ResourceIDGlobal = "@Finish";
            btnNext.ClientSideScriptOnClick = "ClosePopup();";
            btnCancel.Visible = false;
            // A missing product query value is passed as an empty string. On failure, a non-empty
            // description from the helper takes precedence over the generic error text.
            if (!LicensingHelper.RequestTrial(BridaNixLicense.LicenseKey, (Request.QueryString["product"] ?? "").ToLowerInvariant(), ref description))
            {
                lblNote.Text = description.Length > 0 ? description : RequestTrialStrings.ErrorStartingTrial;
                return;
            }
            var results = LicensingHelper.RefreshActivation();
            switch (results.ResultCode)
            {
                // Only a successful refresh stores the new license key, activation key and
                // signature; any other code leaves them as they were.
                case ActivationResult.ResultCodes.Success:
                    LicensingHelper.CurrentLicenseKey = results.LicenseData.LicenseKey;
                    LicensingHelper.CurrentActivationKey = results.LicenseData.EncryptedActivationKey;
                    LicensingHelper.CurrentActivationSignature = results.LicenseData.ActivationSignature;
                    RefreshApplicationFriendlyName();
                    lblNote.Text = RequestTrialStrings.TrialStarted;
                    break;
                default:
                    lblNote.Text = RequestTrialStrings.TrialStartedErrorRefreshing;
                    break;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = ButtonBar.Trial;
            lblNote.Text = ResourceManager.GetGlobalResourceString("@TrialRequestNote");
        }
    }
}
