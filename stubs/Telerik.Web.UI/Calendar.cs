// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadCalendar: a month grid rendered as a table. Its links post back: the arrows move the focused
// month, a day selects that day, a row header selects its week and the view selector the whole
// month (SelectionChanged is raised); DayRender lets the page fill each day's cell. The selected
// dates and the focused date are kept in ViewState.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI.Calendar;

namespace Telerik.Web.UI
{
	public class RadDate
	{
		public RadDate(DateTime date)
		{
			Date = date;
		}

		public DateTime Date { get; private set; }
	}

	/// <summary>The calendar's selected dates, in date order, stored in the calendar's ViewState.</summary>
	public class RadDateCollection : IEnumerable
	{
		readonly RadCalendar owner;

		internal RadDateCollection(RadCalendar owner)
		{
			this.owner = owner;
		}

		internal List<DateTime> Dates
		{
			get { return new List<DateTime>(owner.StoredDates ?? new DateTime[0]); }
			set
			{
				value.Sort();
				owner.StoredDates = value.ToArray();
			}
		}

		public int Count
		{
			get { return Dates.Count; }
		}

		public RadDate this[int index]
		{
			get { return new RadDate(Dates[index]); }
		}

		public void Add(RadDate date)
		{
			List<DateTime> dates = Dates;
			if (!Contains(dates, date.Date))
			{
				dates.Add(date.Date);
				Dates = dates;
			}
		}

		public void Clear()
		{
			Dates = new List<DateTime>();
		}

		internal static bool Contains(List<DateTime> dates, DateTime date)
		{
			return dates.Exists(d => d.Date == date.Date);
		}

		public IEnumerator GetEnumerator()
		{
			foreach (DateTime date in Dates)
				yield return new RadDate(date);
		}
	}

	/// <summary>One day cell of the grid, as DayRender sees it.</summary>
	public class RadCalendarDay
	{
		internal RadCalendarDay(DateTime date, bool isSelected)
		{
			Date = date;
			IsSelected = isSelected;
		}

		public DateTime Date { get; private set; }

		public bool IsSelected { get; private set; }

		public bool IsToday
		{
			get { return Date.Date == DateTime.Today; }
		}
	}

	public class RadCalendar : SkinnedControl, IPostBackEventHandler
	{
		public RadCalendar() : base(HtmlTextWriterTag.Table)
		{
		}

		internal DateTime[] StoredDates
		{
			get { return (DateTime[])ViewState["SelectedDates"]; }
			set { ViewState["SelectedDates"] = value; }
		}

		public RadDateCollection SelectedDates
		{
			get { return new RadDateCollection(this); }
		}

		/// <summary>A date in the month the grid shows.</summary>
		public DateTime FocusedDate
		{
			get { return (DateTime?)ViewState["FocusedDate"] ?? DateTime.Today; }
			set { ViewState["FocusedDate"] = value; }
		}

		public bool ShowRowHeaders
		{
			get { return (bool?)ViewState["ShowRowHeaders"] ?? true; }
			set { ViewState["ShowRowHeaders"] = value; }
		}

		/// <summary>Shows the corner link that selects the whole month (needs row headers).</summary>
		public bool EnableViewSelector
		{
			get { return (bool?)ViewState["EnableViewSelector"] ?? false; }
			set { ViewState["EnableViewSelector"] = value; }
		}

		/// <summary>Makes each weekday's column header select those days of the month.</summary>
		public bool UseColumnHeadersAsSelectors
		{
			get { return (bool?)ViewState["UseColumnHeadersAsSelectors"] ?? true; }
			set { ViewState["UseColumnHeadersAsSelectors"] = value; }
		}

		public string RowHeaderImage
		{
			get { return (string)ViewState["RowHeaderImage"] ?? ""; }
			set { ViewState["RowHeaderImage"] = value; }
		}

		public string ViewSelectorImage
		{
			get { return (string)ViewState["ViewSelectorImage"] ?? ""; }
			set { ViewState["ViewSelectorImage"] = value; }
		}

		public string NavigationNextText
		{
			get { return (string)ViewState["NavigationNextText"] ?? "&gt;"; }
			set { ViewState["NavigationNextText"] = value; }
		}

		public string NavigationPrevText
		{
			get { return (string)ViewState["NavigationPrevText"] ?? "&lt;"; }
			set { ViewState["NavigationPrevText"] = value; }
		}

		public string FastNavigationNextText
		{
			get { return (string)ViewState["FastNavigationNextText"] ?? "&gt;&gt;"; }
			set { ViewState["FastNavigationNextText"] = value; }
		}

		public string FastNavigationPrevText
		{
			get { return (string)ViewState["FastNavigationPrevText"] ?? "&lt;&lt;"; }
			set { ViewState["FastNavigationPrevText"] = value; }
		}

		public event Calendar.DayRenderEventHandler DayRender;

		public event SelectedDatesEventHandler SelectionChanged;

		DateTime MonthStart
		{
			get { return new DateTime(FocusedDate.Year, FocusedDate.Month, 1); }
		}

		DateTime GridStart
		{
			get
			{
				DayOfWeek first = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
				return MonthStart.AddDays(-(((int)MonthStart.DayOfWeek - (int)first + 7) % 7));
			}
		}

		/// <summary>
		/// Arguments: "n:months" moves the focused month; "d:yyyyMMdd" selects a day, "w:yyyyMMdd"
		/// the week starting there, "c:weekday" those weekdays of the month, "v" the month.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			ValidatePostBack(eventArgument);
			if (string.IsNullOrEmpty(eventArgument))
				return;
			string value = eventArgument.Length > 2 ? eventArgument.Substring(2) : "";
			var dates = new List<DateTime>();
			DateTime day;
			switch (eventArgument[0])
			{
				case 'n':
					int months;
					if (int.TryParse(value, out months))
						FocusedDate = MonthStart.AddMonths(months);
					return;
				case 'd':
					if (!TryParseDay(value, out day))
						return;
					dates.Add(day);
					break;
				case 'w':
					if (!TryParseDay(value, out day))
						return;
					for (int i = 0; i < 7; i++)
						dates.Add(day.AddDays(i));
					break;
				case 'c':
					int weekday;
					if (!int.TryParse(value, out weekday))
						return;
					for (DateTime d = MonthStart; d.Month == MonthStart.Month; d = d.AddDays(1))
						if ((int)d.DayOfWeek == weekday)
							dates.Add(d);
					break;
				case 'v':
					for (DateTime d = MonthStart; d.Month == MonthStart.Month; d = d.AddDays(1))
						dates.Add(d);
					break;
				default:
					return;
			}
			SelectedDates.Dates = dates;
			if (SelectionChanged != null)
				SelectionChanged(this, new SelectedDatesEventArgs());
		}

		static bool TryParseDay(string value, out DateTime day)
		{
			return DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
			int columns = ShowRowHeaders ? 8 : 7;

			// Title row: navigation links around the month's name.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			writer.AddAttribute(HtmlTextWriterAttribute.Colspan, columns.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Th);
			RenderLink(writer, "n:-12", FastNavigationPrevText, null);
			RenderLink(writer, "n:-1", NavigationPrevText, null);
			writer.WriteEncodedText(" " + MonthStart.ToString("Y", CultureInfo.CurrentCulture) + " ");
			RenderLink(writer, "n:1", NavigationNextText, null);
			RenderLink(writer, "n:12", FastNavigationNextText, null);
			writer.RenderEndTag();
			writer.RenderEndTag();

			// Column headers: the weekday names.
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			if (ShowRowHeaders)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				if (EnableViewSelector)
					RenderLink(writer, "v", "&raquo;", ViewSelectorImage);
				writer.RenderEndTag();
			}
			for (int i = 0; i < 7; i++)
			{
				int weekday = ((int)format.FirstDayOfWeek + i) % 7;
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				string name = HtmlEncode(format.GetShortestDayName((DayOfWeek)weekday));
				if (UseColumnHeadersAsSelectors)
					RenderLink(writer, "c:" + weekday, name, null);
				else
					writer.Write(name);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();

			// Six weeks of days.
			List<DateTime> selected = SelectedDates.Dates;
			DateTime day = GridStart;
			for (int week = 0; week < 6; week++)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				if (ShowRowHeaders)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Th);
					RenderLink(writer, "w:" + day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), "&rsaquo;", RowHeaderImage);
					writer.RenderEndTag();
				}
				for (int i = 0; i < 7; i++, day = day.AddDays(1))
				{
					var cell = new TableCell { Text = day.Day.ToString(CultureInfo.CurrentCulture) };
					var calendarDay = new RadCalendarDay(day, RadDateCollection.Contains(selected, day));
					if (calendarDay.IsSelected)
						cell.CssClass = "rcSelected";
					if (DayRender != null)
						DayRender(this, new Calendar.DayRenderEventArgs(cell, calendarDay));
					cell.RenderBeginTag(writer);
					RenderLink(writer, "d:" + day.ToString("yyyyMMdd", CultureInfo.InvariantCulture), cell.Text, null);
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
		}

		static string HtmlEncode(string text)
		{
			return System.Web.HttpUtility.HtmlEncode(text);
		}

		/// <summary>A postback link showing html (already encoded), or the image when one is given.</summary>
		void RenderLink(HtmlTextWriter writer, string argument, string html, string imageUrl)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Href, IsEnabled ? PostBackLink(argument) : "#");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			if (!string.IsNullOrEmpty(imageUrl))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(imageUrl));
				writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
				writer.RenderBeginTag(HtmlTextWriterTag.Img);
				writer.RenderEndTag();
			}
			else
				writer.Write(html);
			writer.RenderEndTag();
		}
	}
}

namespace Telerik.Web.UI.Calendar
{
	public delegate void DayRenderEventHandler(object sender, DayRenderEventArgs e);

	public delegate void SelectedDatesEventHandler(object sender, SelectedDatesEventArgs e);

	public class DayRenderEventArgs : EventArgs
	{
		public DayRenderEventArgs(TableCell cell, RadCalendarDay day)
		{
			Cell = cell;
			Day = day;
		}

		/// <summary>The day's table cell; its Text is what the cell shows.</summary>
		public TableCell Cell { get; private set; }

		public RadCalendarDay Day { get; private set; }
	}

	public class SelectedDatesEventArgs : EventArgs
	{
	}
}
