using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
	/// <summary>
	/// The portal pages' breadcrumb bar, which can also add the knowledge-base folders leading to a
	/// folder or article.
	/// </summary>
	public class BreadcrumbsPanel : BreadcrumbBar
	{
		/// <summary>
		/// Adds a crumb for each folder from the top level down to the given folder. The root
		/// folder is left out (the page adds it as the knowledge-base crumb), and the given folder
		/// is the current location, so it gets no link.
		/// </summary>
		public void AddKBCategoryBreadcrumbs(int categoryID)
		{
			AddCategoryChain(categoryID, false);
		}

		/// <summary>
		/// Adds a linked crumb for each folder from the top level down to the article's folder.
		/// </summary>
		public void AddKBCategoryBreadcrumbs(KbArticleEntity article)
		{
			AddCategoryChain(article.KbCategoryID, true);
		}

		private void AddCategoryChain(int categoryID, bool linkLast)
		{
			List<KbCategoryEntity> chain = new List<KbCategoryEntity>();
			KbCategoryEntity category = KbCategoryCache.Get(categoryID);
			// Stops at the root (no parent) and at a folder that is its own parent.
			while (category != null && category.KbCategoryID_Parent != 0 && !chain.Contains(category))
			{
				chain.Insert(0, category);
				if (category.KbCategoryID_Parent == category.KbCategoryID)
					break;
				category = KbCategoryCache.Get(category.KbCategoryID_Parent);
			}

			for (int i = 0; i < chain.Count; i++)
			{
				bool isLast = i == chain.Count - 1;
				AddBreadcrumb(chain[i].CategoryName, isLast && !linkLast ? "" : UrlFactory.KBCategoryPage(chain[i]));
			}
		}
	}
}
