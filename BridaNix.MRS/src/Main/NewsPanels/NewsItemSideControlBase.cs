using BridaNix.Data;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main.NewsPanels {
	/// <summary>
	/// The NewsItemSideControlBase class is the common base class for news item side controls meant to be added to the customer pages.
	/// It declares the protected field TheNewsItem, which is then accessible in the derived classes.
	/// </summary>
	public class NewsItemSideControlBase : CustomerSidePanelBase {

		/// <summary>
		/// The instance news item that is set by the AttachItem method.
		/// </summary>
		protected NewsItemEntity TheNewsItem;

		/// <summary>
		/// Sets the news item used by the side panel.
		/// </summary>
		/// <param name="item">The news item to use when populating the side panel</param>
		public virtual void AttachItem(NewsItemEntity item) {
			// Stores the item for derived panels; nothing here checks for null, so each derived
			// class handles a missing item itself.
			TheNewsItem = item;
		}
	}
}
