/*
 * Builds the HTML for the top icon menu bar as one table row. OnInit picks the user type, Render
 * writes the markup from CreateNavigator, and CreateNavigator walks the shared
 * NavigationSection.Navigation collection, keeping the sections that match that type and pass
 * their requirement check. Subclasses can change the output by replacing the two format strings or
 * by overriding CreateNavigator.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml.Schema;
using System.Xml.XPath;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Provides HTML markup to allow for a navigation menu in html.  As a control
    /// it provides functionality to set the type of links to be created in the navigation.
    /// </summary>
    public class HeaderNavigator : Control
    {
        /// <summary>
        /// Replaced in OnInit by NavigationSection.GetUserType(), so a value set before
        /// initialization does not last.
        /// </summary>
        public String Type = "User";
        public Boolean ShowCollaboration = true;
        public Boolean ShowSeo = true;
        /// <summary>
        /// Placeholder {0} receives the spacer image tag.
        /// </summary>
        public String SplitterFormatString = "<td class=\"TopMenuSplitter\">{0}</td>";
        /// <summary>
        /// Placeholders: {0} section URL, {1} localized label, {2} section name used in element
        /// ids, {3} icon image path, {4} onclick script.
        /// </summary>
        public String IconFormatString =
@"
<td id=""TopMenuIcon_{2}"" class=""TopMenuIconCell"">
	<div class=""ButtonBarDivElement"">
		<a class=""ButtonBarAnchor"" href=""{0}"" onclick=""{4}"">
			<span class=""ButtonBarLeftWrap"">			
				<span class=""ButtonBarRightWrap"">
					<span class=""ButtonBarInnerWrap"">
						<div class=""ButtonBarMenuIcon"" id=""TopMenuIconImage_{2}""><img src=""{3}"" /></div>
						<div class=""ButtonBarMenuIconText"">{1}</div>
					</span>
				</span>
			</span>
		</a>
	</div>
</td>
";

        /// <summary>
        /// Renders the control
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // Design surfaces get empty output, so CreateNavigator, which reads Page.Theme, is not
            // called there.
            if (Site != null && Site.DesignMode)
                output.Write("");
            else
                output.Write(CreateNavigator());
        }

        /// <summary>
        /// Sets the user type of the site navigator when initializing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            Type = NavigationSection.GetUserType();
            base.OnInit(e);
        }

        /// <summary>
        /// Creates the tree
        /// </summary>
        /// <returns></returns>
        public virtual String CreateNavigator()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("<div class=\"TopBarIconMenu\"><table class=\"MenuBarTable\"><tr><td class=\"TopBarLeft\"><img src=\"" + WebPath.VirtualAppPath + "s.gif\" /></td>");
            
            foreach (NavigationSection section in NavigationSection.Navigation.Values)
            {
                // The match uses substrings, so a section is kept when its Type string contains
                // the current Type anywhere in it, and FireCheckRequirements must also return
                // true.
                if (section.Type.IndexOf(Type) != -1 && section.FireCheckRequirements())
                {
                    if (section.IsSplitter)
                        builder.AppendFormat(SplitterFormatString, "<img src=\"" + WebPath.VirtualAppPath + "s.gif\" />");
                    else if(ShowCollaboration || ((section.SectionName.EqualsInvariant("usercollaboration")) == false))
                    {
                        if (ShowSeo || ((section.SectionName.EqualsInvariant("userseo")) == false))
                        {
                            // The onclick script calls UpdateSection and then returns false, which
                            // cancels the anchor's navigation, so the href serves only when script
                            // does not run.
                            builder.AppendFormat(IconFormatString, WebPath.VirtualAppPath + "Default.aspx?section=" + section.SectionName,
                                                 ResourceManager.GetGlobalResourceString(section.LanguageEntry),
                                                 section.SectionName,
                                                 WebPath.VirtualSkinPath + Page.Theme + "/Images/Icons/IconMenu/" + section.SectionName + ".png",
                                                 "UpdateSection('" + section.SectionName + "'); event.cancelBubble=true; return false;");
                        }

                    }
                    


                }

            }
            // Closing cell and table; the left and right edge cells both use the same spacer
            // image.
            builder.AppendLine("<td class=\"TopBarRight\"><img src=\"" + WebPath.VirtualAppPath + "s.gif\" /></td></tr></table></div>");
            return builder.ToString();
        }
    }

}
