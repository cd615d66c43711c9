/*
 * Holds the answers of a multi-step setup wizard in one serializable object made of public fields
 * with defaults. The fields fall into license, system administrator, company and email sections,
 * and each section has its own *InfoLoaded flag. CurrentStep and SkipStep record where the wizard
 * is.
 */
using System;
using System.Collections.Generic;

namespace BridaNix.HelperClasses.BusinessLogic
{
    /// <summary>
    /// Serializers that honour this attribute also need each field type to be serializable, and
    /// that includes FileEntity and the WizardAgentSettings items.
    /// </summary>
    [Serializable()]
    public class WizardSettings
    {
        public int SkipStep = 0;
        
        public string CurrentStep = "";
        public string CurrentAgentName = "";
        public bool LicenseInfoLoaded = false;
        public string LicenseKey = "";
        public string ActivationEmail = "";
        public string ActivationPassword = "";
        public string ActivationString = "";
        public int MaxAgents = 1;
        public bool SysAdminInfoLoaded = false;
        /// <summary>
        /// Defaults to "admin", so a username is present even if the administrator section is never
        /// filled in.
        /// </summary>
        public string AdminUsername = "admin";
        public string AdminPassword = "";
        public bool ChangeAdminPassword = false;
        
        public bool CompanyInfoLoaded = false;
        public string CompanyName = "Your Company";
        public string CompanyWebSite = "http://www.example.com";
        public string BridaNixUrl = "";
        public int TimeZoneID = -1;
        public BridaNix.Data.FileEntity LogoFile = null;
        public bool PublicSiteLogoEnabled = true;
        public bool DisplayPublicSiteTrafficInWhosOn = true;
        public bool EnableSupportDepartment = true;
        public bool EnableSalesDepartment = true;
        public bool EnableBillingDepartment = false;
        public bool EnableChatForSupportDepartment = true;
        public bool EnableChatForSalesDepartment = true;
        public bool EnableChatForBillingDepartment = false;
        
        public bool EmailInfoLoaded = false;
        /// <summary>
        /// Starts as an empty list rather than null, so entries can be added without a null check.
        /// </summary>
        public List<WizardAgentSettings> AgentSettings = new List<WizardAgentSettings>();
        public string EmailAddress = "";
        public string EmailFriendlyName = "";
        public string SMTPServer = "";
        public int SMTPPort = 25;
        public bool SMTPAuthenticationEnabled = false;
        public string SMTPUsername = "";
        public string SMTPPassword = "";
        public bool SMTPUseSSL = false;
    }
}
