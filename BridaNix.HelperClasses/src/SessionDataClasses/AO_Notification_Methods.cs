/*
 * Keeps per-user web state in the ASP.NET session. TicketNoteCollection queues ticket notes under
 * one fixed session key: Add appends to the queue, and Commit writes each queued note through
 * TicketHandling.AddComment and then empties the queue. SessionObjects wraps one session value as
 * a string property. Every call needs HttpContext.Current with an active session.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Telerik.Web.UI;
using BridaNix.HelperClasses.BusinessLogic;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.SessionDataClasses
{
	#region class TicketNoteCollection

	public class TicketNoteCollection
	{
		/// <summary>
		/// A single fixed key means all pages in the same session share one note queue.
		/// </summary>
		private static string SessionKey = "{E622DB40-FC0D-4097-91CC-858D445BA3BA}";

		private static List<TicketNote> Notes = new List<TicketNote>();

		// Allows adding comments and committing them at a later time, even over refreshes.
		public static void Add(TicketNote note)
		{
            // A new list is used when nothing is queued yet; storing the list back afterwards is
            // what puts that new list into the session.
            List<TicketNote> notes = new List<TicketNote>();
            object data = System.Web.HttpContext.Current.Session[TicketNoteCollection.SessionKey];
            if (data != null)
            {
                notes = (List<TicketNote>)data;
            }

            notes.Add(note);
            System.Web.HttpContext.Current.Session[TicketNoteCollection.SessionKey] = notes;
		}

		public static void Commit()
		{
            List<TicketNote> notes = new List<TicketNote>();
            object data = System.Web.HttpContext.Current.Session[TicketNoteCollection.SessionKey];
            if (data != null)
            {
                notes = (List<TicketNote>)data;
            }
			// Notes are written in the order they were added. The queue is only removed after the
			// loop, so if AddComment throws, the notes stay in the session.
			foreach (TicketNote message in notes)
			{
				HelperClasses.BusinessLogic.TicketHandling.AddComment(message.TicketID, message.UserID, message.Type, message.Note);
			}

            System.Web.HttpContext.Current.Session[TicketNoteCollection.SessionKey] = null;
            System.Web.HttpContext.Current.Session.Remove(TicketNoteCollection.SessionKey);
		}
	}
	#endregion

	#region class SessionObjects

	public class SessionObjects
	{
		private static HttpRequest Request { get { return HttpContext.Current.Request; } }
		private static System.Web.SessionState.HttpSessionState Session { get { return HttpContext.Current.Session; } }

		public static string TransferTicketErrorMessage
		{
			get
			{
				// Returns null when nothing has been stored, otherwise the stored value's string
				// form.
				object data = SessionObjects.Session["TransferTicketShowErrorType"];
				if (data == null)
					return null;
				return data.ToString();
			}
			set
			{
				SessionObjects.Session["TransferTicketShowErrorType"] = value;
			}
		}
	}
	#endregion
}
