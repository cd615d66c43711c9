/*
 * Sets a pager's first, last and total-format captions from global resources, and sets its
 * previous and next page and group captions to fixed HTML-entity arrow strings.
 */
using System.Web;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using System.Web.Script.Serialization;

namespace EvbeDex.Web
{
	public class HyperHelper
	{
		public static void Setup(HyperPager pager)
		{
			pager.TextFirst = ResourceManager.GetGlobalResourceString("HyperPager_First");
			pager.TextPreviousGroup = "&lt;&lt;";
			pager.TextPreviousPage = "&lt;";
			pager.TextTotalFormatString = ResourceManager.GetGlobalResourceString("HyperPager_TotalFormatString");
			pager.TextNextPage = "&gt;";
			pager.TextNextGroup = "&gt;&gt;";
			pager.TextLast = ResourceManager.GetGlobalResourceString("HyperPager_Last");
		}
	}
}
