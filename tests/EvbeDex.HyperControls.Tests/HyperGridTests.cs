using System;
using System.Collections.Specialized;
using System.Text;
using Xunit;

namespace EvbeDex.HyperControls.Tests
{
    public class HyperGridTests
    {
        private static string Cell(int i)
        {
            return "<td>row " + i + "</td>";
        }

        [Fact]
        public void BoundRowsRenderOnePageAndThePagerPostbackRebindsTheAskedPage()
        {
            Outcome first = PageHost.Host<Scenarios>().PagedGrid(null);
            for (int i = 1; i <= 10; i++)
                Assert.Contains(Cell(i), first.Html);
            Assert.DoesNotContain(Cell(11), first.Html);
            Assert.Contains("<span class=\"hpCurrent\">1</span>", first.Html);
            Assert.Contains("__doPostBack(&#39;pager&#39;,&#39;3&#39;)", first.Html.Replace("'", "&#39;"));

            Outcome third = PageHost.Host<Scenarios>().PagedGrid("3");
            Assert.Equal("3", third.Values["PageChanged"]);
            for (int i = 21; i <= 25; i++)
                Assert.Contains(Cell(i), third.Html);
            Assert.DoesNotContain(Cell(20), third.Html);
            Assert.Contains("<span class=\"hpCurrent\">3</span>", third.Html);
        }

        [Fact]
        public void PostedCheckboxesSelectionAndSortClickAreReadBack()
        {
            string checkedSeven = "grid_CB64_" + Convert.ToBase64String(Encoding.UTF8.GetBytes("7")).Replace('=', '-').Replace('+', '.').Replace('/', '~');
            NameValueCollection post = new NameValueCollection
            {
                { "__EVENTTARGET", "grid" },
                { "__EVENTARGUMENT", "sort:Name desc" },
                { checkedSeven, "on" },
                { "grid", "3" }
            };

            Outcome outcome = PageHost.Host<Scenarios>().GridPostback(post);

            Assert.Equal("Name desc", outcome.Values["SortChanged"]);
            Assert.Equal("7", outcome.Values["CheckedRows"]);
            Assert.Equal("7", outcome.Values["CheckedRowIntegers"]);
            Assert.Equal("3", outcome.Values["SelectedRow"]);
            Assert.Contains("id=\"" + checkedSeven + "\" name=\"" + checkedSeven + "\" checked='checked' />", outcome.Html);
            Assert.Contains("id=\"grid_r2\" class=\"hgRow hgSelected\"", outcome.Html);
            // Sorted descending now, so the header offers the ascending order next.
            Assert.Contains("sort:Name&#39;)", outcome.Html.Replace("'", "&#39;"));
        }
    }
}
