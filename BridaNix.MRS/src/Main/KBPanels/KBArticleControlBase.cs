/*
 * Serves as the base web part for knowledge-base article panels: the host page hands over the
 * article through AttachArticle, and subclasses read it from TheArticle during their own page
 * events.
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
	/// Summary description for KBArticleControlBase
	/// </summary>
	public class KBArticleControlBase : WebPart
	{
		/// <summary>
		/// Remains null until AttachArticle is called.
		/// </summary>
		protected KbArticleEntity TheArticle;

		/// <summary>
		/// The method is virtual so a subclass can react when the article is attached; the base
		/// version only stores the reference.
		/// </summary>
		public virtual void AttachArticle(KbArticleEntity article)
		{
			TheArticle = article;
		}
	}
}
