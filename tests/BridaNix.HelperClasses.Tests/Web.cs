using System.IO;
using System.Web;

namespace BridaNix.HelperClasses.Tests
{
	/// <summary>The request a page or handler of the site runs in, as HttpContext.Current of the test's thread.</summary>
	static class Web
	{
		public static HttpContext Request(string url, string query = "")
		{
			// The site's application: Mono's web configuration reads its path from the domain.
			System.AppDomain.CurrentDomain.SetData(".appPath", System.AppDomain.CurrentDomain.BaseDirectory);
			System.AppDomain.CurrentDomain.SetData(".appVPath", "/");
			HttpContext.Current = new HttpContext(new HttpRequest("", url, query), new HttpResponse(new StringWriter()));
			return HttpContext.Current;
		}
	}
}
