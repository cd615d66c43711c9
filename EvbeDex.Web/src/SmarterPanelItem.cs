using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

using EvbeDex.HyperControls;

namespace EvbeDex.Web
{
	/// <summary>
	/// This is the base that the basic control panes in the control panel derive from.
	/// 
	/// Note on PageURL field:
	/// All panels hold the name of the filename used to navigate to them in the
	/// PageURL field.
	/// </summary>
	public class SmarterPanelItem : System.Web.UI.UserControl, System.Web.UI.ICallbackEventHandler, System.Web.UI.INamingContainer
	{
		public string PageURL = "";

		public SmarterPanelItem() {}

        public bool IsInitialLoad { get; set; }

		/// <summary>
		/// The Session Key that was used to create this control
		/// </summary>
		public string SessionKey { get; set; }
		/// <summary>
		/// The current text that the controls panel is displaying
		/// </summary>
		public string PanelText { get; set; }


		public virtual void SetPageURL(string page)
		{
			PageURL = page;
		}

		public string ImagePath(string image)
		{
			return WebPath.VirtualAppPath + "App_Themes/" + Page.Theme + "/images/16x16/" + image;
		}

		public string GlobalString(string key)
		{
            return EvbeDex.Common.ResourceManager.GetGlobalResourceString(key);
		}

		/// <summary>
		/// Makes the url safe to include as URL query string so that it can be re-pulled out like normal.
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public static string MakeUrlSafe(string url)
		{
            return HttpUtility.UrlEncode(EvbeDex.Common.TextHelper.EscapeString(url));
		}

		/// <summary>
		/// Carries the best score across the whole tree by ref. Only a strictly higher score
		/// replaces the guess, so on a tie the first node in tree order is kept.
		/// </summary>
		private static void RecursiveFindAndExpandCurrentNode(HyperTreeViewNodeCollection nodes, UrlComparer uc, ref int bestScore, ref HyperTreeViewNode bestGuess)
		{
			int val;
			foreach(HyperTreeViewNode d in nodes)
			{
				val = d.NavigateUrl.HasValue() ? uc.Compare(d.NavigateUrl) : 0;
				if(val > bestScore)
				{
					bestScore = val;
					bestGuess = d;
				}

				if(d.Nodes.Count > 0)
					RecursiveFindAndExpandCurrentNode(d.Nodes, uc, ref bestScore, ref bestGuess);
			}

		}
		/// <summary>
		/// This method will find the best match of a url to a TreeViewNode
		/// and, when the match is good enough, will expand all of its parents so that
		/// it and its parents are visible and will also set the item selected
		/// </summary>
		/// <param name="nodes">The root Node collection.</param>
		/// <param name="url">The url to match with and expand to.</param>
		/// <param name="rtn">The TreeViewNode of which the url matches best.</param>
		/// <returns>The confidence level that the url and the TreeViewNode match. Highest confidence level being 100.</returns>
		public static int FindAndExpandCurrentNode(HyperTreeViewNodeCollection nodes, string url, out HyperTreeViewNode rtn)
		{
			HyperTreeViewNode TVNode = null;
			
			UrlComparer uc = new UrlComparer(url);

			int best = 0;

			// Find String for which navigate url is closest to url
			int val;
			foreach(HyperTreeViewNode d in nodes)
			{
				val = d.NavigateUrl.HasValue() ? uc.Compare(d.NavigateUrl) : 0;
				if(val > best)
				{
					TVNode = d;
					best = val;
				}
				
				if(d.Nodes.Count > 0)
					RecursiveFindAndExpandCurrentNode(d.Nodes, uc, ref best, ref TVNode);
			}


			// Matches scoring 20 or less are still returned but are not expanded or selected. When
			// no node scores above 0, rtn is null.
			if(best > 20)
				Expand(TVNode, TVNode.ParentNode);

			rtn = TVNode;

			return best;
		}

		/// <summary>
		/// This method will find the TreeViewNode with the specified value, expands all its parents
		/// so that they are visible, and will also set the item selected
		/// </summary>
		/// <param name="nodes">The root Node collection.</param>
		/// <param name="value">The value to match.</param>
		/// <returns>The TreeViewNode which matches the specified value.</returns>
		public static HyperTreeViewNode FindAndExpandCurrentNodeValue(HyperTreeViewNodeCollection nodes, string value)
		{
			HyperTreeViewNode foundNode;
			foreach(HyperTreeViewNode currentNode in nodes)
			{
				// Matching uses ordinal string equality, and the first match in depth-first order
				// wins.
				if(currentNode.Value == value)
				{
					Expand(currentNode, currentNode.ParentNode);
					return currentNode;
				}

				if(currentNode.Nodes.Count > 0)
				{
					// Each level of recursion calls Expand on the same node, which repeats work
					// but leaves the same result.
					foundNode = FindAndExpandCurrentNodeValue(currentNode.Nodes, value); 
					if(foundNode != null)
					{
						Expand(foundNode, foundNode.ParentNode);
						return foundNode;
					}
				}
			}

			return null;
		}


		/// <summary>
		/// This method will expand all of the parents of the specified node to make it visible
		/// in the TreeView. This method also sets the node to be selected.
		/// </summary>
		/// <param name="node">The node to make visible and select in the TreeView.</param>
		/// <param name="parent">The parent node, which is expanded so that the child node is visible.</param>
		public static void Expand(HyperTreeViewNode node, HyperTreeViewNode parent)
		{
			// Only the ancestors are expanded. The node itself is selected but keeps its own
			// expanded state.
			for(HyperTreeViewNode ipt = parent; ipt != null; ipt = ipt.ParentNode)
				ipt.Expanded = true;

			node.Selected = true;
		}


		/// <summary>
		/// This method will actually do tree node toggling. It will get the Root Session Tree
		/// Toggle hash from the Session, create it if it doesn't exist, and will then call
		/// the recursive to perform tree toggling.
		/// 
		/// Each node gets an attribute called TTUID holding the key under which its
		/// expanded state is kept in the session hash.
		/// </summary>
		/// <param name="RadTV">The tree view control that we are performing tree toggling on</param>
		public static void PerformTreeToggle(HyperTreeView RadTV, HttpSessionState session, string UID)
		{
			// A single dictionary per session is shared by every tree. The UID prefix keeps the
			// keys of different trees apart.
			Dictionary<string, bool> TreeToggleHash = session["TreeToggleState"] as Dictionary<string, bool>;
			if(TreeToggleHash == null)
			{
				TreeToggleHash = new Dictionary<string, bool>();
				session["TreeToggleState"] = TreeToggleHash;
			}

			// Called recursively to get to all nodes in the tree
			RecursiveTreeToggle(RadTV.Nodes, TreeToggleHash, UID);
		}

		/// <summary>
		/// This method will make the input string safe to use as a tree toggle key by removing
		/// the following characters: ' ', '"', '\'', '*', '/', ';' and '\'.
		/// </summary>
		/// <param name="input">The input string you wish to make safe</param>
		/// <returns>The string which is safe to use as a tree toggle key</returns>
		public static string TreeToggleSafeify(string input)
		{
			// Throws on a null input. An empty input returns an empty string.
			StringBuilder sb = new StringBuilder(input.Length);

			char c;
			for(int i=0; i < input.Length; i++)
			{
				c = input[i];
				switch(c)
				{
					case ' ':
					case '"':
					case '\'':
					case '*':
					case '/':
					case ';':
					case '\\':
						continue; // By not appending the character, it is being skipped
					default:
						sb.Append(c);
						break;
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// This method will recursively iterate through the tree to continue performing
		/// tree toggling on all nodes defined.
		/// </summary>
		/// <param name="col">The TreeNode collection</param>
		/// <param name="TreeToggleHash">The session-stored hash table of Tree Toggle states</param>
		private static void RecursiveTreeToggle(HyperTreeViewNodeCollection col, Dictionary<string, bool> TreeToggleHash, string UID)
		{
			string treeVal;
			string TreeUID;
			foreach(HyperTreeViewNode TN in col)
			{
				treeVal = TN.Value;
				if(treeVal == null || treeVal == "")
					treeVal = TN.Text;
				// Keys chain down from the root. For example, UID "T" with nodes "Mail" then "In
				// box" gives "TMail", then "TMailInbox". Two sibling nodes whose values differ
				// only in removed characters share one key.
				TreeUID = UID + TreeToggleSafeify(treeVal);
				// A node without a stored state keeps the Expanded value it already has.
				if(TreeToggleHash.ContainsKey(TreeUID))
					TN.Expanded = TreeToggleHash[TreeUID];
				
				// The key is put on the node so the client can report toggles under the same key.
				TN.Attributes["TTUID"] = TreeUID;

				if(TN.Nodes.Count > 0)
					RecursiveTreeToggle(TN.Nodes, TreeToggleHash, TreeUID);
			}
		}

		/// <summary>
		/// Client callbacks are not supported by this base.
		/// </summary>
		public string GetCallbackResult()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Client callbacks are not supported by this base.
		/// </summary>
		/// <param name="eventArgument">The string value containing the event argument passed from the client</param>
		public void RaiseCallbackEvent(string eventArgument)
		{
			throw new NotSupportedException();
		}
	}


	public class GoogleTracker
	{
        public static string AccountNumber = "";
        public static string DomainName = "";

        private const string trackingScriptHttp1 = @"<script src=""http://www.google-analytics.com/ga.js"" type=""text/javascript""></script>";
        private const string trackingScriptHttps1 = @"<script src=""https://ssl.google-analytics.com/ga.js"" type=""text/javascript""></script>";

        public static string GoogleScriptBlock() { return GoogleScriptBlock(null); }
        public static string GoogleScriptBlock(string logicalPageName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("\r\n<!-- GA Tracker -->\r\n");
            // The script source follows the request scheme, so a secure page does not load a
            // script over plain HTTP.
            if (HttpContext.Current.Request.IsSecureConnection)
                sb.Append(@"<script src=""https://ssl.google-analytics.com/ga.js"" type=""text/javascript""></script>" + "\r\n");
            else
                sb.Append(@"<script src=""http://www.google-analytics.com/ga.js"" type=""text/javascript""></script>" + "\r\n");
            sb.Append(@"<script type=""text/javascript"">" + "\r\n");
            sb.Append("\ttry {\r\n");
            // AccountNumber and DomainName are written into the script as they are, with no
            // escaping, so they must not contain double quotes.
            sb.AppendFormat("\t\tvar pageTracker = _gat._getTracker(\"{0}\");\r\n", AccountNumber);
            if (!string.IsNullOrEmpty(DomainName))
                sb.AppendFormat("\t\tpageTracker._setDomainName(\"{0}\");\r\n", DomainName);
            sb.Append("\t\tpageTracker._trackPageview();\r\n");
            // A logical page name records a second pageview, in addition to the one for the real
            // URL.
            if (!string.IsNullOrEmpty(logicalPageName))
                sb.AppendFormat("\t\tpageTracker._trackPageview(\"{0}\");\r\n", logicalPageName);
            // Errors from the tracker are swallowed so that a failed analytics load does not break
            // the page script.
            sb.Append("\t} catch(err) {}\r\n");
            sb.Append(@"</script>" + "\r\n");

            return sb.ToString();
        }


	}
}
