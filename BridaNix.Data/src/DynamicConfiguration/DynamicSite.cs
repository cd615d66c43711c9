/*
 * Reads per-site configuration from an XML file into DynamicSite objects, each holding host/port
 * bindings and named directory mappings, then picks the site whose binding matches the current
 * request's port and host. Each directory property resolves lazily on its first read. It looks up
 * the "UserData", "Dictionaries" or "GeoIP" mapping, takes that folder or a subfolder of it, or
 * falls back to a folder under the application's App_Data. The result is then cached.
 * DirectoryMappings must therefore be filled before any directory property is read, because later
 * changes to it are not seen by properties already resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbeDex.Web;
using System.Xml.Linq;
using System.IO;
using EvbeDex.Events;
using System.Web;

namespace BridaNix.Data.DynamicConfiguration
{
	public class DynamicSite
	{
		/// <summary>
		/// List of bindings that act as site identifiers
		/// </summary>
		public List<DynamicSiteBinding> Bindings = new List<DynamicSiteBinding>();

		/// <summary>
		/// Physical mappings of directories that may be stored outside of this directory
		/// </summary>
		public Dictionary<string, string> DirectoryMappings = new Dictionary<string, string>();

		/// <summary>
		/// Unique id of the site configuration
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// Caches for the lazily resolved directories: null means not yet resolved, and nothing
		/// shown resets them once set.
		/// </summary>
		private string _attachmentDirectory;
		private string _configDirectory;
		private string _geoIPDirectory;
		private string _logDirectory;
		private string _rawContentDirectory;
		private string _rootSiteDataDirectory;
		private string _spoolDirectory;
		private string _tempDirectory;
		private string _userResourcesDirectory;
		private string _userDictionaryDirectory;
		private string _dictionaryDirectory;

		public string RootSiteDataDirectory
		{
			get
			{
				if (_rootSiteDataDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_rootSiteDataDirectory = dir.HasValue() ? dir : (WebPath.PhysicalAppPath + @"App_Data"); 
				}

				return _rootSiteDataDirectory;
			}
		}
		
		public string SpoolDirectory
		{
			get
			{
				if (_spoolDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					// With a "UserData" mapping of D:\Sites\A this yields D:\Sites\A\Spool;
					// without the mapping it is App_Data\Spool under the application path.
					_spoolDirectory = dir.HasValue() ? Path.Combine(dir, "Spool") : (WebPath.PhysicalAppPath + @"App_Data\Spool"); 
				}

				return _spoolDirectory;
			}
		}

		public string DictionaryDirectory
		{
			get
			{
				if (_dictionaryDirectory == null)
				{
					// The "Dictionaries" mapping is used as the folder itself, not as a parent.
					// Without it, the fallback is the same App_Data\Dictionaries folder that
					// UserDictionaryDirectory falls back to.
					var dir = DirectoryMappings.GetValueOrDefault("Dictionaries");
					_dictionaryDirectory = dir.HasValue() ? dir : (WebPath.PhysicalAppPath + @"App_Data\Dictionaries"); 
				}

				return _dictionaryDirectory;
			}
		}
		
		public string UserDictionaryDirectory
		{
			get
			{
				if (_userDictionaryDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					// This comes from the "UserData" mapping, not "Dictionaries", so the two
					// dictionary folders differ only when "UserData" is mapped.
					_userDictionaryDirectory = dir.HasValue() ? Path.Combine(dir, "Dictionaries") : (WebPath.PhysicalAppPath + @"App_Data\Dictionaries"); 
				}

				return _userDictionaryDirectory;
			}
		}
		
		public string SpoolDirectoryOut
		{
			// Not cached, but recomputed on each read from the cached SpoolDirectory, for example
			// D:\Sites\A\Spool\Out.
			get { return Path.Combine(SpoolDirectory, "Out"); }
		}
		public string SpoolDirectoryOutFailed
		{
			// The embedded backslash adds two levels at once, for example
			// D:\Sites\A\Spool\Out\Failed.
			get { return Path.Combine(SpoolDirectory, @"Out\Failed"); }
		}
		
		public string UserResourcesDirectory
		{
			get
			{
				if (_userResourcesDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_userResourcesDirectory = dir.HasValue() ? Path.Combine(dir, "UserResources") : (WebPath.PhysicalAppPath + @"App_Data\UserResources"); 
				}

				return _userResourcesDirectory;
			}
		}
		
		public string RawContentDirectory
		{
			get
			{
				if (_rawContentDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_rawContentDirectory = dir.HasValue() ? Path.Combine(dir, "RawContent") : (WebPath.PhysicalAppPath + @"App_Data\RawContent"); 
				}

				return _rawContentDirectory;
			}
		}

		public string AttachmentDirectory
		{
			get
			{
				if (_attachmentDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_attachmentDirectory = dir.HasValue() ? Path.Combine(dir, "Attachments") : (WebPath.PhysicalAppPath + @"App_Data\Attachments"); 
				}

				return _attachmentDirectory;
			}
		}
		
		public string LogDirectory
		{	
			get
			{	
				if (_logDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_logDirectory = dir.HasValue() ? Path.Combine(dir, "Logs") : (WebPath.PhysicalAppPath + @"App_Data\Logs");  
				}

				return _logDirectory;
			}
		}
		
		public string TempDirectory
		{
			get
			{	
				if (_tempDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_tempDirectory = dir.HasValue() ? Path.Combine(dir, "Temp") : (WebPath.PhysicalAppPath + @"App_Data\Temp"); 
				}

				return _tempDirectory;
			}
		}

		public string GeoIPDirectory
		{
			get
			{
				if (_geoIPDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("GeoIP");
					// Without a "GeoIP" mapping, this falls back to the same App_Data\Config
					// folder that ConfigDirectory uses when "UserData" is unmapped.
					_geoIPDirectory = dir.HasValue() ? dir : (WebPath.PhysicalAppPath + @"App_Data\Config"); 
				}

				return _geoIPDirectory;
			}
		}



		public string ConfigDirectory
		{	
			get
			{	
				if (_configDirectory == null)
				{
					var dir = DirectoryMappings.GetValueOrDefault("UserData");
					_configDirectory = dir.HasValue() ? Path.Combine(dir, "Config") : (WebPath.PhysicalAppPath + @"App_Data\Config"); 
				}

				return _configDirectory;
			}
		}

		/// <summary>
		/// Loads a list of dynamic sites
		/// </summary>
		/// <returns>The list with site info</returns>
		public static List<DynamicSite> LoadFromFile(string path)
		{
			var sites = new List<DynamicSite>();

			// Only direct children of the root named Site are read, in document order, which later
			// decides which site FindCurrentSite finds first.
			var doc = XElement.Load(path);
			var xsites = from site in doc.Elements("Site") select site;

			DynamicSite ds;

			foreach (var s in xsites)
			{
				ds = new DynamicSite();

				// The explicit string cast yields null for a missing attribute, so ID may be null.
				ds.ID = (string)s.Attribute("id");

				var bindings = from b in s.Elements("Binding") select b;
				foreach (var bin in bindings)
				{
					var db = new DynamicSiteBinding();
					// A missing hostheader becomes an empty string, and a missing port becomes 0
					// through the nullable cast. A non-numeric port throws a FormatException.
					db.HostHeader = (string)bin.Attribute("hostheader") ?? "";
					db.Port = ((int?)bin.Attribute("port")).GetValueOrDefault();
					ds.Bindings.Add(db);
				}
			
				var directories = from d in s.Elements("Directory") select d;
				foreach (var d in directories)
				{
					var name = (string)d.Attribute("name") ?? "";
					var location = (string)d.Attribute("location") ?? "";
					// Only entries where both name and location pass HasValue are stored, and a
					// repeated name keeps the last location through the indexer.
					if (name.HasValue() && location.HasValue())
						ds.DirectoryMappings[name] = location;
				}

				sites.Add(ds);
			}

			return sites;
		}

		/// <summary>
		/// Finds the site in the given list based on locator properties (i.e. bindings) in current context
		/// </summary>
		/// <param name="sites">Dynamic sites</param>
		/// <param name="context">Current HttpContext</param>
		/// <returns>Found site</returns>
		public static DynamicSite FindCurrentSite(List<DynamicSite> sites, HttpContext context)
		{
			// Uri.Port gives the scheme's default port when the URL has none, for example 80 for
			// http. A binding loaded without a port attribute holds 0 and so never matches such a
			// request.
			var inboundPort = context.Request.Url.Port;
			var inboundHostHeader = context.Request.Url.Host;

			// Both port and host must match. The first site in list order with any matching
			// binding wins, and null is returned when none match.
			var found = (from site in sites
						 from binding in site.Bindings
						 where binding.Port == inboundPort && binding.HostHeader.EqualsInvariant(inboundHostHeader)
						 select site).FirstOrDefault();
			return found;
		}
	}
}
