using System;
using System.IO;
using System.Web;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
	/// <summary>
	/// Stores an uploaded brand logo under the site data directory as a file entity, which
	/// AvatarHandler.ashx?logoid= serves.
	/// </summary>
	public static class BrandHelper
	{
		private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".gif", ".png", ".bmp" };

		/// <summary>
		/// Writes the posted image to disk and returns its file entity, not yet saved; null with
		/// the reason in error when the file is empty or not an image.
		/// </summary>
		public static FileEntity GetNewBrandImage(HttpPostedFile file, out string error)
		{
			error = string.Empty;
			if (file == null || file.ContentLength == 0)
			{
				error = GlobalStrings.FileUploadNoFile;
				return null;
			}

			string originalName = Path.GetFileName(file.FileName);
			string extension = Path.GetExtension(originalName).ToLowerInvariant();
			if (Array.IndexOf(ImageExtensions, extension) < 0)
			{
				error = GlobalStrings.FileTypeInvalid;
				return null;
			}

			string fileNameOnDisk = Path.Combine("Avatars", "Logo_" + Guid.NewGuid().ToString("n") + extension);
			string physicalPath = Path.Combine(GlobalSettings.DynamicSiteInfo.RootSiteDataDirectory, fileNameOnDisk);
			Directory.CreateDirectory(Path.GetDirectoryName(physicalPath));
			file.SaveAs(physicalPath);

			return new FileEntity
			{
				FileNameOriginal = originalName,
				FileNameOnDisk = fileNameOnDisk,
				Length = file.ContentLength,
				CRC = 0
			};
		}

		/// <summary>
		/// Stores the posted image and saves its file entity; fileID is 0 when nothing was stored.
		/// </summary>
		public static bool SaveNewBrandImage(HttpPostedFile file, out int fileID)
		{
			fileID = 0;
			string error;
			FileEntity image = GetNewBrandImage(file, out error);
			if (image == null)
				return false;

			image.Save();
			fileID = image.FileID;
			return fileID > 0;
		}
	}
}
