/*
 * Resolves a file name against the folder that holds this class's assembly.
 */
using System.Security;
using System.Security.Cryptography;
using System.Web;
using System.Reflection;
using System.IO;

namespace STWebConfig
{
	public class PathFuncs
	{
		public PathFuncs()
		{
		}

		public static string MapPath(string filename)
		{
			string source = new PathFuncs().GetType().Assembly.Location;
			// Path.Combine returns a rooted filename unchanged.
			return Path.Combine(Path.GetDirectoryName(source), filename);
		} 

	}
}
