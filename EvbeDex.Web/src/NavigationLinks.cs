using System.Collections.Generic;
using System.Linq;

namespace EvbeDex.Web
{
    public class NavigationLinks
    {
        /// <summary>
        /// This list is static and shared by every request for the lifetime of the app domain, and
        /// AddLink takes no lock.
        /// </summary>
        static List<NavLink> links = new List<NavLink>();

        /// <summary>
        /// Add a link to the given section
        /// </summary>
        /// <param name="section">Section of the link</param>
        /// <param name="text">Text to display</param>
        /// <param name="url">URL of the link</param>
        public static void AddLink(string section, string text, string url)
        {
            links.Add(new NavLink
            {
                Section = section,
                Text = text,
                Url = url
            });
        }

		public static List<NavLink> GetLinksForSection(string section)
		{
			// Matching relies on EqualsInvariant, and links come back in the order they were
			// added.
			return (from l in links where l.Section.EqualsInvariant(section) select l).ToList();
		}
    }
}
