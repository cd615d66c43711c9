using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.UI;


namespace EvbeDex.Web
{
	/// <summary>
	/// A static caching access class
	/// </summary>
	public sealed class CacheHelper
	{
		private CacheHelper()
		{
		}
		/// <summary>
		/// Gets a file by its virtual value, caches the file for a specific number of minutes, and auto-expires it if it changes
		/// </summary>
		/// <param name="virtualFileNamePath">Virtual path to the file, ie /htmlfile.html</param>
		/// <param name="minutesToCache">Minutes to cache the file</param>
		public static string GetTextFileVirtual(string virtualFileNamePath, int minutesToCache)
		{
			// This needs a current HTTP context, so it cannot be called from a background thread
			// that has no request.
			return GetTextFileAbsolute(HttpContext.Current.Server.MapPath(virtualFileNamePath), minutesToCache);
		}
		/// <summary>
		/// Gets a file by its absolute value, caches the file for a specific number of minutes, and auto-expires it if it changes
		/// </summary>
		/// <param name="absoluteFileNamePath">Absolute path to the file, ie s:\statsvisits.txt</param>
		/// <param name="minutesToCache">Minutes to cache the file</param>
		public static string GetTextFileAbsolute(string absoluteFileNamePath, int minutesToCache)
		{
			// The fixed suffix keeps these entries apart from other cache keys that use the bare
			// file path.
			string cacheName = absoluteFileNamePath + "_1B0DD5DD88564bc095BAE1A2D79BA793";
			object Text = null;
			StreamReader renderStream = null;

			// Check if this has already been cached
			if (HttpRuntime.Cache != null)
				Text = HttpRuntime.Cache[cacheName];
			
			// If it's not cached, we need to get it
			if (Text == null)
			{
				try
				{
					// Open the new reader, get the file, and setup the cache
					renderStream = new StreamReader(absoluteFileNamePath);
					Text = renderStream.ReadToEnd();
					// Two expirations are used: the file dependency drops the entry when the file
					// changes, and the sliding expiration drops it after minutesToCache minutes
					// without a read. A value of 0 gives a zero sliding expiration.
					if (HttpRuntime.Cache != null)
						HttpRuntime.Cache.Insert(cacheName, Text, new CacheDependency(absoluteFileNamePath), DateTime.MaxValue, new TimeSpan(0, 0, minutesToCache, 0, 0));
				}
				finally
				{
					// The reader is closed even when reading throws; the exception still reaches
					// the caller and nothing is cached.
					if (renderStream != null)
						renderStream.Close();
				}
			}
				
			return (string)Text;
		}
	}
}
