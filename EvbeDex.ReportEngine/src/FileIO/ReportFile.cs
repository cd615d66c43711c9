using System;
using System.IO;

namespace EvbeDex.ReportEngine.FileIO
{
    #region ReportFile

    /// <summary>
    /// Evbedex ReportFile class representing file writing and reading.
    /// </summary>
    public class ReportFile
    {
        #region Class Variables

        private string path;
        private string filename;
        private int timeout;
        private StreamWriter sw;
        private StreamReader sr;

        #endregion
        #region Constructor

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public ReportFile()
        {
            // Files are created under the engine's temporary directory unless Path is changed.
            path = ReportingEngine.TemporaryDirectory;
            filename = "";
            timeout = 0;
        }
        #endregion
       
        #region Properties

        /// <summary>
        /// Gets and sets the path that the file lays
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// Gets and sets the streamwriter object for the file.
        /// </summary>
        public StreamWriter SW
        {
            get { return sw; }
            set { sw = value; }
        }

        /// <summary>
        /// Gets and sets the streamreader for the file.
        /// </summary>
        public StreamReader SR
        {
            get { return sr; }
            set { sr = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function will create the engines file.
        /// </summary>
        /// <param name="fileContents">string representing the csv file's contents.</param>
        public void CreateCSVFile(string fileContents)
        {
            FileRandomizer fr = new FileRandomizer();

            timeout = 0;
            // Up to 1000 new names are tried. If every one exists, the last one is overwritten
            // anyway.
            filename = fr.GenerateFileName("ST-CSV") + ".csv";
            string fullActualName = System.IO.Path.Combine(path, filename);
            while (File.Exists(fullActualName) && timeout != 1000)
            {
                filename = fr.GenerateFileName("ST-CSV") + ".csv";
                fullActualName = System.IO.Path.Combine(path, filename);
                timeout++;   
            }

            // The file name is kept in the filename field, so the overload of GetCSVFile that
            // takes no argument can read back this file.
            sw = new StreamWriter(fullActualName);
            sw.WriteLine(fileContents);
            sw.Close();
        }

        /// <summary>
        /// This function will return the CSV file to download.
        /// </summary>
        /// <returns>string</returns>
        public string GetCSVFile()
        {
            string fullName = System.IO.Path.Combine(path, filename);
            if (File.Exists(fullName))
            {
                sr = new StreamReader(fullName);
                string contents = sr.ReadToEnd();
                sr.Close();
                return contents;
            }
            // On failure this returns a fixed message string rather than throwing, so callers
            // cannot tell it apart from file content just by the type.
            return "Invalid CSV File!";
        }

        /// <summary>
        /// This function will return the CSV file to download.
        /// </summary>
        /// <returns>string</returns>
        public string GetCSVFile(string fileName)
        {
            string fullName = System.IO.Path.Combine(path, fileName);
            // The containment check stops a caller-supplied name such as "..\x" or a rooted path
            // from reading outside Path.
            if (IsWithinPath(fullName) && File.Exists(fullName))
            {
                sr = new StreamReader(fullName);
                string contents = sr.ReadToEnd();
                sr.Close();
                return contents;
            }
            return "Invalid CSV File!";
        }

        /// <summary>
        /// This function will create the engines file.
        /// </summary>
        /// <param name="fileContents">string representing the tab file's contents.</param>
        public void CreateTABFile(string fileContents)
        {
            FileRandomizer fr = new FileRandomizer();

            timeout = 0;
            filename = fr.GenerateFileName("ST-TAB") + ".txt";
            string fullActualName = System.IO.Path.Combine(path, filename);
            while (File.Exists(fullActualName) && timeout != 1000)
            {
                filename = fr.GenerateFileName("ST-TAB") + ".txt";
                fullActualName = System.IO.Path.Combine(path, filename);
                timeout++;
            }

            sw = new StreamWriter(fullActualName);
            sw.WriteLine(fileContents);
            sw.Close();
        }

        /// <summary>
        /// This function will return the TAB file to download.
        /// </summary>
        /// <returns>string</returns>
        public string GetTABFile()
        {
            string fullName = System.IO.Path.Combine(path, filename);
            if (File.Exists(fullName))
            {
                sr = new StreamReader(fullName);
                string contents = sr.ReadToEnd();
                sr.Close();
                return contents;
            }
            return "Invalid TAB File!";
        }

        /// <summary>
        /// This function will return the TAB file to download.
        /// </summary>
        /// <returns>string</returns>
        public string GetTABFile(string fileName)
        {
            string fullName = System.IO.Path.Combine(path, fileName);
            if (IsWithinPath(fullName) && File.Exists(fullName))
            {
                sr = new StreamReader(fullName);
                string contents = sr.ReadToEnd();
                sr.Close();
                return contents;
            }
            return "Invalid TAB File!";
        }

        /// <summary>
        /// Determines whether the given file lies inside the file path.
        /// </summary>
        /// <param name="fullName">The combined file name.</param>
        /// <returns>bool</returns>
        private bool IsWithinPath(string fullName)
        {
            // An empty or null Path resolves against the current working directory.
            string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            string separator = System.IO.Path.DirectorySeparatorChar.ToString();
            // The trailing separator stops a sibling folder with the same prefix, such as "temp2"
            // next to "temp", from passing the check.
            if (!basePath.EndsWith(separator))
            {
                basePath += separator;
            }
            string target = System.IO.Path.GetFullPath(fullName);
            // The comparison ignores case, which matches Windows file system behavior.
            return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
    }
    #endregion
}
