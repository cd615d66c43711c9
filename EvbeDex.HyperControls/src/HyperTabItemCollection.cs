/*
 * Holds a tab strip's tabs and mirrors each one in the strip's Controls collection. It builds two
 * client-side lookup maps keyed by tab ClientID: one maps a tab to the ClientID of its matching
 * page view control in the strip's MultiPage, the other maps a tab to its client-side command.
 * Render outputs only visible tabs and marks the first and last list positions with CSS classes.
 */
namespace EvbeDex.HyperControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web.UI;

    public sealed class HyperTabItemCollection : CollectionBase
    {
        private HyperTabStrip tabStrip;

        public HyperTabItemCollection(HyperTabStrip tabstrip)
        {
            this.tabStrip = tabstrip;
        }

        /// <summary>
        /// Flat search of the direct tabs only; returns the first ClientID match, or null.
        /// </summary>
        public HyperTabItem FindTabByName(string name)
        {
            foreach (HyperTabItem item in List)
            {
                if (item.ClientID == name)
                    return item;
            }
            return null;
        }

        #region Page View Map and Function Map -- carryovers
        /// <summary>
        /// For each tab with a PageViewID, scans the MultiPage's direct child controls for a
        /// matching ID and maps the tab's ClientID to that control's ClientID. Nothing is mapped
        /// when no MultiPage is set, and a later match overwrites an earlier one.
        /// </summary>
        internal void BuildPageViewMap(Dictionary<string, string> viewMap)
        {
            foreach (HyperTabItem item in List)
            {
                if (item.PageViewID.HasValue() && tabStrip.MultiPage != null)
                {
                    foreach (Control ctrl in tabStrip.MultiPage.Controls)
                    {
                        if (ctrl.ID == item.PageViewID)
                            viewMap[item.ClientID] = ctrl.ClientID;
                    }
                }
            }
        }

        /// <summary>
        /// Maps only direct tabs that have a command; a repeated ClientID keeps the last one.
        /// </summary>
        internal void BuildFunctionMap(Dictionary<string, string> funcMap)
        {
            foreach (HyperTabItem item in List)
            {
                if (item.ClientSideCommand.HasValue())
                    funcMap[item.ClientID] = item.ClientSideCommand;
            }
        }
        #endregion

        #region Render
        public void Render(HtmlTextWriter writer)
        {
            List<HyperTabItem> displayitems = new List<HyperTabItem>();
            foreach (HyperTabItem item in List)
            {
                if (item.Visible)
                    displayitems.Add(item);
            }

            foreach (HyperTabItem item in displayitems)
            {
                string additionalcssclass = "";
                // Positions come from the full list, hidden tabs included; with tabs A (hidden), B
                // and C, B gets no first class and C gets " htsLast".
                int itemindex = List.IndexOf(item);
                if (itemindex == 0)
                    additionalcssclass += " htsFirst";
                if (itemindex == List.Count - 1)
                    additionalcssclass += " htsLast";
                item.Render(writer, additionalcssclass);
            }
        }
        #endregion

        #region Add Remove etc
        public HyperTabItem this[int index]
        {
            get { return (HyperTabItem)List[index]; }
            set { List[index] = value; }
        }

        public void Add(HyperTabItem Tab)
        {
            tabStrip.Controls.Add(Tab);
            List.Add(Tab);
        }

        public void Insert(int index, HyperTabItem item)
        {
            // The list index is reused for the strip's Controls, which matches list order only
            // when the tabs are the strip's leading children.
            tabStrip.Controls.AddAt(index, item);
            List.Insert(index, item);
        }

        public void Remove(HyperTabItem Tab)
        {
            // Removal mirrors Add, taking the tab out of both the strip's controls and the list.
            tabStrip.Controls.Remove(Tab);
            List.Remove(Tab);
        }

        public bool Contains(HyperTabItem Tab)
        {
            return List.Contains(Tab);
        }

        public int IndexOf(HyperTabItem item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(HyperTabItem[] array, int index)
        {
            List.CopyTo(array, index);
        }
        #endregion
    }
}
