/*
 * Styles DataGrid rows as they are created. ItemCreated picks one CSS class per row, using the
 * row's own CssClass when it is set and otherwise a default for the row's item type, then applies
 * that class to the row's cells and controls. ItemCreatedOuter and ItemCreatedInner match the
 * DataGridItemEventHandler signature, so either can be attached straight to a grid's ItemCreated
 * event; they differ only in the default class for pager links.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace EvbeDex.Web.Controls
{
    /// <summary>
    /// Helper class for DataGrids
    /// </summary>
    public class DataGridHelper
    {
		/// <summary>
		/// Outer variant: when the pager row has no class of its own, its links fall back to
		/// pagerouter.
		/// </summary>
		public static void ItemCreatedOuter(Object sender, DataGridItemEventArgs e)
		{
            ItemCreated(sender, e, false);
		}

		/// <summary>
		/// Inner variant: when the pager row has no class of its own, its links fall back to pager.
		/// </summary>
		public static void ItemCreatedInner(Object sender, DataGridItemEventArgs e)
		{
            ItemCreated(sender, e, true);
		}

        /// <summary>
        /// Row types other than pager, footer, header, alternating item and item, such as edit,
        /// selected or separator rows, match no case and are left unchanged. The sender argument is
        /// not read.
        /// </summary>
        public static void ItemCreated(Object sender, DataGridItemEventArgs e, bool inner)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Assumes the row's first control is a TableCell; any other first child fails the cast
            // with an InvalidCastException. For pager rows, this cell is the only one searched.
            TableCell tc = (TableCell)e.Item.Controls[0];
            string classname = string.Empty;

            // The cell's parent is the row itself, so a CssClass already set on the row overrides
            // every default below. For example, a footer row with class myRow gives myRow to all
            // its cells instead of DataGridFooter.
            if (tc.Parent is WebControl)
            {
                classname = ((WebControl)tc.Parent).CssClass;
            }

            switch (e.Item.ItemType)
            {
                case ListItemType.Pager:
                    if (classname.Length == 0)
                    {
                        classname = inner ? "pager" : "pagerouter";
                    }

                    // Only LinkButtons get the class; page-number labels and other controls in the
                    // pager cell keep their own styling.
                    foreach (object o in tc.Controls)
                    {
                        LinkButton lb = o as LinkButton;
                        if (lb != null)
                        {
                            lb.CssClass = classname;
                        }
                    }

                    break;
                case ListItemType.Footer:
                    if (classname.Length == 0)
                    {
                        classname = "DataGridFooter";
                    }

                    // Each cell, and each direct WebControl child of it, gets the class. Controls
                    // nested deeper, and literal or HTML controls, are not touched.
                    foreach (TableCell tc1 in e.Item.Controls)
                    {
                        tc1.CssClass = classname;
                        foreach (object o in tc1.Controls)
                        {
                            WebControl wc = o as WebControl;
                            if (wc != null)
                            {
                                wc.CssClass = classname;
                            }
                        }
                    }
                    break;
                case ListItemType.Header:
                    if (classname.Length == 0)
                    {
                        classname = "DataGridHeader";
                    }

                    foreach (TableCell tc1 in e.Item.Controls)
                    {
                        tc1.CssClass = classname;
                        foreach (object o in tc1.Controls)
                        {
                            WebControl wc = o as WebControl;
                            if (wc != null)
                            {
                                wc.CssClass = classname;
                            }
                        }
                    }
                    break;
                case ListItemType.AlternatingItem:
                    if (classname.Length == 0)
                    {
                        classname = "DataGridAltItem";
                    }

                    foreach (TableCell tc1 in e.Item.Controls)
                    {
                        tc1.CssClass = classname;
                        foreach (object o in tc1.Controls)
                        {
                            WebControl wc = o as WebControl;
                            if (wc != null)
                            {
                                wc.CssClass = classname;
                            }
                        }
                    }
                    break;
                case ListItemType.Item:
                    if (classname.Length == 0)
                    {
                        classname = "DataGridItem";
                    }

                    foreach (TableCell tc1 in e.Item.Controls)
                    {
                        tc1.CssClass = classname;
                        foreach (object o in tc1.Controls)
                        {
                            WebControl wc = o as WebControl;
                            if (wc != null)
                            {
                                wc.CssClass = classname;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
