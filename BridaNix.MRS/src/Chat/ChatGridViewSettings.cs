/*
 * Keeps chat grid filter values and a view mode per ASP.NET session. SessionInstance creates the
 * object on first access and stores it in session state, so later requests in that session share
 * it.
 */
using System;
using System.Web;

namespace BridaNix.MRS.Chat
{
	[Serializable]
	public class ChatGridViewSettings
	{
		#region Fields

		private const string SessionKey = "{AA3E10F5-7FB3-4dfb-915D-B88DA10F57FC}";

		#endregion

		#region Constructor

		/// <summary>
		/// Private, so outside code gets instances only through SessionInstance.
		/// </summary>
		private ChatGridViewSettings()
		{
			Reset();
		}

		#endregion

		#region Properties

		public bool? InputStatusActive { get; set; }

		public int? InputDepartmentID { get; set; }

		public int? InputGroupID { get; set; }

		public int? InputUserID { get; set; }

		public bool? InputDeleted { get; set; }

		public ChatGridViewMode ViewMode { get; set; }

		public static ChatGridViewSettings SessionInstance
		{
			get
			{
				ChatGridViewSettings retVal = null;

				if (HttpContext.Current != null && HttpContext.Current.Session != null)
				{
					retVal = HttpContext.Current.Session[SessionKey] as ChatGridViewSettings;
				}

				if (retVal == null)
				{
					retVal = new ChatGridViewSettings();

					// Without an HTTP context or session, the new instance is not stored, so every
					// access returns a fresh default object and changes are lost.
					if (HttpContext.Current != null && HttpContext.Current.Session != null)
					{
						HttpContext.Current.Session[SessionKey] = retVal;
					}
				}

				return retVal;
			}
		}

		#endregion

		/// <summary>
		/// Clears each filter to null and sets ViewMode to Normal; the constructor calls it so new
		/// instances start this way.
		/// </summary>
		public void Reset()
		{
			InputStatusActive = null;
			InputDepartmentID = null;
			InputGroupID = null;
			InputUserID = null;
			InputDeleted = null;
			ViewMode = ChatGridViewMode.Normal;
		}
	}
}
