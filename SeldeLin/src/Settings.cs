/*
 * Loads and saves application settings as JSON in Settings.json next to the assembly, using
 * Newtonsoft.Json. Load seeds Settings.json from Settings_Default.json when it is missing. If
 * reading or parsing fails, Load tries the default once more and finally falls back to built-in
 * defaults. AppSettingsData normalises values in its accessors, and a static lock serialises Load
 * and Save across instances.
 */
using System;
using System.Configuration.Install;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace SeldeLin
{
    /// <summary>
    ///     Accessors for settings data
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// Static, so every AppSettings instance, including the separate one in CalriFen's
        /// constructor, shares the file lock.
        /// </summary>
        public static object Locker = new object();
        public AppSettingsData Data = new AppSettingsData();

        /// <summary>
        ///     Map a filename to a full path in the application directory
        /// </summary>
        /// <param name="filename">Filename to map</param>
        /// <returns>Full path of the file</returns>
        public static string MapPath(string filename)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(AppSettings).Assembly.Location), filename);
        }

        /// <summary>
        ///     Load settings from a text file
        /// </summary>
        public void Load()
        {
            lock (Locker)
            {
                try
                {
                    // Copies the default only when Settings.json is absent, so an existing file is
                    // not overwritten on this path.
                    if (File.Exists(MapPath("Settings.json")) == false &&
                        File.Exists(MapPath("Settings_Default.json")) == true)
                    {
                        File.Copy(MapPath("Settings_Default.json"), MapPath("Settings.json"));
                    }
                    Data = JsonConvert.DeserializeObject<AppSettingsData>(File.ReadAllText(MapPath("Settings.json")));
                    // A file containing only null deserialises to null; throwing sends it down the
                    // same recovery path as a parse error.
                    if (Data == null)
                    {
                        throw new InvalidDataException("Settings.json holds no settings.");
                    }
                }
                catch (Exception ex)
                {
                    try
                    {
                        // File.Copy without the overwrite flag throws if Settings.json already
                        // exists, which leads to the built-in defaults below; the copy and reread
                        // succeed only when the file is missing.
                        if (File.Exists(MapPath("Settings_Default.json")) == true)
                        {
                            File.Copy(MapPath("Settings_Default.json"), MapPath("Settings.json"));
                        }
                        Data = JsonConvert.DeserializeObject<AppSettingsData>(File.ReadAllText(MapPath("Settings.json")));
                        if (Data == null)
                        {
                            throw new InvalidDataException("Settings.json holds no settings.");
                        }
                    }
                    catch (Exception ex2)
                    {
                        // Last resort: the AppSettingsData constructor defaults, for example port
                        // 9999 and virtual path /; nothing is written to disk.
                        Data = new AppSettingsData();
                    }
                }
            }
        }

        /// <summary>
        ///     Save settings to a text file
        /// </summary>
        public void Save()
        {
            lock (Locker)
            {
                // Writes indented JSON over the whole file; if CalriFen's watcher is armed, this
                // write schedules a reload.
                File.WriteAllText(MapPath("Settings.json"), JsonConvert.SerializeObject(Data, Formatting.Indented));
            }
        }
    }


    /// <summary>
    ///     Data description of application settings
    /// </summary>
    public class AppSettingsData
    {
        private string _applicationPath = @"..\MRS";
        private string _boundIpAddress = "";
        private string _virtualPath = "/";
        /// <summary>
        /// Newtonsoft runs this constructor first, so these values remain for any property missing
        /// from the JSON.
        /// </summary>
        public AppSettingsData()
        {
            ServiceName = "EvbeDexWebServer";
            ServiceDescription = "EvbeDex Web Server";
            ApplicationPath = @"..\MRS";
            VirtualPath = "/";
            BoundIpAddress = "";
            BoundPort = 9999;
            Enabled = true;
            StartMode = "Automatic";
        }

        public string StartMode { get; set; }
        public bool Enabled { get; set; }
        public string ServiceName { get; set; }
        public string ServiceDescription { get; set; }

        public string ApplicationPath
        {
            get
            {
                // A relative value is resolved against the assembly's folder: ..\MRS with the
                // assembly in C:\Svc\bin gives C:\Svc\MRS.
                if (Path.IsPathRooted(_applicationPath))
                {
                    return _applicationPath;
                }
                else
                {
                    return
                        Path.GetFullPath(Path.Combine(
                            Path.GetDirectoryName(typeof(AppSettings).Assembly.Location), _applicationPath));
                }
            }
            set { _applicationPath = value; }
        }

        public string VirtualPath
        {
            get
            {
                var path = _virtualPath;
                // Wraps the stored value in slashes: app becomes /app/, and an empty value becomes
                // /.
                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }
                if (!path.EndsWith("/"))
                {
                    path = path + "/";
                }
                return path;
            }
            set { _virtualPath = value; }
        }

        public string BoundIpAddress
        {
            get { return _boundIpAddress; }
            set
            {
                // Empty text clears the binding; anything IPAddress.TryParse rejects, including
                // null, is stored as empty, so StartWebServer then listens on all interfaces.
                if (value == "")
                {
                    _boundIpAddress = "";
                    return;
                }
                IPAddress temp;
                _boundIpAddress = IPAddress.TryParse(value ?? "", out temp) ? value : "";
            }

        }
        public int BoundPort { get; set; }
    }
}
