/*
 * Plain master page code-behind. On load it registers the shared CSS bundle, and it exposes a flag
 * that can strip the CSS class from the Scrollable element.
 */
namespace EvbeDex.MasterPages.V5
{
    #region Using Directives
    using System;
    using System.Web.UI;
    using BridaNix.HelperClasses;
    using EvbeDex.Web;
    using EvbeDex.Web.HttpHandlers;
    #endregion Using Directives

    public partial class Plain : CustomMasterPage
    {
        #region Page Events

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The semicolon-separated list names the stylesheet groups that CommonCssHandler is
            // asked to register for every page using this master.
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
        }

        protected override void OnPreRender(EventArgs e)
        {

            base.OnPreRender(e);
        }

        public bool ApplyScrollable
        {
            get
            {
                return _ApplyScrollable;
            }
            set
            {
                _ApplyScrollable = value;
                // Only false changes the markup, by blanking the class on Scrollable. Setting true
                // later updates the backing field alone and does not put the class back.
                if (!value)
                {
                    Scrollable.Attributes["class"] = "";
                }

            }
        }
        private bool _ApplyScrollable = true;

        #endregion Page Events
    }
}
