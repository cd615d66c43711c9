using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;

namespace BridaNix.MRS.Main.NewsPanels
{
	/// <summary>
	/// A small helper class to quickly produce a Webcontrol that can attach a news item.
	/// </summary>
	public class NewsItemControlBase : WebPart
	{
		/// <summary>
		/// Attached NewsItem
		/// </summary>
		protected NewsItemEntity TheNewsItem;

		/// <summary>
		/// Attach an item
		/// </summary>
		/// <param name="item"></param>
		public virtual void AttachItem(NewsItemEntity item)
		{
			// NewsSubjectPanel reads TheNewsItem during PreRender, so the item has to be attached
			// before that stage.
			TheNewsItem = item;
		}
	}
}
