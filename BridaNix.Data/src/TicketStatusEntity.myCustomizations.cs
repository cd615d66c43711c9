/*
 * Extends the ticket status entity with an icon file chosen from its flags, a Save that clears
 * TicketStatusCache after the base write, and seeding of the default statuses. EnsureTypesCreated
 * lists four statuses keyed by the TicketStatusTypes values. CreateSearchTypesFromList inserts
 * only those whose ID is absent from the cached dictionary, through the overriding Save.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
	[Serializable]
	public class TicketStatusEntity : TicketStatusEntityBase
	{
		/// <summary>
		/// Gets the filename of an icon for this status
		/// </summary>
		public string IconFileName
		{
			get
			{
				// IsLocked is only checked for closed statuses, since both open cases return
				// first. For example, the WaitingForCustomer seed (open, inactive) maps to
				// WaitingStatus.gif.
				if (IsActive && IsOpen)
					return "OpenStatus.gif";
				else if (!IsActive && IsOpen)
					return "WaitingStatus.gif";
				else if (IsLocked && !IsOpen) //of course, if it's locked, it's already closed
					return "ClosedStatus_Locked.gif";
				else
					return "ClosedStatus.gif";
			}
		}

		/// <summary>
		/// Saves the object and updates the TicketStatusCache
		/// </summary>
		public new void Save()
		{
			base.Save();
			// Runs only after base.Save returns; if the write throws, the cache is not cleared.
			TicketStatusCache.Clear();
		}

		#region EnsureTypesCreated

		private struct typeData
		{
			public readonly int TicketStatusID;
			public readonly bool IsActive;
			public readonly string DisplayName;
			public readonly bool IsOpen;
			public readonly bool IsLocked;
			public readonly int SortOrder;
			public readonly string EnglishName;
			public string IconFileName;

			public typeData(TicketStatusTypes searchType, string englishName, string displayName, int sortorder, bool open, bool active, bool finalstatus, string iconfilename)
			{
				// The enum value becomes the row key, so Closed is stored with ID 3.
				this.TicketStatusID = (int)searchType;
				this.EnglishName = englishName;
				this.DisplayName = displayName; //resource key
				this.SortOrder = sortorder;
				this.IsOpen = open;
				this.IsActive = active;
				this.IsLocked = finalstatus;
				this.IconFileName = iconfilename;
			}
		}

		public enum TicketStatusTypes
		{
			Open = 1,
			WaitingForCustomer = 2,
			Closed = 3,
			PermanentlyClosed = 4
		}

		public static void EnsureTypesCreated()
		{
			// Closed and PermanentlyClosed share sort order 30.
			CreateSearchTypesFromList(new List<typeData>() {
                new typeData(TicketStatusTypes.Open, "Open",                    "~TicketStatus_Open",                   10,  true,  true,  false, ""),
                new typeData(TicketStatusTypes.WaitingForCustomer, "Waiting For Customer",    "~TicketStatus_WaitingForCustomer",     20,  true,  false, false, ""),
                new typeData(TicketStatusTypes.Closed, "Closed",                    "~TicketStatus_Closed",                 30,  false, false, false, ""),
                new typeData(TicketStatusTypes.PermanentlyClosed, "Closed and Locked",          "~TicketStatus_PermanentlyClosed",      30,  false, false, true, "")});
		}

		private static void CreateSearchTypesFromList(List<typeData> searchTypes)
		{
			// Read once before the loop, so rows inserted below are not added to this dictionary.
			Dictionary<int, TicketStatusEntity> available = TicketStatusCache.GetDictionary();
			foreach (typeData data in searchTypes)
			{
				// Any existing row with this ID is left untouched, whatever its values.
				if (available.ContainsKey(data.TicketStatusID))
					continue; //don't ever update these!  People might specifically change them for various reasons.

				// A failed insert is ignored and the loop moves on to the next seed.
				try
				{
					TicketStatusEntity custom = new TicketStatusEntity()
					{
						TicketStatusID = data.TicketStatusID,
						DisplayName = data.DisplayName,
						EnglishName = data.EnglishName,
						SortOrder = data.SortOrder,
						IsOpen = data.IsOpen,
						IsActive = data.IsActive,
						IsLocked = data.IsLocked
					};
					// The entity is new, so Save inserts with the explicit TicketStatusID.
					custom.Save();
				}
				catch
				{
				}
			}
		}

		#endregion
	}
}
