namespace BridaNix.MRS.Settings
{
    using System;
    using EvbeDex.Web;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
    using BridaNix.HelperClasses.SocialNetworks;
    using System.Text;

    public class frmSocialNetworkingSettings : BridaNix.MRS.HelperClasses.CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon SaveIcon;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.CheckBoxListSetting chklistSocialNetworks;

        /// <summary>This function is called when the page is loaded.</summary>
        /// <param name="sender">Object invoking function</param>
        /// <param name="e">Parameters / information about the object</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is filled only on the first request, so that on postback the boxes the user
            // ticked are not reset before SaveButton_Click reads them.
            if (!IsPostBack)
            {
                FillNetworkList();
            }
        }

        /// <summary>Filles the network list.</summary>
        private void FillNetworkList()
        {
            // The stored setting is a comma-separated list of short names. It is lowercased and
            // empty entries are dropped, so "Twitter,,facebook" matches "twitter" and "facebook"
            // without regard to case.
            List<string> alreadySelected = new List<string>((Global.Settings.DB_SelectedSocialNetworks.ToLowerInvariant()).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            chklistSocialNetworks.Items.Clear();

            foreach (Social social in SocialCollection.DefaultSocialList)
            {
                // The non-breaking spaces pad each label so the check boxes do not sit too close
                // together.
                ListItem item = new ListItem(social.DisplayName + "&nbsp;&nbsp;&nbsp;", social.ShortName);

                if (alreadySelected.Contains(social.ShortName.ToLowerInvariant()))
                    item.Selected = true;

                chklistSocialNetworks.Items.Add(item);
            }
        }

        /// <summary>
        /// Handles the Click event of the SaveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void SaveButton_Click(object sender, EventArgs e)
        {
            // Builds a comma-separated list with no leading or trailing comma, e.g.
            // "twitter,facebook". If nothing is ticked, the stored value is an empty string.
            StringBuilder selectedNetworks = new StringBuilder();
            foreach (ListItem lstItem in chklistSocialNetworks.Items)
            {
                if (lstItem.Selected)
                {
                    if (selectedNetworks.Length > 0)
                        selectedNetworks.Append(",");

                    selectedNetworks.Append(lstItem.Value);
                }
            }
            
            Global.Settings.DB_SelectedSocialNetworks = selectedNetworks.ToString();
            Global.Settings.Save(BridaNix.MRS.HelperClasses.GlobalSettings.SettingsLocation.Database); // Store settings in the database
        }
    }
}
