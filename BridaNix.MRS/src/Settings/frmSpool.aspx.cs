using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Lists the messages waiting in the mail spool: with "dir=in" the incoming folders (IN-&lt;account&gt;
    /// and In-Failed), otherwise the outgoing one (Out, with its Failed folder). A message opens in
    /// frmSpoolMessage.
    /// </summary>
    public class frmSpool : CustomPage
    {
        protected ButtonBarIcon RefreshIcon;
        protected HyperGrid SpoolGrid;

        private class SpoolFile
        {
            public string Name { get; set; }
            public string Folder { get; set; }
            public string Size { get; set; }
            public string TimeInSpool { get; set; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                BindGrid();
        }

        protected void RefreshIcon_Click(object sender, EventArgs e)
        {
            BindGrid();
        }

        private void BindGrid()
        {
            bool incoming = Request.QueryString["dir"] == "in";
            DirectoryInfo spool = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.SpoolDirectory);
            List<FileInfo> files = new List<FileInfo>();
            if (spool.Exists)
            {
                foreach (DirectoryInfo dir in spool.GetDirectories())
                {
                    if (dir.Name.StartsWith("in", StringComparison.OrdinalIgnoreCase) == incoming)
                        files.AddRange(dir.GetFiles("*", SearchOption.AllDirectories));
                }
            }

            DateTime now = DateTime.UtcNow;
            SpoolGrid.Columns.Clear();
            SpoolGrid.Columns.Add(new HGUrlColumn("Name", "javascript:PopupWindow('" + WebPath.VirtualAppPath + "Settings/frmSpoolMessage.aspx?filename={0}',800,600)") { UrlEncode = true });
            SpoolGrid.DoubleClickUrlColumn = SpoolGrid.LastColumn as HGUrlColumn;
            SpoolGrid.Columns.Add(new HGDataColumn("Name", GlobalStrings.Filename) { HtmlEncode = true });
            SpoolGrid.Columns.Add(new HGDataColumn("Folder", GlobalStrings.Folder) { HtmlEncode = true });
            SpoolGrid.Columns.Add(new HGDataColumn("Size", GlobalStrings.Size));
            SpoolGrid.Columns.Add(new HGDataColumn("TimeInSpool", Strings.Settings.frmSpool.TimeInSpool));
            SpoolGrid.QuickBind(files.OrderBy(f => f.CreationTimeUtc).Select(f => new SpoolFile
            {
                Name = f.Name,
                Folder = f.Directory.FullName.Substring(spool.FullName.Length).Trim(Path.DirectorySeparatorChar),
                Size = f.Length.ToString("N0") + " B",
                TimeInSpool = (now - f.CreationTimeUtc).ToString(@"d\.hh\:mm\:ss")
            }));
        }
    }
}
