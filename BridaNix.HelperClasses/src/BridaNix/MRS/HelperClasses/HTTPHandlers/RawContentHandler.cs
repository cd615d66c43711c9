using System;
using System.IO;
using System.Web;

using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;

using BridaNix.Data;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
	/// <summary>
	/// Shows agents a ticket message as it came in or as it stands in full (the links UrlFactory
	/// writes): "type=raw&amp;fileid=N" sends the stored source of an imported mail (a FileEntity under
	/// the site's data folder) as text; "type=tickettext&amp;fileid=N&amp;ticketnum=X" shows the whole
	/// body of the message N of ticket X, which the conversation shows shortened.
	/// </summary>
	public class RawContentHandler : HttpHandlerBase
	{
		private string _mimeText = "text/plain";

		public override bool RequiresAuthentication => false;

		public override string ContentMimeType => _mimeText;

		public override bool ValidateParameters(HttpContext context)
		{
			return context.Request.QueryInt("fileid", 0) > 0;
		}

		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			cache.SetCacheability(HttpCacheability.NoCache);
		}

		public override void HandleRequest(HttpContext context)
		{
			if (UserHelper.ManagementUser.UserData == null)
			{
				RespondForbidden(context);
				return;
			}

			int id = context.Request.QueryInt("fileid", 0);
			if ((context.Request.QueryString["type"] ?? "").EqualsInvariant("tickettext"))
			{
				TicketMessageEntity message = TicketMessageEntity.GetByTicketMessageID(id);
				TicketEntity ticket = message == null ? null : TicketEntity.Get(message.TicketID);
				if (ticket == null || ticket.TicketNumber != context.Request.QueryString["ticketnum"])
				{
					RespondFileNotFound(context);
					return;
				}
				_mimeText = "text/html";
				context.Response.ContentType = _mimeText;
				context.Response.Write(message.BodyContentRaw);
				return;
			}

			FileEntity file = FileEntity.Get(id);
			string path = file == null ? null : Path.Combine(GlobalSettings.DynamicSiteInfo.RootSiteDataDirectory, file.FileNameOnDisk);
			if (path == null || !File.Exists(path))
			{
				RespondFileNotFound(context);
				return;
			}
			context.Response.WriteFile(path);
		}
	}
}
