/*
 * Replaces the directory listing of any virtual directory whose path contains "/App_Themes/".
 * Theme folders are then enumerated without their .css files and without subdirectories. Other
 * directories, and every file lookup, go to the base provider. Listed entries open their mapped
 * physical file read-only. Physical paths become virtual ones by swapping the application root for
 * "~/" and backslashes for slashes.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Hosting;
using System.Security.Permissions;
using System.Collections;
using System.IO;
using EvbeDex.Common;

namespace EvbeDex.Web.Providers
{
    public class SmarterVirtualPathProvider : VirtualPathProvider
    {
        public override VirtualFile GetFile(string virtualPath)
        {
            return base.GetFile(virtualPath);
        }
        
        public override VirtualDirectory GetDirectory(string virtualDir)
        {
            if (virtualDir.ContainsInvariant("/App_Themes/"))
                return new SmarterVirtualDirectory(virtualDir);
            else
                return base.GetDirectory(virtualDir);
        }

        public string GetPhysicalName(string virtualDir)
        {
            // Example: "/App_Themes/Blue/" becomes the application root joined with
            // "App_Themes\Blue\".
            return Path.Combine(HostingEnvironment.ApplicationPhysicalPath, virtualDir.TrimStart(new char[] { '/' }).Replace('/', '\\'));
        }
    }

    public class SmarterVirtualFile : VirtualFile
    {
        public SmarterVirtualFile(string virtualPath) : base(virtualPath) { }

        public override Stream Open()
        {
            // FileShare.Read lets other readers open the file at the same time; the caller must
            // dispose the stream.
            return File.Open(HttpContext.Current.Server.MapPath(this.VirtualPath), FileMode.Open, FileAccess.Read, FileShare.Read);
        }
    }

    public class SmarterVirtualDirectory : VirtualDirectory
    {
        private string _fullPath;

        public SmarterVirtualDirectory(string virtualPath) : base(virtualPath) 
        {
            // The path is mapped once here, which requires an active HttpContext.
            _fullPath = HttpContext.Current.Server.MapPath(this.VirtualPath);
        }

        private string ReplaceEx(string original,
                                    string pattern, string replacement)
        {
            // After each replacement the search restarts from the beginning, so every occurrence
            // is replaced.
            int position0 = original.IndexOfInvariant(pattern);
            while (position0 != -1)
            {
                original = original.Substring(0, position0) + replacement
                                    + original.Substring(position0 + pattern.Length);
                position0 = original.IndexOfInvariant(pattern);
            }
            return original;
        }

        public string PhysToVirtual(string Phys)
        {
            // Example: with root "C:\site\", "C:\site\App_Themes\Blue\a.png" becomes
            // "~/App_Themes/Blue/a.png".
            return (ReplaceEx(Phys, HttpContext.Current.Server.MapPath("~/"),
                                "~/")).Replace("\\", "/");
        }

        public override IEnumerable Children
        {
            // Lists only the files in this folder, leaving out names that end in ".css".
            get { return Directory.GetFiles(_fullPath).Where(f => !f.EndsWithInvariant(".css")).Select(f => new SmarterVirtualFile(PhysToVirtual(f))); }
        }

        public override IEnumerable Directories
        {
            get { return new string[] {}; }
        }

        public bool Exists
        {
            get { return Directory.Exists(_fullPath); }
        }

        public override string Name
        {
            // Returns the full physical path rather than only the folder's own name.
            get { return _fullPath; }
        }

        public override IEnumerable Files
        {
            get { return Directory.GetFiles(_fullPath).Where(f => !f.EndsWithInvariant(".css")).Select(f => new SmarterVirtualFile(PhysToVirtual(f))); }
        }
    }
}
