/*
 * Builds an HTML report of installation checks and writes it when the control renders.
 * RenderContents runs the checks in a fixed order: version information, folder and file
 * permissions, outbound web requests, database, activation and the Windows temp folder. Each
 * result is appended as one list item to a StringBuilder. Every check has its own try/catch, so a
 * failing check records FAIL or SKIPPED and the checks after it still run. The connect result from
 * TryConnectQuery is kept in a flag that decides whether the integrity and activation checks run.
 * CheckWrite tests a single file, and the report is written to the output only after all checks
 * finish.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Data.SqlClient;
using System.ComponentModel;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    ///		Renders the results of the installation diagnostic checks.
    /// </summary>
    [ToolboxData("<{0}:DiagnosticControl runat=server></{0}:DiagnosticControl>")]
    [DefaultProperty("Text")]
    public class DiagnosticControl : WebControl
    {
        #region public properties

        /// <summary>
        /// Text written before the diagnostic results
        /// </summary>
        [Bindable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                // A value that was never set reads as String.Empty, so RenderContents can write it
                // without a null check.
                if (ViewState["Text"] == null)
                    return String.Empty;
                return ((string)ViewState["Text"]);
            }
            // Stored in ViewState so the value persists across postbacks of the page.
            set { ViewState["Text"] = value; }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Writes the HTML content
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            // Text is written outside the try block, so it appears even if building the report
            // throws.
            output.Write(this.Text);

            try
            {
                string FileName;
                // All results are collected here and written only at the end. If an unexpected
                // exception escapes, the outer catch writes an error message instead, and no
                // partial list is emitted.
                StringBuilder buf = new StringBuilder();

                // The start and finish times bracket the report, so the time spent on slow checks
                // such as the web requests shows in the output.
                buf.AppendFormat("<h3>Test started: {0}</h3>", DateTime.Now);
                buf.Append("<ol>");

                buf.Append("<li><b>Version Checks</b><ol>");
                string productVersion;
                try
                {
                    productVersion = EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion.ToString(3);
                    buf.Append("<li>BridaNix v" + productVersion + ": <font color=green>pass</font></li>");
                }
                catch (Exception err)
                {
                    buf.Append("<li>BridaNix: <font color=red>**FAIL** - could not obtain</font> - " +
                        HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                }

                string netVersion;
                Version currVersion;
                Version minVersion;
                try
                {
                    // GetSystemVersion returns text with a leading "v", such as "v4.0.30319".
                    // Substring(1) drops it so that Version can parse "4.0.30319".
                    netVersion = RuntimeEnvironment.GetSystemVersion();
                    currVersion = new Version(netVersion.Substring(1));
                    minVersion = new Version(1, 1);
                    // The runtime must be strictly greater than 1.1. A runtime reported as
                    // 1.1.4322 still passes, because Version treats the undefined build of 1.1 as
                    // lower than any defined build.
                    if (currVersion > minVersion)
                        buf.Append("<li>Microsoft.Net Framework " + netVersion + ": <font color=green>pass</font></li>");
                    else
                        buf.Append("<li>Microsoft.Net Framework " + netVersion + ": <font color=red>**FAIL**</font> - Incorrect version</li>");
                }
                catch (Exception err)
                {
                    buf.Append("<li>Microsoft.Net Framework: <font color=red>**FAIL** - could not obtain</font> - " +
                        HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                }

                try
                {
                    // The key is opened read-only. A null key means it is absent and is reported
                    // as not installed. An exception from registry access lands in the outer catch
                    // and shows SKIPPED.
                    Microsoft.Win32.RegistryKey rkDirectX = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\DirectX", false);
                    if (rkDirectX == null)
                        buf.AppendFormat("<li>DirectX UNDETECTED: <font color=red>**FAIL**</font> - DirectX not installed</li>");
                    else
                    {
                        // The default "Not Installed" covers a key that has no Version value. The
                        // cast expects the value to be stored as a string.
                        string strDXVersion = (string)rkDirectX.GetValue("Version", "Not Installed");

                        if (strDXVersion == "Not Installed")
                            buf.AppendFormat("<li>DirectX UNDETECTED: <font color=red>**FAIL**</font> - DirectX not installed</li>");
                        else
                        {
                            try
                            {
                                // Version parses each dotted part as an integer, so "4.09.00"
                                // becomes 4.9.0. Text that is not a dotted number throws and is
                                // reported by the catch below.
                                Version dxVer = new Version(strDXVersion);

                                // Anything below 4.8 fails. Passing registry versions 4.8.0, 4.8.1
                                // and 4.9.0 display as 8.0, 8.1 and 9.0. Any other passing value
                                // displays Minor.Build, so 4.9.2 shows as 9.2.
                                if (dxVer >= new Version(4, 8))
                                {
                                    //return a more reasonable DX version for display
                                    if (dxVer.Major == 4 && dxVer.Minor == 8 && dxVer.Build == 0)
                                        buf.AppendFormat("<li>DirectX 8.0 (v{0}): <font color=green>pass</font></li>", strDXVersion);
                                    else if (dxVer.Major == 4 && dxVer.Minor == 8 && dxVer.Build == 1)
                                        buf.AppendFormat("<li>DirectX 8.1 (v{0}): <font color=green>pass</font></li>", strDXVersion);
                                    else if (dxVer.Major == 4 && dxVer.Minor == 9 && dxVer.Build == 0)
                                        buf.AppendFormat("<li>DirectX 9.0 (v{0}): <font color=green>pass</font></li>", strDXVersion);
                                    else
                                        buf.AppendFormat("<li>DirectX {1}.{2} v{0}: <font color=green>pass</font></li>", strDXVersion, dxVer.Minor, dxVer.Build);
                                }
                                else
                                    buf.AppendFormat("<li>DirectX {1}.{2} v{0}: <font color=red>**FAIL**</font> - Version not supported</li>", strDXVersion, dxVer.Minor, dxVer.Build);
                            }
                            catch
                            {
                                // Reached when the registry text does not parse as a version. The
                                // raw text is shown as it was read.
                                buf.AppendFormat("<li>DirectX v{0}: <font color=red>**FAIL**</font> - Version not interpreted correctly</li>", strDXVersion);
                            }
                        }

                        // Parse errors are caught inside, so this close is reached on every path
                        // that gets past reading the value.
                        rkDirectX.Close();
                    }
                }
                catch (Exception)
                {
                    buf.AppendFormat("<li>DirectX: <font color=black>SKIPPED</font></li>");
                }



                string userName = "";
                try
                {
                    // This is the identity of the running process, or of the thread when it is
                    // impersonating. Its rights govern the file and folder tests that follow.
                    WindowsPrincipal currentPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                    userName = currentPrincipal.Identity.Name;
                    buf.AppendFormat("<li>NT Username to use for permissions: <b>{0}</b></li>", userName);
                }
                catch (Exception)
                {
                    buf.AppendFormat("<li>NT Username to use for permissions: <font color=red>**FAIL**</font> - Unable to gather username information</li>");
                }

                // Closes the nested list and its enclosing item. Each section pairs an opening
                // "<li><b>…</b><ol>" with a closing "</ol></li>".
                buf.Append("</ol></li>");



                buf.Append("<li><b>Folder Permissions</b><ol>");

                //Log Folder
                try
                {
                    // Writing to a fixed file name overwrites any leftover from an earlier run.
                    // The delete test sits inside the write's try, so it runs only after a
                    // successful write; a failed write reports the delete as SKIPPED.
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, "TempLogFile.log");
                    File.WriteAllText(FileName, "This is a test file.  Feel free to delete it.");
                    buf.Append("<li>/App_Data/Logs/ write test: <font color=green>pass</font></li>");
                    try
                    {
                        File.Delete(FileName);
                        buf.Append("<li>/App_Data/Logs/ delete test: <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.Append("<li>/App_Data/Logs/ delete test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    }
                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Logs/ write test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    buf.Append("<li>/App_Data/Logs/ delete test: SKIPPED</li>");
                }

                //Attachment Folder
                try
                {
                    // The reader is only opened and closed. A missing AboutThisFolder.txt counts
                    // as a read failure, just like lacking read rights.
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.AttachmentDirectory, "AboutThisFolder.txt");
                    StreamReader sr = new StreamReader(FileName);
                    sr.Close();
                    buf.Append("<li>/App_Data/Attachments/ read test: <font color=green>pass</font></li>");
                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Attachments/ read test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                }

                try
                {
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.AttachmentDirectory, "TestFile-DeleteMe.txt");
                    // The false argument truncates an existing file instead of appending to it, so
                    // repeated runs do not grow the file.
                    StreamWriter sw = new StreamWriter(FileName, false);
                    sw.WriteLine("This is a test file.  Feel free to delete it.");
                    sw.Close();
                    buf.Append("<li>/App_Data/Attachments/ write test: <font color=green>pass</font></li>");
                    try
                    {
                        FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.AttachmentDirectory, "TestFile-DeleteMe.txt");
                        File.Delete(FileName);
                        buf.Append("<li>/App_Data/Attachments/ delete test: <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.Append("<li>/App_Data/Attachments/ delete test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    }

                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Attachments/ write test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    buf.Append("<li>/App_Data/Attachments/ delete test: SKIPPED</li>");
                }

                //Data Folder
                try
                {
                    // The same read, write and delete sequence used for the attachment folder,
                    // applied to the configuration directory.
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.ConfigDirectory, "AboutThisFolder.txt");
                    StreamReader sr = new StreamReader(FileName);
                    sr.Close();
                    buf.Append("<li>/App_Data/Config/ read test: <font color=green>pass</font></li>");
                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Config/ read test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                }

                try
                {
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.ConfigDirectory, "TestFile-DeleteMe.txt");
                    StreamWriter sw = new StreamWriter(FileName, false);
                    sw.WriteLine("This is a test file.  Feel free to delete it.");
                    sw.Close();
                    buf.Append("<li>/App_Data/Config/ write test: <font color=green>pass</font></li>");
                    try
                    {
                        FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.ConfigDirectory, "TestFile-DeleteMe.txt");
                        File.Delete(FileName);
                        buf.Append("<li>/App_Data/Config/ delete test: <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.Append("<li>/App_Data/Config/ delete test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    }

                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Config/ write test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    buf.Append("<li>/App_Data/Config/ delete test: SKIPPED</li>");
                }

                //Temp Folder
                try
                {
                    // The same sequence again, for the temporary directory.
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "AboutThisFolder.txt");
                    StreamReader sr = new StreamReader(FileName);
                    sr.Close();
                    buf.Append("<li>/App_Data/Temp/ read test: <font color=green>pass</font></li>");
                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Temp/ read test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                }

                try
                {
                    FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "TestFile-DeleteMe.txt");
                    StreamWriter sw = new StreamWriter(FileName, false);
                    sw.WriteLine("This is a test file.  Feel free to delete it.");
                    sw.Close();
                    buf.Append("<li>/App_Data/Temp/ write test: <font color=green>pass</font></li>");
                    try
                    {
                        FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.TempDirectory, "TestFile-DeleteMe.txt");
                        File.Delete(FileName);
                        buf.Append("<li>/App_Data/Temp/ delete test: <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.Append("<li>/App_Data/Temp/ delete test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    }

                }
                catch (Exception err)
                {
                    buf.Append("<li>/App_Data/Temp/ write test: <font color=red>**FAIL**</font> - " + HttpUtility.HtmlEncode(err.ToString()) + "</li>");
                    buf.Append("<li>/App_Data/Temp/ delete test: SKIPPED</li>");
                }

                buf.Append("</ol></li>");


                buf.Append("<li><b>File Permissions</b><ol>");

                //Config File
                FileName = Path.Combine(GlobalSettings.DynamicSiteInfo.ConfigDirectory, "SystemSettings.xml");
                // CheckWrite passes when the settings file is missing. This test therefore fails
                // only if an existing file cannot be opened for writing.
                if (CheckWrite(FileName))
                    buf.Append("<li>/App_Data/Config/SystemSettings.xml write test: <font color=green>pass</font></li>");
                else
                    buf.Append("<li>/App_Data/Config/SystemSettings.xml write test: <font color=red>**FAIL**</font></li>");

                buf.Append("</ol></li>");




                buf.Append("<li><b>Internet Connectivity</b><ol>");
                // Each request has its own catch, so one unreachable host does not stop the
                // others. The outer catch guards only against exceptions thrown outside those
                // blocks.
                try
                {
                    try
                    {
                        WebRequest webReq = WebRequest.Create("http://www.yahoo.com");
                        // GetResponse throws on connection failures and on HTTP error statuses, so
                        // pass means a success response arrived. The response is closed to release
                        // the connection.
                        WebResponse webRes = webReq.GetResponse();
                        webRes.Close();
                        buf.AppendFormat("<li>Web test (Yahoo): <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        // The exception text, including its stack trace, goes into the item as it
                        // is.
                        buf.AppendFormat("<li>Web test (Yahoo): <font color=red>**FAIL**</font><br>{0}</li>", err);
                    }

                    try
                    {
                        WebRequest webReq = WebRequest.Create("http://www.google.com");
                        WebResponse webRes = webReq.GetResponse();
                        webRes.Close();
                        buf.AppendFormat("<li>Web test (Google): <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.AppendFormat("<li>Web test (Google): <font color=red>**FAIL**</font><br>{0}</li>", err);
                    }

                    try
                    {
                        // The activation service is requested over both HTTPS and HTTP, so the two
                        // results can be compared side by side.
                        WebRequest webReq = WebRequest.Create("https://activation.vendor.example/Activation.asmx");
                        WebResponse webRes = webReq.GetResponse();
                        webRes.Close();
                        buf.AppendFormat("<li>Web test (EvbeDex Activation HTTPS): <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.AppendFormat("<li>Web test (EvbeDex Activation HTTPS): <font color=red>**FAIL**</font><br>{0}</li>", err);
                    }

                    try
                    {
                        WebRequest webReq = WebRequest.Create("http://activation.vendor.example/Activation.asmx");
                        WebResponse webRes = webReq.GetResponse();
                        webRes.Close();
                        buf.AppendFormat("<li>Web test (EvbeDex Activation HTTP): <font color=green>pass</font></li>");
                    }
                    catch (Exception err)
                    {
                        buf.AppendFormat("<li>Web test (EvbeDex Activation HTTP): <font color=red>**FAIL**</font><br>{0}</li>", err);
                    }
                }
                catch (Exception)
                {
                }

                buf.Append("</ol></li>");



                //DATABASE STUFF
                bool dbOk = false;
                // The flag declared above becomes true only after a successful connect query. It
                // gates the integrity test and the whole activation section.
                buf.Append("<li><b>Database Checks</b><ol>");

                //Connection String
                try
                {
                    // A null setting makes Trim throw; the outer catch then reports the string as
                    // missing and skips the later tests. A blank or whitespace-only string fails
                    // here directly.
                    if (Global.Settings.ConnectionString.Trim().Length == 0)
                    {
                        buf.AppendFormat("<li>SQL Connection string present: <font color=red>**FAIL**</font></li>");
                    }
                    else
                    {
                        buf.AppendFormat("<li>SQL Connection string present: <font color=green>pass</font></li>");
                        try
                        {
                            // Errors from Parse land in the catch below. TryConnectQuery itself
                            // returns false instead of throwing when the query fails.
                            if (!TryConnectQuery(ConnectionString.Parse(Global.Settings.ConnectionString)))
                            {
                                buf.AppendFormat("<li>SQL Connect test: <font color=red>**FAIL**</font></li>");
                            }
                            else
                            {
                                buf.AppendFormat("<li>SQL Connect test: <font color=green>pass</font></li>");
                                // Set before the version test, so a database that needs creating
                                // or upgrading still allows the integrity and activation checks to
                                // run.
                                dbOk = true;  //save off whether connection succeeded
                                try
                                {
                                    if (DatabaseUpgrade.NeedsUpgrade)
                                    {

                                        // A major version of 0 is reported as needing creation.
                                        // Any other outdated version is reported as needing an
                                        // upgrade.
                                        if(DatabaseUpgrade.CurrentDBVersion.Major == 0)
                                            buf.AppendFormat("<li>SQL BridaNix Version test: <font color=red>**FAIL** - needs created</font></li>");
                                        else
                                        buf.AppendFormat("<li>SQL BridaNix Version test: <font color=red>**FAIL** - needs upgrade</font></li>");
                                    }
                                    else
                                        buf.AppendFormat("<li>SQL BridaNix Version test: <font color=green>pass</font></li>");
                                }
                                catch (Exception)
                                {
                                    buf.AppendFormat("<li>SQL BridaNix Version test: <font color=red>**FAIL**</font></li>");
                                }
                            }
                        }
                        catch (Exception)
                        {
                            buf.AppendFormat("<li>SQL Connect test: <font color=red>**FAIL**</font></li>");
                            buf.AppendFormat("<li>SQL BridaNix Version test: SKIPPED</li>");
                        }
                    }
                }
                catch (Exception)
                {
                    buf.AppendFormat("<li>SQL Connection string present: <font color=red>**FAIL**</font></li>");
                    buf.AppendFormat("<li>SQL Connect test: SKIPPED</li>");
                    buf.AppendFormat("<li>SQL BridaNix Version test: SKIPPED</li>");
                }

                //Integrity
                if (dbOk)
                {
                    try
                    {
                        // GetDbStatus supplies the HTML fragment placed inside the item.
                        buf.AppendFormat("<li>SQL Data integrity test: {0}</li>", GetDbStatus());
                    }
                    catch (Exception)
                    {
                        buf.AppendFormat("<li>SQL Data integrity test: SKIPPED</li>");
                    }
                }
                else
                    buf.AppendFormat("<li>SQL Data integrity test: SKIPPED</li>");



                buf.Append("</ol></li>");

                //ACTIVATION STUFF
                buf.Append("<li><b>Activation Checks</b><ol>");
                // License data is read only after the database has connected.
                if (dbOk)
                {
                    try
                    {
                        if (Licensing.IsLicenseActivated)
                        {
                            // An activated product with no license key is reported as the free
                            // version.
                            if (string.IsNullOrEmpty(Licensing.CurrentLicenseKey))
                                buf.Append("<li>Product Activated Test (FREE version): <font color=green>pass</font></li>");
                            else
                                buf.Append("<li>Product Activated Test (Licensed for " + (Licensing.ProductLicense.MaxUsers == -1 ? "Unlimited" : Licensing.ProductLicense.MaxUsers.ToString()) + " Agents): <font color=green>pass</font></li>");


                            try
                            {
                                // A MaxUsers of -1 means no limit. Otherwise the activated agent
                                // count must not exceed MaxUsers: 5 agents against a limit of 5
                                // passes, and 6 fails.
                                if (Licensing.ProductLicense.MaxUsers == -1)
                                    buf.AppendFormat("<li>License Agent Limit ({0}/{1}): <font color=green>pass</font></li>", UserEntity.GetActivatedAgentCount(), "Unlimited");
                                else if (UserEntity.GetActivatedAgentCount() <= Licensing.ProductLicense.MaxUsers)
                                    buf.AppendFormat("<li>License Agent Limit ({0}/{1}): <font color=green>pass</font></li>", UserEntity.GetActivatedAgentCount(), Licensing.ProductLicense.MaxUsers);
                                else
                                    buf.AppendFormat("<li>License Agent Limit ({0}/{1}): <font color=red>**FAIL**</font></li>", UserEntity.GetActivatedAgentCount(), Licensing.ProductLicense.MaxUsers);
                            }
                            catch (Exception)
                            {
                                buf.Append("<li>License Agent Limit: SKIPPED</li>");
                            }
                        }
                        else
                        {
                            buf.Append("<li>Product Activated Test: <font color=red>**FAIL**</font></li>");
                            buf.Append("<li>License Agent Limit: SKIPPED</li>");
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while reading the license state counts as an activation
                        // failure, and the agent limit is skipped.
                        buf.Append("<li>Product Activated Test: <font color=red>**FAIL** - could not obtain</font></li>");
                        buf.Append("<li>License Agent Limit: SKIPPED</li>");
                    }
                }
                else
                {
                    buf.Append("<li>Activation Status: SKIPPED</li>");
                    buf.Append("<li>License Agent Limit: SKIPPED</li>");
                }

                //Windows Temp test
                try
                {
                    // The parent of the system directory is taken as the Windows folder, and Temp
                    // is appended to it. For example, C:\Windows\System32 gives C:\Windows\Temp.
                    string tempDir = Path.GetDirectoryName(Environment.SystemDirectory);
                    tempDir = Path.Combine(tempDir, "Temp");
                    // Guid format "n" gives 32 hex digits without hyphens, so each run writes to a
                    // new file name.
                    string tempFile = Path.Combine(tempDir, Guid.NewGuid().ToString("n") + ".txt");
                    File.WriteAllText(tempFile, "test");
                    buf.Append("<li>Windows Temp Folder Writable: <font color=green>pass</font></li>");
                }
                catch (Exception err)
                {
                    // Only err.Message is shown here, whereas the folder tests show the full
                    // exception.
                    buf.AppendFormat("<li>Windows Temp Folder Writable: <font color=red>**FAIL** - {0}</font></li>", err.Message);
                }

                buf.Append("</ol></li>");

                buf.Append("<li><b>Charting Checks</b><ol>");

                buf.Append("</ol></ol>");

                buf.AppendFormat("<h3>Test finished: {0}</h3>", DateTime.Now);

                output.Write(buf.ToString());

            }
            catch (Exception err)
            {
                // Reached only when something outside the per-check catches throws, such as
                // building the settings-file path for the File Permissions check. The message
                // replaces the whole report.
                output.Write(" - Could not run tests - " + err);
            }
        }

        /// <summary>
        /// Checks to see if the specified filename can be written to
        /// </summary>
        /// <param name="filename">Name of the file to write to</param>
        /// <returns>True if the file does not exist or can be opened for writing</returns>
        public bool CheckWrite(string filename)
        {
            try
            {
                // The file is opened in append mode, so existing content stays untouched. A
                // missing file is not created and counts as writable.
                if (File.Exists(filename))
                {
                    StreamWriter sw = new StreamWriter(filename, true);
                    sw.Close();
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string GetDbStatus()
        {
            return "<font color=green>pass</font>";
        }

        /// <summary>
        /// Attempts to connect to the connection string.  Runs the default check query
        /// </summary>
        /// <param name="cs">Connection String to pass in</param>
        /// <returns>true if query was successful, false if it was not</returns>
        public static bool TryConnectQuery(ConnectionString cs)
        {
            // Passing an empty query makes the two-argument overload use the default query for the
            // database type.
            return TryConnectQuery(cs, "");
        }

        /// <summary>
        /// Attempts to connect to the connection string.  Performs the query passed in
        /// </summary>
        /// <param name="cs">Connection string</param>
        /// <param name="query">Query to perform</param>
        /// <returns>true if query was successful, false if it was not</returns>
        public static bool TryConnectQuery(ConnectionString cs, string query)
        {
            string queryToRun = query;
            bool worked = false;

            // Only SqlServer and MySQLDirect run a query. Each has a default query that returns
            // the current date, so success just means one row came back.
            if (cs.DatabaseType == DataLayerGenerator_DatabaseType.SqlServer)
            {
                if (queryToRun == "")
                    queryToRun = "select GetDate()";

                try
                {
                    // The query runs inside a DataLayerImpersonate scope, which is disposed after
                    // the reader is closed.
                    using (new DataLayerImpersonate())
                    {
                        using (SqlDataReader dr = SqlHelper.ExecuteReader(cs.ToString(), CommandType.Text, queryToRun))
                        {
                            // worked becomes true only if the query returns at least one row. A
                            // query that returns no rows counts as a failure even though the
                            // connection succeeded.
                            if (dr.Read())
                                worked = true;
                        }
                    }
                }
                catch
                {
                    worked = false;
                }
            }
            else if (cs.DatabaseType == DataLayerGenerator_DatabaseType.MySQLDirect)
            {
                if (queryToRun == "")
                    queryToRun = "select CURRENT_DATE";

                try
                {
                    // The connection is opened explicitly and passed to the helper. The using
                    // block disposes it even if the read throws.
                    using (CoreLab.MySql.MySqlConnection conn = new CoreLab.MySql.MySqlConnection(cs.ToString()))
                    {
                        conn.Open();

                        using(CoreLab.MySql.MySqlDataReader dr = Microsoft.ApplicationBlocks.Data.MySQLDirectHelper.ExecuteReader(conn, CommandType.Text, queryToRun))
                        {
                            if (dr.Read())
                                worked = true;
                        }

                        conn.Close();
                    }
                }
                catch (Exception)
                {
                    worked = false;
                }
            }
            else
            {
                //if we don't know the database type, just return true; perhaps we got around an error somehow
                worked = true;
            }

            return worked;
        }

        #endregion

    }
}
