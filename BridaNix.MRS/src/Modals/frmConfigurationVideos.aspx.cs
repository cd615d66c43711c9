/*
 * Modal page that shows the configuration tutorial videos. On load it sets the page title and
 * switches off the admin getting-started popup flag so it is not offered again. VideoURL gives the
 * markup one of two fixed help addresses, depending on the hosted-service restriction setting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;

namespace BridaNix.MRS.Modals
{
    public class frmConfigurationVideos : MRS.HelperClasses.CustomPage
    {
        protected ButtonBarIcon btnNo;
        protected ButtonBarIcon btnYes;
        protected GlobalizedLabel lblVideoMessage;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.ConfigurationTutorials;
            // The global flag is written only when it is still set, so later loads leave it
            // untouched.
            if (GlobalVariables.DoAdminGettingStartedPopup.Value)
                GlobalVariables.DoAdminGettingStartedPopup.Value = false;
        }

        public string VideoURL
        {
            get
            {
                // The hosted-restriction setting alone decides which of the two help addresses is
                // returned.
                if (BridaNix.MRS.HelperClasses.GlobalSettings.WebConfigOption_HostedServiceRestrictions)
                    return "http://help.product.example/External/Video-Configuration.aspx";
                else
                    return "http://help.vendor.example/v9/External/Video-Configuration.aspx";
            }
        }
    }
}
