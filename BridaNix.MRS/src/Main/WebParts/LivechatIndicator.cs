using System.Web.UI;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Main.WebParts
{
    /// <summary>
    /// The display for the Live Chat indicator on the portal/help site
    /// </summary>
    public class LiveChatIndicator : CustomerSidePanelBase
    {
        /// <summary>
        /// Any values that should be shown on render.
        /// </summary>
        public bool ShowImage;

        /// <summary>
        /// Executes on initialization of the control
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            Title = GlobalStrings.LiveChat;

            base.OnInit(e);
        }

        /// <summary>
        /// Executes on load of the control
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            ShowImage = false;

            try
            {
                int brandId = Data.Caching.BrandCache.GetCurrentBrandFromContext(Context).BrandID;

                // Chat is shown if any non-deleted department of the current brand has chat
                // enabled.
                foreach (DepartmentEntity dept in Data.Caching.DepartmentCache.GetAll())
                {
                    if ((dept.IsDeleted == false) && (dept.BrandID == brandId))
                    {
                        if (dept.ChatEnabled)
                        {
                            ShowImage = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Executes on pre-render of the control
        /// </summary>
        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            // The portal user must also have the chat permission; otherwise the control does not
            // render at all.
            Visible = ShowImage && UserHelper.PortalUser.HasPermissionType(Global.Settings.DB_WebSupportChatSystemRestriction);
        }

        /// <summary>
        /// Render the control as a literal string
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            base.RenderChildren(writer);

            // Without a chat-enabled department only the base content is written, without the chat
            // script.
            if (!ShowImage)
                return;

            writer.Write("<div class='LiveChatLink'><script src=\"{0}ChatScript.ashx?id=LiveChat1&config=0\" type=\"text/javascript\"></script></div>", WebPath.VirtualAppPath);
        }
    }
}
