using System;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.Caching;

namespace EvbeDex.Web.HttpHandlers
{
	/// <summary>
	/// Serves the Visifire Silverlight xap file
	/// </summary>
	public class VisifireMimeHandler : HttpHandlerBase
	{
		#region URL Generation Properties
		private static string _xapPath;
		/// <summary>
		/// Path to the xap file 
		/// </summary>
		public static string XapPath
		{
			get { return _xapPath; }
			set { _xapPath = value; }
		}

		#endregion URL Generation Properties

		#region URL Generation Methods
		/// <summary>
		/// Gets the handler URL.
		/// </summary>
		/// <returns></returns>
		public static string GetHandlerURL()
		{
			return WebPath.VirtualAppPath + "Visifire.ashx";
		} //GetHandlerURL
		#endregion URL Generation Methods

		/// <summary>
		/// Handler for the file request
		/// </summary>
		/// <param name="context"></param>
		public override void HandleRequest(HttpContext context)
		{
			const string visifireMimeType = "application/x-silverlight-2-b2";
			//Set content type
			context.Response.ContentType = visifireMimeType;

			//Output stuff
			Stream outputStream = context.Response.OutputStream;

			// XapPath must be set to a physical file path before the first request. The path
			// itself is also the cache key.
			string xapFilePath = _xapPath;

			//Find the xap file data in the cache
			object cacheResult = context.Cache[xapFilePath];
			if (cacheResult == null)
			{
				cacheResult = File.ReadAllBytes(xapFilePath);
				// The cached bytes are dropped when the xap file changes, so the next request
				// reads it from disk again.
				context.Cache.Insert(xapFilePath, cacheResult, new CacheDependency(xapFilePath));
			}

			byte[] data = cacheResult as byte[];
			if (data == null)
				return;

			//Write out the response
			outputStream.Write(data, 0, data.Length);
		} //HandleRequest

		public override bool ValidateParameters(HttpContext context)
		{
			return true;
		} //ValidateParameters

		/// <summary>
		/// Should this handler require Authentication on the request?
		/// false
		/// </summary>
		public override bool RequiresAuthentication
		{
			get { return false; }
		} //RequiresAuthentication

		/// <summary>
		/// Content Mime Type for this handler's output
		/// "application/x-silverlight-2-b2"
		/// </summary>
		public override string ContentMimeType
		{
			get { return "application/x-silverlight-2-b2"; }
		} //ContentMimeType

		/// <summary>
		/// Sets the response cache policy.
		/// One Year.
		/// </summary>
		/// <param name="cache"></param>
		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			cache.SetCacheability(HttpCacheability.Public);
			cache.SetExpires(DateTime.UtcNow.AddDays(365));
		} //SetResponseCachePolicy
	}
}
