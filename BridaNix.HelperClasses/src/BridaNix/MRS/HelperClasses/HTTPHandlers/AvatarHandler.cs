/*
 * Serves avatar, logo and user-resource images over HTTP without requiring authentication.
 * HandleRequest tries its sources in order: first a file id used as a user avatar or custom-action
 * icon, then a "radfile" path under the user resources directory, then an uploaded or default
 * image chosen from the userid, clientid or logoid arguments. SendAppDataFile streams uploaded
 * files from the site data directory, and SendDefaultDataFile streams built-in defaults from the
 * application's App_Data folder. Both set the shared _mimeText field from the file extension, and
 * ContentMimeType reports that field. Responses may be cached publicly for seven days.
 */
using System;
using System.IO;
using System.Web;

using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;

using BridaNix.Data;

namespace BridaNix.MRS.HelperClasses.HTTPHandlers
{
	public class AvatarHandler : HttpHandlerBase
	{
		/// <summary>
		/// Holds the MIME type picked by the most recent Send...File call and stays empty until one
		/// runs.
		/// </summary>
		private string _mimeText = "";

		public override bool RequiresAuthentication => false;

        public override string ContentMimeType => _mimeText;

        /// <summary>
        /// Builds the query string that HandleRequest reads. A null user yields userid=0, which
        /// HandleRequest never looks up in the user cache.
        /// </summary>
        public static string GetQueryStringArgs(UserEntity user)
        {
            // Return something that honestly couldn't exist, but still won't throw any random exceptions
            if (user == null)
                return "userid=0";
            else
                return $"userid={user.UserID}&fid={user.FileID_Avatar}";
        }

		public override void HandleRequest(HttpContext context)
		{
            // Handle file id based avatars.
            try
            {
                // A fid is served only when some user avatar or custom-action icon refers to it.
                // Any exception in this block is swallowed, and the request then falls through to
                // the branches below.
                int fid = context.Request.QueryInt("fid", 0);
                if (fid != 0 && (UserEntity.GetByFileID_Avatar(fid).Count > 0 || WebCustomActionEntity.GetByFileID_Icon(fid).Count > 0))
                {
                    FileEntity f = FileEntity.Get(fid);
                    SendAppDataFile(context, f.FileNameOnDisk, Path.GetFileName(f.FileNameOriginal));
                    return;
                }
            }
            catch { }

			// Handle files from the user resources directory.
			string radwebPath = context.Request.QueryString["radfile"];
			if (!string.IsNullOrEmpty(radwebPath))
			{
				// The value is URL-decoded once more after ASP.NET has already decoded the query
				// string.
				radwebPath = HttpUtility.UrlDecode(radwebPath);
				// GetFullPath resolves segments such as "..", so the prefix test on the next line
				// checks the resolved location and not the raw text.
				string radPhysicalPath = Path.GetFullPath(GetRadPhysicalPath(radwebPath));
				if (!radPhysicalPath.StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory))
				{
					RespondFileNotFound(context);
					return;
				}
				else
				{
					// The file is sent from "UserResources" plus the decoded path, relative to the
					// site data directory, and not from radPhysicalPath. For example, "/img/a.png"
					// becomes "UserResources/img/a.png".
					SendAppDataFile(context, "UserResources" + radwebPath, Path.GetFileName(radwebPath));
					return;
				}
			}

			string userid = context.Request.QueryString["userid"];

			// Is this valid at all?
			// Require at least one of the userid, logoid, agentid or clientid arguments
			int parsedLogoID, parsedAgentID, parsedClientID;
			// The parsed values are discarded here. logoid, agentid and clientid count only if
			// they parse as integers, while userid only needs to be non-empty. A request with only
			// agentid passes this check, but no branch below handles it, so it gets the default
			// agent avatar set just after.
			if (!int.TryParse(context.Request.QueryString["logoid"], out parsedLogoID) &&
				!int.TryParse(context.Request.QueryString["agentid"], out parsedAgentID) &&
				!int.TryParse(context.Request.QueryString["clientid"], out parsedClientID) &&
				string.IsNullOrEmpty(userid))
			{
				// None specified
				RespondFileNotFound(context);
				return;
			}

			// This flag selects the source folder: true sends from App_Data through
			// SendDefaultDataFile, false sends from the site data directory.
			bool avatarIsDefault = true;

			string avatarFileNameOnDisk = "Avatars\\_DefaultAgentAvatar.png";
			string friendlyName = "";

			// When several arguments are present, clientid takes precedence over userid and
			// logoid, and it always yields the default client avatar.
			if (!string.IsNullOrEmpty(context.Request.QueryString["clientid"]))
			{
				avatarFileNameOnDisk = "Avatars\\_DefaultClientAvatar.PNG";
			}
			else if (!string.IsNullOrEmpty(context.Request.QueryString["userid"]))
			{
				// Avatar for userid

				if (userid == UserEntity.User_Queue.ToString())
				{
					avatarFileNameOnDisk = "Avatars\\_DefaultQueueAvatar.png";
				}
				else
				{
					avatarFileNameOnDisk = "Avatars\\_DefaultClientAvatar.png";
					UserEntity user = null;
					try
					{
						// Convert.ToInt32 throws on a non-numeric userid, and the catch below then
						// keeps the default client avatar.
						if (userid != "" && userid != "0")
						{
							user = Data.Caching.UserCache.GetByUserID(Convert.ToInt32(userid));
						}

						// An uploaded avatar is used only if it is approved. Otherwise a known
						// user in the agent, sysadmin or dbadmin role gets the default agent
						// avatar, and everyone else keeps the client default.
						if (user != null && user.FileID_Avatar != 0 && user.IsAvatarApproved == true)
						{
							FileEntity f = FileEntity.Get(user.FileID_Avatar);
							avatarFileNameOnDisk = f.FileNameOnDisk;
							friendlyName = Path.GetFileName(f.FileNameOriginal);
							avatarIsDefault = false;
						}
						else if (user != null)
						{
							// All users should be in the role database; if not, assume they are a client
							if (System.Web.Security.Roles.IsUserInRole(user.UserName, "agent")
								|| System.Web.Security.Roles.IsUserInRole(user.UserName, "sysadmin")
								|| System.Web.Security.Roles.IsUserInRole(user.UserName, "dbadmin"))
							{
								// Agent or admin
								avatarFileNameOnDisk = "Avatars\\_DefaultAgentAvatar.png";
							}
						}
					}
					catch
					{
						// Just use the defaults set above
					}
				}
			}
			else if (!string.IsNullOrEmpty(context.Request.QueryString["logoid"]))
			{
				// Logo avatar
				avatarFileNameOnDisk = "Avatars\\_DefaultLogo.png";
				try
				{
					int logoID;
					// The logoid is treated as a file id and served only when some brand uses it
					// as its public site logo file.
					if (int.TryParse(context.Request.QueryString["logoid"], out logoID) && logoID != 0 && Data.Caching.BrandCache.GetAll(brand => brand.PublicSiteLogoFileID == logoID).Count > 0)
					{
						FileEntity f = FileEntity.Get(logoID);
						avatarFileNameOnDisk = f.FileNameOnDisk;
						friendlyName = Path.GetFileName(f.FileNameOriginal);
						avatarIsDefault = false;
					}
				}
				catch
				{
					// Just use the defaults set above
				}
			}

			// Was no specific name found? Just use the avatarFileNameOnDisk name since it will have to do.
			if (string.IsNullOrEmpty(friendlyName))
			{
				// For defaults the friendly name is just the file name, for example
				// "_DefaultAgentAvatar.png".
				friendlyName = Path.GetFileName(avatarFileNameOnDisk);
			}

			if (avatarIsDefault)
			{
				SendDefaultDataFile(context, avatarFileNameOnDisk, friendlyName);
			}
			else
			{
				SendAppDataFile(context, avatarFileNameOnDisk, friendlyName);
			}
		}

		/// <summary>
		/// Converts slashes to backslashes, adds a leading and trailing backslash, and appends the
		/// result to the resources directory after trimming one trailing separator. For example,
		/// "img/a.png" with "D:\Res\" gives "D:\Res\img\a.png\".
		/// </summary>
		public string GetRadPhysicalPath(string path)
		{
			string normalizedPath = path.Replace('/', '\\');
			if (!normalizedPath.StartsWith("\\"))
				normalizedPath = "\\" + normalizedPath;
			if (!normalizedPath.EndsWith("\\"))
				normalizedPath = normalizedPath + "\\";
			string radwebPath = GlobalSettings.DynamicSiteInfo.UserResourcesDirectory;

			// A one-character directory such as "\" is left untrimmed.
			if (radwebPath.Length > 1)
			{
				if (radwebPath.EndsWith("/") || radwebPath.EndsWith("\\"))
					radwebPath = radwebPath.Substring(0, radwebPath.Length - 1);
			}

			return radwebPath + normalizedPath;
		}

		private void SendDefaultDataFile(HttpContext context, string filename, string friendlyname)
		{
			// The extension is matched case-insensitively, so ".PNG" maps to image/png. Unlisted
			// extensions, including a missing one, become application/octet-stream.
			string fileExtension = Path.GetExtension(filename).ToLowerInvariant();
			switch (fileExtension)
			{
				case ".jpg":
				case ".jpeg":
					this._mimeText = "image/jpeg";
					break;
				case ".gif":
					this._mimeText = "image/gif";
					break;
				case ".png":
					this._mimeText = "image/png";
					break;
				case ".bmp":
					this._mimeText = "image/bmp";
					break;
				case ".avi":
					this._mimeText = "video/x-msvideo";
					break;
				case ".mpeg":
					this._mimeText = "video/mpeg";
					break;
				case ".doc":
					this._mimeText = "application/msword";
					break;
				case ".docx":
					this._mimeText = "application/msword";
					break;
				case ".pdf":
					this._mimeText = "application/pdf";
					break;
				case ".xls":
					this._mimeText = "application/vnd.ms-excel";
					break;
				case ".xlsx":
					this._mimeText = "application/vnd.ms-excel";
					break;
				case ".html":
					this._mimeText = "text/html";
					break;
				case ".htm":
					this._mimeText = "text/html";
					break;
				case ".swf":
					this._mimeText = "application/x-shockwave-flash";
					break;
				default:
					this._mimeText = "application/octet-stream";
					break;
			}

			if (string.IsNullOrEmpty(this._mimeText))
			{
				base.RespondForbidden(context);
			}
			else
			{
				// The friendly name goes into the header exactly as given, and the attachment
				// disposition asks browsers to download the file.
				context.Response.AddHeader("Content-Disposition", "attachment;filename=" + friendlyname);
				context.Response.ContentType = this._mimeText;
				// Default images are read relative to the application's physical path, not the
				// site data directory.
				string fn = WebPath.PhysicalAppPath + "App_Data\\" + filename;
				FileStream fStream = null;
				try
				{
					// FileShare.Read lets other readers open the file at the same time. Open or
					// read errors are swallowed, which leaves the headers already set with a
					// partial or empty body.
					fStream = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.Read);
					byte[] buffer = new byte[4096];
					int bytesRead;
					do
					{
						// Copies the file in 4096-byte chunks. The last Read returns 0, so it
						// writes nothing and ends the loop.
						bytesRead = fStream.Read(buffer, 0, 4096);
						context.Response.OutputStream.Write(buffer, 0, bytesRead);
					} while (bytesRead > 0);
				}
				catch
				{
				}
				finally
				{
					if (fStream != null)
					{
						fStream.Close();
						fStream.Dispose();
						fStream = null;
					}
				}
			}
		}

		/// <summary>
		/// Works the same way as SendDefaultDataFile, but it resolves filename against the site
		/// data directory.
		/// </summary>
		private void SendAppDataFile(HttpContext context, string filename, string friendlyname)
		{
			string fileExtension = Path.GetExtension(filename).ToLowerInvariant();
			switch (fileExtension)
			{
				case ".jpg":
				case ".jpeg":
					this._mimeText = "image/jpeg";
					break;
				case ".gif":
					this._mimeText = "image/gif";
					break;
				case ".png":
					this._mimeText = "image/png";
					break;
				case ".bmp":
					this._mimeText = "image/bmp";
					break;
				case ".avi":
					this._mimeText = "video/x-msvideo";
					break;
				case ".mpeg":
					this._mimeText = "video/mpeg";
					break;
				case ".doc":
					this._mimeText = "application/msword";
					break;
				case ".docx":
					this._mimeText = "application/msword";
					break;
				case ".pdf":
					this._mimeText = "application/pdf";
					break;
				case ".xls":
					this._mimeText = "application/vnd.ms-excel";
					break;
				case ".xlsx":
					this._mimeText = "application/vnd.ms-excel";
					break;
				case ".html":
					this._mimeText = "text/html";
					break;
				case ".htm":
					this._mimeText = "text/html";
					break;
				case ".swf":
					this._mimeText = "application/x-shockwave-flash";
					break;
				default:
					this._mimeText = "application/octet-stream";
					break;
			}

			if (string.IsNullOrEmpty(this._mimeText))
			{
				base.RespondForbidden(context);
			}
			else
			{
				context.Response.AddHeader("Content-Disposition", "attachment;filename=" + friendlyname);
				context.Response.ContentType = this._mimeText;
				// Both stored FileNameOnDisk values and "UserResources..." paths are resolved
				// against this directory.
				string fn = Path.Combine(GlobalSettings.DynamicSiteInfo.RootSiteDataDirectory, filename);
				FileStream fStream = null;
				try
				{
					fStream = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.Read);
					byte[] buffer = new byte[4096];
					int bytesRead;
					do
					{
						bytesRead = fStream.Read(buffer, 0, 4096);
						context.Response.OutputStream.Write(buffer, 0, bytesRead);
					} while (bytesRead > 0);
				}
				catch
				{
				}
				finally
				{
					if (fStream != null)
					{
						fStream.Close();
						fStream.Dispose();
						fStream = null;
					}
				}
			}
		}

		/// <summary>
		/// Accepts every request, because HandleRequest itself answers unusable arguments with not
		/// found.
		/// </summary>
		public override bool ValidateParameters(HttpContext context)
		{
			return true;
		}

		public override void SetResponseCachePolicy(HttpCachePolicy cache)
		{
			// Public cacheability lets shared proxies keep the image, and the expiry is seven days
			// after the response is built.
			cache.SetCacheability(HttpCacheability.Public);
			cache.SetExpires(DateTime.UtcNow.AddDays(7));
		}
	}
}
