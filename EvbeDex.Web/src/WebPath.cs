using System;
using System.Web;
using System.Text;
using System.Globalization;

namespace EvbeDex.Web
{
	/// <summary>
	/// Contains static properties and methods for returning the physical and virtual (relative and absolute)
	/// locations of the web application.  It also has utilitiies for combining virtual paths.  Some
	/// examples are: (in all examples assume virtualRoot="/MYApp/" and physicalRoot="D:\Websites\MYApp\")
	///  - Properties:  VirtualRootPath -> /MYApp/
	///                 VirtualRootPathNS -> /MYApp
	///                 PhysicalRootPath -> D:\Websites\MYApp\
	///                 PhysicalSkinPath -> D:\Websites\MYApp\App_Themes\
	///                 HttpAbsoluteRootPath -> http://www.mydomain.example/MYApp/
	///                 HttpAbsoluteRootPathNS -> http://www.mydomain.example/MYApp
	///  - Methods:  Combine("~/", "Skins", "MySkin") -> /MYApp/Skins/MySkin
	/// </summary>
	public sealed class WebPath
	{
		/// <summary>
		/// Returned by the MachineName property when no machine name is available
		/// </summary>
		public const string NOMACHINENAME = "NOMACHINENAMEAVAILABLE";
		private WebPath()
		{
		}
		#region REVISED PROPERTIES AND METHODS
		/// <summary>
		/// Used to ensure that any lazy creation of paths happens now instead of when the first user uses this object
		/// </summary>
		public static void EnsureAllCreated()
		{
			// Only the first complete run sets the flag; a concurrent call may read the paths
			// again, which just repeats the same lazy work.
			if (created)
				return;
			// Each read fills or refreshes a cached value while a request is available; the locals
			// exist only to force the getters to run.
			string x = VirtualAppPath;
			string y = PhysicalAppPath;
			string z = PhysicalRootPath;
			string a = HttpAbsoluteRootPath;
			string b = HttpAbsoluteRootPathNS;
			// The absolute-URL getters need HttpContext.Current, so this method must be called
			// during a request, not from a background thread.
			string c = HttpAbsoluteRootPathNoVirtualNS;
			created = true;
		}
		static bool created = false;
		/// <summary>
		/// Returns the machine name if available.  Otherwise, it returns NOMACHINENAME
		/// </summary>
		public static string MachineName
		{
			get
			{
				try
				{
					// Environment.MachineName can throw when the name cannot be read; this getter
					// never throws and falls back to NOMACHINENAME.
					return System.Environment.MachineName;
				}
				catch
				{
					return NOMACHINENAME;
				}
			}
		}
		/// <summary>
		/// Ex: Combine("~/", "Skins", "MySkin") -> /MYApp/Skins/MySkin
		/// </summary>
		public static string Combine(params string[] items)
		{
			// Items are joined with single forward slashes. Null, "/" and "\" items are dropped,
			// and one leading separator is cut from each item. Example: ("~/", "Skins", "/MySkin")
			// gives "~/Skins/MySkin", which becomes "/MYApp/Skins/MySkin".
			StringBuilder sb = new StringBuilder();
			foreach (string s in items)
			{
				string part = s;
				if (part == null)
					part = string.Empty;
				if (part.StartsWith("/") || part.StartsWith(@"\"))
				{
					if (part.Length > 1)
						part = part.Substring(1);
					else
						part = string.Empty;
				}
				if (!string.IsNullOrEmpty(part))
				{
					// No slash is added after a part that already ends in '/' or '\', so "~/"
					// followed by "Skins" gives "~/Skins", not "~//Skins".
					if (sb.Length > 0 && sb[sb.Length - 1] != '/' && sb[sb.Length - 1] != '\\')
						sb.Append('/');
					sb.Append(part);
				}
			}
			// Only a result longer than two characters is expanded. Combine("~/") alone returns
			// "~/" unchanged, and a "~" that is not at the start is left as text.
			if (sb.Length > 2 && sb[0] == '~' && sb[1] == '/')
			{
				sb.Remove(0, 2);
				// VirtualAppPath ends in '/', so it replaces the removed "~/" exactly.
				sb.Insert(0, VirtualAppPath);
			}
			return sb.ToString();
		}
		/// <summary>
		/// C:\mailboxfiles\  (ending with a backslash)
		/// </summary>
		public static string PhysicalRootPath
		{
			get
			{
				// An empty string marks "not yet computed". MapPath needs a live HttpContext on
				// the first read; after that the cached value is served without one.
				if (physicalRootPath.Length == 0)
				{
					physicalRootPath = HttpContext.Current.Server.MapPath("~/").Replace('/', '\\');
					if (!physicalRootPath.EndsWith("\\"))
						physicalRootPath += "\\";
				}
				return physicalRootPath;
			}
		}
		/// <summary>
		/// C:\mailboxfiles  (not ending with a backslash)
		/// </summary>
		public static string PhysicalRootPathNS
		{
			get
			{
				string path = PhysicalRootPath;
				// The path always ends in '\', so removing the last character strips exactly that
				// separator.
				if (path == @"\")
					return "";
				return path.Substring(0, path.Length - 1);
			}
		}
		static string physicalRootPath = "";

		/// <summary>
		/// C:\mailboxfiles\  (ending with a backslash)
		/// </summary>
		public static string PhysicalAppPath
		{
			get
			{
				if (physicalAppPath.Length == 0)
				{
					// BaseDirectory works without a request, unlike PhysicalRootPath, so this path
					// is also available at startup and in background code.
					physicalAppPath = AppDomain.CurrentDomain.BaseDirectory.Replace('/', '\\');
					if (!physicalAppPath.EndsWith("\\"))
						physicalAppPath += "\\";
				}
				return physicalAppPath;
			}
		}
		/// <summary>
		/// C:\mailboxfiles  (not ending with a backslash)
		/// </summary>
		public static string PhysicalAppPathNS
		{
			get
			{
				string path = PhysicalAppPath;
				if (path == @"\")
					return "";
				return path.Substring(0, path.Length - 1);
			}
		}
		static string physicalAppPath = "";

		/// <summary>
		/// C:\mailboxfiles\RadControls\Spell\TDF\  (ending with a backslash)
		/// </summary>
		public static string PhysicalSpellPath
		{
			get
			{
				return PhysicalAppPath + @"RadControls\Spell\TDF\";
			}
		}
		/// <summary>
		/// C:\mailboxfiles\App_Themes\
		/// </summary>
		public static string PhysicalSkinPath
		{
			get
			{
				return PhysicalAppPath + @"App_Themes\";
			}
		}
		/// <summary>
		/// C:\mailboxfiles\AppData\Archives\  (ending with a backslash)
		/// </summary>
		public static string PhysicalArchivesPath
		{
			get
			{
				return PhysicalAppPath + @"App_Data\Archives\";
			}
		}
		/// <summary>
		/// C:\mailboxfiles\AppData\Archives  (not ending with a backslash)
		/// </summary>
		public static string PhysicalArchivesPathNS
		{
			get
			{
				return PhysicalAppPath + @"App_Data\Archives";
			}
		}
		/// <summary>
		/// c:\Archive\  (ending with a backslash)
		/// </summary>
		public static string physicalArchivePath
		{
			get
			{
				return @"C:\Archive\";
			}
		}
		/// <summary>
		/// C:\mailboxfiles\App_Data\Archive  (not ending with a backslash)
		/// </summary>
		public static string physicalArchivePathNS
		{
			get
			{
				return PhysicalAppPath + @"App_Data\Archive";
			}
		}
		/// <summary>
		/// C:\Mailstore\Attachments\  (ending with a backslash)
		/// </summary>
		public static string PhysicalAttachmentsPath
		{
			get
			{
				return PhysicalAppPath + @"App_Data\Attachments\";
			}
		}
		/// <summary>
		/// C:\Mailstore\Attachments  (not ending with a backslash)
		/// </summary>
		public static string PhysicalAttachmentsPathNS
		{
			get
			{
				return PhysicalAppPath + @"App_Data\Attachments";
			}		
		}
		/// <summary>
		/// "/MYApp/Attachments/" -- always ends with a slash
		/// </summary>
		public static string VirtualAttachmentsPath
		{
			get
			{
				return VirtualAppPath + @"App_Data/Attachments/";
			}
		}
		/// <summary>
		/// "/MYApp/Attachments"
		/// </summary>
		public static string VirtualAttachmentsPathNS
		{
			get
			{
				return VirtualAppPathNS + @"/App_Data/Attachments";
			}
		}
		/// <summary>
		/// "/" -- always ends with a slash
		/// </summary>
		public static string VirtualAppPath
		{
			get
			{
				
				// With no request, the last path seen by any request is returned. This is "" if no
				// request has been served yet, so callers outside requests can get an empty root.
				if (HttpContext.Current != null && HttpContext.Current.Request != null)
				{
					// ApplicationPath is "/" at a site root and "/MYApp" under a virtual
					// directory; it is normalised here to start and end with '/'.
					string path = HttpContext.Current.Request.ApplicationPath;
					if (!path.StartsWith("/"))
						path = "/" + path;
					if (!path.EndsWith("/"))
						path += "/";
					lock (vplocker)
					{
						lastVirtualAppPath = path;
					}
					return path;
				}
				else
					return lastVirtualAppPath;
			}
		}
		static object vplocker = new object();
		static string lastVirtualAppPath = "";

		/// <summary>
		/// "" or "/MYApp"
		/// </summary>
		public static string VirtualAppPathNS
		{
			get
			{
				string path = VirtualAppPath;
				// At the site root this returns "" rather than "/", so callers can append "/x"
				// without getting "//x".
				if (path == "/" || path.Length == 0)
					return "";
				return path.Substring(0, path.Length - 1);
			}
		}
		
		public static string ImagesPath(string theme)
		{
			return VirtualSkinPath + theme + "/Images/";
		}

		/// <summary>
		/// "/MYApp/App_Themes/" -- always ends in a slash
		/// </summary>
		public static string VirtualSkinPath
		{
			get
			{
				return VirtualAppPath + "App_Themes/";
			}
		}
		/// <summary>
		/// http://www.mydomain.example/MYApp/
		/// </summary>
		public static string HttpAbsoluteRootPath
		{
			get
			{
				string s = string.Empty;
				// Only port 80 is left out. An https request on 443 still gets ":443", and a plain
				// http request on another port keeps its port.
				if (HttpContext.Current.Request.Url.Port != 80)
					s = ":" + HttpContext.Current.Request.Url.Port.ToString(CultureInfo.InvariantCulture);

				// The scheme is taken from IsSecureConnection, not from the Url. Behind a proxy
				// that ends TLS, this reports http.
				if (HttpContext.Current.Request.IsSecureConnection)
					return "https://" + HttpContext.Current.Request.Url.Host + s + VirtualAppPath;
				else
					return "http://" + HttpContext.Current.Request.Url.Host + s + VirtualAppPath;
			}
		}
		/// <summary>
		/// http://www.mydomain.example/MYApp
		/// </summary>
		public static string HttpAbsoluteRootPathNS
		{
			get
			{
				string s = string.Empty;
				if (HttpContext.Current.Request.Url.Port != 80)
					s = ":" + HttpContext.Current.Request.Url.Port.ToString(CultureInfo.InvariantCulture);

				if (HttpContext.Current.Request.IsSecureConnection)
					return "https://" + HttpContext.Current.Request.Url.Host + s + VirtualAppPathNS;
				else
					return "http://" + HttpContext.Current.Request.Url.Host + s + VirtualAppPathNS;
			}
		}
		/// <summary>
		/// http://www.mydomain.example
		/// </summary>
		public static string HttpAbsoluteRootPathNoVirtualNS
		{
			get
			{
				string s = string.Empty;
				if (HttpContext.Current.Request.Url.Port != 80)
					s = ":" + HttpContext.Current.Request.Url.Port.ToString(CultureInfo.InvariantCulture);

				if (HttpContext.Current.Request.IsSecureConnection)
					return "https://" + HttpContext.Current.Request.Url.Host + s;
				else
					return "http://" + HttpContext.Current.Request.Url.Host + s;
			}
		}
		#endregion
	}
}
