using System;

using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;

using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Common.Modals
{
    public partial class frmAbout : CustomPage
    {
        /// <summary>
        /// No postback check, so every request sets these values again.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
            Title = GlobalStrings.AboutThisProduct;
            
            ProductName.Text = ApplicationFriendlyName;
            // The version is appended after a literal prefix, so a version value of 2.1 displays
            // as "Version 2.1".
            ProductVersion.Text = @"Version " + ApplicationVersion;
            CopyrightInfo.Text = @"Copyright " + EvbeDex.Common.ResourceManager.CopyrightHtml;
            RightsInfo.Text = "All rights reserved.";
            aboutDisclaimer.Text = "This software is protected by copyright law. Unauthorized reproduction or distribution of this software, or any portion thereof, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under the law.";
        }

    }
}
