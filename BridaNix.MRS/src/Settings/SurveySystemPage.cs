using System;
using BridaNix.HelperClasses.Surveys;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
	/// <summary>
	/// Base page of the survey screens: the survey being edited is kept in the session under a key
	/// that the pages hand on to each other in the "sess" query value, so the survey page and its
	/// question editor work on the same unsaved copy.
	/// </summary>
	public class SurveySystemPage : CustomPage
	{
		private const string SessionKeyViewStateName = "SurveySystemPage_SessionGuidKey";

		/// <summary>
		/// The key of the survey held in the session: the "sess" query value, or a new one for a
		/// fresh edit. It is kept in view state so postbacks stay on the same survey.
		/// </summary>
		protected string SessionGuidKey
		{
			get
			{
				string key = ViewState[SessionKeyViewStateName] as string;
				if (string.IsNullOrEmpty(key))
				{
					key = Request.QueryString["sess"];
					if (string.IsNullOrEmpty(key))
						key = Guid.NewGuid().ToString("N");
					ViewState[SessionKeyViewStateName] = key;
				}
				return key;
			}
		}

		/// <summary>
		/// The survey being edited; a new, empty one when the session holds none under the key.
		/// </summary>
		protected SerializableSurvey SessionSurvey
		{
			get
			{
				string sessionName = "SurveySystemPage_Survey_" + SessionGuidKey;
				SerializableSurvey survey = Session[sessionName] as SerializableSurvey;
				if (survey == null)
				{
					survey = new SerializableSurvey();
					Session[sessionName] = survey;
				}
				return survey;
			}
		}
	}
}
