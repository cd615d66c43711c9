using System;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Surveys
{
	/// <summary>
	/// Static class to create new <see cref="SurveyOfferedUserContextEntity"/> and <see cref="SurveyOfferedEntity" />
	/// entities to keep track of the surveys we are offering
	/// </summary>
	public static class SurveyOfferFactory
	{
		/// <summary>
		/// Gets the URL to send to a customer for their survey existing or newly created
		/// </summary>
		/// <param name="chatID">The primary key of the chat to use to look for existing offers</param>
		/// <param name="customerEmailAddress">The email address of the customer being sent to, to use to look for existing offers</param>
		/// <param name="surveyDefinitionID">The primary key of the survey definition we are offering</param>
		/// <param name="agentId">The primary key of the agent to refer as having conducted the work</param>
		/// <param name="surveyGuid">Output parameter containing the guid of the survey being offered</param>
		/// <returns>A string URL to the frmSurvey.aspx with the survey guid</returns>
		public static string GetSurveyUrlForChat(int chatID, string customerEmailAddress, int surveyDefinitionID, int agentId, out Guid surveyGuid)
		{
			// The brand comes from the chat's department. If the chat or the department is not
			// found, the brand stays null and the URL uses the global FullWebPath.
			var chat = ChatEntity.Get(chatID);
			int? chatBrand = null;
			if (chat != null)
			{
			    var dept = DepartmentCache.Get(chat.DepartmentID);
			    if (dept != null)
			    {
			        chatBrand = dept.BrandID;
			    }
			}

			// Existing contexts are matched on agent, chat and customer email address. When one is
			// found, its first offer is reused, so surveyDefinitionID is ignored on that path.
			var found = SurveyOfferedUserContextEntity.GetByContextValues(null, agentId, chatID, null, customerEmailAddress);

			if (found.Count() > 0)
			{
				return GetExistingSurveyUrl(found.First(), chatBrand, out surveyGuid);
			}

		    var ctx = new SurveyOfferedUserContextEntity()
		              {
		                  ChatID = chatID,
		                  EmailAddress = customerEmailAddress,
		                  UserID = agentId
		              };
			// The context is saved before the offer is built because the offer stores its
			// SurveyOfferedUserContextID.
			ctx.Save();

			return GetNewSurveyUrl(ctx, chatBrand, surveyDefinitionID, out surveyGuid);
		}

		/// <summary>
		/// Get the survey url for a ticket survey
		/// </summary>
		/// <param name="ticketId">The primary key of the ticket the survey is offered for</param>
		/// <param name="customerEmailAddress">The email address of the customer being sent to</param>
		/// <param name="surveyDefinitionId">The primary key of the survey definition we are offering</param>
		/// <param name="primaryAgentId">The primary key of the agent to refer as having conducted the work, or 0 for none</param>
		/// <param name="surveyGuid">Output parameter containing the guid of the survey being offered</param>
		/// <returns>A string URL to the frmSurvey.aspx with the survey guid</returns>
		public static string GetSurveyUrlForTicket(int ticketId, string customerEmailAddress, int surveyDefinitionId, int primaryAgentId, out Guid surveyGuid)
		{
			var ticket = TicketEntity.Get(ticketId);
			int? ticketBrand = null;
			if (ticket != null)
			{
			    var dept = DepartmentCache.Get(ticket.DepartmentID);
			    if (dept != null)
			    {
			        ticketBrand = dept.BrandID;
			    }
			}

		    // A primaryAgentId of 0 means no agent, so the context's UserID is stored as null.
		    int? primary = null;
		    if (primaryAgentId != 0)
		        primary = primaryAgentId;
            //Always create a new offered user context for a ticket
		    var utx = new SurveyOfferedUserContextEntity() {TicketID = ticketId, EmailAddress = customerEmailAddress, UserID = primary};
			// No lookup happens here, so every call makes a new context and offer with a new guid,
			// even for the same ticket and email.
			utx.Save();

			return GetNewSurveyUrl(utx, ticketBrand, surveyDefinitionId, out surveyGuid);
		}
        
		/// <summary>
		/// Gets the URL to send to a customer for their survey existing or newly created
		/// </summary>
		/// <param name="visitorId">The visitor key to use for the survey</param>
		/// <param name="surveyDefinitionId">The primary key of the survey definition we are offering</param>
		/// <param name="surveyGuid">Output parameter containing the guid of the survey being offered</param>
		/// <param name="isExisting">Outputs if the URL was reused from an old one or not</param>
		/// <returns>A string URL to the frmSurvey.aspx with the survey guid</returns>
		public static string GetSurveyUrlForWhosOn(string visitorId, int surveyDefinitionId, out Guid surveyGuid, out bool isExisting)
		{
			// The brand is resolved from the visitor's current page URL. An untracked visitor gets
			// no brand, and the global path is used.
			var track = UserTrackingItemList.GetItemByKey(visitorId);
		    BrandEntity brand = null;
            if (track != null)
		    {
		        brand = BrandCache.GetBrandForUrl(track.CurrentPage);
		    }
		    // Only the visitor ID is matched. The caller learns through isExisting whether the
		    // link was reused.
		    var found = SurveyOfferedUserContextEntity.GetByContextValues(visitorId, null, null, null, null);

			if (found.Count() > 0)
			{
				isExisting = true;
				return GetExistingSurveyUrl(found.First(), brand, out surveyGuid);
			}

		    var ctx = new SurveyOfferedUserContextEntity() {VisitorID = visitorId};
			ctx.Save();

			isExisting = false;
			return GetNewSurveyUrl(ctx, brand, surveyDefinitionId, out surveyGuid);
		}

		/// <summary>
		/// Given all the proper information create a URL to surveyGuid for current websites to a new SurveyOfferedEntity as well
		/// </summary>
		/// <param name="offeredUserContext">The offered user context to associate with the new SurveyOfferedEntity</param>
		/// <param name="brand">The brand for url</param>
		/// <param name="surveyDefinitionID">The definition of the survey BEING OFFERED, not the one which the user context was related to</param>
		/// <param name="surveyGuid">Out parameter to pass back the Guid of the survey being offered</param>
		/// <returns>A string URL to send to hte customer adding the new SurveyOfferedEntity's Guid to the query string</returns>
		private static string GetNewSurveyUrl(SurveyOfferedUserContextEntity offeredUserContext, BrandEntity brand, int surveyDefinitionID, out Guid surveyGuid)
		{
            // The root URL defaults to the global full web path and is replaced by the brand's
            // longest root URL when a brand is given.
            var rootUrl = GlobalSettings.Settings.FullWebPath;
            if (brand != null)
            {
                rootUrl = brand.GetLongestRootUrl(GlobalSettings.Settings.FullWebPath);
            }

            // OfferedAt is recorded in UTC. The new guid is the only value the customer URL
            // carries.
            var newOffer = new SurveyOfferedEntity()
				           {
				               OfferedAt = DateTime.UtcNow,
				               SurveyDefinitionID = surveyDefinitionID,
				               SurveyGuid = Guid.NewGuid(),
				               SurveyOfferedUserContextID = offeredUserContext.SurveyOfferedUserContextID
				           };
			newOffer.Save();

			surveyGuid = newOffer.SurveyGuid;
			// "Main/" is appended directly, so the root must end with a slash. For example, root
			// "R/" gives "R/Main/frmSurvey.aspx?s=" followed by the guid in its default hyphenated
			// 36-character form.
			return string.Format("{0}Main/frmSurvey.aspx?s={1}", rootUrl, newOffer.SurveyGuid);
		}

        /// <summary>
        /// Given all the proper information create a URL to surveyGuid for current websites to a new SurveyOfferedEntity as well
        /// </summary>
        /// <param name="offeredUserContext">The offered user context to associate with the new SurveyOfferedEntity</param>
        /// <param name="brandID">The brand for url, if any  </param>
        /// <param name="surveyDefinitionID">The definition of the survey being offered</param>
        /// <param name="surveyGuid">Out parameter to pass back the Guid of the survey being offered</param>
        /// <returns>A string URL to send to hte customer adding the new SurveyOfferedEntity's Guid to the query string</returns>
        private static string GetNewSurveyUrl(SurveyOfferedUserContextEntity offeredUserContext, int? brandID, int surveyDefinitionID, out Guid surveyGuid)
        {
            // A null brand ID leaves the brand null, so the global path is used.
            BrandEntity brand = null;
            if (brandID.HasValue)
            {
                brand = BrandCache.Get(brandID.Value);
            }
            return GetNewSurveyUrl(offeredUserContext, brand, surveyDefinitionID, out surveyGuid);
	    }

		/// <summary>
		/// Given all the proper information create a URL to surveyGuid for current websites to an existing SurveyOfferedEntity
		/// </summary>
		/// <param name="offeredUserContext">The offered user context whose existing SurveyOfferedEntity is used</param>
		/// <param name="brand">The brand for url</param>
		/// <param name="surveyGuid">Out parameter to pass back the Guid of the survey being offered</param>
		/// <returns>A string URL to send to hte customer adding the existing SurveyOfferedEntity's Guid to the query string</returns>
		private static string GetExistingSurveyUrl(SurveyOfferedUserContextEntity offeredUserContext, BrandEntity brand, out Guid surveyGuid)
		{
            var rootUrl = GlobalSettings.Settings.FullWebPath;
            if (brand != null)
            {
                rootUrl = brand.GetLongestRootUrl(GlobalSettings.Settings.FullWebPath);
            }

			// The first offer of the context supplies the guid. First() throws if the context has
			// no offers.
			var offers = SurveyOfferedEntity.GetBySurveyOfferedUserContextID(offeredUserContext.SurveyOfferedUserContextID);
			surveyGuid = offers.First().SurveyGuid;
			return string.Format("{0}Main/frmSurvey.aspx?s={1}", rootUrl, offers.First().SurveyGuid);
		}

		/// <summary>
		/// Given all the proper information create a URL to surveyGuid for current websites to an existing SurveyOfferedEntity
		/// </summary>
		/// <param name="offeredUserContext">The offered user context whose existing SurveyOfferedEntity is used</param>
		/// <param name="brandID">The primary key of the brand</param>
		/// <param name="surveyGuid">Out parameter to pass back the Guid of the survey being offered</param>
		/// <returns>A string URL to send to hte customer adding the existing SurveyOfferedEntity's Guid to the query string</returns>
		private static string GetExistingSurveyUrl(SurveyOfferedUserContextEntity offeredUserContext, int? brandID, out Guid surveyGuid)
		{
            // A null brand ID leaves the brand null, so the global path is used.
            BrandEntity brand = null;
		    if (brandID.HasValue)
		    {
		        brand = BrandCache.Get(brandID.Value);
		    }
		    return GetExistingSurveyUrl(offeredUserContext, brand, out surveyGuid);
		}

        /// <summary>
        /// Returns a URL to send to the user for the survey session using the given <see cref="Guid"/> for the sessionGuid
        /// </summary>
        /// <param name="sessionGuid">The guid of the session to send to the agent for previewing</param>
        /// <returns>A string URL of the survey to view for the session with the given link</returns>
        public static string GetPreviewSurveyUrl(Guid sessionGuid)
		{
			// Preview links point at no real offer. The s parameter is Guid.Empty, the session
			// guid travels in sess, and the global path is always used with no brand.
			var badGuid = Guid.Empty;
			return string.Format("{0}Main/frmSurvey.aspx?s={1}&sess={2}", GlobalSettings.Settings.FullWebPath, badGuid, sessionGuid);
		}
	}
}
