/*
 * Scores how closely other URLs match one fixed URL, ignoring case, using the page name and query
 * parameters.
 */
using System;
using System.Collections.Generic;

namespace EvbeDex.Web
{
	public class UrlComparer
	{
		private string original;
		private Dictionary<string, string> originalQueryItems;
		private string originalPage;

		public UrlComparer(string original)
		{
			this.original = original.ToLowerInvariant();

			this.ParseUrl(this.original, out this.originalPage, out this.originalQueryItems);
		}

		/// <summary>
		/// Compares the current URL to a URL.
		/// </summary>
		/// <param name="url">Url.</param>
		/// <returns></returns>
		/// <remarks>The more similar the two are, the higher the value will be.</remarks>
		public int Compare(string url)
		{
			url = url.ToLowerInvariant();

			int value = 0;

			// An exact match returns 9999999, above any partial score.
			if (url == original)
				return 9999999;

			string page;
			Dictionary<string, string> query;

			this.ParseUrl(url, out page, out query);

			if (page == originalPage)
			{
				value += 100;
			}

			// Only the original's parameters count. For example, the original
			// /list.aspx?pagesrc=a&id=5 against x/list.aspx?pagesrc=a&id=6 scores 100 for the
			// page, 1+10+500 for pagesrc and 1 for id, for a total of 612.
			foreach (string s in originalQueryItems.Keys)
			{
				if (query.ContainsKey(s))
				{
					value++;
					if (query[s] == originalQueryItems[s])
					{
						value += 10;

						if (s == "pagesrc")
							value += 500;
					}
				}
			}

			return value;
		}

		public void ParseUrl(string url, out string page, out Dictionary<string, string> query)
		{
			page = "";
			string queryString = "";
			query = new Dictionary<string, string>();
			int index = url.IndexOf('?');
			if (index == -1)
				index = url.Length;

			// Without a slash before the query, the page stays empty and the query is not parsed
			// at all.
			int pageIndex = url.LastIndexOf('/', index - 1);
			if (pageIndex == -1)
				return;

			page = url.Substring(pageIndex + 1, index - pageIndex - 1);

			if (index < url.Length)
				queryString = url.Substring(index + 1);

			foreach (string s in queryString.Split('&'))
			{
				string[] c = s.Split('=');
				// Pairs without exactly one equals sign are dropped; a repeated key keeps its last
				// value.
				if (c.Length == 2)
					query[c[0]] = c[1];
			}
		}
	}
}
