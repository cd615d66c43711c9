using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Xml.XPath;
using EvbeDex.Web;

namespace BridaNix.HelperClasses.SocialNetworks {

	/// <summary>
	/// A wrapper class for dealing with social networks.
	/// </summary>
	public class SocialCollection : System.Collections.IEnumerable {

		/// <summary>
		/// Cache key for the default social list
		/// </summary>
		private const string DefaultSocialListCacheKey = "{28B5ADE8-3579-4fd8-AB42-D04D39DA9D00}";

		/// <summary>
		/// File path for the default social list
		/// </summary>
		private const string DefaultSocialListFileLocation = "SocialNetworks.xml";

		/// <summary>
		/// The dictionary of socials for this list
		/// </summary>
		private readonly Dictionary<string, Social> socials;

		/// <summary>
		/// Creates a new instance of the <see cref="SocialCollection"/> class.
		/// </summary>
		public SocialCollection() {
			
			socials = new Dictionary<string, Social>();
		}

		/// <summary>
		/// Gets the default social network list to use.  This will be cached for the application.
		/// </summary>
		public static SocialCollection DefaultSocialList {
			
			get {
				
				SocialCollection defaultCollection = null;
				// Without a runtime cache the list is loaded from the file again.
				if (HttpRuntime.Cache != null)
					defaultCollection = HttpRuntime.Cache[DefaultSocialListCacheKey] as SocialCollection;
				
				if (defaultCollection == null) {
					// if null we haven't loaded this yet!
					defaultCollection = LoadFromConfigFile(WebPath.PhysicalAppPath + "App_Data\\Config\\" + DefaultSocialListFileLocation);
					// The entry is dropped when the config file changes or after 15 minutes
					// without access (sliding), so edits to the file show up on the next read.
					HttpRuntime.Cache.Insert(DefaultSocialListCacheKey, defaultCollection, new CacheDependency(WebPath.PhysicalAppPath + "App_Data\\Config\\" + DefaultSocialListFileLocation), Cache.NoAbsoluteExpiration, new TimeSpan(0, 15, 0));
				}
				
				return defaultCollection;
			}
		}

		/// <summary>
		/// Gets a social network given the short name.
		/// </summary>
		/// <param name="name">Name of collection</param>
		/// <returns>A <see cref="Social"/></returns>
		public Social this[string name] {
			
			get {
				
				// Keys are stored lower-case, so lookup ignores case. A null name throws here.
				name = name.ToLowerInvariant();
				
				if (!socials.ContainsKey(name))
					throw new ArgumentException("There is no social site named " + name);
				
				return socials[name];
			}
		}

		/// <summary>
		/// Parses an XML file to produce a list of Social objects.
		/// </summary>
		/// <param name="physicalPath">Full physical path to config file</param>
		/// <returns>SocialCollection object.</returns>
		/// <remarks>If the XML is malformed, an exception may be raised.</remarks>
		private static SocialCollection LoadFromConfigFile(string physicalPath) {
			
			SocialCollection list = new SocialCollection();

			using (var sr = new StreamReader(physicalPath)) {
				// Load the config file
				XPathDocument doc = new XPathDocument(sr);
				XPathNavigator nav = doc.CreateNavigator();
				nav.MoveToRoot();
				nav.MoveToFirstChild();

				// Select all elements in the </Socials> section.
				XPathNodeIterator ni = nav.Select("/SocialNetworks/SocialNetwork");
				// Each expression is compiled once and evaluated against every SocialNetwork
				// element. string() yields an empty string when the child element is absent.
				XPathExpression shortName = nav.Compile("string(ShortName/text())");
				XPathExpression fullName = nav.Compile("string(FullName/text())");
				XPathExpression image = nav.Compile("string(ImageFile/text())");
				XPathExpression urlExpression = nav.Compile("string(AddLinkUrl/text())");

				// for each element, add it to the Socials object.
				while (ni.MoveNext()) {
					
					string name = (string)ni.Current.Evaluate(shortName);
					string fullname = (string)ni.Current.Evaluate(fullName);
					string imagefile = (string)ni.Current.Evaluate(image);
					string url = (string)ni.Current.Evaluate(urlExpression);
					
					// A repeated ShortName, compared without case, throws here and aborts the
					// whole load, so nothing is cached.
					list.Add(name, fullname, imagefile, url);
				}
				sr.Close();
			}

			return list;
		}

		/// <summary>
		/// Adds a new Social object to the list.
		/// </summary>
		/// <param name="shortName">ShortName that should be used when looking up by name.</param>
		/// <param name="displayName">The displayName of the Social object.</param>
		/// <param name="imageFile">The image file to use for the Social object.</param>
		/// <param name="url">The URL to use for the Social object.</param>
		public void Add(string shortName, string displayName, string imageFile, string url) {
			
			// Lower-casing here makes "Twitter" and "twitter" count as the same entry.
			shortName = shortName.ToLowerInvariant();
			
			if (socials.ContainsKey(shortName))
				throw new ArgumentException("The object already exists: " + shortName);
			
			Social newSocial = new Social(
				shortName,
				displayName,
				imageFile,
				url);

			socials.Add(shortName, newSocial);
		}

		/// <summary>
		/// Add a Social to the social network list.
		/// </summary>
		/// <param name="social">Social to add to the list.</param>
		public void Add(Social social) {
			
			if (socials.ContainsKey(social.ShortName.ToLowerInvariant()))
				throw new ArgumentException("The object already exists: " + social.ShortName);

			// The key is lower-cased, but the Social keeps the ShortName casing it was given.
			socials.Add(social.ShortName.ToLowerInvariant(), social);
		}

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}


		/// <summary>
		/// Gets an enumerator for the Social Collection.
		/// </summary>
		/// <returns>The enumerator to iterate over the Social Collection.</returns>
		public IEnumerator<Social> GetEnumerator() {
			
			// Order follows the dictionary's values, not the order of the config file.
			foreach (Social social in socials.Values) {
				yield return social;
			}
		}

		#endregion
	}
}
