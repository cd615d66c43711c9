/*
 * Reads JSON-encoded cookies from the request. ParseTreeToggle merges the STTTState name-to-bool
 * map into a dictionary kept in session under TreeToggleState. Cookie entries overwrite matching
 * keys, and other keys persist across requests. GetCookieHashValue looks up one name in the
 * STHashCookie map. Both methods swallow any exception, so malformed JSON leaves the session
 * dictionary unchanged and makes the lookup return "".
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web
{
	public class CookieParser
	{
		/// <summary>
		/// Reads cookie data into dictionary
		/// </summary>
		/// <param name="request">The http request</param>
		/// <param name="session">The http session</param>
		public static void ParseTreeToggle(HttpRequest request, HttpSessionState session)
		{
			Dictionary<string, bool> dict = session["TreeToggleState"] as Dictionary<string, bool>;
			if (dict == null)
			{
				dict = new Dictionary<string, bool>();
				// The dictionary is stored before parsing, so the session holds one even when the
				// cookie is absent or unreadable.
				session["TreeToggleState"] = dict;
			}

			try
			{
				HttpCookie successCookie = request.Cookies["STTTState"];
				if (successCookie != null && successCookie.Value != null)
				{
					JavaScriptSerializer serializer = new JavaScriptSerializer();
					Dictionary<string, bool> newDict = serializer.Deserialize<
						Dictionary<string, bool>>(successCookie.Value);
					if (newDict != null)
					{
						foreach (string key in newDict.Keys)
							dict[key] = newDict[key];
					}
				}
			}
			catch { }
		}

		public static string GetCookieHashValue(HttpRequest Request, string name)
		{
			try
			{
				HttpCookie cookie = Request.Cookies["STHashCookie"];

				if (cookie != null && cookie.Value != null)
				{
					JavaScriptSerializer jss = new JavaScriptSerializer();
					Dictionary<string, string> cookieHash =
						jss.Deserialize<Dictionary<string, string>>(cookie.Value);

					if (cookieHash.ContainsKey(name))
						return cookieHash[name];
				}
			}
			catch { }

			return "";
		}
	}
}
