using System.IO;
using System.Web;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>The request a page or handler of the site runs in, as HttpContext.Current of the test's thread.</summary>
	static class Web
	{
		public static HttpContext Request(string url, string query = "")
		{
			HttpContext.Current = new HttpContext(new HttpRequest("", url, query), new HttpResponse(new StringWriter()));
			return HttpContext.Current;
		}
	}
}
