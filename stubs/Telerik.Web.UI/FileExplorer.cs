// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// The file browsing pieces: RadFileExplorer (kept for its skin settings; it renders an empty
// box), RadProgressArea (the upload progress box, likewise), UploadedFile, and the content
// provider contract in Telerik.Web.UI.Widgets that the site implements over its own folders:
// FileBrowserContentProvider with the FileItem and DirectoryItem it returns.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public class RadFileExplorer : SkinnedControl
	{
		public RadFileExplorer() : base(HtmlTextWriterTag.Div)
		{
		}
	}

	public class RadProgressArea : SkinnedControl
	{
		public RadProgressArea() : base(HtmlTextWriterTag.Div)
		{
		}

		public bool DisplayCancelButton { get; set; }

		public Upload.ProgressIndicators ProgressIndicators { get; set; }
	}

	/// <summary>A file received by an upload.</summary>
	public class UploadedFile
	{
		public UploadedFile(Stream inputStream)
		{
			InputStream = inputStream;
		}

		public Stream InputStream { get; private set; }
	}
}

namespace Telerik.Web.UI.Upload
{
	[Flags]
	public enum ProgressIndicators
	{
		None = 0,
		TotalProgressBar = 1,
		CurrentFileName = 2,
		TimeEstimated = 4,
		TransferSpeed = 8
	}
}

namespace Telerik.Web.UI.Widgets
{
	[Flags]
	public enum PathPermissions
	{
		None = 0,
		Read = 1,
		Upload = 2,
		Delete = 4
	}

	public enum FileBrowserDisplayMode
	{
		Tree,
		List
	}

	/// <summary>A file as a provider describes it to the browser.</summary>
	public class FileItem
	{
		public FileItem(string name, string extension, long length, string location, string url, string tag, PathPermissions permissions)
		{
			Name = name;
			Url = url;
		}

		public string Name { get; private set; }
		public string Url { get; private set; }
	}

	/// <summary>A folder as a provider describes it, with its files and sub-folders.</summary>
	public class DirectoryItem
	{
		public DirectoryItem(string name, string location, string fullPath, string tag, PathPermissions permissions, FileItem[] files, DirectoryItem[] directories)
		{
			Files = files;
			Directories = directories;
		}

		public FileItem[] Files { get; private set; }
		public DirectoryItem[] Directories { get; private set; }
	}

	/// <summary>
	/// What a file browser asks of the store behind it: the folders and files under a path, and
	/// reading, storing and deleting them. The site's provider implements it over its own folders.
	/// </summary>
	public abstract class FileBrowserContentProvider
	{
		protected FileBrowserContentProvider(HttpContext context, string[] searchPatterns, string[] viewPaths, string[] uploadPaths,
			string[] deletePaths, string selectedUrl, string selectedItemTag)
		{
			SearchPatterns = searchPatterns ?? new string[0];
			SelectedUrl = selectedUrl;
		}

		/// <summary>File masks such as "*.png" that the browser shows.</summary>
		public string[] SearchPatterns { get; private set; }

		public string SelectedUrl { get; set; }

		public FileBrowserDisplayMode DisplayMode { get; set; }

		public virtual bool CanCreateDirectory
		{
			get { return false; }
		}

		public abstract DirectoryItem ResolveRootDirectoryAsTree(string path);

		public abstract DirectoryItem[] ResolveRootDirectoryAsList(string path);

		public abstract DirectoryItem ResolveDirectory(string path);

		public abstract string GetFileName(string url);

		public abstract string GetPath(string url);

		public abstract Stream GetFile(string url);

		public abstract string StoreBitmap(Bitmap bitmap, string url, ImageFormat format);

		public abstract string StoreFile(HttpPostedFile file, string path, string name, params string[] arguments);

		public abstract string StoreFile(UploadedFile file, string path, string name, params string[] arguments);

		public abstract string DeleteFile(string path);

		public abstract string DeleteDirectory(string path);

		public abstract string CreateDirectory(string path, string name);

		/// <summary>"http://host:80/a/b.png" gives "/a/b.png"; a url without a scheme comes back as it is.</summary>
		public static string RemoveProtocolNameAndServerName(string url)
		{
			if (url == null)
				return null;
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (scheme < 0)
				return url;
			int path = url.IndexOf('/', scheme + 3);
			return path < 0 ? "/" : url.Substring(path);
		}
	}
}
