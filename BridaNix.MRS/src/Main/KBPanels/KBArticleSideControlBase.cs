/*
 * Gives side panels built on CustomerSidePanelBase the same article contract as the main-area
 * panels: AttachArticle stores the article in TheArticle for subclasses to use.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BridaNix.Business;
using BridaNix.MRS.Main.WebParts;
using EvbeDex.Web.HttpHandlers;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using static BridaNix.Data.Strings.Main.KBPanels;
using BridaNix.HelperClasses.Translation;
using BridaNix.Data.Caching;
using EvbeDex.Common;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using EvbeDex.Web;
using System.Data.Common;

namespace BridaNix.MRS.Main.KBPanels
{
	/// <summary>
	/// Summary description for KBArticleSideControlBase
	/// </summary>
	public class KBArticleSideControlBase : CustomerSidePanelBase
	{
		/// <summary>
		/// Remains null until AttachArticle is called.
		/// </summary>
		protected KbArticleEntity TheArticle;

		/// <summary>
		/// The method is virtual so a subclass can act on attachment; the base version only stores
		/// the reference.
		/// </summary>
		public virtual void AttachArticle(KbArticleEntity article)
		{
			TheArticle = article;
		}
	}
}
