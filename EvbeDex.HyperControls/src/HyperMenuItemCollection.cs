/*
 * Holds one level of a menu tree and mirrors each item in the owning control's Controls
 * collection. Add and Insert give unnamed items generated IDs, then put them in both the parent's
 * controls and the list; Remove takes them out of both. Lookup and function-map building recurse
 * through each item's Items child collection, so together they cover the whole subtree
 * depth-first. Render tags the first and last items with extra CSS classes.
 */
namespace EvbeDex.HyperControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web.UI;

    public sealed class HyperMenuItemCollection : CollectionBase
    {
        #region Member Variables
        /// <summary>
        /// Owning control whose Controls collection receives every item added through Add or
        /// Insert.
        /// </summary>
        private Control Parent;
        /// <summary>
        /// Counter for generated IDs; each collection instance starts at zero and advances only
        /// when an ID is generated.
        /// </summary>
        private int controlCounter = 0;
        #endregion

        #region Constructors
        public HyperMenuItemCollection(Control Parent)
        {
            this.Parent = Parent;
        }
        #endregion
        #region Carryover methods
        /// <summary>
        /// Depth-first walk mapping each item's ClientID to its ClientSideCommand; items without a
        /// command are skipped, but their children are still visited, and a repeated ClientID
        /// overwrites the earlier entry.
        /// </summary>
        internal void BuildFunctionMap(Dictionary<string, string> funcMap)
        {
            foreach (HyperMenuItem item in List)
            {
                if (item.ClientSideCommand.HasValue())
                {
                    funcMap[item.ClientID] = item.ClientSideCommand;
                }
                if (item.Items.Count > 0)
                {
                    item.Items.BuildFunctionMap(funcMap);
                }
            }
        }

        /// <summary>
        /// Depth-first search by ClientID: an item is checked before its children, and an earlier
        /// sibling's whole subtree before later siblings; returns null when nothing matches.
        /// </summary>
        public HyperMenuItem FindMenuItemByName(string name)
        {
            foreach (HyperMenuItem item in List)
            {
                if (item.ClientID == name)
                {
                    return item;
                }
                else if (item.Items.Count > 0)
                {
                    HyperMenuItem subitem = item.Items.FindMenuItemByName(name);
                    if (subitem != null)
                    {
                        return subitem;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Render
        public void Render(HtmlTextWriter writer)
        {
            foreach (HyperMenuItem item in List)
            {
                string additionalcssclass = "";
                // The position comes from IndexOf on the list; a single-item list gives that item
                // both " hmFirst hmLast".
                int itemindex = List.IndexOf(item);
                if (itemindex == 0)
                    additionalcssclass += " hmFirst";
                if (itemindex == List.Count - 1)
                    additionalcssclass += " hmLast";
                item.Render(writer, additionalcssclass);
            }
        }
        #endregion

        #region Add, Remove, etc
        public HyperMenuItem this[int index]
        {
            get { return (HyperMenuItem)List[index]; }
            set { List[index] = value; }
        }

        private void AddToParentControls(HyperMenuItem item)
        {
            // An ID set by the caller is kept; otherwise the first two unnamed items get "hm0" and
            // "hm1".
            if (item.ID.IsNullOrEmpty())
                item.ID = "hm" + controlCounter++;
            // Controls.Add always appends, so after Insert the parent's control order can differ
            // from the list order.
            Parent.Controls.Add(item);
        }

        public void Add(HyperMenuItem Menu)
        {
            AddToParentControls(Menu);
            List.Add(Menu);
        }

        public void Insert(int index, HyperMenuItem item)
        {
            AddToParentControls(item);
            List.Insert(index, item);
        }

        public void Remove(HyperMenuItem Menu)
        {
            // Removal mirrors Add, taking the item out of both the parent's controls and the list.
            Parent.Controls.Remove(Menu);
            List.Remove(Menu);
        }

        public bool Contains(HyperMenuItem Menu)
        {
            return List.Contains(Menu);
        }

        public int IndexOf(HyperMenuItem item)
        {
            return List.IndexOf(item);
        }

        public void CopyTo(HyperMenuItem[] array, int index)
        {
            List.CopyTo(array, index);
        }
        #endregion
    }
}
