/*
 * Modal confirm dialog that creates the SQL Server database named in the connection string passed
 * as the "cs" query value. Page_Load sends the user to the default page unless a connection string
 * was given and DatabaseUpgrade reports that an upgrade is needed. Yes tries the create, which
 * runs only for the SQL Server type, and waits ten seconds after a success. It then hands a
 * serialized PromptObject to the opener through ReturnData and closes the popup; No does the same
 * with error messages turned off. CreateSQLDatabase changes the cached CS, so its InitialCatalog
 * is cleared after the call.
 */
using System;
using System.Web;
using System.Web.UI;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using BridaNix.MRS.Settings;

namespace BridaNix.MRS.Modals
{
    public class frmCreateDatabase : CustomPage
    {
        protected GlobalizedLabel txtNote;
        protected ButtonBarIcon btnNo;
        protected ButtonBarIcon btnYes;
        protected HtmlGenericControl lblProcessingText;

        /// <summary>
        /// Cache behind CS, filled on the first successful read and modified by CreateSQLDatabase.
        /// </summary>
        private ConnectionString _CS;

        #region Form Code
        override protected void OnInit(EventArgs e)
        {
            btnNo.Click += new EventHandler(btnNo_Click);
            btnYes.Click += new EventHandler(btnYes_Click);
            base.OnInit(e);
        }
        #endregion

        protected void btnNo_Click(object sender, EventArgs e)
        {
            // The Yes handler sends the same object but with ShowMsgOnError true, so the two
            // buttons differ only in that flag.
            frmDatabaseWizard.PromptObject prompt = new frmDatabaseWizard.PromptObject()
            {
                DoPrompt = false,
                ShowMsgOnError = false
            };

            JavaScriptSerializer ser = new JavaScriptSerializer();
            // The serialized object is placed inside a single-quoted JavaScript string for
            // ReturnData, and then the popup closes.
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ReturnData('" + ser.Serialize(prompt) + "');ClosePopup();", true);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Reading CS parses the query string here. A missing cs value or no pending upgrade
            // redirects, and the true argument ends the response.
            if (this.CS == null || !DatabaseUpgrade.NeedsUpgrade)
            {
                Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Default.aspx", true);
                return;
            }
            Title = GlobalStrings.Message;
            txtNote.Text = GlobalStrings.CreateDBMessage;
        }

        protected void btnYes_Click(object sender, EventArgs e)
        {
            bool worked = false;
            // Other database types skip creation, so worked stays false and the wait is skipped.
            if (CS.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
            {
                worked = CreateSQLDatabase();
            }

            // The ten-second pause runs only after a successful create and holds the request
            // before the opener is answered.
            if(worked)
                System.Threading.Thread.Sleep(10000);

            frmDatabaseWizard.PromptObject prompt = new frmDatabaseWizard.PromptObject()
            {
                DoPrompt = false,
                ShowMsgOnError = true
            };
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ScriptManager.RegisterStartupScript(this, GetType(), "CloseWindow", "ReturnData('" + ser.Serialize(prompt) + "');ClosePopup();", true);
        }

        #region Database methods
        public string Processing { get { return GlobalStrings.Processing; } }
        public bool CreateSQLDatabase()
        {
            try
            {
                // The catalog is saved and then cleared so the connection opens at server level,
                // because the target database does not exist yet.
                string dbName = CS.InitialCatalog;
                CS.InitialCatalog = null;

                using (SqlConnection sqlConn = new SqlConnection(CS.ToString()))
                {
                    sqlConn.Open();
                    // Closing brackets in the name are doubled so the name stays inside the
                    // bracketed identifier; for example a]b becomes [a]]b].
                    using (SqlCommand sqlCmd = new SqlCommand("create database [" + dbName.Replace("]", "]]") + "]", sqlConn))
                    {
                        sqlCmd.ExecuteNonQuery();
                    }
                    sqlConn.Close();
                }

                // When the connection string has a user ID, that login is granted rights in the
                // new database. Any failure in this step is swallowed, so the create still returns
                // true.
                if (!CS.UserID.IsNullOrEmpty())
                {
                    try
                    {
                        using (SqlConnection sqlConn = new SqlConnection(CS.ToString()))
                        {
                            sqlConn.Open();
                            using (SqlCommand sqlCmd = new SqlCommand())
                            {
                                sqlCmd.Connection = sqlConn;
                                sqlCmd.CommandType = System.Data.CommandType.Text;
                                // The use statement switches into the new database before the
                                // grant, because the connection's catalog was cleared.
                                sqlCmd.CommandText = "use [" + dbName.Replace("]", "]]") + "]; grant alter, select, update, delete, insert, control, execute to [" + CS.UserID.Replace("]", "]]") + "]";
                                sqlCmd.ExecuteNonQuery();
                            }
                            sqlConn.Close();
                        }
                    }
                    catch { }
                }
                return true;
            }
            catch
            {
                // Any failure, including opening the server connection or running the create,
                // gives false.
                return false;
            }
        }
        public ConnectionString CS
        {
            get
            {
                if (this._CS != null)
                    return _CS;
                // An absent or empty cs returns null without caching, so the query string is
                // checked again on each read.
                string cs = this.Request.QueryString["cs"] ?? "";
                if (cs == null || cs.ToString().IsNullOrEmpty())
                    return null;

                // The value is URL-decoded before parsing. TryParse's return value is ignored, so
                // whatever temp holds after the call is cached.
                cs = HttpUtility.UrlDecode(cs);
                ConnectionString temp = new ConnectionString();
                ConnectionString.TryParse(cs, out temp);

                return this._CS = temp;
            }
        }
        #endregion
    }
}
