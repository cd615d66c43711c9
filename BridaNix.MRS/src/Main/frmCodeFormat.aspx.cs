/*
 * Popup page for editing code with a preview and sending the result back to the page that opened
 * it. OnInit gives the editor the client IDs of the preview element and the hidden field. The
 * insert click then reads that hidden field and emits script that returns its value and closes the
 * popup.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using static BridaNix.Data.Strings;
using EvbeDex.Web.WebControls;
using BridaNix.Data;
using System.Text;
using static BridaNix.Data.Strings.Main;

namespace BridaNix.MRS.Main
{
    public class frmCodeFormat : CustomPage
    {

        #region Control Variable Definitions

        protected System.Web.UI.WebControls.HiddenField codePreviewHidden;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblEditor;
        protected EvbeDex.Web.WebControls.Editor codeEditor;
        protected System.Web.UI.HtmlControls.HtmlGenericControl lblPreview;
        protected System.Web.UI.HtmlControls.HtmlGenericControl codePreview;
        protected ButtonBarIcon btnClose;
        protected ButtonBarIcon btnInsert;

        #endregion

        protected override void OnInit(EventArgs e)
        {
            this.btnInsert.Click += new EventHandler(btnInsert_Click);
            // The editor receives the rendered client IDs of the preview element and of the hidden
            // field that btnInsert_Click later reads.
            this.codeEditor.CodePreivewID = codePreview.ClientID;
            this.codeEditor.CodePreviewHiddenID = codePreviewHidden.ClientID;

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Code;
            lblEditor.InnerText = GlobalStrings.Source;
            lblPreview.InnerText = GlobalStrings.Preview;
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            StringBuilder callclose = new StringBuilder();

            // JavaScriptStringEncode escapes quotes and line breaks, which keeps the text inside
            // the single-quoted literal.
            callclose.AppendFormat("ReturnData('{0}');", HttpUtility.JavaScriptStringEncode(codePreviewHidden.Value.Trim()));

            // ReturnData runs before ClosePopup; the final true makes ASP.NET wrap the script in
            // script tags.
            ScriptManager.RegisterStartupScript(this, this.GetType(), "codeInsert", callclose.ToString() + " ClosePopup();", true);
        }
    }
}
