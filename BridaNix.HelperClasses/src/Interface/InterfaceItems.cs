/*
 * Builds HTML link fragments for page chrome from the global content settings. Each link URL has
 * its "#lang#" token replaced by the current thread culture name and its "#version#" token
 * replaced by the first three parts of the product version, so one setting can point at culture-
 * and version-specific pages. GetPipedContentLinks joins the product, keyword and company links
 * with "&nbsp;|&nbsp;" separators and reverses their order for right-to-left users. The other two
 * methods each return a single anchor.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Interface
{
    public class InterfaceItems
    {
        /// <summary>
        /// Returns the BridaNix links contained in the BridaNix setting piping
        /// Usually located on login panels
        /// </summary>
        public static string GetPipedContentLinks()
        {
            var pipedText = new StringBuilder();

            if(UserHelper.IsRTL)
            {
                // The company and keyword parts appear only when both their text and their link
                // are non-empty. Math.Max keeps the year at 2008 or later, so a clock reading 2005
                // still prints 2008.
                if(!string.IsNullOrEmpty(GlobalSettings.Settings.Content_CompanyText) && !string.IsNullOrEmpty(GlobalSettings.Settings.Content_CompanyLink))
                    pipedText.AppendFormat("<span><a href='{0}' target='_blank'>{1}</a> {2} &copy</span>", GlobalSettings.Settings.Content_CompanyLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), GlobalSettings.Settings.Content_CompanyText, Math.Max(DateTime.Now.Year, 2008));
                // dir='ltr' keeps the keyword text left-to-right inside the right-to-left page.
                if (!string.IsNullOrEmpty(GlobalSettings.Settings.Content_KeywordLink) && !string.IsNullOrEmpty(GlobalSettings.Settings.Content_KeywordText))
                    pipedText.AppendFormat("&nbsp;|&nbsp;<a href='{0}' target='_blank' class='nolink' dir='ltr'>{1}</a>", GlobalSettings.Settings.Content_KeywordLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), GlobalSettings.Settings.Content_KeywordText);
                // The product link is appended whatever the settings hold, with
                // GetRenderedString(2) as its text.
                pipedText.AppendFormat("&nbsp;|&nbsp;<a href='{0}' target='_blank' class='nolink'>{1}</a>", GlobalSettings.Settings.Content_ProductLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), ProductNameAndVersion.GetRenderedString(2));
            }
            else
            {
                // Left-to-right output starts with the product link, so each later part carries a
                // leading separator.
                pipedText.AppendFormat("<a href='{0}' target='_blank' class='nolink'>{1}</a>", GlobalSettings.Settings.Content_ProductLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), ProductNameAndVersion.GetRenderedString(2));
                if (!string.IsNullOrEmpty(GlobalSettings.Settings.Content_KeywordLink) && !string.IsNullOrEmpty(GlobalSettings.Settings.Content_KeywordText))
                    pipedText.AppendFormat("&nbsp;|&nbsp;<a href='{0}' target='_blank' class='nolink'>{1}</a>", GlobalSettings.Settings.Content_KeywordLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), GlobalSettings.Settings.Content_KeywordText);
                if (!string.IsNullOrEmpty(GlobalSettings.Settings.Content_CompanyText) && !string.IsNullOrEmpty(GlobalSettings.Settings.Content_CompanyLink))
                    pipedText.AppendFormat("&nbsp;|&nbsp;&copy {2} <a href='{0}' target='_blank'>{1}</a>", GlobalSettings.Settings.Content_CompanyLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), GlobalSettings.Settings.Content_CompanyText, Math.Max(DateTime.Now.Year, 2008));
            }

            return pipedText.ToString();
        }

        public static string GetPoweredByText()
        {
            var returnVal = new StringBuilder();
            // Output is the localized powered-by phrase followed by the company anchor, with the
            // same token substitution in the link.
            returnVal.AppendFormat("{2} <a href='{0}' target='_blank'>{1}</a>", GlobalSettings.Settings.Content_CompanyLink.Replace("#lang#", Thread.CurrentThread.CurrentCulture.ToString()).Replace("#version#", ProductNameAndVersion.ProductVersion.ToString(3)), GlobalSettings.Settings.Content_CompanyText, GlobalStrings.PoweredBy);
            return returnVal.ToString();
        }

        /// <summary>
        /// Gets the text that links to the management interface
        /// </summary>
        public static string GetManagementLink()
        {
            var returnVal = new StringBuilder();
            // The target is Root.aspx under the application's virtual path, opened in a new
            // window.
            returnVal.AppendFormat("<a href='{0}' target='_blank'>{1}</a>", WebPath.VirtualAppPath + "Root.aspx", GlobalStrings.ManagementInterface);
            return returnVal.ToString();
        }
    }
}
