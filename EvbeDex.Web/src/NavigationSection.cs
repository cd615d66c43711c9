/*
 * Holds one navigation section's settings, and through static members keeps a registry of sections
 * shared by every request along with the session's current section. Callers fill Navigation by
 * section name. GetCurrentSection reads the name stored in session by SetCurrentSection and falls
 * back to GetDefaultSection, which picks a section by the user type that the replaceable
 * GetUserType delegate returns. Requirements are checked through an instance event.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace EvbeDex.Web
{
    /*
    * This is the class that actually hold the nav content.
    * It contains references to the sections, ASCX's and convienently
    * organizes it for later
    */
    public class NavigationSection
    {
        public List<string> PanelBarTemplates = new List<string>();
        public string LanguageEntry = "";
        public string PageURL = "";
        /// <summary>
        /// GetDefaultSection matches this as a '|'-separated list of user types.
        /// </summary>
        public string Type = "";
        public string SectionName = "";
        /// <summary>
        /// Compared against the lowercased user type in GetDefaultSection's first pass.
        /// </summary>
        public string DefaultForRole = "";
        /// <summary>
        /// Passed as is to CheckRequirements handlers.
        /// </summary>
        public string[] Requirements = new string[0];

        public bool IsSplitter;
        public bool RecallPage;
        public bool NoLeftTree;

        /// <summary>
        /// Only the flag and type are set; the other strings stay empty and Requirements stays an
        /// empty array.
        /// </summary>
        public NavigationSection(bool isSplitter, string type)
        {
            this.IsSplitter = isSplitter;
            this.Type = type;
        }

        public NavigationSection(string lang, string name, string type, string url, string pbt)
        {
            // A null pbt throws here. Example: " a.ascx, b.txt,," yields only "a.ascx", since
            // entries are trimmed and anything not ending in ".ascx" is dropped.
            string[] pbtTypes = pbt.Split(',');
            foreach (string item in pbtTypes)
            {
                string i = item.Trim();
                if (i.Length > 0 && i.EndsWith(".ascx"))
                    PanelBarTemplates.Add(i);
            }

            Type = type;
            LanguageEntry = lang;
            SectionName = name;
            PageURL = url;
        }

        /// <summary>
        /// Our list of current navigation sections
        /// </summary>
        public static Dictionary<string, NavigationSection> Navigation = new Dictionary<string, NavigationSection>();

        /// <summary>
        /// Returns the user type (or some generic type)
        /// Overridden by product specific stuff
        /// </summary>
        public delegate string GetUserTypeDelegate();
        /// <summary>
        /// Static and replaceable; the default returns "User", which GetDefaultSection lowercases
        /// to "user".
        /// </summary>
        public static GetUserTypeDelegate GetUserType = new GetUserTypeDelegate(GetUserDefault);
        private static string GetUserDefault()
        {
            return "User";
        }

        public delegate bool CheckRequirementsDelegate(string[] requirements);
        public event CheckRequirementsDelegate CheckRequirements;

        public bool FireCheckRequirements()
        {
            // With no handler attached, requirements count as met.
            if (this.CheckRequirements == null)
                return true;
            // With several handlers attached, only the last handler's result is returned, as for
            // any multicast delegate.
            return this.CheckRequirements(this.Requirements);
        }

        public static void SetCurrentSection(System.Web.SessionState.HttpSessionState Session, string sectionName)
        {
            // "default" keeps an existing session value and only fills it in when none is stored
            // yet.
            if (sectionName == "default")
            {
                if (Session["NavigationSessionCurrent"] != null)
                    return;
                Session["NavigationSessionCurrent"] = GetDefaultSection().SectionName;
            }
            else
            {
                Session["NavigationSessionCurrent"] = sectionName;
            }
        }

        public static NavigationSection GetDefaultSection()
        {
            string user = GetUserType().ToLowerInvariant();

            // Dictionary order decides which of several matching sections wins.
            foreach (NavigationSection section in Navigation.Values)
            {
                if (!string.IsNullOrEmpty(section.DefaultForRole) && section.DefaultForRole.EqualsInvariant(user))
                    return section;
            }
            // Pipes are wrapped around both strings so only whole entries match. For example, Type
            // "admin|user" gives "|admin|user|", which contains "|user|".
            foreach (NavigationSection section in Navigation.Values)
            {
                if (("|" + section.Type + "|").IndexOfInvariant("|" + user + "|") != -1)
                    return section;
            }

            return null;
        }

        public static NavigationSection GetCurrentSection(System.Web.SessionState.HttpSessionState Session)
        {
            String currentSection = (String)Session["NavigationSessionCurrent"];

            // The stored name is lowercased before lookup, so only entries keyed in lowercase are
            // found. A missing or unknown name falls back to the default section, which may be
            // null.
            if (currentSection == null || !Navigation.ContainsKey(currentSection.ToLower()))
                return GetDefaultSection();
            else
                return Navigation[currentSection.ToLower()];
        }

        public static string GetCurrentSectionName(System.Web.SessionState.HttpSessionState Session)
        {
            // Dereferences GetCurrentSection's result, so a section must resolve; the same holds
            // for the two helpers below.
            return GetCurrentSection(Session).SectionName;
        }

        public static string GetCurrentSectionLanguage(System.Web.SessionState.HttpSessionState Session)
        {
            return GetCurrentSection(Session).LanguageEntry;
        }

        public static string GetRedirectURL(System.Web.SessionState.HttpSessionState Session)
        {
            return GetCurrentSection(Session).PageURL;
        }
    }
}
