/*
 * Reads each skin's Skin.xml into a flat name-to-text map and uses its "version" entry to sort
 * skins by kind. GetV6Skins and GetSTIF3Skins scan the skin folder, call Load for each subfolder
 * name and keep those whose version matches. Load and both list methods cache their results in
 * HttpRuntime.Cache, which drops them when the Skin.xml file or the skin folder changes. Load
 * needs a current HttpContext for MapPath.
 */
using System;
using System.Xml;
using System.IO;
using System.Web;
using System.Collections.Generic;
using System.Globalization;

namespace EvbeDex.Web
{
	public class SkinXml
	{
		public Dictionary<string, string> Properties = new Dictionary<string, string>();

		/// <summary>
		/// Retrieves list of skins that are compatible with V6
		/// </summary>
		public static string[] GetV6Skins()
		{
			string key = "SkinXMLSV6Skins";
			if (HttpRuntime.Cache[key] != null)
				return (string[])HttpRuntime.Cache[key];
			List<string> l = new List<string>();
			foreach (string dir in System.IO.Directory.GetDirectories(WebPath.PhysicalSkinPath))
			{
				// The skin name is the text after the last backslash, so ...\App_Themes\Blue gives
				// Blue.
				int p = dir.LastIndexOf(@"\");
				string skin = dir.Substring(p + 1);
				SkinXml x = Load(skin);
				if (x.IsSkinSV6)
					l.Add(skin);
			}
			HttpRuntime.Cache.Insert(key, l.ToArray(), new System.Web.Caching.CacheDependency(WebPath.PhysicalSkinPath));
			return l.ToArray();
		}
		/// <summary>
		/// Retrieves list of skins that are compatible with STIF3
		/// </summary>
		public static string[] GetSTIF3Skins()
		{
			string key = "SkinXMLSTIF3Skins";
			if (HttpRuntime.Cache[key] != null)
				return (string[])HttpRuntime.Cache[key];
			List<string> l = new List<string>();
			foreach (string dir in System.IO.Directory.GetDirectories(WebPath.PhysicalSkinPath))
			{
				int p = dir.LastIndexOf(@"\");
				string skin = dir.Substring(p + 1);
				SkinXml x = Load(skin);
				if (x.IsSkinSTIF3)
					l.Add(skin);
			}
			HttpRuntime.Cache.Insert(key, l.ToArray(), new System.Web.Caching.CacheDependency(WebPath.PhysicalSkinPath));
			return l.ToArray();
		}

		public bool IsSkinSV6
		{
			get
			{
				return (Properties.ContainsKey("version") && Properties["version"].EqualsInvariant("SV6"));
			}
		}
		public bool IsSkinSTIF3
		{
			get
			{
				return (Properties.ContainsKey("version") && Properties["version"].EqualsInvariant("STIF3"));
			}
		}
		public static SkinXml Load(string skin)
		{
			string key = "SkinXML--" + skin;
			if (HttpRuntime.Cache[key] != null)
				return (SkinXml)HttpRuntime.Cache[key];
			string path = HttpContext.Current.Server.MapPath("~/App_Themes/" + skin + "/Skin.xml");
			if (File.Exists(path))
			{
				SkinXml ret = InternalLoad(path);
				HttpRuntime.Cache.Insert(key, ret, new System.Web.Caching.CacheDependency(path));
				return ret;
			}
			// A skin without Skin.xml gets an empty, uncached map, so neither version check
			// matches it.
			return new SkinXml();
		}
		private static SkinXml InternalLoad(string filename)
		{
			SkinXml ret = new SkinXml();
			string last = "";
			using (XmlTextReader xr = new XmlTextReader(filename))
			{
				xr.XmlResolver = null;
				while (xr.Read())
				{
					// Each text node is stored under the last element name seen, lowercased, and a
					// repeated name keeps its last text; for example, <Version>SV6</Version> sets
					// "version" to "SV6".
					if (xr.NodeType == XmlNodeType.Element)
						last = xr.Name.ToLower(CultureInfo.InvariantCulture);
					else if (xr.NodeType == XmlNodeType.Text)
						ret.Properties[last] = xr.Value;
				}
			}
			return ret;
		}
	}
}
