using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace Site.Tests
{
    /// <summary>
    /// Talks to the site as a browser would: keeps its cookies, follows redirects, and posts a page's
    /// form back with the fields the page rendered (view state included), the values given and the
    /// control that posts back as __EVENTTARGET.
    /// </summary>
    public class Browser : IDisposable
    {
        private readonly HttpClient client;

        public Uri Url { get; private set; }
        public string Html { get; private set; }

        /// <summary>
        /// When set, Post and PostFile post back as a browser runs the page's script (ASP.NET AJAX):
        /// a control in an update panel, unless the page makes it a full post back, posts a partial
        /// post back (no file with it), and Html is then the answer: the panels' new content and scripts.
        /// </summary>
        public bool Scripted { get; set; }

        public Browser(Uri root)
        {
            client = new HttpClient(new HttpClientHandler())
            {
                BaseAddress = root,
                Timeout = TimeSpan.FromMinutes(5)
            };
        }

        public void Dispose()
        {
            client.Dispose();
        }

        public string Path
        {
            get { return Url.AbsolutePath; }
        }

        public void Get(string path)
        {
            Read(client.GetAsync(path).Result);
        }

        /// <summary>
        /// Posts the form back. Names are given by their end ("SaveIcon" stands for
        /// "ctl00$BPH$SaveIcon"), as the page's naming containers make the rest; "__EVENTARGUMENT"
        /// gives the argument of the post back; a null value leaves the field out (an unticked box).
        /// </summary>
        public void Post(string eventTarget, params string[] nameValuePairs)
        {
            var fields = Fields();
            fields["__EVENTTARGET"] = eventTarget == null ? "" : Name(eventTarget);
            fields["__EVENTARGUMENT"] = "";
            for (int i = 0; i < nameValuePairs.Length; i += 2)
                if (nameValuePairs[i + 1] == null)
                    fields.Remove(Name(nameValuePairs[i]));
                else
                    fields[Name(nameValuePairs[i])] = nameValuePairs[i + 1];
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            if (!PostPartially(fields, action))
                Read(client.PostAsync(new Uri(Url, action), new FormUrlEncodedContent(fields)).Result);
        }

        /// <summary>
        /// Where Scripted is set and the page's script would post the target back partially (the
        /// innermost update panel around it, if the target is not among the page's full post back
        /// controls), posts it so: with the script manager's field and the header that mark it.
        /// </summary>
        private bool PostPartially(Dictionary<string, string> fields, string action)
        {
            string target = fields["__EVENTTARGET"], panel = null;
            var script = Regex.Match(Html, @"_initialize\('([^']*)'[\s\S]*?_updateControls\(\[([^\]]*)\], \[[^\]]*\], \[([^\]]*)\]");
            if (!Scripted || !script.Success || script.Groups[3].Value.Contains("'" + target + "'"))
                return false;
            int at = Html.IndexOf("id=\"" + target.Replace('$', '_') + "\""), panelAt = -1;
            foreach (Match id in Regex.Matches(script.Groups[2].Value, "'t([^']*)'"))
            {
                int start = Html.IndexOf("<div id=\"" + id.Groups[1].Value.Replace('$', '_') + "\"");
                if (start < 0 || start < panelAt || start > at)
                    continue;
                int depth = 0;
                foreach (Match div in Regex.Matches(Html.Substring(start), "<(/?)div\\b"))
                    if ((depth += div.Groups[1].Length == 0 ? 1 : -1) == 0)
                    {
                        if (start + div.Index > at)
                        {
                            panel = id.Groups[1].Value;
                            panelAt = start;
                        }
                        break;
                    }
            }
            if (panel == null)
                return false;
            fields[script.Groups[1].Value] = panel + "|" + target;
            fields["__ASYNCPOST"] = "true";
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(fields) };
            request.Headers.Add("X-MicrosoftAjax", "Delta=true");
            Read(client.SendAsync(request).Result);
            return true;
        }

        /// <summary>
        /// Calls a script service or page method as a page's script does: a JSON post with the
        /// browser's cookies. Returns the answer's JSON; the page shown stays as it was.
        /// </summary>
        public string PostJson(string path, string json)
        {
            var response = client.PostAsync(path, new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException((int)response.StatusCode + " from " + path + ":\n" + text);
            return text;
        }

        /// <summary>Headers sent with every request (a browser's User-Agent, for one).</summary>
        public System.Net.Http.Headers.HttpRequestHeaders Headers
        {
            get { return client.DefaultRequestHeaders; }
        }

        /// <summary>The full name of the field or control whose name ends with the given one.</summary>
        private string Name(string end)
        {
            var match = Regex.Match(Html, @"(?<![\w$])(?:\w+\$)*" + Regex.Escape(end) + @"(?![\w$])");
            if (!match.Success)
                throw new InvalidOperationException("No " + end + " on " + Url + ":\n" + Html);
            return match.Value;
        }

        /// <summary>The values the page's form would send: inputs, checked boxes, selections, text areas.</summary>
        private Dictionary<string, string> Fields()
        {
            var fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input\\b[^>]*>"))
            {
                string name = Attribute(input.Value, "name"), type = (Attribute(input.Value, "type") ?? "text").ToLowerInvariant();
                if (name == null || type == "submit" || type == "image" || type == "button" || type == "file")
                    continue;
                if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked"))
                    continue;
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match select in Regex.Matches(Html, "<select\\b[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                var options = Regex.Matches(select.Groups[2].Value, "<option([^>]*)>").Cast<Match>().ToList();
                var chosen = options.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null)
                    fields[WebUtility.HtmlDecode(select.Groups[1].Value)] = Attribute(chosen.Value, "value");
            }
            foreach (Match area in Regex.Matches(Html, "<textarea\\b[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // A browser drops the line break that opens a text area's content.
                string text = WebUtility.HtmlDecode(area.Groups[2].Value);
                fields[WebUtility.HtmlDecode(area.Groups[1].Value)] = text.StartsWith("\r\n") ? text.Substring(2) : text.StartsWith("\n") ? text.Substring(1) : text;
            }
            return fields;
        }

        /// <summary>
        /// Posts the form back as a browser does a form with a file input: as multipart form data,
        /// with the given file in the input named by its end.
        /// </summary>
        public void PostFile(string eventTarget, string fileInput, string fileName, string fileContent, params string[] nameValuePairs)
        {
            var fields = Fields();
            fields["__EVENTTARGET"] = eventTarget == null ? "" : Name(eventTarget);
            fields["__EVENTARGUMENT"] = "";
            for (int i = 0; i < nameValuePairs.Length; i += 2)
                fields[Name(nameValuePairs[i])] = nameValuePairs[i + 1];
            var form = new MultipartFormDataContent();
            foreach (var field in fields)
                form.Add(new StringContent(field.Value ?? ""), field.Key);
            form.Add(new StringContent(fileContent), Name(fileInput), fileName);
            string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            if (!PostPartially(fields, action))
                Read(client.PostAsync(new Uri(Url, action), form).Result);
        }

        private static string Attribute(string tag, string name)
        {
            var match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }

        private void Read(HttpResponseMessage response)
        {
            Url = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
                throw new InvalidOperationException((int)response.StatusCode + " from " + Url + ":\n" + Html);
        }
    }
}
