/*
 * Implements IHideDeleteBoxProvider with a ShouldShowDialog that returns true for every key.
 */
using BridaNix.HelperClasses;

namespace BridaNix.HelperClasses
{
    public class HideDeleteBoxProvider : EvbeDex.Web.Controls.IHideDeleteBoxProvider
    {
        #region IHideDeleteBoxProvider Members

        public bool ShouldShowDialog(string key)
        {
            return true;
        }

        #endregion
    }
}
