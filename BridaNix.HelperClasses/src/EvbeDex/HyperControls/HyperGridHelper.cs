/*
 * Extension methods that page a sequence into a HyperGrid. Each counts every item, lets the
 * HyperPager set its page limits from that count, then binds only the current page's slice and
 * returns the full count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

namespace EvbeDex.HyperControls
{
    public static class HyperGridHelper
    {
        public static int DataBindToLinq<T>(this HyperGrid g, HyperPager hp, int itemsPerPage, IQueryable<T> source)
        {
            // The count covers the whole source before paging, so the source is enumerated once
            // here and again for the slice.
            int count = source.Count();

            hp.SetupPageLimits(itemsPerPage, count);
            // With no items the pager is hidden.
            hp.Visible = count > 0;

            // The slice uses the pager's StartIndex and ItemsPerPage as set by SetupPageLimits.
            var toShow = source.Skip(hp.StartIndex).Take(hp.ItemsPerPage);
            g.QuickBind(toShow.ToList());
            return count;
        }

        public static int DataBindToLinq<T>(this HyperGrid g, HyperPager hp, int itemsPerPage, IEnumerable<T> source)
        {
            int count = source.Count();

            hp.SetupPageLimits(itemsPerPage, count);
            hp.Visible = count > 0;

            var toShow = source.Skip(hp.StartIndex).Take(hp.ItemsPerPage);
            g.QuickBind(toShow.ToList());
            return count;
        }

    }
}
