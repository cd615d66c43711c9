/*
 * A server control that renders a tab bar as a ul and passes a JSON-serialized options object to a
 * client-side hyperTabStrip jQuery plugin. A child hidden field, SelectedTab, carries a tab's
 * client ID back on postback. When that value is present, it decides both the selected tab and
 * which HyperPageView in the linked HyperMultiPage is marked Selected; otherwise SelectedIndex
 * decides. The multipage is found by MultiPageID through a recursive search of the page's controls
 * and then cached. Postback events aimed at this control are raised as Clicked when the argument
 * matches a tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    [ParseChildren(true), PersistChildren(false)]
    [ToolboxData("<{0}:HyperTabStrip runat=server></{0}:HyperTabStrip>"),
    ToolboxBitmap(typeof(global::System.Web.UI.WebControls.Image))]
    public class HyperTabStrip : Control, IPostBackEventHandler, INamingContainer
    {
        private HyperTabItemCollection tabs;
        private int selectedIndex = 0;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public HyperTabItemCollection Tabs
        {
            get { return tabs; }
        }

        public HyperTabStripOptions Options { get; set; }
        public string CssClass { get; set; }
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                // Clears the posted client ID, so the new index is no longer overridden in
                // SelectProperPage or Render.
                SelectedTab.Value = "";
            }
        }
        public string MultiPageID { get; set; }

        // Used to find multiple pages that aren't in naming containers
        private HyperMultiPage _mp;
        /// <summary>
        /// The lookup needs Page to be set. A null result is not cached, so each get searches the
        /// page again until the multipage is found.
        /// </summary>
        public HyperMultiPage MultiPage
        {
            get
            {
                if (_mp == null)
                    _mp = FindMultiPage(this.Page.Controls);
                return _mp;
            }
            set
            {
                _mp = value;
                // Also copies the ID, so the value must not be null.
                MultiPageID = value.ID;
            }
        }

        private MenuClickedEventHandler clickedHandlers;

        private HiddenField SelectedTab;

        protected override void OnInit(System.EventArgs e)
        {
            Page.RegisterRequiresControlState(this);

            base.OnInit(e);
        }

        public HyperTabStrip()
        {
            // Created and added as a child in the constructor, so its posted value is loaded
            // before PreRender. As a naming container, this strip prefixes its client ID.
            SelectedTab = new HiddenField { ID = "SelectedTab" };
            this.Controls.Add(SelectedTab);

            tabs = new HyperTabItemCollection(this);
            Options = new HyperTabStripOptions();
            CssClass = "htsTabBar";
        }

        /// <summary>
        /// Reading this has side effects: it fills MultiPageClientID, FunctionMap and PageViewMap
        /// on Options each time, then serializes Options to JSON.
        /// </summary>
        private string OptionsString
        {
            get
            {
                if (MultiPage != null)
                    Options.MultiPageClientID = MultiPage.ClientID;
                tabs.BuildFunctionMap(Options.FunctionMap);
                tabs.BuildPageViewMap(Options.PageViewMap);
                JavaScriptSerializer ser = new JavaScriptSerializer();
                return ser.Serialize(Options);
            }
        }

        /// <summary>
        /// Depth-first search that returns the first HyperMultiPage in tree order whose ID equals
        /// MultiPageID, descending into every non-matching control.
        /// </summary>
        private HyperMultiPage FindMultiPage(ControlCollection cc)
        {
            foreach (Control control in cc)
            {
                if (control is HyperMultiPage && control.ID == MultiPageID)
                    return (control as HyperMultiPage);
                else
                {
                    HyperMultiPage foundat = FindMultiPage(control.Controls);
                    if (foundat != null)
                        return foundat;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first strip that has a tab whose PageViewID equals the view's ID. It does
        /// not descend into a HyperTabStrip that lacks such a tab.
        /// </summary>
        public static HyperTabStrip FindTabStripFromPageView(ControlCollection cc, HyperPageView hpv)
        {
            foreach (Control control in cc)
            {
                if (control is HyperTabStrip)
                {
                    HyperTabStrip hts = control as HyperTabStrip;
                    foreach (HyperTabItem hti in hts.Tabs)
                        if (hti.PageViewID == hpv.ID)
                            return hts;
                }
                else
                {
                    HyperTabStrip foundat = FindTabStripFromPageView(control.Controls, hpv);
                    if (foundat != null)
                        return foundat;
                }
            }
            return null;
        }

        private void SelectProperPage()
        {
            if (MultiPage == null)
                return;
            // A posted client ID overrides SelectedIndex; if no tab matches it, SelectedIndex is
            // used. Only the first page view with a matching ID is marked Selected, and the others
            // are left as they are.
            int index = SelectedIndex;
            if (Page.IsPostBack && SelectedTab.Value.HasValue())
                for (int i = 0; i < Tabs.Count; i++)
                    if (Tabs[i].ClientID == SelectedTab.Value)
                        index = i;
            foreach (Control item in MultiPage.Controls)
            {
                // The chosen index must be a valid tab index here, or the indexer throws.
                if (item.ID == Tabs[index].PageViewID)
                {
                    (item as HyperPageView).Selected = true;
                    break;
                }
            }
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            SelectProperPage();
            base.OnPreRender(e);
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // Register this one button (event target is the control, event argument is the menu item number)
            Page.ClientScript.GetPostBackEventReference(this, "");
            // The script runs on DOM ready and applies the plugin to the ul with the options JSON;
            // the braces are doubled so they come out literally. Reading OptionsString here is
            // what builds the maps.
            ClientScriptProxy.Current.RegisterStartupScript(this, this.GetType(), this.ClientID, string.Format(
                                                                                                     "$(function() {{ $('#{0}').hyperTabStrip({1}); }});\r\n"
                                                                                                     , this.ClientID, OptionsString, this.SelectedIndex), true);

            writer.WriteLine();
            writer.WriteLine("<!-- HyperTabStrip -->");
            writer.WriteLine("<div class='htsTabStrip {1}'><ul id='{0}'>", this.ClientID, this.CssClass);
            ++writer.Indent;

            // Follows the same precedence as SelectProperPage, except that a posted value matching
            // no tab leaves every tab unselected here.
            for (int i = 0; i < tabs.Count; i++)
            {
                if (Page.IsPostBack && SelectedTab.Value.HasValue())
                    tabs[i].Selected = (SelectedTab.Value == tabs[i].ClientID);
                else
                    tabs[i].Selected = (i == SelectedIndex);
            }

            tabs.Render(writer);
            --writer.Indent;
            writer.WriteLine("</ul>");
            // Rendered inside the wrapper div after the list, so the value goes back with the
            // form.
            SelectedTab.RenderControl(writer);
            writer.WriteLine("</div><div class='htsClear'></div>");
        }

        public HyperTabItem FindTabFromName(string tabName)
        {
            return Tabs.FindTabByName(tabName);
        }

        #region Events
        public event MenuClickedEventHandler Clicked
        {
            // Synchronized add and remove lock on this instance while the delegate chain changes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { clickedHandlers += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { clickedHandlers -= value; }
        }

        protected virtual void OnClicked(MenuClickedEventArgs e)
        {
            if (clickedHandlers != null) clickedHandlers(this, e);
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            // The postback argument is the client id of the clicked tab; the handlers get a menu
            // item carrying its ID and Text.
            HyperTabItem resultTab = FindTabFromName(eventArgument);
            // An argument that matches no tab raises nothing.
            if (resultTab != null)
                OnClicked(new MenuClickedEventArgs(new HyperMenuItem { ID = resultTab.ID, Text = resultTab.Text }));
        }
        #endregion
        #region Utility
        /// <summary>
        /// Returns 0 when no tab matches, which cannot be told apart from a match on the first tab.
        /// </summary>
        public int GetIndexFromPageView(HyperPageView hpv)
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (Tabs[i].PageViewID == hpv.ID)
                    return i;
            }
            return 0;
        }
        #endregion
    }
}
