using System;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Globalization;
using System.Web.Caching;

using System.Text.RegularExpressions;
using System.Reflection;

namespace EvbeDex.Web.HttpHandlers
{
	/// <summary>
	/// Summary description for CssHandler
	/// </summary>
	public class CommonCssHandler : HttpHandlerBase
	{
		/// <summary>
		/// Used to enable per-product cache busting of CSS caches.
		/// </summary>
		public static string ProductVersionIndicator = "";
		/// <summary>
		/// Determines if RTL mirroring should be enabled for this product based on if RTL languages will be distributed with the product
		/// </summary>
		public static bool RightToLeftSupport = false;
		/// <summary>
		/// Registers the ~/powered/CSSHandler/ CSS handler with the header of the page.
		/// This should be used instead of the manual inclusion of the stylesheets
		/// </summary>
		/// <param name="master">MasterPage to include the CSS reference on</param>
		public static void RegisterCommonCssFile(MasterPage master)
		{
			RegisterCommonCssFile(master, "");
		} //RegisterCommonCssFile


		public static void RegisterCommonCssFile(MasterPage master, string fileMask)
		{
			if (master == null)
				return;
			RegisterCommonCssFile(master.Page, fileMask);
		}

		/// <summary>
		/// Registers the ~/powered/CSSHandler/ CSS handler with the header of the <paramref name="page"/> provided.
		/// This should be used instead of the manual inclusion of the stylesheets
		/// </summary>
		/// <param name="page">Page to include the CSS reference in.</param>
		public static void RegisterCommonCssFile(Page page)
		{
			RegisterCommonCssFile(page, "");
		} //RegisterCommonCssFile

		/// <summary>
		/// Registers the ~/powered/CSSHandler/ CSS handler with the header of the <paramref name="page"/> provided.
		/// This should be used instead of the manual inclusion of the stylesheets
		/// <para>
		/// If <paramref name="fileMask"/> is provided, all files '%fileMask%*.css' (or '%fileMask%*/' for directories) will be included.
		/// <example>
		/// if file is "main2"
		/// will include "main2.css", "main2create.css", and "main2/whatever.css" (and all other CSS's in a main2 folder)
		/// </example>
		/// </para>
		/// </summary>
		/// <param name="page">Page to include the CSS reference in.</param>
		/// <param name="fileMask">FileMask of CSS files to include. Multiple filemasks can be specified, separated by a   ;   </param>
		public static void RegisterCommonCssFile(Page page, string fileMask)
		{
			if (page == null || page.Header == null)
				return;

			//If there isn't a guid currently associated to the theme in the current cache, create one all the CSS Files
			// set the cache to expire when a dependency has changed (any css files for the current theme)
			String fileGuid = page.Cache["B994791E-1C70-41f4-B92E-A86B8BB1CF3C-changeguid" + fileMask + "-" + page.Theme] as String;
			if (String.IsNullOrEmpty(fileGuid))
				fileGuid = SetChangeGuid(page, fileMask);

			//Include the RightToLeft verification code only in '/MAIN/' files or in the chat product's client pages
			bool canHaveRightToLeft = page.Request.FilePath.IndexOfInvariant("/MAIN/") != -1
									  || page.Request.FilePath.IndexOfInvariant("/CHAT/FRMCLIENT") != -1
									  || page.Request.FilePath.IndexOfInvariant("/CHAT/FRMPUSHED") != -1;
			// Mirroring is requested only when three things hold: the page path allows it, the
			// product enables RightToLeftSupport, and the current UI culture reads right to left.
			// Otherwise "&rtl=false" is always sent, so the query string always carries an
			// explicit rtl value.
			string rtlSettingForQuery = canHaveRightToLeft && RightToLeftSupport && CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "&rtl=true" : "&rtl=false";
			HtmlLink link = new HtmlLink();
			// The guid in the query string changes whenever a theme CSS file, the assembly version
			// or ProductVersionIndicator changes. Browsers then fetch a new URL instead of reusing
			// the one-year cached response set in SetResponseCachePolicy. fileMask is appended
			// unencoded, so a mask holding '&' or '#' would split the query string.
			link.Href = WebPath.VirtualAppPath + "App_Themes/" + page.Theme + "/CSS/StyleSheet.ashx?guid=" + fileGuid + "&fileMask=" + fileMask + rtlSettingForQuery;
			link.Attributes.Add("rel", "stylesheet");
			link.Attributes.Add("type", "text/css");

			page.Header.Controls.Add(link);

		} //RegisterCommonCssFile

		/// <summary>
		/// Retrieves the css file that may be included in the <paramref name="page"/>
		/// for <paramref name="fileMask"/>
		/// </summary>
		/// <param name="page"></param>
		/// <param name="fileMask"></param>
		/// <returns></returns>
		public static string GetCommonCssFile(Page page, string fileMask)
		{
			if (page == null || page.Header == null)
				return null;

			//If there isn't a guid currently associated to the theme in the current cache, create one for all the CSS Files
			// set the cache to expire when a dependency has changed (any css files for the current theme)
			String fileGuid = page.Cache["B994791E-1C70-41f4-B92E-A86B8BB1CF3C-changeguid" + fileMask + "-" + page.Theme] as String;
			if (String.IsNullOrEmpty(fileGuid))
				fileGuid = SetChangeGuid(page, fileMask);

			//Include the RightToLeft verification code only in '/MAIN/' files or in the chat product's client pages
			bool canHaveRightToLeft = page.Request.FilePath.IndexOfInvariant("/MAIN/") != -1
									  || page.Request.FilePath.IndexOfInvariant("/CHAT/FRMCLIENT") != -1
									  || page.Request.FilePath.IndexOfInvariant("/CHAT/FRMPUSHED") != -1;
			string rtlSettingForQuery = canHaveRightToLeft && RightToLeftSupport && CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? "&rtl=true" : "&rtl=false";
			return WebPath.VirtualAppPath + "App_Themes/" + page.Theme + "/CSS/StyleSheet.ashx?guid=" + fileGuid + "&fileMask=" + fileMask + rtlSettingForQuery;

		} //GetCommonCssFile

		/// <summary>
		/// Sets the cache for the FileGuid.
		/// This file guid is used to establish a cache depedency so that client-side browser cache is destroyed when this guid changes.
		/// returns the new guid.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="fileMask"></param>
		/// <returns></returns>
		private static string SetChangeGuid(Page page, string fileMask)
		{
			long max = 0;
			try
			{
				DirectoryInfo di = new DirectoryInfo(page.Server.MapPath("~/App_Themes/" + page.Theme + "/CSS"));
				foreach (string filepart in fileMask.Split(';'))
				{
					// These names select the shared control skins under the theme's Controls
					// folder rather than CSS files. Any change there updates the guid.
					if (filepart.EqualsInvariant("telerik") || filepart.EqualsInvariant("EditorDialogs") || filepart.EqualsInvariant("PrometheusEditor"))
					{
						DirectoryInfo telerikcssDI = new DirectoryInfo(page.Server.MapPath("~/App_Themes/" + page.Theme + "/Controls"));
						FileInfo[] telerikfis = telerikcssDI.GetFiles("*.css", SearchOption.AllDirectories);
						foreach (FileInfo fi in telerikfis)
						{
							long temp = fi.LastWriteTimeUtc.ToFileTimeUtc();
							if (temp > max)
								max = temp;
						}
					}
					else if (filepart.EndsWithInvariant("/"))
					{
						DirectoryInfo telerikcssDI = new DirectoryInfo(page.Server.MapPath("~/App_Themes/" + page.Theme + "/CSS/" + filepart));
						FileInfo[] telerikfis = telerikcssDI.GetFiles("*.css", SearchOption.AllDirectories);
						foreach (FileInfo fi in telerikfis)
						{
							long temp = fi.LastWriteTimeUtc.ToFileTimeUtc();
							if (temp > max)
								max = temp;
						}
					}
					else
					{
						FileInfo[] fis = di.GetFiles(filepart + "*.css", SearchOption.TopDirectoryOnly);
						foreach (FileInfo fi in fis)
						{
							long temp = fi.LastWriteTimeUtc.ToFileTimeUtc();
							if (temp > max)
								max = temp;
						}
					}
				}
			}
			catch { }


			//Create a CacheId based off the assembly version of the application
			string assemblyIndicator = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);

			//"Convert" the max file change ticks into a hex string that we will include in the cache
			string fileGuid = max.ToString("X") + "_" + assemblyIndicator + "_" + ProductVersionIndicator;
			// No matching files, or a failed scan, give a fresh random guid. This guid still busts
			// the browser cache, but it differs on every cache miss.
			if (max == 0)
				fileGuid = Guid.NewGuid().ToString("n") + "_" + assemblyIndicator + "_" + ProductVersionIndicator;

			//Create a CacheDependency on any css file changing within the theme folder of this
			string[] cacheFiles = Directory.GetFiles(page.Server.MapPath("~/App_Themes/" + page.Theme + "/"), "*.css", SearchOption.AllDirectories);
			CacheDependency cachePoint = new CacheDependency(cacheFiles);

			//Set the cache for the guid keyed off the page's theme
			//The cache should expire when any of the css files for this theme change
			page.Cache.Insert("B994791E-1C70-41f4-B92E-A86B8BB1CF3C-changeguid" + fileMask + "-" + page.Theme, fileGuid, cachePoint);

			return fileGuid;
		}

		private System.Text.RegularExpressions.Regex rxNoComments = new System.Text.RegularExpressions.Regex(@"/\* [\s\S]*? \*/", RegexOptions.IgnorePatternWhitespace | RegexOptions.Multiline);


		/// <summary>
		/// Handle the CSS file request by combining the multiple files into one and minifying the click of the data
		/// </summary>
		/// <param name="context"></param>
		public override void HandleRequest(HttpContext context)
		{
			//Output stuff
			context.Response.ContentType = this.ContentMimeType;
			Stream outputStream = context.Response.OutputStream;

			StreamWriter sw = new StreamWriter(outputStream, new UTF8Encoding(false));

			//Check to see if our style content is cached
			String cacheID = "csscache_" + context.Request.Url.PathAndQuery;
			// Keyed by the full path and query, so each guid/mask/rtl combination is cached
			// separately. An empty combined result is never treated as a cache hit, so it is
			// rebuilt on every request.
			String data = context.Cache[cacheID] as String;
			if (!String.IsNullOrEmpty(data))
			{
				WriteCssFileContent(data, sw);
				sw.Flush();
				return;
			}

			//Nothign cached, build the CSS
			StringBuilder sb = new StringBuilder();

			try
			{
				//Write out css file(s)
				string path = Path.GetDirectoryName(context.Server.MapPath(context.Request.Url.LocalPath));

				DirectoryInfo di = new DirectoryInfo(path);
				bool IsRTL = (!string.IsNullOrEmpty(context.Request.QueryString["rtl"]) && context.Request.QueryString["rtl"] == "true");
				string filemask = context.Request.QueryString["fileMask"];

				// A missing fileMask parameter makes filemask null, and Split then throws. The
				// catch below answers with not-found.
				foreach (string mask in filemask.Split(';'))
				{
					// Check order matters: a trailing '/' means a folder mask, and the named
					// bundles come next. Any other text is used as a prefix for *.css files in the
					// CSS folder.
					if (mask.EndsWithInvariant("/"))
					{
						OutputFolder(context, sb, di, IsRTL, mask);
					}
					else if (mask.EqualsInvariant("telerik"))
					{
						// The Telerik skin files are never mirrored (IsRTL false) and are read
						// from the sibling Controls folder in this fixed order. Files that don't
						// exist are skipped silently by OutputCssFile.
						OutputCssFile(Path.Combine(path, "..\\Controls\\Calendar\\Calendar.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Combobox\\Combo.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Input\\styles.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Menu\\MenuBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Menu\\Menu.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Panelbar\\PanelBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Panelbar\\Panel.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Splitter\\SplitterBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Splitter\\Splitter.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\TabStrip\\TabStripBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\TabStrip\\TabStrip.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\TreeView\\TreeViewBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\TreeView\\TreeView.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Upload\\RadUploadProgressArea.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Window\\WindowBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Window\\Window.css"), context, sb, false);
					}
					else if (mask.EqualsInvariant("Spell"))
					{
						OutputCssFile(Path.Combine(path, "..\\Controls\\Spell\\RadSpell.css"), context, sb, false);
					}
					else if (mask.EqualsInvariant("EditorDialogs"))
					{
						OutputCssFile(Path.Combine(path, "..\\Controls\\Common\\DialogBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Common\\FileManager.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Grid\\Grid.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\EditorBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\Editor.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Toolbar\\ToolbarBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Toolbar\\Toolbar.css"), context, sb, false);
					}
					else if (mask.EqualsInvariant("PrometheusEditor"))
					{
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\EditorBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\Editor.css"), context, sb, false);
					}
					else if (mask.EqualsInvariant("PrometheusEditorIE6"))
					{
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\EditorBase.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\Editor.css"), context, sb, false);
						OutputCssFile(Path.Combine(path, "..\\Controls\\Editor\\EditorIE6.css"), context, sb, false);
					}
					else
					{
						FileInfo[] fis = di.GetFiles(mask + "*.css", SearchOption.TopDirectoryOnly);
						foreach (FileInfo fi in fis)
						{
							// GetFiles with a "*.css" pattern can also return files whose
							// extension merely starts with .css, such as ".cssx". This check keeps
							// only exact ".css".
							if (fi.Extension.EqualsInvariant(".css"))
							{
								OutputCssFile(fi.FullName, context, sb, IsRTL);
							}
						}
					}
				}

				//Keep this cached for a max of 5 minutes. Scanning and recursion can be expensive
				context.Cache.Insert(cacheID, sb.ToString(), null, Cache.NoAbsoluteExpiration, new TimeSpan(0, 5, 0));
				//Spit out the CSS file
				WriteCssFileContent(sb.ToString(), sw);
			}
			catch
			{
				// Any failure while building the output, such as a bad mask or an IO error, is
				// answered as not-found. Nothing is cached in that case.
				RespondFileNotFound(context);
			}
			finally
			{
				//flush out the output stream, and close it (just to be safe)
				sw.Flush();
				// Closing the writer also closes the response output stream. The flush and close
				// that follow act on an already closed stream.
				sw.Close();

				outputStream.Flush();
				outputStream.Close();
			}
		} //HandleRequest

		/// <summary>
		/// Gets all CSS files in a folder, outputting css files or folders as appropriate
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sb"></param>
		/// <param name="di"></param>
		/// <param name="IsRTL"></param>
		/// <param name="folder"></param>
		private void OutputFolder(HttpContext context, StringBuilder sb, DirectoryInfo di, bool IsRTL, string folder)
		{
			// The mask ends with '/', so this pattern looks for files whose names begin with
			// "folder/" in the top directory, not for files inside that subfolder.
			FileInfo[] fis = di.GetFiles(folder + "*.css", SearchOption.TopDirectoryOnly);
			foreach (FileInfo fi in fis)
			{
				if (fi.Extension.EqualsInvariant(".css"))
				{
					OutputCssFile(fi.FullName, context, sb, IsRTL);
				}
			}

		} //OutputFolder

		/// <summary>
		/// Write out the cached CSS file content
		/// </summary>
		/// <param name="cacheContent"></param>
		/// <param name="sw"></param>
		private void WriteCssFileContent(string cacheContent, StreamWriter sw)
		{
			sw.Write(ReplaceVars(cacheContent));
		} //WriteCssFileContent

		/// <summary>
		/// Outputs a Css File, checking to see if it's in cache (if it's not in cache, add it to cache)
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="context"></param>
		/// <param name="sb"></param>
		/// <param name="IsRTL"></param>
		private void OutputCssFile(string filename, HttpContext context, StringBuilder sb, bool IsRTL)
		{
			if (!File.Exists(filename))
				return;

			//Check to see if we've got this css in cache already
			String text = context.Cache["B994791E-1C70-41f4-B92E-A86B8BB1CF3C" + filename + (IsRTL ? "-rtl" : "-ltr")] as String;

			// Each file is introduced by a comment naming it. This header is written even when the
			// file's cached text is empty.
			sb.AppendFormat("\r\n/* {0} */\r\n", Path.GetFileName(filename));
			if (!String.IsNullOrEmpty(text))
			{
				sb.Append(text);
			}
			else
			{
				sb.Append(FormatCssToCache(filename, context, IsRTL));
			}
		} //OutputCssFile

		private string ReplaceVars(string s)
		{
			return s;
		} //ReplaceVars

		#region Regex
		static object regexLocker = new object();
		private static Regex _rxRTLTagName = null;
		/// <summary>
		/// Built lazily with double-checked locking, so concurrent requests create one shared
		/// compiled Regex. All four patterns share regexLocker.
		/// </summary>
		private static Regex rxRTLTagName
		{
			get
			{
				if (_rxRTLTagName == null)
				{
					lock (regexLocker)
					{
						if (_rxRTLTagName == null)
							_rxRTLTagName = new Regex(@"(?<pre>[\s;]*)(?<type>padding-|margin-|border-)(?<align>right|left)" +
												 @"(?<post>\s*:)", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
					}
				}
				return _rxRTLTagName;
			}
		} //rxRTLTagName

		private static Regex _rxRTLFloatAlign = null;
		private static Regex rxRTLFloatAlign
		{
			get
			{
				if (_rxRTLFloatAlign == null)
				{
					lock (regexLocker)
					{
						if (_rxRTLFloatAlign == null)
							_rxRTLFloatAlign = new Regex(@"(?<pre>[\s;]*(?:float|text-align)\s*:\s*)(?<align>right|left)" +
												 @"(?<post>[\s;])", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
					}
				}
				return _rxRTLFloatAlign;
			}
		} //rxRTLFloatAlign

		private static Regex _rxRTLMultiSet = null;
		private static Regex rxRTLMultiSet
		{
			get
			{
				if (_rxRTLMultiSet == null)
				{
					lock (regexLocker)
					{
						if (_rxRTLMultiSet == null)
							//4-value lists all use the same style of format - <selector>:<value> <value> <value> <value>;
							// This regex matches the prefix of 3 values, swaps the 2nd and 4th values, and then echos the suffix
							_rxRTLMultiSet = new Regex(@"([\s;]*(?:padding|margin)\s*:\s*[^\s;]+\s+)([^\s;]+)(\s+[^\s;]+\s+)([^\s;]+)([\s;])",
											 RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
					}
				}
				return _rxRTLMultiSet;
			}
		} //rxRTLMultiSet

		private static Regex _rxRTLAbsolutePositioning = null;
		private static Regex rxRTLAbsolutePositioning
		{
			get
			{
				if (_rxRTLAbsolutePositioning == null)
				{
					lock (regexLocker)
					{
						if (_rxRTLAbsolutePositioning == null)
							_rxRTLAbsolutePositioning = new Regex(@"(?<pre>[\s;]+)(?<align>right|left)(?<post>[\s]*:)", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
					}
				}
				return _rxRTLAbsolutePositioning;
			}
		} //rxRTLAbsolutePositioning

		#endregion Regex

		/// <summary>
		/// Consume and Format a Css file into the specified writer
		/// Removes white space and various comments and any "out of place" attributes
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="context"></param>
		private string FormatCssToCache(string filename, HttpContext context, bool IsRTL)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				//Read in the file all at once and strip out the comments..
				string text = File.ReadAllText(filename);
				text = this.rxNoComments.Replace(text, "");

				if (IsRTL)
				{
					//Mirror left/right options (no real reason this has to be before whitespace trimming other than it's easier to check stuff without whitespace)
					StringBuilder sbRTL = new StringBuilder();
					int pos = 0;
					for (Match m = rxRTLTagName.Match(text); m != null && m.Success; m = m.NextMatch())
					{
						//Copy any text between the end of the last match (pos) and the beginning of the current match
						if (m.Index != pos)
							sbRTL.Append(text.Substring(pos, m.Index - pos));
						sbRTL.Append(m.Groups["pre"].Value.ToString());
						sbRTL.Append(m.Groups["type"].Value.ToString());
						// EqualsInvariant is assumed here to ignore case, since the regex matches
						// "right" in any case. Anything not equal to RIGHT is treated as left.
						if (m.Groups["align"].Value.EqualsInvariant("RIGHT"))
							sbRTL.Append("left");
						else
							sbRTL.Append("right");
						sbRTL.Append(m.Groups["post"].Value.ToString());
						// Each match is copied in pieces, with the unmatched text between matches
						// carried through via pos. This keeps one pass per pattern, and the three
						// passes run in sequence on the output of the previous one.
						pos = m.Index + m.Length;
					}
					if (pos < text.Length)
					{
						sbRTL.Append(text.Substring(pos));
					}
					text = sbRTL.ToString();

					//float: right/left
					sbRTL = new StringBuilder();
					pos = 0;
					for (Match m = rxRTLFloatAlign.Match(text); m != null && m.Success; m = m.NextMatch())
					{
						//Copy any text between the end of the last match (pos) and the beginning of the current match
						if (m.Index != pos)
							sbRTL.Append(text.Substring(pos, m.Index - pos));
						sbRTL.Append(m.Groups["pre"].Value.ToString());
						if (m.Groups["align"].Value.EqualsInvariant("RIGHT"))
							sbRTL.Append("left");
						else
							sbRTL.Append("right");
						sbRTL.Append(m.Groups["post"].Value.ToString());
						pos = m.Index + m.Length;
					}
					if (pos < text.Length)
					{
						sbRTL.Append(text.Substring(pos));
					}
					text = sbRTL.ToString();

					//Absolute Positioning -- left: Npx; or left: N%; Locations and widths just flip
					sbRTL = new StringBuilder();
					pos = 0;
					for (Match m = rxRTLAbsolutePositioning.Match(text); m != null && m.Success; m = m.NextMatch())
					{
						//Copy any text between the end of the last match (pos) and the beginning of the current match
						if (m.Index != pos)
							sbRTL.Append(text.Substring(pos, m.Index - pos));
						sbRTL.Append(m.Groups["pre"].Value.ToString());
						if (m.Groups["align"].Value.EqualsInvariant("RIGHT"))
							sbRTL.Append("left");
						else
							sbRTL.Append("right");
						sbRTL.Append(m.Groups["post"].Value.ToString());
						pos = m.Index + m.Length;
					}
					if (pos < text.Length)
					{
						sbRTL.Append(text.Substring(pos));
					}
					text = sbRTL.ToString();

					//Mirror multi-value sets (padding/margin)
					text = rxRTLMultiSet.Replace(text, "${1}${4}${3}${2}${5}");
				}

				//Trim beginning whitespace, and shrink other whitespace
				int braceCount = 0;
				// Whitespace runs collapse to a single space, and whitespace after '}' or at the
				// start is dropped. Each rule ends with a line break, so the output has one rule
				// per line.
				bool canSkipWhitespace = true;
				foreach (char c in text)
				{
					//Skip control characters
					if (char.IsControl(c))
						continue;
					if (c == '{')
					{
						braceCount++;
						canSkipWhitespace = false;
					}
					if (Char.IsWhiteSpace(c))
					{
						if (!canSkipWhitespace)
						{
							sb.Append(' ');
							canSkipWhitespace = true;
						}
					}
					else
					{
						canSkipWhitespace = false;
						sb.Append(c);
					}
					if (c == '}')
					{
						braceCount--;
						canSkipWhitespace = true;
						sb.Append("\r\n");
					}
				}
			}
			catch (Exception ex)
			{
				// A read or format error is written into the output as a CSS comment. That error
				// text is then cached like normal content until the file changes.
				sb.AppendFormat("/* \r\n{0}\r\n */\r\n", ex.ToString());
			}

			FileInfo fi = new FileInfo(filename);
			string result = sb.ToString();
			// The result is cached even when it is empty or holds an error. The entry is
			// invalidated only when this one file changes.
			context.Cache.Insert("B994791E-1C70-41f4-B92E-A86B8BB1CF3C" + filename + (IsRTL ? "-rtl" : "-ltr"), result, new CacheDependency(fi.FullName));

			return result;
		} //FormatCssToCache

		public override bool ValidateParameters(HttpContext context)
		{
			return true;
		} //ValidateParameters

		public override bool RequiresAuthentication
		{
			get { return false; }
		} //RequiresAuthentication

		public override string ContentMimeType
		{
			get { return "text/css"; }
		} //ContentMimeType

		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			cache.SetCacheability(HttpCacheability.Public);
			// The one-year public expiry is only safe because every URL carries the version guid.
			// Any new content must come with a new guid.
			cache.SetExpires(DateTime.UtcNow.AddDays(365));
		} //SetResponseCachePolicy
	}
}
