using System;
using System.IO;
using System.Net;
using System.Web;

using EvbeDex.Web.HttpHandlers;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Broadcast;
using BridaNix.HelperClasses.HTTPHandlers;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
	/// <summary>
	/// This class is used to track
	/// </summary>
	public class SiteTrackingHandler : HttpHandlerBase
	{
		/// <summary>
		/// These numbers go to the client through STSendAction and also pick the signal image.
		/// Changing a value changes what the client receives. None must stay the lowest value,
		/// because "action &gt; None" means "an action is pending".
		/// </summary>
		public enum ImgHeightActions
		{
			/// <summary>
			/// None at all
			/// </summary>
			None = 1,
			/// <summary>
			/// Stop user callback
			/// </summary>
			DisableAsyncCallback = 2,
			/// <summary>
			/// Resume user callback
			/// </summary>
			EnableAsyncCallback = 3,
			/// <summary>
			/// Remove user from tracking
			/// </summary>
			RemoveFromListPerm = 4,
			/// <summary>
			/// Remove user from tracking on next pass, but wait for redirect
			/// </summary>
			RemoveFromList = 5,
			/// <summary>
			/// Force chat to start
			/// </summary>
			ForceChat = 6,
			/// <summary>
			/// Pop-up invite window with chat parameters
			/// </summary>
			InviteChat = 7,
			/// <summary>
			/// Send the client location
			/// </summary>
			SendClientLocation = 8,
			/// <summary>
			/// Redirect using location.href
			/// </summary>
			NavigateUrl = 9,
			/// <summary>
			/// Pop up a standard size window with the target address
			/// </summary>
			PopupUrl = 10,
			/// <summary>
			/// Pop-up an invitation window with the survey ID requested
			/// </summary>
			OfferSurvey = 11
		}
		#region Constants

		private const string _mimeText = "image/gif";
		#endregion
		#region Properties

		/// <summary>
		/// Each request gets a new handler instance.
		/// </summary>
		public override bool IsReusable
		{
			get { return false; }
		}
		/// <summary>
        /// This determines whether this instance of a <see cref="SiteTrackingHandler">HttpHandlerBase</see> class requires authentication.
		/// </summary>
		public override bool RequiresAuthentication
		{
			get { return false; }
		}

		/// <summary>
        /// Gets the Mime type of the content provided by this instance of this <see cref="SiteTrackingHandler">HttpHandlerBase</see> class.
		/// </summary>
		public override string ContentMimeType
		{
			get { return _mimeText; }
		}

        #endregion
        #region HttpHandler implementation
        /// <summary>
		/// Handles incoming requests for the file.  Always returns 200 OK.
		/// </summary>
		/// <param name="context">The HTTP context.</param>
		public override void HandleRequest(HttpContext context)
		{
			// The setting defaults to true. When it is false, the response stays empty.
			if (!GlobalSettings.GetAppSetting("EnableWhosOnPortalTracking", true))
				return;

			// Any exception ends the request silently, and whatever was already written is what
			// the client gets.
			try
			{
				// Only the exact lowercase "true" turns on these query flags.
				string scriptOnlyDirective = context.Request.QueryString["scriptonly"] ?? "";
				bool scriptOnly = scriptOnlyDirective == "true";
				if (scriptOnly)
				{
					TrackScriptFactory.SendScript(context, false);
					return;
				}

				string firstRun = context.Request.QueryString["firstrun"] ?? "";
				bool isFirstRun = firstRun == "true";

				// A request without visitorId uses the key "1", so all such requests share one
				// tracking item.
				string visitorIdString = context.Request.QueryString["visitorId"] ?? "1";
				string interactId = context.Request.QueryString["interactId"] ?? "";

				// Handle the local agent case
				if (UserHelper.PortalUser.IsLocalAgent)
				{
					// Local agents are dropped from the visitor list and tracked by
					// AgentTrackingHelper instead.
					if (UserTrackingItemList.ContainsKey(visitorIdString))
						UserTrackingItemList.Remove(visitorIdString);

					AgentTrackingHelper.TrackLocalAgent(context, false, isFirstRun, visitorIdString, interactId);

					return;
				}

				// Lookup the user tracking item
				UserTrackingItem ut = UserTrackingItemList.GetItemByKey(visitorIdString);

				//Determine whether or not it's a 'send invite' request
				string sendInviteDirective = context.Request.QueryString["sendinvite"] ?? "";
				// Invite, survey and force-chat requests are checked in that order. Each one sends
				// its own script and skips the tracking update below.
				bool sendInvite = sendInviteDirective == "true";
				if (sendInvite)
				{
					SendInvite(context, ut, visitorIdString, interactId);
					return;
				}

				// Determine if it's a survey invitation request
				string sSurveyDirective = context.Request.QueryString["survey"] ?? "";
				bool sendSurvey = sSurveyDirective == "true";
				if (sendSurvey)
				{
					SendSurvey(context, ut, visitorIdString, interactId);
					return;
				}

				// Determine if it's a force chat request
				string sForceChatDirective = context.Request.QueryString["forcechat"] ?? "";
				bool forceChat = sForceChatDirective == "true";
				if (forceChat)
				{
					ForceChat(context, ut, visitorIdString);
					return;
				}
                //Send any queued user broadcast messages
                SendUserBroadcast(context, interactId, ut);

                // Check for any online chat input parameters
				CheckInputParameters(context, ut);

				bool useimg = true;
				bool image = false;

                string virtualPage = context.Request["vp"] ?? "";
                virtualPage = HttpUtility.UrlDecode(virtualPage);

                string page = context.Request["pp"] ?? "";
                page = HttpUtility.UrlDecode(page);

				int tzo = 0;

				string sTzo = context.Request["tzo"] ?? "";
				// tzo stays 0 when it is missing or does not parse.
				int.TryParse(sTzo, out tzo);

				if (virtualPage.Trim().Length == 0) {
					virtualPage = page;
				}

                string documentTitle = GetWindowTitle(context);

                int action = (int)ImgHeightActions.None;

				// ut is a shared item from UserTrackingItemList, so all reads and writes to it
				// happen under this lock.
				lock (ut)
				{
					DateTime dateNow = DateTime.UtcNow;
					PageHistory pageHistory = new PageHistory();
					PageSummary pageSummary = new PageSummary();

					// Once callbacks are stopped, only a first-run hit updates the tracking state.
					// Pending actions below are still evaluated.
					if (!ut.CallbackStopped || isFirstRun) // This page was before we asked the user to stop
					{
						if (ut.LastHitDateUTC == DateTime.MinValue)
							ut.LastHitDateUTC = dateNow;

						// Re-initialize this session from where we left off (ie: on a postback etc.)
						// However, we may not want to increment page views if this is a first run
						if (isFirstRun)
						{
							ut.PageViews++;
							ut.LastHitDateUTC = dateNow;
							ut.ResetMessageStatus();

							//If this was first run we need to increment rejected invites since the user didn't like it
							if (ut.ChatInvitationState == UserTrackingItem.ChatInviteState.Sent)
								UserTrackingItemList.IncrementIgnoredInvites(ut);
						}

                        // The current page changes only on a first-run hit, or when none is set
                        // yet. Repeat polls keep the page from the first run.
                        if (isFirstRun || !ut.CurrentPage.HasValue())
                        {
                            ut.CurrentPage = GetPageUrl(context, page);
                            ut.CurrentVirtualPage = GetPageUrl(context, virtualPage);
                            ut.CurrentReferrer = context.Request["ref"] ?? "";
                            ut.CurrentPageTitle = documentTitle;
                        }
                        // A summary seen for the first time gets its first-visit time. It is
                        // stored under CurrentPage at the end of this block.
                        if (ut.UserPageSummary.ContainsKey(ut.CurrentPage))
                            pageSummary = ut.UserPageSummary[ut.CurrentPage];
                        else
                            pageSummary.FirstVisitedAtUTC = dateNow;

						if (isFirstRun)
						{
							pageSummary.LastVisitedAtUTC = dateNow;
							pageSummary.LastIdleTime = TimeSpan.Zero;
							pageSummary.Hits++;
						}

						// If the last history entry is still the current page, that entry is
						// extended instead of adding a new one.
						if (ut.UserPageHistory.Count > 0 && ut.UserPageHistory[ut.UserPageHistory.Count - 1].URL == ut.CurrentPage)
						{
							pageHistory = ut.UserPageHistory[ut.UserPageHistory.Count - 1];
							if (isFirstRun)
								pageHistory.Hits++;

							// Adds the idle time since the last record. For example, Idle of 30 s
							// and LastIdleTime of 10 s add 20 s to Duration.
							pageHistory.Duration = pageHistory.Duration.Add(ut.Idle.Subtract(pageHistory.LastIdleTime));
							pageHistory.LastIdleTime = ut.Idle;
							ut.UserPageHistory[ut.UserPageHistory.Count - 1] = pageHistory;
						}
						else if (isFirstRun)
							AddToHistory(ut, pageHistory, dateNow);

						// Pull in info about this user if they are logged in
						var user = UserHelper.PortalUser.UserData;
						if (user != null)
						{
							ut.CustomerDisplayName = user.DisplayName;
							ut.CustomerEmail = user.Email;
							ut.CustomerUsername = user.UserName;
						}
						else
						{
							ut.CustomerDisplayName = String.Empty;
							ut.CustomerEmail = string.Empty;
							ut.CustomerUsername = string.Empty;
						}

						//Mark that the user doesn't have a pending async call.
						ut.CallbackPending = false;

						// Set tracking state to Active (live)
						ut.LiveTrackingState = UserTrackingItem.TrackingState.Active;
						ut.Key = visitorIdString;
                        
						ut.LastAsyncHitDateUTC = dateNow;

						// tzo is in minutes and is subtracted. For example, tzo=300 gives UTC
						// minus 5 hours.
						ut.LocalDate = DateTime.UtcNow.AddMinutes(-tzo);

						// Only store these attributes on the FIRST hit (for efficiency)
						if (!ut.HasPropertiesSet)
						{
							// These values describe the start of the visit and are written only
							// once per tracking item.
							ut.FirstHitDateUTC = dateNow;
							string referrer = context.Request["ref"] ?? "";
							ut.InitialReferrer = HttpUtility.UrlDecode(referrer);
							ut.InitialPage = GetPageUrl(context, page);
							ut.InitialVirtualPage = GetPageUrl(context, virtualPage);
							ut.InitialPageTitle = documentTitle;
							ut.UserAgent = context.Request.UserAgent;
							if (context.Request.UserLanguages != null && context.Request.UserLanguages.Length > 0)
								ut.Languages = context.Request.UserLanguages[0];

							ut.HasPropertiesSet = true;
						}
						// The client IP is set once. An address that does not parse is stored as
						// IPAddress.Any.
						if (string.IsNullOrEmpty(ut.ClientIPString))
						{
							string remoteAddr = context.Request.UserHostAddress;
							IPAddress tempIP;
							ut.ClientIP = !IPAddress.TryParse(remoteAddr, out tempIP) ? IPAddress.Any : tempIP;
						}

						// Make updates to the summary and put it in the session on every page change
						pageSummary.TotalViewTime = pageSummary.TotalViewTime.Add(ut.Idle.Subtract(pageSummary.LastIdleTime));
						// Same idle delta as the history entry. TotalViewTime grows by Idle minus
						// the previous LastIdleTime.
						pageSummary.LastIdleTime = ut.Idle;
						pageSummary.URL = ut.CurrentPage;
						pageSummary.PageTitle = HttpUtility.HtmlEncode(ut.CurrentPageTitle);
						// Makes sure the history has at least one entry, even if no first-run hit
						// was ever seen.
						if (ut.UserPageHistory.Count == 0)
							AddToHistory(ut, pageHistory, dateNow);

						ut.UserPageSummary[ut.CurrentPage] = pageSummary;
					}
					// See what kind of resulting HTML has been requested
					if (ut.Action != (int)ImgHeightActions.None)
					{
						// Once the chat invitation has been accepted, invite and force-chat
						// actions are dropped. They fall through to the default case and are
						// cleared.
						if ((ut.Action == (int)ImgHeightActions.InviteChat || ut.Action == (int)ImgHeightActions.ForceChat) 
							&& ut.ChatInvitationState == UserTrackingItem.ChatInviteState.Accepted)
							action = (int)ImgHeightActions.None;
						else
							action = ut.Action;

						// DisableAsyncCallback and RemoveFromListPerm leave ut.Action set, so they
						// are returned again on later hits. Every other action is cleared after
						// being delivered once.
						switch (action)
						{
							case (int)ImgHeightActions.DisableAsyncCallback:
								ut.CallbackStopped = true;
								break;

							case (int)ImgHeightActions.RemoveFromListPerm:
								ut.CallbackStoppedPerm = true;
								break;

							case (int)ImgHeightActions.EnableAsyncCallback:
								ut.CallbackStopped = false;
								ut.Action = (int)ImgHeightActions.None;
								break;

							default:
								ut.Action = (int)ImgHeightActions.None;
								break;
						}
					}

					// The log is written for every hit handled here, including hits where
					// callbacks are stopped.
					UserTrackingItemList.WriteSiteTrackingLog(ut);
				}

				// If there is an action to send them to, redirect them there.
				if (useimg && action > (int)ImgHeightActions.None)
					SendAction(context, visitorIdString, action, interactId);
				else if (image)
				{
					context.Response.ContentType = _mimeText;
					Stream output = context.Response.OutputStream;
					try
					{
						byte[] actionImage = GifSignalImages.GetSignalImage(action);
						output.Write(actionImage, 0, actionImage.Length);
					}
					finally
					{
						output.Flush();
						output.Close();
					}
				}
			}
			catch { }
		}

        /// <summary>
        /// "%SQUOTE%" is turned back into an apostrophe before URL decoding.
        /// </summary>
        private static string GetWindowTitle(HttpContext context)
        {
            string documentTitle = context.Request["dt"] ?? "";
            documentTitle = documentTitle.Replace("%SQUOTE%", "'"); //Replace single quotes workaround!!!
            return HttpUtility.UrlDecode(documentTitle);
        }

        /// <summary>
        /// LastIdleTime is set to zero first, so the Duration step adds the full current Idle. For
        /// example, Idle of 45 s adds 45 s.
        /// </summary>
        private static void AddToHistory(UserTrackingItem ut, PageHistory pageHistory, DateTime dateNow)
		{
			pageHistory.Hits++;
			pageHistory.LastIdleTime = TimeSpan.Zero;
			pageHistory.URL = ut.CurrentPage;
			pageHistory.PageTitle = HttpUtility.HtmlEncode(ut.CurrentPageTitle);
			pageHistory.VisitedAtUTC = dateNow;
			pageHistory.Duration = pageHistory.Duration.Add(ut.Idle.Subtract(pageHistory.LastIdleTime));
			pageHistory.LastIdleTime = ut.Idle;
			ut.UserPageHistory.Add(pageHistory);
		}

		private static void CheckInputParameters(HttpContext context, UserTrackingItem ut)
		{
			string inputParameter = context.Request.QueryString["inputparameter"] ?? "";

			if (inputParameter.Length > 0)
			{
				// This flag is set by the submit question for an external chat - need it set because hit may recieve duplicate submits and we need to make sure it's reset 
				// so that the mnuViewChatSession matches it up correctly (by INTERACTID)
				// Having situations where a user submits a question form view a POST, presses back, and submits again. If one is completed, the other resets them and they stay on that page rather 
				// than be routed through.
				if (inputParameter.EqualsInvariant("RESETMESSAGESTATUS"))
					ut.ResetMessageStatus();

				inputParameter = inputParameter.Replace("%3D", "=").Replace("%5E", "^");
                string[] inputParameters = inputParameter.Split('|');
                foreach (string nameValuePair in inputParameters)
                {
                    // Splits on every "=", so kvp[1] holds only the text up to a second "=".
                    string[] kvp = nameValuePair.Split('=');
                    if (kvp.Length >= 2)
                    {
						switch (kvp[0].ToUpperInvariant())
						{
							case "CHATINVITESTATE":
								if (kvp[1].StartsWithInvariant("REJECTED")) // Rejected; keep up with refs for error control
								{
									string[] refKvp = kvp[1].Split('^');
									int refnum; 

									// A rejection counts only as "REJECTED^n" with n of 0 or more,
									// and only while no users are stopped or pending.
									if(refKvp.Length != 2 || !Int32.TryParse(refKvp[1], out refnum) || refnum <= -1
										|| UserTrackingItemList.AreUsersStoppedOrPending(ut))
										continue;

									UserTrackingItemList.IncrementRejectedInvites(ut);									
								}
								else if (kvp[1].StartsWithInvariant("ACCEPTED"))
								{
									ut.ChatInvitationState = UserTrackingItem.ChatInviteState.Accepted;
								}
								else if (kvp[1].StartsWithInvariant("IGNORED"))
								{
									string[] ignoredKvp = kvp[1].Split('^');
									int ignoredNum;

									// An ignored invite counts only as "IGNORED^n" with n of 0 or
									// more, while no users are stopped or pending and the
									// invitation is still in the Sent state.
									if (ignoredKvp.Length == 2 && Int32.TryParse(ignoredKvp[1], out ignoredNum) && ignoredNum > -1
										&& !UserTrackingItemList.AreUsersStoppedOrPending(ut)
										&& ut.ChatInvitationState == UserTrackingItem.ChatInviteState.Sent)
										UserTrackingItemList.IncrementIgnoredInvites(ut);
								}
								break;

							case "SETVARIABLE":
								try
								{
									string[] valueKeyPair = kvp[1].Split('^'); //valueKeyPair[0] = key, valueKeyPair[1] = value
									if (valueKeyPair.Length == 2)
									{
										string key = ReplaceProtectedWords(HttpUtility.UrlDecode(valueKeyPair[0]));
										CustomValue val = new CustomValue();
										val.Key = key;
										val.Value = ReplaceProtectedWords(HttpUtility.UrlDecode(valueKeyPair[1]));
										val.SetAtUtc = DateTime.UtcNow;
										val.PageName = GetWindowTitle(context);
										val.PageURL = GetPageUrl(context, context.Request["pp"] ?? "");

										// A key that is already set is overwritten.
										ut.CustomVariables[key] = val;
									}
								}
								catch
								{
									//Don't care if something goes terribly wrong
								}
								break;

							case "CLEARVARIABLE":
								try
								{
									string key = ReplaceProtectedWords(HttpUtility.UrlDecode(kvp[1]));
									if(ut.CustomVariables.ContainsKey(key))
										ut.CustomVariables.Remove(key); //Don't care if key doesn't exist
								}
								catch
								{
                                    //Don't care
								}
								break;
                           
							case "CLEARVARIABLES":
								try
								{
									ut.CustomVariables.Clear();
								}
								catch
								{
                                    //Don't care
								}
								break;

							case "CLEARVARIABLESSTARTINGWITH":
								try
								{
									string valStart = ReplaceProtectedWords(HttpUtility.UrlDecode(kvp[1]));

									var keys = new System.Collections.Generic.List<string>();
									// Keys are collected first because removing entries while
									// enumerating the dictionary throws.
									foreach (System.Collections.Generic.KeyValuePair<string, CustomValue> kVal in ut.CustomVariables)
									{
										if(kVal.Key.StartsWithInvariant(valStart))
											keys.Add(kVal.Key);
									}
									foreach (string key in keys)
									{
										ut.CustomVariables.Remove(key);
									}
								}
								catch
								{
									//Don't care
								}
								break;
						}
					}
				}
			}
		}

	    /// <summary>
	    /// This runs after URL decoding, so the placeholders survive the split on "=" and "^".
	    /// </summary>
	    private static string ReplaceProtectedWords(string originalText)
	    {
	        return originalText.Replace("@@EQUALS@@", "=").Replace("@@CARET@@", "^");
	    }

		/// <summary>
		/// When page is empty, the referrer is used instead, or "" if there is no referrer.
		/// </summary>
		private static string GetPageUrl(HttpContext context, string page)
		{
			if (!string.IsNullOrEmpty(page))
				return page;
			return context.Request.UrlReferrer != null ? context.Request.UrlReferrer.ToString() : "";
		}

		/// <summary>
		/// Writes a single call such as "STSendAction('42', 9, 'abc');". Both strings are
		/// JavaScript-escaped so they stay inside the quotes.
		/// </summary>
		private static void SendAction(HttpContext context, string visitorId, int actionNum, string interactId)
		{
			context.Response.ContentType = "text/javascript";
			Stream streamBack = context.Response.OutputStream;
			try
			{
				using (StreamWriter sw = new StreamWriter(streamBack))
				{
					string actionScript = "STSendAction('" + HttpUtility.JavaScriptStringEncode(visitorId) + "', " + actionNum + ", '" + HttpUtility.JavaScriptStringEncode(interactId) + "');";
					sw.Write(actionScript);
					sw.Close();
				}
			}
			finally
			{
				streamBack.Flush();
				streamBack.Close();
			}
		}

		/// <summary>
		/// ut.Parameters is filled when an invite is queued. Clearing it means each queued invite
		/// is sent once, and later requests send nothing.
		/// </summary>
		private static void SendInvite(HttpContext context, UserTrackingItem ut, string visitorId, string interactId)
		{
			string inviteScript = string.Empty;

            //Since this send request goes against a cached object we need to test if the Parameters 
			//are there, which they would be if a message was actually queued.
            //The object doesn't get removed if a Listener is declined, so any Invite request from 
            //that point on will work against the cached instance which will have Parameters = null
			if (ut.Parameters != null) { 
				inviteScript = UserTrackingItemScriptHelper.GetInviteChatScript(context, visitorId, interactId, ut.Parameters);
				ut.Parameters = null;  //Clear already sent invite
			}
			if (!inviteScript.IsNullOrEmpty())
				TrackScriptFactory.SendScript(context, inviteScript);
		}

        /// <summary>
        /// Shares ut.Parameters with invite and force chat, so whichever request arrives first uses
        /// it up.
        /// </summary>
        public static void SendSurvey(HttpContext context, UserTrackingItem ut, string visitorId, string interactId)
        {
			string surveyScript = string.Empty;
            
			//Since this send request goes against a cached object we need to test if the Parameters 
			//are there, which they would be if a message was actually queued.  
			//The object doesn't get removed if a Listener is declined, so any Invite request 
			//from that point on will work against the cached instance which will be null
			if (ut.Parameters != null) { 
				surveyScript = UserTrackingItemScriptHelper.GetSurveyInviteScript(context, visitorId, interactId, ut.Parameters);
				ut.Parameters = null;  //Clear already sent invite
			}
			if (!surveyScript.IsNullOrEmpty())
				TrackScriptFactory.SendScript(context, surveyScript);
        }

		/// <summary>
		/// Writes the necessary client side script to .NET to establish a foreced chat
		/// to the end user.
		/// </summary>
		/// <param name="context">The http context.</param>
		/// <param name="ut">The user tracking item.</param>
		/// <param name="visitorId">The identifier of the visitor.</param>
		private static void ForceChat(HttpContext context, UserTrackingItem ut, string visitorId)
		{
			string chatScript = string.Empty;
        
			//Since this send request goes against a cached object we need to test if the Parameters 
			//are there, which they would be if a message was actually queued.  
			//The object doesn't get removed if a Listener is declined, so any Force request 
			//from that point on will work against the cached instance which will be null
			if (ut.Parameters != null) { 
				// This call gets no context or interactId, unlike the invite and survey scripts.
				chatScript = UserTrackingItemScriptHelper.GetForceChatScript(visitorId, ut.Parameters);
				ut.Parameters = null;  //Clear already sent invite
			}
			if (!chatScript.IsNullOrEmpty())
				TrackScriptFactory.SendScript(context, chatScript);
		}

		/// <summary>
		/// Writes the neccessary client side script to display a message popup to the user
		/// </summary>
        /// <param name="context">The http context.</param>
        /// <param name="interactId">The interact ID.</param>
        /// <param name="user">The user tracking item</param>
        /// <returns>True, if a broadcast message was sent to the client</returns>
		private static bool SendUserBroadcast(HttpContext context, string interactId, UserTrackingItem user)
		{
		    if (user == null)
		        return false;

            // No broadcast is sent while a chat invitation is in the Sent state.
            if (user.ChatInvitationState == UserTrackingItem.ChatInviteState.Sent)
                return false;

            // The message leaves the queue here, even if the script built from it turns out empty.
            BroadcastMessageEntity message = user.DequeueNextMessage();
		    if (message == null)
                return false;

		    // "Horizon" is used when no skin is configured.
		    string styleName = !string.IsNullOrEmpty(GlobalSettings.Settings.DB_SelectedSkin) ? GlobalSettings.Settings.DB_SelectedSkin : "Horizon";
            string broadcastScript = BroadcastScriptHelper.GetMessagePopupScript(context, styleName, interactId, message, user.LocalDate);
			if (!string.IsNullOrEmpty(broadcastScript))
			{
				TrackScriptFactory.SendScript(context, broadcastScript);
				return true;
			}
            return false;
		}
        #endregion
		#region Required Abstract Methods

		/// <summary>
		/// This validates the required parameters
		/// </summary>
		/// <param name="context">The HTTP context.</param>
		/// <returns>True if the required parameters are valid, false otherwise</returns>
		public override bool ValidateParameters(HttpContext context)
		{
			return true;
		}

		/// <summary>
		/// This sets the <see cref="SiteTrackingHandler">SiteTrackingHandler</see> caching values.
		/// </summary>
		/// <param name="cache">The cache policy.</param>
		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			// Tracking polls must reach the server every time.
			cache.SetCacheability(HttpCacheability.NoCache);
		}

		#endregion
	}
}
