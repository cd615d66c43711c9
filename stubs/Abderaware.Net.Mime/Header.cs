// Stand-in for the Abderaware MIME library (Abderaware.Net.Mime), which no registry serves; the MIME
// work hands on to MimeKit. Written from its callers: one header field, by name and value.
namespace Abderaware.Net.Mime
{
	public class Header
	{
		public Header()
		{
		}

		public Header(string name, string value)
		{
			Name = name;
			Value = value;
		}

		public string Name { get; set; }

		public string Value { get; set; }
	}
}
