/*
 * Keeps objects of one type in memory, keyed by document id, and stamps each with the local time
 * it was stored. AddToCache stores an entry or replaces it, which restarts its clock. Get returns
 * the object only while the entry is at most one minute old and evicts it after that, so a caller
 * that gets default has to rebuild the value and add it again.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Reflection;

namespace TALRITIX.eHealth.IK.Helpers
{
	public class Cache<TObject> 
	{
		private class CacheEntry<T1>
		{
			public T1 DocumentObject { get; set; }
			public DateTime Created { get; set; }
		}
		private static readonly ILog Log = Logger.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private readonly Dictionary<string, CacheEntry<TObject>> objectCache;
		/// <summary>
		/// This static field lives in a generic class, so each closed Cache&lt;TObject&gt; type has
		/// its own copy, set to one minute. The expiry test is strictly greater-than, so an entry
		/// exactly 60 s old is still returned.
		/// </summary>
		private static TimeSpan expirationTime = new TimeSpan(0, 0, 1, 0);

		public Cache()
		{
			objectCache = new Dictionary<string, CacheEntry<TObject>>();
		}

		public void AddToCache(string documentId, TObject documentObject)
		{
			// Replacing an entry also resets Created, so re-adding an object extends its lifetime.
			if (objectCache.ContainsKey(documentId))
			{
				objectCache[documentId] = new CacheEntry<TObject>()
				                          	{
				                          		DocumentObject = documentObject,
												Created = DateTime.Now
				                          	};
				return;
			}
			objectCache.Add(documentId, new CacheEntry<TObject>() {DocumentObject = documentObject, Created = DateTime.Now});
		}

		public TObject Get(string documentId)
		{
			if (String.IsNullOrEmpty(documentId)) return default(TObject);
			if (!objectCache.ContainsKey(documentId)) return default(TObject);
			CacheEntry<TObject> entry = objectCache[documentId];
			// An expired entry is removed here, so it is only ever evicted lazily, when someone
			// reads it.
			if (DateTime.Now - entry.Created > expirationTime)
			{
				objectCache.Remove(documentId);
				return default(TObject);
			}
			Log.Debug(String.Format("Got document {0} of type {1} from cache.", documentId, typeof(TObject).Name));
			return entry.DocumentObject;
		}

		public void Clear()
		{
			objectCache.Clear();
		}
	}
}
