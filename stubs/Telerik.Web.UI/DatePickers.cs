// Stand-in for Telerik's ASP.NET control library (Telerik.Web.UI), which no registry serves.
// RadDatePicker, RadTimePicker and RadDateTimePicker: a text input that shows the selected date
// (or time) in the current culture and posts it back; the posted text is parsed into SelectedDate
// (empty or unreadable text, or a date outside MinDate..MaxDate, leaves no date). The popup buttons are plain image links for the site's own script.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
	public enum AutoPostBackControl
	{
		None,
		Both,
		TimeView,
		Calendar
	}

	/// <summary>The image link beside a picker's input that opens its calendar or time list.</summary>
	public class DatePickingPopupButton : WebControl
	{
		public DatePickingPopupButton() : base(HtmlTextWriterTag.A)
		{
		}

		public string ImageUrl
		{
			get { return (string)ViewState["ImageUrl"] ?? ""; }
			set { ViewState["ImageUrl"] = value; }
		}

		public string HoverImageUrl { get; set; }

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
			base.AddAttributesToRender(writer);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (ImageUrl.Length == 0)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl));
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}
	}

	/// <summary>The text part of a picker.</summary>
	public class RadDateInput
	{
	}

	/// <summary>The list of times a time picker offers.</summary>
	public class RadTimeView
	{
		public TimeSpan StartTime { get; set; }

		public TimeSpan EndTime { get; set; }

		public TimeSpan Interval { get; set; }

		public int Columns { get; set; }

		public Unit Width { get; set; }
	}

	/// <summary>
	/// The shared workings of the three pickers: the selected date kept in ViewState, the input that
	/// posts it back, the range and the popup buttons.
	/// </summary>
	public abstract class DatePickerBase : SkinnedControl, IPostBackDataHandler
	{
		protected DatePickerBase() : base(HtmlTextWriterTag.Span)
		{
			DateInput = new RadDateInput();
		}

		/// <summary>The .NET format the date is shown and read in.</summary>
		protected abstract string Format { get; }

		public RadDateInput DateInput { get; protected set; }

		public DateTime? SelectedDate
		{
			get { return (DateTime?)ViewState["SelectedDate"]; }
			set { ViewState["SelectedDate"] = value; }
		}

		public DateTime MinDate
		{
			get { return (DateTime?)ViewState["MinDate"] ?? new DateTime(1980, 1, 1); }
			set { ViewState["MinDate"] = value; }
		}

		public DateTime MaxDate
		{
			get { return (DateTime?)ViewState["MaxDate"] ?? new DateTime(2099, 12, 31); }
			set { ViewState["MaxDate"] = value; }
		}

		public bool AutoPostBack
		{
			get { return (bool?)ViewState["AutoPostBack"] ?? false; }
			set { ViewState["AutoPostBack"] = value; }
		}

		/// <summary>The popup buttons this picker shows after its input.</summary>
		protected abstract DatePickingPopupButton[] PopupButtons { get; }

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string text = (postCollection[postDataKey] ?? "").Trim();
			DateTime? posted = null;
			DateTime parsed;
			if (text.Length > 0 && (DateTime.TryParseExact(text, Format, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsed)
				|| DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out parsed)))
			{
				if (parsed >= MinDate && parsed <= MaxDate)
					posted = parsed;
			}
			if (posted == SelectedDate)
				return false;
			SelectedDate = posted;
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
		}

		protected override void CreateChildControls()
		{
			foreach (DatePickingPopupButton button in PopupButtons)
				Controls.Add(button);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_input");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Value, SelectedDate.HasValue ? SelectedDate.Value.ToString(Format, CultureInfo.CurrentCulture) : "");
			if (!IsEnabled)
				writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
			if (AutoPostBack && Page != null)
				writer.AddAttribute(HtmlTextWriterAttribute.Onchange, Page.ClientScript.GetPostBackEventReference(this, ""));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			foreach (DatePickingPopupButton button in PopupButtons)
				button.RenderControl(writer);
		}
	}

	public class RadDatePicker : DatePickerBase
	{
		public RadDatePicker()
		{
			DatePopupButton = new DatePickingPopupButton();
			Calendar = new RadCalendar();
		}

		protected override string Format
		{
			get { return "d"; }
		}

		public DatePickingPopupButton DatePopupButton { get; private set; }

		/// <summary>The calendar's settings; the picker renders no calendar of its own.</summary>
		public RadCalendar Calendar { get; private set; }

		protected override DatePickingPopupButton[] PopupButtons
		{
			get { return new[] { DatePopupButton }; }
		}
	}

	public class RadTimePicker : DatePickerBase
	{
		public RadTimePicker()
		{
			TimePopupButton = new DatePickingPopupButton();
			TimeView = new RadTimeView();
		}

		protected override string Format
		{
			get { return "t"; }
		}

		public DatePickingPopupButton TimePopupButton { get; private set; }

		public RadTimeView TimeView { get; protected set; }

		protected override DatePickingPopupButton[] PopupButtons
		{
			get { return new[] { TimePopupButton }; }
		}
	}

	public class RadDateTimePicker : DatePickerBase
	{
		public RadDateTimePicker()
		{
			DatePopupButton = new DatePickingPopupButton();
			TimePopupButton = new DatePickingPopupButton();
			Calendar = new RadCalendar();
			TimeView = new RadTimeView();
		}

		protected override string Format
		{
			get { return "g"; }
		}

		public DatePickingPopupButton DatePopupButton { get; private set; }

		public DatePickingPopupButton TimePopupButton { get; private set; }

		public RadCalendar Calendar { get; private set; }

		public RadTimeView TimeView { get; protected set; }

		/// <summary>Which of the popups posts back when AutoPostBack is on; the input always does.</summary>
		public AutoPostBackControl AutoPostBackControl { get; set; }

		protected override DatePickingPopupButton[] PopupButtons
		{
			get { return new[] { DatePopupButton, TimePopupButton }; }
		}
	}
}
