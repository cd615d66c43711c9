/*
 * Renders a settings panel that lets the user pick Microsoft SQL Server or MySQL, enter connection
 * details, and then test, save or probe that database. Both sets of input boxes always exist as
 * child controls, and SetVisibilityOfItems decides which of them Render draws, based on the two
 * dropdowns. LoadSettings fills the boxes from the global settings and the stored connection
 * string, then applies visibility. GenerateConnectionString turns the boxes for the selected type
 * back into a ConnectionString. SaveSettings, Test and CompletedWizardLevel each build on that
 * result. SaveSettings writes the global settings file, then calls LoadSettings again so the boxes
 * show the saved values.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using EvbeDex.Web.ValidatedControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using CoreLab.MySql;
using Microsoft.ApplicationBlocks.Data;
using System.Web.UI.WebControls;
using System.Web.UI;
using DatabaseSettingsControlStrings = BridaNix.Data.Strings.UserControls.Common.DatabaseSettingsControl;
using System.Web.UI.HtmlControls;
using BridaNix.Data.Utilities;

namespace BridaNix.MRS.UserControls.Common
{
    /// <summary>
    /// Derives from Panel but draws its own table in Render. Switching between database types only
    /// flips Visible flags; no child controls are added or removed after CreateChildControls.
    /// </summary>
    public class DatabaseSettingsControl : Panel
    {
        #region Constants

        /// <summary>
        /// These values are stored in the dropdown items and compared with SelectedValue. SqlServer
        /// serves both as a database-type value and as an authentication-type value, so its meaning
        /// depends on which dropdown is being read.
        /// </summary>
        protected const string MySql = "MYSQL";
        protected const string SqlServer = "SQLSERVER";
        protected const string Integrated = "INTEGRATED";
        protected const string Windows = "WINDOWS";

        #endregion

        #region Enums

        /// <summary>
        /// Changes only the CSS class of the label cells in WriteRowBegin: Settings produces
        /// "Indent Fixed", and Wizard produces "Fixed".
        /// </summary>
        public enum RenderType
        {
            Settings,
            Wizard
        }

        #endregion

        #region Controls

        /// <summary>
        /// The controls are created when the field is initialised, so they exist before
        /// CreateChildControls sets their IDs. Callers may read or hide them directly.
        /// </summary>
        public DropDownList DatabaseType = new DropDownList();
        public VTextBox MySqlCatalogName = new VTextBox();
        public VTextBox MySqlDatabasePrefix = new VTextBox();
        public VTextBox MySqlPassword = new VTextBox();
        public VTextBox MySqlServerName = new VTextBox();
        public VTextBox MySqlUsername = new VTextBox();
        public DropDownList SQLAuthenticationType = new DropDownList();
        public VTextBox SQLDatabaseName = new VTextBox();
        public VTextBox SQLDatabasePrefix = new VTextBox();
        public VTextBox SQLDomainName = new VTextBox();
        public VTextBox SQLPassword = new VTextBox();
        public VTextBox SQLServerName = new VTextBox();
        public VTextBox SQLUsername = new VTextBox();

        #endregion

        #region Properties

        /// <summary>
        /// Backs RenderMode and defaults to Settings, the first enum member, unless a caller sets
        /// it.
        /// </summary>
        private RenderType _RenderMode { get; set; }

        public RenderType RenderMode { get { return _RenderMode; } set { _RenderMode = value; } }

        #endregion

        #region Overridden Control Methods

        /// <summary>
        /// Fixed IDs let posted values map back to the same controls on each postback. AutoPostBack
        /// on the two dropdowns makes every change submit the page, so the server can recompute
        /// visibility.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            DatabaseType.ID = "DatabaseType";
            DatabaseType.AutoPostBack = true;
            DatabaseType.SelectedIndexChanged += DatabaseType_SelectedIndexChanged;

            SQLAuthenticationType.ID = "sqlAuthenticationType";
            SQLAuthenticationType.AutoPostBack = true;
            SQLAuthenticationType.SelectedIndexChanged += AuthenticationType_SelectedIndexChanged;

            SQLServerName.ID = "sqlServerName";
            SQLServerName.Mode = VTextBox.Modes.Text;

            SQLDatabaseName.ID = "sqlDatabaseName";
            SQLDatabaseName.Mode = VTextBox.Modes.Text;

            SQLDatabasePrefix.ID = "sqlDatabasePrefix";
            SQLDatabasePrefix.Mode = VTextBox.Modes.Text;

            SQLDomainName.ID = "sqlDomainName";
            SQLDomainName.Mode = VTextBox.Modes.Text;

            SQLUsername.ID = "sqlUsername";
            SQLUsername.Mode = VTextBox.Modes.Text;

            SQLPassword.ID = "sqlPassword";
            SQLPassword.Mode = VTextBox.Modes.Password;

            MySqlServerName.ID = "mysqlServerName";
            MySqlServerName.Mode = VTextBox.Modes.Text;

            MySqlCatalogName.ID = "mysqlDatabaseName";
            MySqlCatalogName.Mode = VTextBox.Modes.Text;

            MySqlDatabasePrefix.ID = "mysqlDatabasePrefix";
            MySqlDatabasePrefix.Mode = VTextBox.Modes.Text;

            MySqlUsername.ID = "mysqlUsername";
            MySqlUsername.Mode = VTextBox.Modes.Text;

            MySqlPassword.ID = "mysqlPassword";
            MySqlPassword.Mode = VTextBox.Modes.Password;

            // The controls are added to Controls so they take part in view state and postback data
            // loading, even though Render writes each one out by hand.
            Controls.Add(DatabaseType);

            Controls.Add(SQLAuthenticationType);
            Controls.Add(SQLServerName);
            Controls.Add(SQLDatabaseName);
            Controls.Add(SQLDatabasePrefix);
            Controls.Add(SQLDomainName);
            Controls.Add(SQLUsername);
            Controls.Add(SQLPassword);
            Controls.Add(MySqlServerName);
            Controls.Add(MySqlCatalogName);
            Controls.Add(MySqlDatabasePrefix);
            Controls.Add(MySqlUsername);
            Controls.Add(MySqlPassword);
        }

        /// <summary>
        /// EnsureChildControls runs before base.OnInit so that the children exist and have IDs this
        /// early. The dropdown items are rebuilt on every request, and the selection is restored
        /// afterwards from posted data.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            EnsureChildControls();
            base.OnInit(e);
            this.CssClass = "SettingsContainer";

            InitDBType();
        }

        /// <summary>
        /// Clearing first keeps repeated calls from duplicating items. When nothing is selected,
        /// the first item in each list (SQL Server, Integrated) acts as the selection.
        /// </summary>
        protected void InitDBType()
        {
            DatabaseType.Items.Clear();
            DatabaseType.Items.Add(new ListItem(GlobalStrings.DatabaseType_MicrosoftSqlServer, SqlServer));
            DatabaseType.Items.Add(new ListItem(GlobalStrings.DatabaseType_MySQL, MySql));

            SQLAuthenticationType.Items.Clear();
            // These literal values match the Integrated, Windows and SqlServer constants that the
            // rest of the class compares against.
            SQLAuthenticationType.Items.Add(new ListItem(DatabaseSettingsControlStrings.AuthenticationIntegrated, "INTEGRATED"));
            SQLAuthenticationType.Items.Add(new ListItem(DatabaseSettingsControlStrings.AuthenticationWindows, "WINDOWS"));
            SQLAuthenticationType.Items.Add(new ListItem(DatabaseSettingsControlStrings.AuthenticationSqlServer, "SQLSERVER"));
        }

        /// <summary>
        /// Writes one two-cell row for each visible field. For server, username, password and
        /// database name, an else-if picks either the SQL Server box or the MySQL box under a
        /// shared label.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // Start Table
            writer.WriteLine("<table id=\"{0}\" class=\"{1}\">", this.ClientID, this.CssClass);

            // Nothing in this class changes DatabaseType.Visible, so this row is hidden only when
            // a caller hides it.
            if(DatabaseType.Visible == true)
            {
                //DatabaseType
                WriteRowBegin(writer, GlobalStrings.DatabaseType);
                DatabaseType.RenderControl(writer);
                WriteRowEnd(writer);
            }

            // The SQL Server box is checked first; the MySQL box is drawn only when the SQL Server
            // box is hidden.
            if(SQLServerName.Visible)
            {
                WriteRowBegin(writer, GlobalStrings.ServerName);
                SQLServerName.RenderControl(writer);
                WriteRowEnd(writer);
            }
            else if(MySqlServerName.Visible)
            {
                WriteRowBegin(writer, GlobalStrings.ServerName);
                MySqlServerName.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLAuthenticationType.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.AuthenticationType);
                SQLAuthenticationType.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLDomainName.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.DomainName);
                SQLDomainName.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLUsername.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.Username);

                string currentAuthType = SQLAuthenticationType.SelectedValue.ToUpperInvariant();
                
                switch(currentAuthType)
                {
                    case Integrated:
                        writer.Write(System.Environment.UserDomainName + @"\" + System.Environment.UserName);
                        break;
                    default:
                        SQLUsername.RenderControl(writer);
                        break;
                }

                WriteRowEnd(writer);
            }
            else if(MySqlUsername.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.Username);
                MySqlUsername.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLPassword.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.Password);
                SQLPassword.RenderControl(writer);
                WriteRowEnd(writer);
            }
            else if(MySqlPassword.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.Password);
                MySqlPassword.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLDatabaseName.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.DatabaseName);
                SQLDatabaseName.RenderControl(writer);
                WriteRowEnd(writer);
            }
            else if(MySqlCatalogName.Visible == true)
            {
                // The MySQL database box is labelled DatabaseCatalogName, while the SQL Server box
                // uses DatabaseName.
                WriteRowBegin(writer, GlobalStrings.DatabaseCatalogName);
                MySqlCatalogName.RenderControl(writer);
                WriteRowEnd(writer);
            }

            if(SQLDatabasePrefix.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.DatabasePrefix);
                SQLDatabasePrefix.RenderControl(writer);
                WriteRowEnd(writer);
            }
            // The two prefix rows are separate ifs rather than an else-if, so each one is drawn
            // whenever its own box is visible.
            if(MySqlDatabasePrefix.Visible == true)
            {
                WriteRowBegin(writer, GlobalStrings.DatabasePrefix);
                MySqlDatabasePrefix.RenderControl(writer);
                WriteRowEnd(writer);
            }

            // End Table
            writer.WriteLine("</table>");
        }

        /// <summary>
        /// Opens the row and leaves the value cell open, so the caller can render its control
        /// inside it before calling WriteRowEnd. The label is written through the "{0}" format
        /// argument.
        /// </summary>
        protected void WriteRowBegin(HtmlTextWriter writer, string label)
        {
            string tdClass = "Fixed";
            if(_RenderMode == RenderType.Settings)
                tdClass = "Indent " + tdClass;
            writer.Write("<tr><td class=\"" + tdClass + "\">{0}</td><td class=\"Setting\">", label);
        }

        protected static void WriteRowEnd(HtmlTextWriter writer)
        {
            writer.WriteLine("</td></tr>");
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Because AutoPostBack is set, this runs on the postback that follows a change of database
        /// type. It recomputes which boxes are shown.
        /// </summary>
        protected void DatabaseType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetVisibilityOfItems();
        }

        /// <summary>
        /// When the selected type changes, update SQLDomainName and SQLPassword visibility.
        /// </summary>
        protected void AuthenticationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetVisibilityOfItems();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Based on the index of the authentication dropdown menu, set the visibility of server name, domain name, username, and password
        /// </summary>
        public void SetVisibilityOfItems()
        {
            // Only the exact value MYSQL, after upper-casing, selects the MySQL set. Any other
            // value, including an empty selection, falls through to the SQL Server set.
            string currentDBType = DatabaseType.SelectedValue.ToUpperInvariant();
            if(currentDBType == MySql)
            {
                SQLAuthenticationType.Visible = false;

                SQLServerName.Visible = false;
                SQLDatabaseName.Visible = false;
                SQLDatabasePrefix.Visible = false;
                SQLDomainName.Visible = false;
                SQLUsername.Visible = false;
                SQLPassword.Visible = false;

                MySqlServerName.Visible = true;
                MySqlCatalogName.Visible = true;
                MySqlDatabasePrefix.Visible = true;
                MySqlUsername.Visible = true;
                MySqlPassword.Visible = true;
            }
            else
            {
                // Every SQL Server box starts visible except domain and password; the switch then
                // turns those on. Windows shows both, SqlServer shows only the password, and
                // Integrated or an unknown value shows neither.
                string authType = SQLAuthenticationType.SelectedValue.ToUpperInvariant();

                SQLAuthenticationType.Visible = true;

                SQLServerName.Visible = true;
                SQLDatabaseName.Visible = true;
                SQLDatabasePrefix.Visible = true;
                SQLDomainName.Visible = false;
                SQLUsername.Visible = true;
                SQLPassword.Visible = false;

                MySqlServerName.Visible = false;
                MySqlCatalogName.Visible = false;
                MySqlDatabasePrefix.Visible = false;
                MySqlUsername.Visible = false;
                MySqlPassword.Visible = false;

                switch(authType)
                {
                    case Windows:
                        SQLDomainName.Visible = true;
                        SQLPassword.Visible = true;
                        break;
                    case SqlServer:
                        SQLPassword.Visible = true;
                        break;
                    case Integrated:
                        break;
                }
            }
        }

        /// <summary>
        /// Load the database settings into the control.
        /// </summary>
        public void LoadSettings()
        {
            // Initial setting
            switch(DataLayerGenerator_Settings.type)
            {
                // Any other database type leaves the dropdown's current selection unchanged.
                case DataLayerGenerator_DatabaseType.SqlServer:
                    DatabaseType.SelectedValue = SqlServer;
                    break;
                case DataLayerGenerator_DatabaseType.MySQLDirect:
                    DatabaseType.SelectedValue = MySql;
                    break;
            }

            // Split the existing connection string down
            ConnectionString parsedConnString;

            // The same stored prefix goes into both boxes, so switching the type keeps the prefix.
            SQLDatabasePrefix.Text = Global.Settings.DBPrefix;
            MySqlDatabasePrefix.Text = Global.Settings.DBPrefix;

            // For the active type, the parsed host, catalog, user and password are copied in, and
            // a port is appended as host:port. GenerateConnectionString splits on that colon
            // again, so "dbhost" with port "3306" round-trips as "dbhost:3306". The other type's
            // boxes get default host, catalog and user values but no password.
            if(ConnectionString.TryParse(Global.Settings.ConnectionString, out parsedConnString))
            {
                switch (DataLayerGenerator_Settings.type)
                {
                    case DataLayerGenerator_DatabaseType.SqlServer:
                        SQLServerName.Text = parsedConnString.DataSource;
                        if (parsedConnString.Port.Length > 0)
                            SQLServerName.Text += ":" + parsedConnString.Port;
                        SQLDatabaseName.Text = parsedConnString.InitialCatalog;
                        SQLUsername.Text = parsedConnString.UserID;
                        SQLPassword.Text = parsedConnString.Password;

                        MySqlServerName.Text = "localhost";
                        MySqlCatalogName.Text = "BridaNix";
                        MySqlUsername.Text = "root";
                        break;
                    case DataLayerGenerator_DatabaseType.MySQLDirect:
                        MySqlServerName.Text = parsedConnString.DataSource;
                        if (parsedConnString.Port.Length > 0)
                            MySqlServerName.Text += ":" + parsedConnString.Port;
                        MySqlCatalogName.Text = parsedConnString.InitialCatalog;
                        MySqlUsername.Text = parsedConnString.UserID;
                        MySqlPassword.Text = parsedConnString.Password;

                        SQLServerName.Text = "localhost\\BridaNix";
                        SQLDatabaseName.Text = "BridaNix";
                        SQLUsername.Text = "BridaNixUser";
                        break;
                }
                
            }
            else
            {
                // Default values if we can't parse anything
                SQLServerName.Text = "localhost\\BridaNix";
                SQLDatabaseName.Text = "BridaNix";
                SQLUsername.Text = "BridaNixUser";
                // The same defaults apply to both types when the stored connection string cannot
                // be parsed.
                MySqlServerName.Text = "localhost";
                MySqlCatalogName.Text = "BridaNix";
                MySqlUsername.Text = "root";
            }

            // Authentication type
            if (string.IsNullOrEmpty(DataLayerGenerator_Settings.DBSTRING))
            {
                // The order of these checks matters. An empty DBSTRING gives Integrated. Windows
                // authentication switched off gives SQL Server login. Windows authentication with
                // no user ID gives Integrated. Otherwise the type is Windows with a named account.
                SQLAuthenticationType.SelectedValue = "INTEGRATED";
            }
            else if (!DataLayerGenerator_Settings.useWindowsAuthentication)
            {
                SQLAuthenticationType.SelectedValue = "SQLSERVER";
            }
            else if (string.IsNullOrEmpty(parsedConnString.UserID))
            {
                // parsedConnString is always assigned by TryParse's out parameter, so it can be
                // read here even when parsing failed.
                SQLAuthenticationType.SelectedValue = "INTEGRATED";
            }
            else
            {
                SQLAuthenticationType.SelectedValue = "WINDOWS";
                // Splits at the first backslash only. "CORP\jsmith" gives domain "CORP" and user
                // "jsmith", and "a\b\c" gives "a" and "b\c". A name without a backslash leaves
                // both boxes unchanged.
                string[] usersplit = SQLUsername.Text.Split(new char[] { '\\' }, 2);
                if (usersplit.Length == 2)
                {
                    SQLDomainName.Text = usersplit[0];
                    SQLUsername.Text = usersplit[1];
                }
            }

            // This must be called after initial setting so the text fields' Visible gets set properly.
            SetVisibilityOfItems();
        }

        /// <summary>
        /// Save the database settings from the control into the global settings.
        /// </summary>
        public bool SaveSettings(out string message)
        {
            // Returns false with a message when the prefix is empty or the save throws. It returns
            // true after saving and reloading.
            message = "";

            // Load the global settings before we save them....
            Global.Settings.Load(GlobalSettings.SettingsLocation.File);

            // Built from whatever the boxes hold now, so the fields of the selected database type
            // decide the saved connection.
            ConnectionString connStr = GenerateConnectionString();
            // The prefix comes from the box that belongs to the type GenerateConnectionString
            // chose.
            string prefix = (connStr.DatabaseType == DataLayerGenerator_DatabaseType.MySQLDirect) ? MySqlDatabasePrefix.Text : SQLDatabasePrefix.Text;

            // An empty prefix stops the method before any setting or constant is changed.
            if(prefix.IsNullOrEmpty())
            {
                message = DatabaseSettingsControlStrings.ErrorPrefixRequired;
                return false;
            }

            // These statics and Global.Settings are assigned before the file save, so they keep
            // the new values even if Save throws below.
            DataLayerGenerator_Settings.type = connStr.DatabaseType;
            // Only the SQL Server branch of GenerateConnectionString sets "SSPI", and it does so
            // for the Integrated and Windows types. MySQL always stores false here.
            DataLayerGenerator_Settings.useWindowsAuthentication = !string.IsNullOrEmpty(connStr.IntegratedSecurity);
            Constants.SqlConString = connStr.ToString();
            Global.Settings.DatabaseType = DataLayerGenerator_Settings.type == DataLayerGenerator_DatabaseType.MySQLDirect ? MySql : SqlServer;
            Global.Settings.UseWindowsAuthentication = DataLayerGenerator_Settings.useWindowsAuthentication;
            Global.Settings.ConnectionString = connStr.ToString();

            // The active type's prefix is already known to be non-empty, so only the other box can
            // be filled here. For example, saving MySQL with "mx_" and an empty SQL Server box
            // puts "st_" into the SQL Server box.
            if(string.IsNullOrEmpty(SQLDatabasePrefix.Text))
            {
                SQLDatabasePrefix.Text = "st_";
            }
            if(string.IsNullOrEmpty(MySqlDatabasePrefix.Text))
            {
                MySqlDatabasePrefix.Text = "st_";
            }

            // The chosen prefix is kept both in the settings object and in Constants.DBPrefix.
            Global.Settings.DBPrefix = prefix;
            Constants.DBPrefix = Global.Settings.DBPrefix;
            try
            {
                // Global.Settings was reloaded from the file at the top of this method, so the
                // values assigned above are written over the file's current contents.
                Global.Settings.Save(GlobalSettings.SettingsLocation.File, true);

                // A failure to reload the settings file is ignored, so the save still counts as
                // successful.
                try
                {
                    Global.Settings.Load(GlobalSettings.SettingsLocation.File);
                }
                catch(Exception)
                {
                }

                // Fills the boxes again from the settings just saved and reapplies visibility.
                LoadSettings();
                return true;
            }
            catch(Exception ex)
            {
                ProblemHandler.ReportProblem(ex, DatabaseSettingsControlStrings.FailedToSave, true, false);

                // FailedToSave is used here as a format string, with the path of the
                // About/Checkup.aspx page under the virtual application root substituted into it.
                message = string.Format(DatabaseSettingsControlStrings.FailedToSave, WebPath.VirtualAppPath + "About/Checkup.aspx");
                return false;
            }
        }

        /// <summary>
        /// Returns the password from the stored connection string, whichever database type it
        /// belongs to, or an empty string if that string cannot be parsed.
        /// </summary>
        public string GetExistingSqlPassword()
        {
            ConnectionString connStr;
            if(ConnectionString.TryParse(Global.Settings.ConnectionString, out connStr))
            {
                return connStr.Password;
            }
            return "";
        }

        public ConnectionString GenerateConnectionString()
        {
            ConnectionString connStr = new ConnectionString();

            // This is an exact comparison, without upper-casing. Any value other than SQLSERVER
            // builds a MySQL connection.
            if (DatabaseType.SelectedValue == SqlServer)
            {
                connStr.DatabaseType = DataLayerGenerator_DatabaseType.SqlServer;
                // Only the SQL Server login type leaves IntegratedSecurity empty. Integrated and
                // Windows both get "SSPI".
                connStr.IntegratedSecurity = (SQLAuthenticationType.SelectedValue == SqlServer) ? "" : "SSPI";
                connStr.DataSource = SQLServerName.Text;
                connStr.InitialCatalog = SQLDatabaseName.Text;
                // A blank password box falls back to the stored password, so leaving the box empty
                // keeps the saved one.
                connStr.Password = String.IsNullOrEmpty(SQLPassword.Text) ? GetExistingSqlPassword() : SQLPassword.Text;

                // "host:1433" becomes DataSource "host" and Port "1433". For "a:b:c", the port is
                // "b", the data source is "a", and the rest is dropped.
                if (connStr.DataSource.IndexOf(':') != -1)
                {
                    connStr.Port = connStr.DataSource.Split(':')[1];
                    connStr.DataSource = connStr.DataSource.Split(':')[0];
                }

                connStr.UseUnicode = true;
                // Integrated clears the user ID. Windows joins a trimmed domain and user, so
                // "CORP" and "jsmith" give "CORP\jsmith", and an empty domain gives just the user.
                // SQL Server login uses the box untrimmed.
                if ((SQLAuthenticationType.SelectedValue == Integrated))  //Windows Integrated
                {
                    connStr.UserID = "";
                }
                else if ((SQLAuthenticationType.SelectedValue == Windows))  //Windows
                {
                    string domainName = SQLDomainName.Text.Trim();
                    string userName = SQLUsername.Text.Trim();
                    connStr.UserID = (domainName.Length > 0) ? string.Format(@"{0}\{1}", domainName, userName) : userName;
                }
                else
                {
                    connStr.UserID = SQLUsername.Text;
                }

                // Mysql
            }
            else
            {
                // The MySQL branch has no authentication choice: IntegratedSecurity is always
                // empty and the user ID comes straight from the box.
                connStr.DatabaseType = DataLayerGenerator_DatabaseType.MySQLDirect;
                connStr.IntegratedSecurity = "";
                connStr.DataSource = MySqlServerName.Text;
                connStr.InitialCatalog = MySqlCatalogName.Text;
                // A blank password falls back to the stored one here in the same way as in the SQL
                // Server branch.
                connStr.Password = String.IsNullOrEmpty(MySqlPassword.Text) ? GetExistingSqlPassword() : MySqlPassword.Text;

                if (connStr.DataSource.IndexOf(':') != -1)
                {
                    connStr.Port = connStr.DataSource.Split(':')[1];
                    connStr.DataSource = connStr.DataSource.Split(':')[0];
                }

                connStr.UseUnicode = true;
                connStr.UserID = MySqlUsername.Text;
            }

            return connStr;
        }

        /// <summary>
        /// Test whether we can actually connect to the database using the current settings
        /// on this page. Display appropriate message.
        /// </summary>
        public bool Test(out string message)
        {
            ConnectionString connectionString = GenerateConnectionString();
            message = "";
            Exception ex;

            // A failed connection is reported through ProblemHandler and ends the test. The InnoDB
            // check below runs only after this check succeeds.
            if(!DatabaseTest.TryConnectQuery(connectionString, "", false, out ex))
            {
                message = DatabaseSettingsControlStrings.ErrorUnableToConnect;
                ProblemHandler.ReportProblem(ex, message, true, false);
                return false;
            }

            // Check if MySQL supports the InnoDB engine
            if(DatabaseType.SelectedValue.EqualsInvariant(MySql))
            {
                // Opens a second connection and reads SHOW ENGINES. This part has no catch, so an
                // exception here reaches the caller instead of becoming a message.
                string mysqlCmd = "SHOW ENGINES";
                bool foundInnodb = false;

                MySqlConnection innodbConnection = null;
                MySqlCommand innodbCommand = null;
                MySqlDataReader innodbReader = null;
                try
                {
                    innodbConnection = new MySqlConnection(connectionString.ToString());
                    innodbConnection.Open();
                    innodbCommand = new MySqlCommand(mysqlCmd, innodbConnection);
                    innodbCommand.CommandType = System.Data.CommandType.Text;

                    innodbReader = innodbCommand.ExecuteReader();
                    while(innodbReader.Read())
                    {
                        if(innodbReader["Engine"].ToString().EqualsInvariant("INNODB"))
                        {
                            // The test passes once a row with Engine INNODB has Support DEFAULT or
                            // YES; any other Support value keeps the loop searching.
                            if(innodbReader["Support"].ToString().EqualsInvariant("DEFAULT") || innodbReader["Support"].ToString().EqualsInvariant("YES"))
                            {
                                foundInnodb = true;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // Each object is released only if it was created, so a failure in Open or
                    // ExecuteReader still closes what exists.
                    if(innodbReader != null)
                    {
                        innodbReader.Close();
                        innodbReader.Dispose();
                    }
                    if(innodbCommand != null)
                        innodbCommand.Dispose();
                    if(innodbConnection != null)
                    {
                        innodbConnection.Close();
                        innodbConnection.Dispose();
                    }
                }

                // No qualifying engine row means the connection works but the test fails with
                // UnsupportedDB.
                if(!foundInnodb)
                {
                    message = DatabaseSettingsControlStrings.UnsupportedDB;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks for an existing version of BridaNix in the database.  The prefix needs
        /// to be already specified.  If it cannot find anything to indicate it is an existing
        /// version, it reports zero.  Otherwise, the actual number of the existing version is returned.
        /// </summary>
        public int CompletedWizardLevel()
        {
            // The result is 0 when the settings row is missing, holds no integer, the database
            // type is unknown, or any exception occurs.
            int existingVersion = 0;
            try
            {
                // The prefix in the box, not the saved prefix, picks the table that is queried.
                ConnectionString connectionString = GenerateConnectionString();
                if(connectionString.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
                {
                    using(DataLayerImpersonate userDB = new DataLayerImpersonate(connectionString.ToString()))
                    {
                        // The query runs inside a DataLayerImpersonate scope built from the same
                        // connection string. Doubling "]" keeps the prefix inside the bracketed
                        // name, so the prefix "st_" reads from [dbo].[st_GlobalSettings].
                        using(SqlDataReader reader = SqlHelper.ExecuteReader(connectionString.ToString(), CommandType.Text,
                        "select * from [dbo].[" + SQLDatabasePrefix.Text.Replace("]", "]]") + "GlobalSettings] where SettingCategory = 'Database' and SettingName = 'WizardVersionCompleted'"))
                        {
                            // Only the first returned row is examined. A value that int.TryParse
                            // rejects leaves existingVersion at 0, and control falls through to
                            // return 0.
                            if(reader.Read() && int.TryParse(reader["SettingValue"].ToString(), out existingVersion))
                            {
                                //Successfully read a WizardVersionCompleted entry.
                                return existingVersion;
                            }
                        }
                    }
                }
                else if(connectionString.DatabaseType == DataLayerGenerator_DatabaseType.MySQLDirect)
                {
                    using(MySqlConnection mysqlConn = new MySqlConnection(connectionString.ToString()))
                    {
                        mysqlConn.Open();

                        // Doubling backticks keeps the prefix inside the quoted table name, so
                        // "st_" reads from `st_GlobalSettings`.
                        using(MySqlDataReader reader = MySQLDirectHelper.ExecuteReader(mysqlConn, CommandType.Text,
                        "select * from `" + MySqlDatabasePrefix.Text.Replace("`", "``") + "GlobalSettings` where SettingCategory = 'Database' and SettingName = 'WizardVersionCompleted'"))
                        {
                            // If a row is read and parses, existingVersion keeps that value. If it
                            // does not parse, or no row is read, the method returns 0.
                            if(reader.Read() && !int.TryParse(reader["SettingValue"].ToString(), out existingVersion))
                            {
                                //Could not find entry
                                existingVersion = 0;
                            }
                        }
                        mysqlConn.Close();
                    }
                    return existingVersion;
                }
            }
            catch
            {
            }
            // This line is reached after a swallowed exception, an unknown database type, or a SQL
            // Server query that yields no usable value.
            return 0;
        }

        #endregion
    }
}
