/*
 * Keeps a process-wide map from string keys to objects, each with its own expiry time, guarded by
 * one reader-writer lock. Get and Add first run a sweep that drops expired or null entries,
 * throttled to once every SecondsBetweenClean seconds. Get reads under the reader lock and evicts
 * an entry that expired after the sweep.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data.Utilities;

namespace BridaNix.Data.Caching
{
	/// <summary>
	/// Fairly straightforward cache object
	/// 
	/// Does not worry about max cache size, etc...
	/// But is not a database connection caching mechanism
	/// </summary>
	static internal class CacheObject
	{
		const int SecondsBetweenClean = 15; //By default, it will remove any expired entries every 15 seconds

		static readonly System.Threading.ReaderWriterLock locker = new System.Threading.ReaderWriterLock();
		static readonly Dictionary<string, CacheObjectItem> objects = new Dictionary<string, CacheObjectItem>();
		/// <summary>
		/// Starts at MinValue so the first Get or Add always sweeps; it is read and written outside
		/// the lock.
		/// </summary>
		static DateTime NextClean = DateTime.MinValue;
		class CacheObjectItem
		{
			public readonly object Data;
			public readonly DateTime ExpiresUTC;
			public CacheObjectItem(object data, int secondsToCache)
			{
				Data = data;
				// Expiry is fixed at creation: 300 gives five minutes, while zero or a negative
				// count makes the entry already expired.
				ExpiresUTC = DateTimeProxy.UtcNow.AddSeconds(secondsToCache);
			}

		}

		static void RemoveExpiredEntries()
		{
			DateTime now = DateTimeProxy.UtcNow;
			if (NextClean > now)
				return;

			locker.AcquireWriterLock(90000);
			try
			{
				// Keys are gathered first because removing from a Dictionary while enumerating it
				// throws.
				List<string> removee = new List<string>();
				foreach (var x in objects)
					if (x.Value == null || x.Value.ExpiresUTC <= now)
						removee.Add(x.Key);

				foreach (var x in removee)
					objects.Remove(x);
			}
			finally
			{
				locker.ReleaseWriterLock();
			}
			NextClean = DateTimeProxy.UtcNow.AddSeconds(SecondsBetweenClean);

		}

		static public void Clear(string Key)
		{
			locker.AcquireWriterLock(90000);
			try { objects.Remove(Key); }
			finally { locker.ReleaseWriterLock(); }
		}
		static public void ClearStartingWith(string Key)
		{
			locker.AcquireWriterLock(90000);
			try
			{
				List<string> removee = new List<string>();
				// Ordinal prefix match; an empty Key matches and removes every entry.
				foreach (var x in objects.Keys)
					if (x.StartsWith(Key, StringComparison.Ordinal))
						removee.Add(x);

				foreach (var x in removee)
					objects.Remove(x);
			}
			finally { locker.ReleaseWriterLock(); }
		}

		static public object Get(string key)
		{
			RemoveExpiredEntries();

			locker.AcquireReaderLock(90000);
			try
			{
				CacheObjectItem ret;
				objects.TryGetValue(key, out ret);

				if (ret == null)
					return null;

				if (ret.ExpiresUTC < DateTimeProxy.UtcNow) // Expired between the start of the function and here
				{
					// Upgrading briefly releases the reader lock, so another writer may change the
					// map before this removal.
					System.Threading.LockCookie lc = locker.UpgradeToWriterLock(90000);
					try { objects.Remove(key); }
					finally { locker.DowngradeFromWriterLock(ref lc); }

					return null;
				}

				return ret.Data;
			}
			finally { locker.ReleaseReaderLock(); }
		}


		static public void Add(string key, object data, int secondsToCache)
		{
			RemoveExpiredEntries();

			locker.AcquireWriterLock(90000);
			// The indexer replaces any entry with the same key and restarts its expiry.
			try { objects[key] = new CacheObjectItem(data, secondsToCache); }
			finally { locker.ReleaseWriterLock(); }

		}
	}
}
