/*
 * Grid column types that each turn one data item into the text or HTML shown in a cell by
 * overriding RenderedString, which receives the row's data object, the grid name and the row
 * number. The rank column prints the row number. The date column reads a DateTime, shifts it by a
 * time zone or a fixed minute offset, and shows a dash for missing values. The image column builds
 * an img tag with optional alt text and link, and the boolean column renders a disabled checkbox.
 * Field names, format strings and flags are public and are set before rendering, often through the
 * constructors.
 */
using System;

using System.Web.UI.WebControls;
using System.Web;
using EvbeDex.Common.TimeZone;

namespace EvbeDex.HyperControls
{
	public class HGRankColumn : HGDataColumn
	{
		public HGRankColumn()
		{
			HorizontalAlign = HorizontalAlign.Center;
		}

		/// <summary>
		/// Ignores the data item and formats the row number with group separators and no decimals,
		/// so row 1234 shows as 1,234 under a culture that uses commas.
		/// </summary>
		public override string RenderedString(object dataItem, string gridname, int rowNum)
		{
			return string.Format("{0:N0}", rowNum);
		}
	}

	public class HGDateTimeColumn : HGDataColumn
	{
		public HGDateTimeColumn()
		{
			DataFormatString = "{0:d}";
			HorizontalAlign = HorizontalAlign.Center;
			DashOnZero = true;
			DashOnEmpty = true;
			NoWrap = true;
		}

		public HGDateTimeColumn(string DataField, string HeaderText)
			: this()
		{
			this.DataField = DataField;
			this.HeaderText = HeaderText;
		}

		public HGDateTimeColumn(string DataField, string HeaderText, bool useServerTimeZone) 
			: this()
		{
			this.DataField = DataField;
			this.HeaderText = HeaderText;
			if (useServerTimeZone)
				TimeZone = TimeZoneImporter.GetCurrentTimeZone();
		}

		/// <summary>
		/// Fixed shift in minutes, applied only when TimeZone is null; for example, -300 turns
		/// 12:00 into 07:00.
		/// </summary>
		public int MinutesToAdjustTimeFromUTC = 0;

		public EvbeDex.Common.TimeZone.TimeZoneInfo TimeZone;

        public Boolean DashOnZero = true;

		public override string RenderedString(object dataItem, string gridname, int rowNum)
		{
			object dObj = System.Web.UI.DataBinder.GetPropertyValue(dataItem, DataField);
			DateTime? d = dObj as DateTime?;
			// A null field value short-circuits to the dash; when DashOnZero is false it falls
			// through, and formatting null gives an empty string.
			if (dObj == null && DashOnZero)
				return DashString;

			if (d.HasValue)
			{
				// MinValue and MaxValue count as empty and are left unshifted, which also keeps
				// AddMinutes away from the out-of-range error it raises past those limits.
				if (d.Value != DateTime.MinValue && d.Value != DateTime.MaxValue)
				{
					if (MinutesToAdjustTimeFromUTC != 0 || TimeZone != null)
					{
						// A TimeZone, when set, takes precedence over MinutesToAdjustTimeFromUTC.
						if (TimeZone != null)
							d = TimeZone.ConvertFromUtc(d.Value);
						else
							d = d.Value.AddMinutes(MinutesToAdjustTimeFromUTC);
					}
				}
			}

			string dstring = string.Format(DataFormatString, d);

			// This also dashes field values that are not DateTime, since the as-cast leaves d
			// empty for them.
			if (DashOnZero)
			{
				if (!d.HasValue || d.Value == DateTime.MinValue || d.Value == DateTime.MaxValue)
					dstring = DashString;
			}

			return dstring;
		}
	}

	public class HGImageColumn : HGDataColumn
	{
		/// <summary>
		/// Set only by SetSize; when true, SizeStr is emitted as an inline style on the img tag.
		/// </summary>
		public bool _fixedSize = false;

		public HGImageColumn()
		{
			MinWidth = new Unit(22, UnitType.Pixel);
			MaxWidth = new Unit(22, UnitType.Pixel);
			LockedWidth = true;
			HorizontalAlign = HorizontalAlign.Center;
		}

		public HGImageColumn(string ImageUrlField, string ImageUrlFormatString)
		{
			MinWidth = new Unit(22, UnitType.Pixel);
			MaxWidth = new Unit(22, UnitType.Pixel);
			LockedWidth = true;
			HorizontalAlign = HorizontalAlign.Center;

			this.ImageUrlField = ImageUrlField;
			this.ImageUrlFormatString = ImageUrlFormatString;
		}

		public string ImageUrlField = string.Empty;
        public string ImageUrlFormatString = string.Empty;
		public string ImageLinkUrlField = string.Empty;
		public string ImageAlign = "absmiddle";

        public string SizeStr = "height:16px;width:16px";

		public void SetSize(string css)
		{
			_fixedSize = true;
			SizeStr = css;
		}

		public override string RenderedString(object dataItem, string gridname, int rowNum)
		{
			string altstr = string.Empty;
			if (!string.IsNullOrEmpty(DataField))
			{
				// The alt text is the DataField value formatted with DataFormatString, with double
				// quotes turned into &quot; so they do not end the attribute.
				altstr = " alt=\"" + System.Web.UI.DataBinder.GetPropertyValue(dataItem, DataField, DataFormatString).Replace("\"", "&quot;") + '\"';
			}


			string urlstr = string.Empty;
			if (!string.IsNullOrEmpty(ImageUrlField))
            {
				urlstr = System.Web.UI.DataBinder.GetPropertyValue(dataItem, ImageUrlField) as string;
            }    

			// A configured but empty image URL gives an empty cell; with no ImageUrlField, urlstr
			// stays empty and ImageUrlFormatString alone yields one fixed URL for every row.
			if (string.IsNullOrEmpty(urlstr) && !string.IsNullOrEmpty(ImageUrlField))
				return "";

			urlstr = string.Format(ImageUrlFormatString, urlstr);


			if (ImageLinkUrlField.HasValue())
			{

				string linkstr = System.Web.UI.DataBinder.GetPropertyValue(dataItem, ImageLinkUrlField) as string;

				if (linkstr.HasValue())
				{
					// Links starting with javascript: go into onclick with href "#", and other
					// links go into href; both are attribute-encoded.
					if (linkstr.StartsWithInvariant("javascript:"))
						return string.Format("<a href=\"#\" onclick=\"{4}\"><img{0} src=\"{1}\" align=\"{2}\" {3}/></a>", altstr, CleanUrl(urlstr), ImageAlign, _fixedSize ? "style=\"" + SizeStr + "\"" : "", HttpUtility.HtmlAttributeEncode(linkstr));
					else
						return string.Format("<a href=\"{4}\"><img{0} src=\"{1}\" align=\"{2}\" {3}/></a>", altstr, CleanUrl(urlstr), ImageAlign, _fixedSize ? "style=\"" + SizeStr + "\"" : "", HttpUtility.HtmlAttributeEncode(linkstr));
				}
			}


			return string.Format("<img{0} src=\"{1}\" align=\"{2}\" {3}/>", altstr, CleanUrl(urlstr), ImageAlign, _fixedSize ? "style=\"" + SizeStr + "\"" : "");
		}
	}

	public class HGBooleanColumn : HGDataColumn
	{
		public HGBooleanColumn()
		{
			HorizontalAlign = HorizontalAlign.Center;
			DashOnEmpty = false;
			DataFormatString = "{0}";
		}

		public HGBooleanColumn(string DataField, string HeaderText)
			: this()
		{
			this.DataField = DataField;
			this.HeaderText = HeaderText;
			DataFormatString = "{0}";
		}

		public HGBooleanColumn(string DataField, string HeaderText, string DataFormatString)
			: this()
		{
			this.DataField = DataField;
			this.HeaderText = HeaderText;
			this.DataFormatString = DataFormatString;
		}

		/// <summary>
		/// A Boolean, or a string that bool.TryParse accepts such as "True", becomes a disabled
		/// checkbox that is checked when true; null becomes an unchecked one; any other value is
		/// passed on as is. DataFormatString wraps the result, so "&lt;b&gt;{0}&lt;/b&gt;" puts the
		/// checkbox inside bold tags.
		/// </summary>
		public override string RenderedString(object dataItem, string gridname, int rowNum)
		{
			object value = System.Web.UI.DataBinder.GetPropertyValue(dataItem, DataField);
			if (value is Boolean)
			{
				if ((Boolean)value)
					return string.Format(DataFormatString, "<input type='checkbox' checked='checked' disabled='true' />");
				else
					return string.Format(DataFormatString, "<input type='checkbox' disabled='true' />");
			}
			else if (value == null) 
			{
				return string.Format(DataFormatString, "<input type='checkbox' disabled='true' />");
			}
			else
			{
				// They probably passed in a string that's boolean, let's see
				bool b;
				if (value is String && bool.TryParse((string)value, out b))
				{
					if (b)
						return string.Format(DataFormatString, "<input type='checkbox' checked='checked' disabled='true' />");
					else
						return string.Format(DataFormatString, "<input type='checkbox' disabled='true' />");
				}

				return string.Format(DataFormatString, value);
			}
		}
	}

}
