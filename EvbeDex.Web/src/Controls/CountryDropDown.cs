/*
 * Fills a drop-down list with countries read once from an XML file and cached in a static list
 * shared by every instance and request. OnInit adds a placeholder item with an empty value,
 * followed by one item per country, but only when the list has no items yet. GetCountries takes a
 * lock and checks again inside it, so only one thread at a time loads the file. The cache is
 * replaced only when the read yields at least one country, so a failed or empty read is retried on
 * the next call.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;


namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Country drop down list
	/// </summary>
	[ToolboxData( "<{0}:CountryDropDown runat=server />" )]
	public class CountryDropDown : System.Web.UI.WebControls.DropDownList
	{
		/// <summary>
		/// Country information
		/// </summary>
		public class CountryInfo
		{
			/// <summary>
			/// Country name
			/// </summary>
			public string Name;
			/// <summary>
			/// Country ID
			/// </summary>
			public string ID;
		}
		
		/// <summary>
		/// Initializes the control
		/// </summary>
		protected override void OnInit( EventArgs e )
		{
			base.OnInit( e );
			// Items declared in markup suppress the generated list entirely.
			if (Items.Count == 0)
			{
				Items.Add(new System.Web.UI.WebControls.ListItem("-- Please choose one --", "", true));
				foreach (CountryInfo ci in GetCountries())
				{
					Items.Add(new System.Web.UI.WebControls.ListItem(ci.Name, ci.ID, true));
				}
			}
		}
		
		private static volatile List<CountryInfo> Countries = new System.Collections.Generic.List<CountryInfo>();
		private static readonly object CountriesLock = new object();
		/// <summary>
		/// Gets a list of countries
		/// </summary>
		public static List<CountryInfo> GetCountries()
		{
			if (Countries.Count == 0)
			{
				lock (CountriesLock)
				{
					// Checked again inside the lock because another thread may have filled the
					// cache while this one waited.
					if (Countries.Count == 0)
					{
						List<CountryInfo> loaded = new List<CountryInfo>();
						try
						{
							// Relies on HttpContext.Current, so the first load must happen during
							// a request.
							string FileLocation = System.Web.HttpContext.Current.Server.MapPath("~/App_Data/Countries.xml");
							System.IO.FileStream FS = new System.IO.FileStream(FileLocation, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
							System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(FS);
							while (xmlReader.Read())
							{
								if (xmlReader.Name == "Country")
								{
									CountryInfo ci = new CountryInfo();
									ci.Name = xmlReader.ReadElementContentAsString();
									// The value is the lower-cased name, so "France" gives
									// "france".
									ci.ID = ci.Name.ToLowerInvariant();
									loaded.Add(ci);
								}
							}
							xmlReader.Close();
							FS.Close();
						}
						catch {}
						// The empty catch keeps whatever was read before a failure; an empty
						// result leaves the cache empty.
						if (loaded.Count > 0)
						{
							Countries = loaded;
						}
					}
				}
			}
			return Countries;
		}
		
		
		
	}
}
