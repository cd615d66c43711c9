using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.HelperClasses;
namespace BridaNix.MRS.UserControls.ChatControls
{
    /// <summary>
    /// AgentChatHistoryInterface
    /// </summary>
    public class AgentChatHistoryInterface : System.Web.UI.UserControl
    {
        protected HtmlGenericControl DivHistoryItems;
        protected HtmlTable tblCompletedChat;
        protected HtmlTableRow trCompletedChatTranscript;
        protected Literal lblCompletedChatContent2;
        protected HtmlGenericControl DivHistoryNoItems;
        protected GlobalizedLabel GlobalizedLabel1;

        /// <summary>
        /// Defines how the chat history interface will be displayed
        /// </summary>
        public enum ViewType
        {
            ShowHistory,
            NoItems
        }

        /// <summary>
        /// Gets or sets the Update Panel id to which the associated control belongs.
        /// </summary>
        public string UpdatePanelID { get; set; }

        /// <summary>
        /// Page_Load.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Fill chat history of the selected contact
        /// </summary>
        public void FillChatHistory(string contents)
        {
            // The contents are put into a Literal without encoding, so callers must pass markup
            // that is ready to render.
            lblCompletedChatContent2.Text = contents;
        }

        /// <summary>
        /// Sets the View of the control based on a passed in mode.
        /// </summary>
        /// <param name="mode">The mode to view the control</param>
        public void SetView(ViewType mode)
        {
            // A mode not listed here leaves both sections' visibility unchanged.
            switch (mode)
            {
                case ViewType.NoItems:
                    // The server-side Visible flag decides whether the markup is rendered at all.
                    // The script then clears any CSS visibility hidden that the markup may set.
                    DivHistoryNoItems.Visible = true;
                    DivHistoryItems.Visible = false;
                    // The script key is fixed per control type, so if several instances register
                    // it on one page, only the first script runs.
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ShowNoItems", "try { $('#" + DivHistoryNoItems.ClientID + "').css('visibility', 'visible'); } catch (err) { }", true);
                    break;
                case ViewType.ShowHistory:
                    DivHistoryNoItems.Visible = false;
                    DivHistoryItems.Visible = true;
                    // The script targets tblCompletedChat, not DivHistoryItems. The try/catch
                    // keeps a failed lookup from stopping other page scripts.
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ShowTable", "try { $('#" + tblCompletedChat.ClientID + "').css('visibility', 'visible'); } catch (err) { }", true);
                    break;
            }
        }
    }
}
