using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.HelperClasses.Languages;

using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;

namespace BridaNix.MRS.Main.KBPanels
{
    /// <summary>
    /// Base class for KB Article Sub Control pages that need to attach to a KB Article
    /// </summary>
    public class KBArticleSubControlBase : WebPart
    {
        /// <summary>
        /// Reference to the article being edited
        /// </summary>
         protected KbArticleEntity TheArticle;

        /// <summary>
        /// Attaches the article to be edited in the panel
        /// </summary>
        /// <param name="article"></param>
         public virtual void AttachArticle(KbArticleEntity article)
         {
            // Only the reference is stored; subclasses that override this should call the base so
            // TheArticle is set before they read it.
            TheArticle = article;
         }
    }
}
