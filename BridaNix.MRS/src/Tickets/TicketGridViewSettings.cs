/*
 * Keeps one set of ticket grid filter choices and a view mode per user session, so earlier
 * selections survive navigation. Callers reach it only through SessionInstance, which creates it
 * lazily and stores it under a fixed session key. Reset clears the filters on creation and on
 * demand.
 */
using System;
using BridaNix.Data;
using BridaNix.Business;
using EvbeDex.Indexing;
using Telerik.Web.UI;
using System.Web;
using System.Web.UI;
using EvbeDex.Web.Controls;
using System.Web.Script.Serialization;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.Tickets
{
	/// <summary>
	/// Saves the grid options to the session so if the user goes back to past selections they will
	/// still be in place.
	/// </summary>
	[Serializable]
	public class TicketGridViewSettings
	{
		#region Being Used Fields
		private const string SessionKey = "{C8A2C2CA-3CF0-4e64-97DF-99B99D10A5A3}";

		#endregion

		/// <summary>
		/// Private so that every caller goes through SessionInstance and shares the session copy.
		/// </summary>
		private TicketGridViewSettings()
		{
			Reset();
		}

		#region Loaded Properties
		public bool? InputStatusOpen { get; set; }
		public bool? InputStatusActive { get; set; }
		public int? InputDepartmentID { get; set; }
		public int? InputGroupID { get; set; }
		public int? InputUserID { get; set; }
		public bool? InputDeleted { get; set; }
		public bool? InputSpam { get; set; }
		public int? InputBrandID { get; set; }
		public string InputCtrlID { get; set; }
		public TicketGridViewMode ViewMode { get; set; }
		#endregion
		public static TicketGridViewSettings SessionInstance
		{
			get
			{
				// Without a current request or session state, a new instance is returned on each
				// call and never stored.
				var selfInstance = HttpContext.Current != null && HttpContext.Current.Session != null
					? HttpContext.Current.Session[SessionKey] as TicketGridViewSettings
					: null;

				if (selfInstance == null)
				{
					selfInstance = new TicketGridViewSettings();
					if (HttpContext.Current != null && HttpContext.Current.Session != null)
						HttpContext.Current.Session[SessionKey] = selfInstance;
				}

				return selfInstance;
			}
		}

		/// <summary>
		/// InputCtrlID is left unchanged here, while the other inputs become null and ViewMode
		/// returns to Normal.
		/// </summary>
		public void Reset()
		{
			InputStatusOpen = null;
			InputStatusActive = null;
			InputDepartmentID = null;
			InputGroupID = null;
			InputUserID = null;
			InputDeleted = null;
			InputSpam = null;
			InputBrandID = null;
			ViewMode = TicketGridViewMode.Normal;
		}
	}
}
