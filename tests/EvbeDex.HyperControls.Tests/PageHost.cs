using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace EvbeDex.HyperControls.Tests
{
    /// <summary>
    /// Runs pages through ASP.NET's own request cycle in an application domain that Mono's
    /// System.Web hosts over a scratch folder holding this test's assemblies in bin.
    /// </summary>
    public static class PageHost
    {
        private static string dir;
        private static readonly Dictionary<Type, object> hosts = new Dictionary<Type, object>();

        /// <summary>
        /// Creates T in the hosted application domain.
        /// </summary>
        public static T Host<T>() where T : MarshalByRefObject
        {
            if (dir == null)
            {
                dir = Path.Combine(Path.GetTempPath(), "hypercontrols-tests-" + Guid.NewGuid().ToString("n"));
                string bin = Path.Combine(dir, "bin");
                Directory.CreateDirectory(bin);
                string here = Path.GetDirectoryName(typeof(PageHost).Assembly.Location);
                foreach (string file in Directory.GetFiles(here, "*.dll"))
                    File.Copy(file, Path.Combine(bin, Path.GetFileName(file)), true);
            }
            if (!hosts.ContainsKey(typeof(T)))
                hosts[typeof(T)] = ApplicationHost.CreateApplicationHost(typeof(T), "/", dir);
            return (T)hosts[typeof(T)];
        }
    }

    /// <summary>
    /// A page whose controls are built by the test; a non-null Post makes the request a postback
    /// carrying those form values (with the view state and event validation fields of an earlier
    /// render).
    /// </summary>
    public class TestPage : Page
    {
        public NameValueCollection Post;
        public Action<TestPage> Build;
        public HtmlForm Form = new HtmlForm { ID = "form1" };

        protected override void OnInit(EventArgs e)
        {
            Controls.Add(Form);
            Build(this);
            base.OnInit(e);
        }

        protected override NameValueCollection DeterminePostBackMode()
        {
            return Post;
        }

        /// <summary>
        /// The value of a hidden field of the rendered form, or null.
        /// </summary>
        public static string HiddenValue(string html, string name)
        {
            Match m = Regex.Match(html, "name=\"" + Regex.Escape(name) + "\" id=\"[^\"]*\" value=\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        /// <summary>
        /// Processes the request and returns the rendered HTML.
        /// </summary>
        public string Run()
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new SimpleWorkerRequest("test.aspx", "", output));
            HttpContext.Current = context;
            ProcessRequest(context);
            context.Response.Flush();
            return output.ToString();
        }
    }
}
