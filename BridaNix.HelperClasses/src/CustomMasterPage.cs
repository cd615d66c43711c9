using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.MRS.HelperClasses;
using System.Text;
using EvbeDex.Common;
using EvbeDex.Web;

namespace BridaNix.HelperClasses
{
    // Custom master page functionality should be put here.
    // Inherit from this class in your masterpage classes to get this functionality.
    public class CustomMasterPage : MasterPage
    {
        /// <summary>
        /// Created with the master page but added to the head only when MetaDescription is first
        /// set, so pages that never set it render no description tag.
        /// </summary>
        protected HtmlMeta metaDescription = new HtmlMeta();

        public string MetaDescription
        {
            get
            {
                return metaDescription.Content;
            }
            set
            {
                // The setter needs a server-side head control to hold the meta tag and throws when
                // there is none.
                if (Page.Header == null)
                {
                    throw new Exception("<head> tag in masterpage must include runat=server");
                }
                // The Contains check keeps repeated sets from adding a second meta tag, so the
                // latest value replaces the earlier one.
                if (!Page.Header.Controls.Contains(metaDescription))
                {
                    Page.Header.Controls.Add(metaDescription);
                }
                metaDescription.Attributes["name"] = "description";
                // Carriage returns and line feeds each become a space, so a multi-line description
                // renders on a single line, for example "Line one\r\nLine two" becomes "Line one
                // Line two".
                metaDescription.Attributes["content"] = value.Replace('\r', ' ').Replace('\n', ' ');
            }
        }

        public string TextDirection { get
        {
            if (!UserHelper.IsRTL)
                return "ltr";
            else
                return "rtl";
            }
        }
        /// <summary>
        /// Same choice as TextDirection, but with a leading space so the value can be appended
        /// directly to an existing class attribute.
        /// </summary>
        public string TextDirectionClass
        {
            get
            {
                if (!UserHelper.IsRTL)
                    return " ltr";
                else
                    return " rtl";
            }
        }

        private string _ExtraHelpID = "";
        public string ExtraHelpID
        {
            get
            {
                return _ExtraHelpID;
            }
            set
            {
                // A null value is stored as an empty string, so readers of ExtraHelpID never get
                // null.
                _ExtraHelpID = value == null ? "" : value;
            }
        }

        public string PageID
        {
            get
            {
                // Expects the hosting page to derive from CustomPage.
                return (Page as CustomPage).GetPageID();
            }
        }
        public string CurrentSection
        {
            get
            {
                return EvbeDex.Web.NavigationSection.GetCurrentSectionName(Session);
            }
        }

        private CustomPage _cpCache;
        public CustomPage ParentPage
        {
            get
            {
                // Only a non-null result counts as cached, so when no CustomPage is found the walk
                // is repeated on each access.
                if (_cpCache != null)
                {
                    return _cpCache;
                }
                CustomPage page = null;
                Control parent = this;

                // Starts at this master page and climbs Parent links until it reaches a CustomPage
                // or runs out of parents.
                while (!(parent is CustomPage) && parent != null)
                {
                    parent = parent.Parent;
                    if (parent is CustomPage)
                    {
                        page = (CustomPage)parent;
                    }
                }

                _cpCache = page;
                return page;
            }
        }

        public string Copyright
        {
            get
            {
                return string.Format(BridaNix.Data.GlobalStrings.Copyright1, Math.Max(2007, DateTime.Now.Year));
            }
        }
        public string ProductTitle
        {
            get
            {
                string verString = EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion.ToString(3);
                return CustomPage.ApplicationFriendlyName.Replace("&#8482;", "") + " " + verString;
            }
        }

        public string GlobalString(string ID)
        {
            return ResourceManager.GetGlobalResourceString(ID);
        }

        protected string GetPageResourceString(string ID)
        {
            string assemblyname = "SMWeb05.";
            // Uses the full name of the base type, not the runtime type, and drops a leading
            // "SMWeb05." namespace. For example, a base type "SMWeb05.Admin_Users" with ID "Title"
            // looks up "Admin_Users_Title", with "Admin_Users_" passed as the second argument.
            string realtype = GetType().BaseType.ToString();
            if (realtype.StartsWith(assemblyname))
            {
                realtype = realtype.Substring(assemblyname.Length);
            }
            return ResourceManager.GetGlobalResourceString(string.Format("{0}_{1}", realtype, ID), string.Format("{0}_", realtype));
        }

        public string TipText
        {
            get
            {
                string success = ParentPage.ResultSuccess == null ? string.Empty : ParentPage.ResultSuccess;
                string failure = ParentPage.ResultFailure == null ? string.Empty : ParentPage.ResultFailure;

                StringBuilder builder = new StringBuilder();
                // A success message takes precedence: the failure div is written only when there
                // is no success text, and nothing is written when both are empty.
                if (success.Length > 0)
                {
                    builder.AppendFormat("<div class='tiptextsuccess'>{0}</div>", success);
                }
                else if (failure.Length > 0)
                {
                    builder.AppendFormat("<div class='tiptextfailure'>{0}</div>", failure);
                }
                return builder.ToString();
            }
        }


        protected override void Render(HtmlTextWriter writer)
        {
            // Head items from the page are added before the stylesheet pass, so they are part of
            // the head that gets rendered.
            if (Page is CustomPage)
            {
                (Page as CustomPage).AddNoCacheHeadItems();
            }

            // handle legacy css files
            string normTheme = Page.Theme.ToLowerInvariant();
            // Iterates backwards so that RemoveAt does not shift the indexes of links that have
            // not been checked yet.
            for (int i = Page.Header.Controls.Count - 1; i >= 0; i--)
            {
                if (Page.Header.Controls[i] is HtmlLink)
                {
                    HtmlLink link = (HtmlLink)Page.Header.Controls[i];
                    string hrefLow = link.Href.ToLowerInvariant();
                    // Both the href and the theme name are lowercased, so the match ignores case.
                    // Links under the theme's controls folder are removed, but those under
                    // controls/editor/ and controls/spell/ are kept.
                    if (hrefLow.Contains("/app_themes/" + normTheme + "/controls/") &&
                        !hrefLow.Contains("/app_themes/" + normTheme + "/controls/editor/") &&
                        !hrefLow.Contains("/app_themes/" + normTheme + "/controls/spell/"))
                    {
                        Page.Header.Controls.RemoveAt(i);
                    }
                }
            }

            base.Render(writer);
        }
    }
}
