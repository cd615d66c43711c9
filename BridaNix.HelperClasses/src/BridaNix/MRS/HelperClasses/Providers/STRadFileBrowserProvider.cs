/*
 * Maps the file browser's virtual paths ("/Common/", "/Users/<id>/", "/Departments/<id>/") onto
 * the configured user-resources directory on disk. ResolveRootDirectoryAsTree records the
 * requested root in SelectedUrl, and GetChildFiles and GetChildDirectories list only paths that
 * begin with that root. File URLs are routed through AvatarHandler.ashx with the virtual path in
 * the "radfile" query value, and ExtractPath reverses this. Reads and writes convert the virtual
 * path with GetPhysicalPath and act only when Path.GetFullPath of the result starts with the
 * user-resources directory. Write failures go to ProblemHandler, and those methods return an empty
 * string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using Telerik.Web.UI;
using Telerik.Web.UI.Widgets;

namespace BridaNix.MRS.HelperClasses.Providers {

	/// <summary>
	/// Summary description for ContentProvider.
	/// </summary>
	public class STRadFileBrowserProvider : FileBrowserContentProvider {

		/// <summary>
		/// The item handler path
		/// </summary>
		private static string ItemHandlerPath {
			
			get {
				// Every URL from GetItemUrl starts with this value, and ExtractPath matches
				// against it, so both depend on FullWebPath staying the same between calls.
				return GlobalSettings.Settings.FullWebPath + "AvatarHandler.ashx";
			}
		}

		/// <summary>
		/// Creates a new file browser content provider.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="searchPatterns"></param>
		/// <param name="viewPaths"></param>
		/// <param name="uploadPaths"></param>
		/// <param name="deletePaths"></param>
		/// <param name="selectedUrl"></param>
		/// <param name="selectedItemTag"></param>
		public STRadFileBrowserProvider(
			HttpContext context,
			string[] searchPatterns,
			string[] viewPaths,
			string[] uploadPaths,
			string[] deletePaths,
			string selectedUrl,
			string selectedItemTag)
			: base(context,
			searchPatterns,
			viewPaths,
			uploadPaths,
			deletePaths,
			selectedUrl,
			selectedItemTag) {
		}

		/// <summary>
		/// Return true if an item is a directory and for save files into it.
		/// </summary>
		public override bool CanCreateDirectory {
			
			get {
				// Creation is always offered; CreateDirectory still restricts where a folder is
				// actually made.
				return true;
			}
		}

		/// <summary>
		/// Returns the absolute web path to the file or folder.
		/// </summary>
		/// <param name="virtualItemPath"></param>
		/// <returns></returns>
		private static string GetItemUrl(string virtualItemPath) {
			
			// Example: "/Common/a b.png" becomes "<handler>?radfile=%2fCommon%2fa+b.png", because
			// HttpUtility.UrlEncode encodes '/' and spaces.
			return string.Format("{0}?radfile={1}", ItemHandlerPath, HttpUtility.UrlEncode(virtualItemPath));
		}

		/// <summary>
		/// Every item this provider builds gets this same set, with no per-folder distinction.
		/// </summary>
		private const PathPermissions fullPermissions = PathPermissions.Read |
			PathPermissions.Upload |
			PathPermissions.Delete;

		private static string ExtractPath(string itemUrl) {
			
			if (itemUrl == null)
				return string.Empty;
			
			if (!itemUrl.StartsWith(ItemHandlerPath))
				return itemUrl; //we have a normal path, no virtual one

			// GetItemUrl of an empty string is just the "...?radfile=" prefix, so this strips the
			// prefix and returns the URL-decoded query value.
			return HttpUtility.UrlDecode(itemUrl.Substring(GetItemUrl(string.Empty).Length));
		}

		private static string GetName(string path) {
			
			// Returns the text after the last '/', so "/Common/img/a.png" gives "a.png", a path
			// ending in '/' gives "", and a path with no slash is returned whole.
			return path == null ? string.Empty : path.Substring(path.LastIndexOf('/') + 1);
		}

		private static string GetDirectoryPath(string path) {
			
			// Keeps everything up to and including the last '/', so "/Common/img/a.png" gives
			// "/Common/img/"; a path with no slash gives "".
			return path.Substring(0, path.LastIndexOf('/') + 1);
		}

		private static bool IsChildOf(string parentPath, string childPath) {
			
			// This is a plain prefix test, so a path counts as a child of itself: "/Common/" is a
			// child of "/Common/".
			return childPath.StartsWithInvariant(parentPath);
		}

		private static string EndWithSlash(string path) {
			
			return path.EndsWith("/") ? path : path + "/";
		}

		private static string CombinePath(string path1, string path2) {
			
			// Example: ("/Common/", "img") and ("/Common", "img") both give "/Common/img"; for
			// ("a\\", "b") the trailing backslash is dropped, giving "a/b".
			if (path1.EndsWith("/")) {
				return string.Format("{0}{1}", path1, path2);
			} else {
				if (path1.EndsWith("\\"))
					path1 = path1.Substring(0, path1.Length - 1);
				
				return string.Format("{0}/{1}", path1, path2);
			}
		}

		private DirectoryItem[] GetChildDirectories(string path) {
			
			List<DirectoryItem> childDirs = new List<DirectoryItem>();

			// Outside the root recorded by ResolveRootDirectoryAsTree, the result is an empty
			// array and nothing is read from disk.
			if (IsChildOf(ExtractPath(SelectedUrl), path)) {
				// Any exception is swallowed, so an unreadable folder yields the entries collected
				// before the failure.
				try {
					DirectoryInfo di = new DirectoryInfo(GetPhysicalPath(path));
					
					foreach (DirectoryInfo diChild in di.GetDirectories()) {
						string childPath = EndWithSlash(CombinePath(path, diChild.Name));
						// The recursion builds every level beneath this path in a single call, so
						// large trees are fully walked on each resolve.
						childDirs.Add(new DirectoryItem(diChild.Name, string.Empty, childPath, childPath, fullPermissions, GetChildFiles(childPath), GetChildDirectories(childPath)));
					}
				} catch {}
			}

			return childDirs.ToArray();
		}

		private FileItem[] GetChildFiles(string path) {
			
			List<FileItem> childFiles = new List<FileItem>();
			if (IsChildOf(ExtractPath(SelectedUrl), path)) {
				try {
					DirectoryInfo di = new DirectoryInfo(GetPhysicalPath(path));
					
					foreach (FileInfo fiChild in di.GetFiles()) {
						string childPath = CombinePath(path, fiChild.Name);
						if (IsExtensionAllowed(Path.GetExtension(fiChild.Name)))
							childFiles.Add(new FileItem(fiChild.Name, Path.GetExtension(fiChild.Name), fiChild.Length, string.Empty, GetItemUrl(childPath), childPath, fullPermissions));
					}
				} catch {}
			}

			return childFiles.ToArray();
		}

		private bool IsExtensionAllowed(string extension) {
			// "*.*" admits every file; otherwise "*" plus the lowercased extension must equal a
			// pattern exactly. For example ".PNG" matches "*.png" but not "*.PNG".
			return Array.IndexOf(SearchPatterns, "*.*") >= 0 || !(Array.IndexOf(SearchPatterns, "*" + extension.ToLower()) < 0);
		}

		private static string RemoveLastSlash(string path) {
			
			// One trailing separator is removed, but a lone "/" or "\\" is kept.
			if (path.EndsWith("/") || path.EndsWith("\\"))
				if (path.Length > 1)
					return path.Substring(0, path.Length - 1);
				
			return path;
		}

		/// <summary>
		/// This captures the digits of the second segment, so "/Users/42/docs/" yields 42, and
		/// "/Users/abc/" fails to match.
		/// </summary>
		private static readonly Regex rxGetID = new Regex(@"^/\w+/(?<id>\d+)", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

		public override DirectoryItem ResolveRootDirectoryAsTree(string path) {
			
			// This must happen before the child lookups below, because they filter against
			// SelectedUrl.
			SelectedUrl = path;

			if (path.StartsWithInvariant("/Common/")) {
				return new DirectoryItem("Common", string.Empty, path, path, fullPermissions, GetChildFiles(path),
					GetChildDirectories(path));
			} else if (path.StartsWithInvariant("/Users/")) {
				// If there is no match, the method falls through to the final null.
				var matches = rxGetID.Match(path);
				if (matches != null && matches.Success) {
					int userId;
					// A number too large for int makes TryParse fail, so the result is null.
					if (matches.Groups["id"] == null || !int.TryParse(matches.Groups["id"].Value, out userId))
						return null;

					UserEntity user = UserCache.GetByUserID(userId);

					if (user == null)
						return null;

					return new DirectoryItem(user.DisplayName, string.Empty, path, path, fullPermissions, GetChildFiles(path), GetChildDirectories(path));
				}
			} else if (path.StartsWithInvariant("/Departments/")) {
				var matches = rxGetID.Match(path);
				if (matches != null && matches.Success) {
					int deptId;
					if (matches.Groups["id"] == null || !int.TryParse(matches.Groups["id"].Value, out deptId))
						return null;

					DepartmentEntity dept = DepartmentCache.Get(deptId);

					if (dept == null)
						return null;

					// Department roots use the translated display name; user roots use the display
					// name as stored.
					return new DirectoryItem(TranslationHelper.GetTranslation(dept.DisplayName), string.Empty, path, path, fullPermissions, GetChildFiles(path), GetChildDirectories(path));
				}
			}
			return null;
		}

		public override DirectoryItem[] ResolveRootDirectoryAsList(string path) {
			// Unlike the tree variant, this does not set SelectedUrl, so the file list depends on
			// the root recorded by an earlier tree call.
			if (path.StartsWithInvariant("/Common/")) {
				return new DirectoryItem[]{
					new DirectoryItem("Common", string.Empty, path, path, fullPermissions, GetChildFiles(path), new DirectoryItem[0])
				};
			} else if (path.StartsWithInvariant("/Users/")) {
				var matches = rxGetID.Match(path);
				if (matches != null && matches.Success) {
					int userId;
					if (matches.Groups["id"] == null || !int.TryParse(matches.Groups["id"].Value, out userId))
						return null;

					UserEntity user = UserCache.GetByUserID(userId);

					if (user == null)
						return null;

					return new DirectoryItem[]{
                        new DirectoryItem(user.DisplayName, string.Empty,  path, path, fullPermissions, GetChildFiles(path), new DirectoryItem[0])
                    };
				}
			} else if (path.StartsWithInvariant("/Departments/")) {
				var matches = rxGetID.Match(path);
				if (matches != null && matches.Success) {
					int deptId;
					if (matches.Groups["id"] == null || !int.TryParse(matches.Groups["id"].Value, out deptId))
						return null;

					DepartmentEntity dept = DepartmentCache.Get(deptId);

					if (dept == null)
						return null;

					return new DirectoryItem[]{
                        new DirectoryItem(TranslationHelper.GetTranslation(dept.DisplayName), string.Empty, path,  path, fullPermissions, GetChildFiles(path), new DirectoryItem[0])
                    };
				}
			}
			return null;
		}

		public override DirectoryItem ResolveDirectory(string path) {
			
			// List mode skips the recursive directory walk and returns files only.
			DirectoryItem[] children = DisplayMode == FileBrowserDisplayMode.List ?
				new DirectoryItem[0] : GetChildDirectories(path);

			// For a folder path such as "/Common/img/", GetName gives "" and GetDirectoryPath
			// returns the path itself, which is used for both location and full path.
			return new DirectoryItem(GetName(path), EndWithSlash(GetDirectoryPath(path)), EndWithSlash(GetDirectoryPath(path)),
				string.Empty, fullPermissions, GetChildFiles(path), children);
		}

		public override string GetFileName(string url) {
			return GetName(url);
		}

		/// <summary>
		/// Returns the path to the current folder
		/// </summary>
		/// <param name="url"></param>
		/// <returns>string</returns>
		public override string GetPath(string url) {
			// The server part is removed first, then the handler prefix, so handler URLs and plain
			// paths both reduce to their folder.
			return GetDirectoryPath(ExtractPath(FileBrowserContentProvider.RemoveProtocolNameAndServerName(url)));
		}

		/// <summary>
		/// Reads a file
		/// </summary>
		/// <param name="url"></param>
		/// <returns></returns>
		public override Stream GetFile(string url) {
			// GetPhysicalPath always appends a backslash, which is removed here so the path names
			// a file.
			string path = RemoveLastSlash(GetPhysicalPath(url));

			try {
				// GetFullPath resolves ".." segments before the prefix check; a file outside the
				// directory, or any read error, gives null.
				if (Path.GetFullPath(path).StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory)) {
					byte[] bytes = File.ReadAllBytes(path);
					return new MemoryStream(bytes);
				}
			} catch { }
			return null;
		}

		public override string StoreBitmap(Bitmap bitmap, string url, System.Drawing.Imaging.ImageFormat format) {
			// Nothing is stored; the result is always an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Stores a file
		/// </summary>
		/// <param name="file"></param>
		/// <param name="path"></param>
		/// <param name="name"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		[Obsolete("Please use the other overload of StoreFile()")]
		public override string StoreFile(HttpPostedFile file, string path, string name, params string[] arguments) {
			
			// The upload is buffered whole in memory, with its length cast to int.
			int intFileSize = (int)file.InputStream.Length;
			byte[] byteFile = new byte[intFileSize];
			file.InputStream.Read(byteFile, 0, intFileSize);
			string strUploadPath = Path.Combine(GetPhysicalPath(path), name);
			try {
				var fullPath = Path.GetFullPath(strUploadPath);
				// Targets outside the user-resources directory are silently skipped, and the
				// method still returns an empty string.
				if (fullPath.StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory)) {
					// Missing parent folders are created before the write.
					Directory.CreateDirectory(Path.GetDirectoryName(strUploadPath));
					File.WriteAllBytes(strUploadPath, byteFile);
				}
			} catch (Exception ex) {
				ProblemHandler.ReportProblem(ex, string.Format("Problem uploading file path={0} name={1}", path, name), true, false);
			}
			return string.Empty;
		}

		/// <summary>
		/// Stores the file
		/// </summary>
		/// <param name="file"></param>
		/// <param name="path"></param>
		/// <param name="name"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public override string StoreFile(UploadedFile file, string path, string name, params string[] arguments) {
			
			// Same steps as the obsolete overload, for Telerik's UploadedFile.
			int intFileSize = (int)file.InputStream.Length;
			byte[] byteFile = new byte[intFileSize];
			file.InputStream.Read(byteFile, 0, intFileSize);
			string strUploadPath = Path.Combine(GetPhysicalPath(path), name);
			try {
				var fullPath = Path.GetFullPath(strUploadPath);
				if (fullPath.StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory)) {
					Directory.CreateDirectory(Path.GetDirectoryName(strUploadPath));
					File.WriteAllBytes(strUploadPath, byteFile);
				}
			} catch (Exception ex) {
				ProblemHandler.ReportProblem(ex, string.Format("Problem uploading file path={0} name={1}", path, name), true, false);
			}
			return string.Empty;
		}

		/// <summary>
		/// Deletes a file
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public override string DeleteFile(string path) {
			try {
				string filePath = RemoveLastSlash(GetPhysicalPath(path));
				
				// The containment check uses the full path, so a path that escapes through ".." is
				// skipped without an error.
				if ( Path.GetFullPath(filePath).StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory) )
					File.Delete(filePath);
			
			} catch (Exception ex) {
				ProblemHandler.ReportProblem(ex, string.Format("Problem deleting file path={0}", path), true, false);
			}
			return string.Empty;
		}

		/// <summary>
		/// Deleted a directory
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public override string DeleteDirectory(string path) {
			
			try {
				string directoryPath = RemoveLastSlash(GetPhysicalPath(path));
				// Directory.Delete without the recursive flag throws on a non-empty folder, and
				// that exception is reported below.
				if (Path.GetFullPath(directoryPath).StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory))
					Directory.Delete(directoryPath);
				
			} catch (Exception ex) {
				ProblemHandler.ReportProblem(ex, string.Format("Problem deleting directory path={0}", path), true, false);
			}
			return string.Empty;
		}

		/// <summary>
		/// Gets the physical path using a virtual one
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public string GetPhysicalPath(string path) {
			// Example: "/Users/42/a.png" with root "D:\\res\\" gives
			// "D:\\res\\Users\\42\\a.png\\"; callers that need a file path strip the trailing
			// backslash.
			string convertedPath = path.Replace('/', '\\');
			
			if (!convertedPath.StartsWith("\\"))
				convertedPath = "\\" + convertedPath;
			
			if (!convertedPath.EndsWith("\\"))
				convertedPath += "\\";
			
			string finalPath = GlobalSettings.DynamicSiteInfo.UserResourcesDirectory;
			// One trailing separator is trimmed from the root so that the joined path has no
			// doubled separator.
			if ( finalPath.Length > 1 ) {
				if ( finalPath.EndsWith("/") || finalPath.EndsWith("\\") )
					finalPath = finalPath.Substring(0, finalPath.Length - 1);
			}

			return finalPath + convertedPath;
		}

		/// <summary>
		/// Creates a directory
		/// </summary>
		/// <param name="path"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public override string CreateDirectory(string path, string name) {
			try {
				// Path.GetFileName keeps only the last segment of the supplied name, so a name
				// such as "x\\y" creates "y".
				string directoryPath = GetPhysicalPath(path) + Path.GetFileName(name);
				
				if (Path.GetFullPath(directoryPath).StartsWithInvariant(GlobalSettings.DynamicSiteInfo.UserResourcesDirectory))
					Directory.CreateDirectory(directoryPath);
				
			} catch (Exception ex) {
				ProblemHandler.ReportProblem(ex, string.Format("Problem creating directory path={0} name={1}", path, name), true, false);
			}
			
			return string.Empty;
		}
	}
}
