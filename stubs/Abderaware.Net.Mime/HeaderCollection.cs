// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime), which no registry serves; the MIME
// work hands on to MimeKit. Written from its callers: the header fields of a part or message, in the
// order they were given.
using System;
using System.Collections.Generic;

namespace Abderaware.Net.Mime
{
	public class HeaderCollection
	{
		internal readonly List<Header> List = new List<Header>();

		/// <summary>
		/// The first field of that name (case does not matter). Setting one replaces every field of
		/// that name, in the place of the first (at the end when there was none).
		/// </summary>
		public Header this[string name]
		{
			get { return List.Find(h => IsNamed(h, name)); }
			set
			{
				int index = List.FindIndex(h => IsNamed(h, name));
				List.RemoveAll(h => IsNamed(h, name));
				if (value != null)
					List.Insert(index == -1 ? List.Count : index, value);
			}
		}

		public void Add(Header header)
		{
			List.Add(header);
		}

		internal static bool IsNamed(Header header, string name)
		{
			return string.Equals(header.Name, name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
