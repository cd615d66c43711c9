using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Hosting;
using EvbeDex.HyperControls.Tests;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HttpHandlers;
using EvbeDex.Web.WebControls;

namespace EvbeDex.Web.Tests
{
    [Serializable]
    public class HandlerResult
    {
        public int Status;
        public string ContentType;
        public string Body;
    }

    /// <summary>
    /// Requests and pages run inside the hosted application domain.
    /// </summary>
    public class WebScenarios : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Asks the temp resource handler for a file of the given folder.
        /// </summary>
        public HandlerResult TempResource(string folder, string query)
        {
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new SimpleWorkerRequest("TempResource.ashx", query, output));
            HttpContext.Current = context;
            TempResourceHandler.TempFolder = folder;
            new TempResourceHandler().ProcessRequest(context);
            context.Response.Flush();
            return new HandlerResult { Status = context.Response.StatusCode, ContentType = context.Response.ContentType, Body = output.ToString() };
        }

        /// <summary>
        /// Asks the script handler for the scripts of App_Data/Javascript whose names start with
        /// fileMask, after writing one such file with the given text.
        /// </summary>
        public string JavaScript(string fileMask, string text)
        {
            string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data", "Javascript");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, fileMask + ".js"), text);
            StringWriter output = new StringWriter();
            HttpContext context = new HttpContext(new SimpleWorkerRequest("JavaScript.ashx", "fileMask=" + fileMask, output));
            HttpContext.Current = context;
            new CommonJSHandler().ProcessRequest(context);
            context.Response.Flush();
            return output.ToString();
        }

        /// <summary>
        /// The response headers the script handler sends for the given query.
        /// </summary>
        public string JavaScriptHeaders(string query)
        {
            HeaderRequest request = new HeaderRequest("JavaScript.ashx", query, new StringWriter());
            HttpContext context = new HttpContext(request);
            HttpContext.Current = context;
            new CommonJSHandler().ProcessRequest(context);
            context.Response.Flush();
            return request.Headers;
        }

        private class HeaderRequest : SimpleWorkerRequest
        {
            public string Headers = "";

            public HeaderRequest(string page, string query, TextWriter output) : base(page, query, output)
            {
            }

            public override void SendKnownResponseHeader(int index, string value)
            {
                Headers += GetKnownResponseHeaderName(index) + ": " + value + "\n";
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                Headers += name + ": " + value + "\n";
            }
        }

        /// <summary>
        /// Renders a page holding only a HyperTextBox, with no button for it.
        /// </summary>
        public string HyperTextBoxAlone()
        {
            return new TestPage { Build = p => p.Form.Controls.Add(new HyperTextBox { ID = "txtSearch" }) }.Run();
        }

        /// <summary>
        /// A menu bar with a command item and a check item; the postback names the command item
        /// and posts the check item checked. Returns what the page saw.
        /// </summary>
        public Dictionary<string, string> MenuPostback()
        {
            Dictionary<string, string> seen = new Dictionary<string, string>();
            Action<TestPage> build = p =>
            {
                MenuBar bar = new MenuBar { ID = "bar" };
                p.Form.Controls.Add(bar);
                MenuItem refresh = new MenuItem { ID = "refresh", Text = "Refresh", Value = "refresh" };
                MenuItem showAll = new MenuItem { ID = "all", Text = "Show all", Mode = MenuItem.Modes.Checkbox };
                bar.Items.Add(refresh);
                bar.Items.Add(showAll);
                refresh.Click += (s, e) => seen["Click"] = ((MenuItem)s).Value;
                bar.Clicked += (s, e) => seen["Clicked"] = e.ClickedItem.Value;
                p.LoadComplete += (s, e) => seen["Checked"] = showAll.Checked.ToString();
                p.PreRender += (s, e) => seen["refresh"] = refresh.ClientID + "|" + showAll.UniqueID;
            };
            try
            {
                string html = new TestPage { Build = build }.Run();
                string[] ids = seen["refresh"].Split('|');
                seen.Clear();
                NameValueCollection post = new NameValueCollection
                {
                    { "__EVENTTARGET", "bar" },
                    { "__EVENTARGUMENT", ids[0] },
                    { ids[1], "on" },
                    { "__VIEWSTATE", HttpUtility.HtmlDecode(TestPage.HiddenValue(html, "__VIEWSTATE")) }
                };
                seen["Html"] = new TestPage { Build = build, Post = post }.Run();
                return seen;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(e.ToString());
            }
        }
    }
}
