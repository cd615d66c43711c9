/*
 * Login page code-behind. On every load it sets the title, marks the master page as a redirection
 * form, and shows a login-required failure message when the request carries a RedirectUrl value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace BridaNix.MRS.Main {
    public class Login : BridaNix.MRS.HelperClasses.CustomPage {

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e) {
            Title = BridaNix.Data.GlobalStrings.Login;
            ((EvbeDex.MasterPages.V5.CustomerEntry)Master).IsRedirectionForm = true;
            // The ?? "" treats a missing RedirectUrl the same as an empty one, so only a present,
            // non-empty value shows the message.
            if ((Request.QueryString["RedirectUrl"] ?? "").Length > 0) {
                ResultFailure = BridaNix.Data.GlobalStrings.LoginRequired;
            }
        }
    }
}
