/*
 * Renders the notes kept in the ASP.NET session under one session key as HTML blocks in a
 * repeater, and deletes them through postbacks. LoadSession fetches the list of
 * TicketCommentEntity from Session, creating an empty list there if none exists. It wraps each
 * note whose comment type resolves in a gridItemComment and binds them; each item builds its own
 * markup in RenderedHtml. A delete link posts back "delcomment=index_sessionId", and
 * RaisePostBackEvent removes that list entry and calls LoadSession again. Until LoadSession has
 * run in a request, Render writes only a please-wait message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Enums;
using System.Text;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Caching;
using BridaNix.HelperClasses.SessionDataClasses;

namespace BridaNix.MRS.UserControls
{
	/// <summary>
	/// Handles its own postbacks through IPostBackEventHandler, so the delete links built by
	/// gridItemComment call back into RaisePostBackEvent on this control.
	/// </summary>
	public class CommentViewer : System.Web.UI.UserControl, IPostBackEventHandler
	{
		/// <summary>
		/// Internal helper class to unify ticket elements into a single collection
		/// </summary>
		class gridItem : IComparable<gridItem>
		{
			/// <summary>
			/// One label/value row of a note's body header; {0} is the label and {1} the value,
			/// both inserted as given, so callers HTML-encode the value themselves.
			/// </summary>
			protected const string headerItemFormatString = "<tr><td class='heading'>{0}:</td><td class='content'>{1}</td></tr>";

			public bool CountsTowardsPaging;
			
			public DateTime DateEnteredUTC;

			/// <summary>
			/// Owning control; gridItemComment uses it to build postback links and to read
			/// SessionID.
			/// </summary>
			public CommentViewer TheControl;
			
			protected string Text_OuterWrapper_Start(string className) { return string.Format("<div class=\"{0}\">", className); }
			protected string Text_OuterWrapper_End() { return string.Format("</div>"); }

			public virtual string RenderedHtml { get { return ""; } }

			protected string Text_HeaderBar(string className, string iconClassName, string iconImage, string text, string actionImages)
			{
				return string.Format("<div><table class=\"{0}\" cellspacing=0 cellpadding=0 border=0 width='100%'><tr valign=middle><td><span  class='{1}'><img src='{2}' align=absmiddle /></span> {3}</td><td class='ar' nowrap>{4}</td></tr></table></div>", className, iconClassName, iconImage, text, actionImages);
			}

			/// <summary>
			/// Reverses the date comparison so that sorting puts the newest item first: for 10:00
			/// against 09:00 the plain comparison gives 1, negated to -1, so 10:00 sorts ahead.
			/// </summary>
			public int CompareTo(gridItem other)
			{
				return -1 * DateEnteredUTC.CompareTo(other.DateEnteredUTC);
			}

			public string SearchTermsToHilight = string.Empty;
			/// <summary>
			/// Wraps words of input whose stems match a search stem in a wordhilite span. Search
			/// terms and input words are cleaned, split on spaces and kept only at 3 to 49
			/// characters, and noise-word search stems are dropped. Matching input words are
			/// collected once each, sorted longest first and joined with | into one regex
			/// alternation.
			/// </summary>
			protected string HilitedResult(string input)
			{
				// With no search terms there is nothing to highlight, so the input comes back
				// unchanged.
				if (string.IsNullOrEmpty(SearchTermsToHilight)) return input;

				var seps = new[] { " " };
				var stemmer = EvbeDex.Indexing.Stemming.StemmerFactory.Create("en-US");
				var indexer = new BridaNix.HelperClasses.Indexing.IndexerBase();
				var noisewordfilter = EvbeDex.Indexing.NoiseWordFiltering.NoiseWordFilterFactory.Create("en-US");

				var hilitedStems = new List<string>();
				var rawtextSearches = indexer.Clean(SearchTermsToHilight, false).Split(seps, StringSplitOptions.RemoveEmptyEntries);

				foreach (var rawTerm in rawtextSearches)
				{
					// Terms shorter than 3 or longer than 49 characters are skipped, so a
					// two-letter term such as "to" never highlights.
					if (rawTerm.Length > 2 && rawTerm.Length < 50)
					{
						var stemmedTerm = stemmer.GetStem(rawTerm);
						if (noisewordfilter.IsNoiseWord(stemmedTerm)) continue;
						if (!hilitedStems.Contains(stemmedTerm)) hilitedStems.Add(stemmedTerm);
					}
				}

				var matchedwords = new List<string>();

				var splits = indexer.Clean(input, false)
					.Split(seps, StringSplitOptions.RemoveEmptyEntries);

				foreach (var split in splits)
				{
					if (split.Length > 2 && split.Length < 50)
					{
						var stemmedTerm = stemmer.GetStem(split);
						// Different input words sharing a search stem each enter the pattern, but
						// a repeated word is added only once.
						if (hilitedStems.Contains(stemmedTerm) && !matchedwords.Contains(split))
							matchedwords.Add(split);
					}
				}

				if (matchedwords.Count == 0) return input;
				// Longest first, so in the alternation a longer word is tried before a shorter
				// word that is its prefix.
				matchedwords.Sort(new stringlengthcomparer());

				StringBuilder sb = new StringBuilder();
				foreach (var word in matchedwords)
				{
					if (sb.Length > 0) sb.Append("|");
					sb.Append(word);
				}

				// Case-insensitive; $1 and $3 keep the surrounding non-word characters, and Trim
				// removes the two spaces added around the input.
				var result = System.Text.RegularExpressions.Regex.Replace(" " + input + " ", @"([\W\s]*)(" + sb + @")([\W\s]*)", "$1<span class='wordhilite'>$2</span>$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Multiline)
					.Trim();

				// Strips highlight spans that landed inside an HTML tag, i.e. after a < with no >
				// before the span, keeping only the text around and within the span.
				return System.Text.RegularExpressions.Regex.Replace(result, @"(<[^>]*)<span\sclass='wordhilite'>([^<]*)</span>([^<]*<)", "$1$2$3", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.Multiline);
			}

			class stringlengthcomparer : IComparer<string>
			{
				public int Compare(string x, string y)
				{
					// Longer strings sort first; equal lengths fall back to a case-insensitive
					// comparison, so "notes" precedes "note" and "Abc" ties with "abc".
					int result = x.Length.CompareTo(y.Length) * -1;
					if (result != 0) return result;
					return string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
				}
			}

		}

		/// <summary>
		/// Grid item class encapsulates a ticket note
		/// </summary>
		class gridItemComment : gridItem
		{
			/// <summary>
			/// May the agent edit and delete the comment?
			/// </summary>
			protected readonly bool AgentHasPermissions;

			/// <summary>
			/// The note itself
			/// </summary>
			protected readonly TicketCommentEntity TheComment;

			/// <summary>
			/// The note type
			/// </summary>
			protected readonly CommentTypeEntity TheCommentType;

			/// <summary>
			/// Ticket user, if any
			/// </summary>
			protected readonly UserEntity TheUser;
			
			/// <summary>
			/// Position of this note in the session list; the edit and delete links pass it back,
			/// and LoadSession rebuilds the items after each delete so these indexes match the
			/// shortened list.
			/// </summary>
			protected readonly int CommentIndex;

			/// <summary>
			/// Constructs a new gridItemComment
			/// </summary>
			/// <param name="comment">The actual comment</param>
			/// <param name="commentType">The type of comment</param>
			public gridItemComment(CommentViewer theControl, TicketCommentEntity comment, CommentTypeEntity commentType, UserEntity user, bool agenthaspermissions, int commentIndex)
			{
				TheControl = theControl;
				DateEnteredUTC = comment.DateEnteredUTC;
				CountsTowardsPaging = false;
				TheComment = comment;
				TheCommentType = commentType;
				TheUser = user;
				AgentHasPermissions = agenthaspermissions;
				CommentIndex = commentIndex;
			}

			private string Sender
			{
				get 
				{ 
					string sender = "unknown agent"; 
					if (TheUser != null) 
						sender = TheUser.DisplayName; 
					
					return sender; 
				}
			}

			private string AvatarUrl { get { return string.Format("{0}AvatarHandler.ashx?{1}", EvbeDex.Web.WebPath.VirtualAppPath, HelperClasses.HTTPHandlers.AvatarHandler.GetQueryStringArgs(TheUser)); } }

			public override string RenderedHtml
			{
				get
				{
					string className = "note";
					string iconImage = "yellownote.gif";
					// Resolution notes get their own class and icon; every other type uses the
					// yellow note style.
					if (TheCommentType.CommentTypeID == (int)CommentTypeEntity.CommentTypes.Resolution)
					{
						className = "note resolution";
						iconImage = "Whitelist.gif";
					}
					
					string displayname = TheCommentType.DisplayName;
					// Display names starting with @ or ~ are looked up as global resource keys; a
					// lone "@" or "~" is shown as it is.
					if (displayname.StartsWith("@") || displayname.StartsWith("~"))
					{
						// Check to see if it's a resource and replace it if so
						if (displayname.Length > 1)
							displayname = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(displayname);
					}

					string relatedtext = "";
					// A nonzero TicketID marks the note as coming from a related item and appends
					// that label.
					if (TheComment.TicketID != 0)
						relatedtext = string.Format(" ({0})", Strings.UserControls.TicketControls.TicketViewer.FromRelatedItem);
					
					// The header shows the entry time converted from UTC into the management
					// user's time zone.
					string text = string.Format("{0} - {1}{2}", UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheComment.DateEnteredUTC).ToShortDateAndTimeString(false), displayname, relatedtext);

					StringBuilder sbButtons = new StringBuilder();

					sbButtons.Append("<table class='actionButtons' cellpadding='0' cellspacing='0' align='right'><tr>");

					if (AgentHasPermissions)
					{
						sbButtons.Append(CreateRolloverButtonLink("editnote" + TheComment.TicketCommentID, string.Format("javascript:ShowEditCommentRadWindow('{0}')", CommentIndex), Strings.UserControls.TicketControls.TicketViewer.EditComment, "edit.gif"));
						// The delete link is a client postback to this control with argument
						// "delcomment=<index>_<SessionID>", the format RaisePostBackEvent parses.
						sbButtons.Append(CreateRolloverButtonLink("delnote" + TheComment.TicketCommentID, TheControl.Page.ClientScript.GetPostBackClientHyperlink(TheControl, "delcomment=" + CommentIndex + "_" + TheControl.SessionID), Strings.UserControls.TicketControls.TicketViewer.DeleteComment, "delete.gif"));
					}
					
					sbButtons.Append("</tr></table>");

					// output keeps {0} and {1} as placeholders, filled at the end with the body
					// header rows and the note text.
					string output = Text_OuterWrapper_Start(className) +
									Text_HeaderBar("header", "eventicon", string.Format("{0}Images/16x16/{1}", UserHelper.SelectedSkinVPath, iconImage), text, sbButtons.ToString()) +
									"<div class='body'><table cellpadding=0 cellspacing=0 width=100%>{0}<tr><td class='bodytext'>{1}</td></tr></table></div>" +
									Text_OuterWrapper_End();
					
					StringBuilder sbBodyHeader = new StringBuilder();

					// Set the header text 
					sbBodyHeader.Append("<tr><td class='bodyheaderitems'><table cellspacing=0 cellpadding=0 border=0>");
					sbBodyHeader.AppendFormat(headerItemFormatString, GlobalStrings.Author, HttpUtility.HtmlEncode(Sender));

					sbBodyHeader.Append("</table></td></tr>");

					// The note text is HTML-encoded before highlighting, then each CRLF pair
					// becomes a <br /> tag; a null text renders as empty.
					return string.Format(output, sbBodyHeader, HilitedResult(HttpUtility.HtmlEncode(TheComment.CommentText ?? string.Empty)).Replace("\r\n", "<br />"));
				}
			}
			
		}

		/// <summary>
		/// Key of the session list loaded last, set by LoadSession and embedded in delete links.
		/// </summary>
		protected string SessionID = string.Empty;
		protected System.Web.UI.WebControls.Literal ltrlClientId;
		protected System.Web.UI.WebControls.Repeater ViewRepeater1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl NoResultsDiv;
		protected EvbeDex.Web.Controls.GlobalizedLabel GlobalizedLabel1;
        protected LinkButton DeleteNoteLinkButton;


		#region IPostBackEventHandler Members

		/// <summary>
		/// Arguments whose first part is not "delcomment" are ignored. A second part without
		/// exactly one underscore, or a non-numeric or out-of-range index, leaves the list
		/// untouched. For "delcomment=2_abc" it removes entry 2 of the list stored for "abc" and
		/// rebinds.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			string[] vals = eventArgument.Split('=');
			if (vals[0] == "delcomment")
			{
				if (vals[1].Length > 0)
				{
					string[] ids = vals[1].Split('_');
					if (ids.Length != 2)
						return;

					string commentIndex = ids[0];
					int iCommentIndex = 0;
					string sessionId = ids[1];

					// If no list is stored yet, this call stores a new empty one, which the range
					// check below then rejects.
					List<TicketCommentEntity> commentCollection = GetCommentCollectionFromSessionId(sessionId);
					if (commentCollection == null)
						return;

					if (!int.TryParse(commentIndex, out iCommentIndex))
						return;

					if (iCommentIndex < 0 || iCommentIndex >= commentCollection.Count)
						return;

					commentCollection.RemoveAt(iCommentIndex);
					// Rebinding renumbers the remaining notes, so newly rendered delete links
					// carry indexes for the shortened list.
					LoadSession(sessionId);
				}
			}
		}

		#endregion


		protected void Page_Load(object sender, EventArgs e)
		{
			// Writes an empty div carrying the control's client ID into the literal.
			this.ltrlClientId.Text = "<div id=\"" + this.ClientID + "\"></div>";
		}

		protected bool isLoaded = false;
		/// <summary>
		/// isLoaded stays false until LoadSession runs in this request, so without it only the
		/// please-wait text is rendered instead of the repeater.
		/// </summary>
		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			if (!isLoaded)
			{
				writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.PleaseWaitForData);
			}
			else
				base.Render(writer);
		}

		protected void DeleteNoteLinkButton_Command(object sender, CommandEventArgs e)
		{
		}

		public void LoadSession(string sessionId)
		{
			isLoaded = true;
			SessionID = sessionId;
			// Get the notes
			List<gridItem> Items = new List<gridItem>();

			GetNotes(sessionId, Items);

			ViewRepeater1.DataSource = Items;
			ViewRepeater1.DataBind();

			// Exactly one of the no-results div and the repeater is shown.
			NoResultsDiv.Visible = Items.Count == 0;
			ViewRepeater1.Visible = Items.Count > 0;

		}



		/// <summary>
		/// Skips null entries and notes whose comment type does not resolve, yet passes the raw
		/// list index c, so CommentIndex still points at the right entry for deletion. Every note
		/// is given the current user and edit/delete rights.
		/// </summary>
		private void GetNotes(string sessionId, List<gridItem> items)
		{
			List<TicketCommentEntity> commentCollection = GetCommentCollectionFromSessionId(sessionId);
			for (int c = 0; c < commentCollection.Count; c++)
			{
				TicketCommentEntity comment = commentCollection[c];
				if (comment != null)
				{
					CommentTypeEntity noteType = CommentTypeEntity.Get(comment.CommentTypeID);
					if (noteType != null)
					{
						// Create a comment item for each comment
						gridItemComment noteItem = new gridItemComment(this, comment, noteType, UserHelper.CurrentUser.UserData, true, c);
						items.Add(noteItem);
					}
				}
			}



		}

		/// <summary>
		/// Returns the list stored in Session under the key derived from sessionId, storing a new
		/// empty list when none is there, so callers share one instance and removals persist in the
		/// session.
		/// </summary>
		private List<TicketCommentEntity> GetCommentCollectionFromSessionId(string sessionId)
		{

			List<TicketCommentEntity> list = new List<TicketCommentEntity>();
			string commentSessionId = SessionDataHelper.GetCommentSessionId(sessionId);
			object obj = Session[commentSessionId];
			if (obj == null)
			{
				list = new List<TicketCommentEntity>();
				Session[commentSessionId] = list;
			}
			else
			{
				list = (List<TicketCommentEntity>)obj;
			}

			return list;
		}

		/// <summary>
		/// Creates a rollover button image link
		/// </summary>
		/// <param name="hrefid">The anchor ID to use</param>
		/// <param name="href">Javascript onclick action</param>
		/// <param name="title">Normal text</param>
		/// <param name="imageName">PNG picture name to use</param>
		/// <returns>HTML markup for the combined link and image</returns>
		public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName)
		{
			return CreateRolloverButtonLink(hrefid, href, title, imageName, true);
		}

		/// <summary>
		/// Creates a rollover button image link
		/// </summary>
		/// <param name="hrefid">The anchor ID to use</param>
		/// <param name="href">Javascript onclick action</param>
		/// <param name="title">Normal text</param>
		/// <param name="imageName">PNG picture name to use</param>
		/// <param name="visible">Is the item visible?</param>
		/// <returns>HTML markup for the combined link and image</returns>
		public static string CreateRolloverButtonLink(string hrefid, string href, string title, string imageName, bool visible)
		{
			// Normal and rollover images share the file name and differ only by the rollover
			// subfolder; onmouseover and onmouseout swap between them.
			string imagepath = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/" + imageName;
			string imagepathOver = UserHelper.SelectedSkinVPath + "Images/Icons/MessageView/rollover/" + imageName;
			string vis = "";
			// Hidden buttons are still emitted, only styled display:none.
			if( !visible ) vis = " style=\"display: none;\" ";

			return string.Format("<td><a id=\"{5}\" href=\"{0}\" title=\"{1}\" {4}><img src='{2}' onmouseover=\"this.src='{3}'\" onmouseout=\"this.src='{2}'\" /></a></td>",
								 href, title, imagepath, imagepathOver, vis, hrefid);
		}


	}
}
