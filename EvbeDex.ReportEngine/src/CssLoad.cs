using System.IO;

namespace EvbeDex.ReportEngine
{
    /// <summary>
    /// Loads a style sheet so that it can be written inline into the head of an e-mailed report.
    /// </summary>
    public class CssLoad
    {
        public CssLoad()
        {
            Path = "";
        }

        /// <summary>
        /// Full file path of the style sheet.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// A style element holding the style sheet, or an empty string when Path names no file.
        /// </summary>
        public string GetCssCode()
        {
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path))
                return "";
            return "<style type=\"text/css\">\r\n" + File.ReadAllText(Path) + "\r\n</style>";
        }
    }
}
