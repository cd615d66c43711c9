using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// Summary description for Calendar.
	/// </summary>
   
   [DefaultProperty("Text"), 
    ToolboxData("<{0}:CalendarControl runat=server></{0}:CalendarControl>")]            
   public class CalendarControl : WebControl, IPostBackEventHandler
	{
		
		#region Declarations
		private string name = "cal";
		private string imagesPath = "../../Skins/_default/images/calendar/";
		private string[] dayHeaders = new string[] { "S", "M", "T", "W", "T", "F", "S" };
		private string[] monthNames = new string[] {"January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"};
		private string text;				
		/// <summary>
		/// Hidden textbox holding nine comma-separated values: start year, month, day, end year,
		/// month, day, then year, month and a boolean.
		/// </summary>
		public TextBox tbData;
		#endregion

		#region Events and Event Handling Methods
		/// <summary>
		/// Define a DateSelect delegate and cause attached delegates to fire
		/// Handle Date Selection Events (from hidden textbox cal.tbData)
		/// </summary>
		/// <param name="e"></param>
		public event EventHandler DateSelect;

		private bool postBack;

		/// <summary>
		/// The textbox must exist by Init so its posted text is loaded before StartDate or EndDate
		/// is read.
		/// </summary>
		protected override void OnInit(System.EventArgs e) // Add a hidden textbox to keep track of date
		{
			tbData = new TextBox();
			// The ID comes from Name, so Name must be set before OnInit for the two to match.
			tbData.ID = name + "Value";
			tbData.Style["display"] = "none"; // Make the textbox invisible on the screen
			Controls.Add(tbData);
			base.OnInit(e);
		}

		/// <summary>
		/// Get the start date from the hidden textbox or return the current date if there is no start date
		/// </summary>
		public DateTime StartDate
		{
			get
			{
				if (tbData == null)
					return DateTime.Now;
				try
				{
					string[] values = tbData.Text.Split(',');
					// Any text that is not exactly nine fields falls back to the current date.
					if (values.Length == 9)
					{
						// Months are stored zero-based like JavaScript's, so "2024,0,15" gives
						// January 15, 2024; the date has no time part.
						return new DateTime(int.Parse(values[0], CultureInfo.InvariantCulture), int.Parse(values[1], CultureInfo.InvariantCulture) + 1, int.Parse(values[2], CultureInfo.InvariantCulture), 0, 0, 0);
					}
				}
				catch { }
				return DateTime.Now;

			}
		}

        /// <summary>
        /// Sets the date range of the calendar
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void SetDateRange(DateTime start, DateTime end)
        {
            // Month - 1 gives the zero-based months that StartDate and EndDate add 1 back to;
            // fields 6 and 7 repeat the end year and month.
            tbData.Text = string.Format(CultureInfo.InvariantCulture, 
                                        "{0},{1},{2},{3},{4},{5},{6},{7},{8}",
                                        start.Year,
                                        start.Month - 1,
                                        start.Day,
                                        end.Year,
                                        end.Month - 1,
                                        end.Day,
                                        end.Year,
                                        end.Month - 1,
                                        "true");
        }

		/// <summary>
        /// Get the end date from the hidden textbox or return the current date If there is not an end date
		/// </summary>
		public DateTime EndDate
		{
			get
			{
				if (tbData == null)
					return DateTime.Now;
				try
				{
					string[] values = tbData.Text.Split(',');
					if (values.Length == 9)
					{
						return new DateTime(int.Parse(values[3], CultureInfo.InvariantCulture), int.Parse(values[4], CultureInfo.InvariantCulture) + 1, int.Parse(values[5], CultureInfo.InvariantCulture), 0, 0, 0);
					}
				}
				catch { }
				return DateTime.Now;

			}

		}
		#endregion

		#region Property Set and Get Methods
		/// <summary>
		/// Set or Get the text of the button
		/// </summary>
		[Category("Appearance"),
		DefaultValue(""),
		Bindable(true)]
		public string Text
		{
			get
			{
				return text;
			}

			set
			{
				text = value;
			}
		}

		/// <summary>
		/// Set or Get the name of the control
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}


		/// <summary>
		/// Set or Get the posback propertyof the control
		/// </summary>
		public bool PostBack
		{
			get
			{
				return postBack;
			}

			set
			{
				postBack = value;
			}
		}

		/// <summary>
		/// Set or Get the path to the images used in the control
		/// </summary>
		public string ImagesPath
		{
			get
			{
				return imagesPath;
			}
			set
			{
				string imagesPathTemp = value;
				// A non-empty path always gets a trailing slash, because image file names are
				// appended straight to it; an empty path stays empty.
				if(imagesPathTemp.Length>0)
				{
					if(!imagesPathTemp.EndsWith("/"))
					{
						imagesPathTemp += "/";
					}
				}
				imagesPath = imagesPathTemp;
			}
		}

		/// <summary>
		/// Set or Get the header for the day of the week columns
		/// </summary>
		public string[] DayHeaders
		{
			get
			{
				return dayHeaders;
			}
			set
			{
				dayHeaders = value;
			}
		}

		/// <summary>
		/// Set or Get the name of the month
		/// </summary>
		public string[] MonthNames
		{
			get
			{
				// The getter returns the current UI culture's names and ignores values set here;
				// Render uses the field, not this getter.
				return Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames;
			}
			set
			{
				monthNames = value;
			}
		}
		#endregion

		#region Support methods
		protected override void Render(HtmlTextWriter output)
		{
			if(!Visible) return;
			// The hidden tbData is rendered first so the client script can find and update it.
			RenderChildren(output);
			output.WriteLine("<table id=\"{0}Table\" class=\"cal_calendar\">",name); //Open cal table
			output.WriteLine("<tr class=\"cal_header\">"); //Open first row to toggle buttons and path for next month
			output.WriteLine("<td class=\"cal_cell\" onclick=\"changeMonth({0},-1)\"><img src=\"{1}monthDecrement.gif\"></td>",name,imagesPath);
			output.WriteLine("<td colspan=\"7\" class=\"cal_labelcell\"></td>");
			output.WriteLine("<td class=\"cal_cell\" onclick=\"changeMonth({0},1)\"><img src=\"{1}monthIncrement.gif\"></td>",name,imagesPath);
			output.WriteLine("</tr>"); //Close first row to toggle buttons and path for next month

			output.WriteLine("<tr class=\"cal_dayheader\">",name); //Open second row to toggle buttons and path for next month
			output.WriteLine("<td onclick=\"selectMonth({0})\" class=\"cal_week\"><img src=\"{1}monthSelect.gif\"></td>",name,imagesPath);
			for (int x=0;x<7;x++)
			{
				output.WriteLine("<td class=\"cal_dayheader\">{0}</td>",DayHeaders[x]);
			}
			output.WriteLine("</tr>"); 
			// Six rows of seven cells fit any month layout; the client script fills in the days.
			for(int x=0;x<6;x++) // 6 weeks per month
			{
				output.WriteLine("<tr class=\"cal_week\">");
				output.WriteLine("<td onclick=\"selectWeek({0},{1})\"><img src=\"{2}weekselect.gif\"></td>",name,x,imagesPath);
				for(int y=0;y<7;y++) // 7 Days per week
				{
					output.WriteLine("<td class=\"day\"></td>");
				}
				output.WriteLine("</tr>");
			}
			output.WriteLine("</table>");
			output.WriteLine("<script type=\"text/javascript\">");
			// Name becomes a global JavaScript variable, so it must be a valid identifier and
			// unique on the page.
			output.WriteLine("{0} = new Calendar(\"{0}\", new Date(), new Date());",name);
			// Exactly twelve month names and seven day headers are required, or an
			// IndexOutOfRangeException is thrown.
			output.WriteLine("{0}.monthLabels = new Array(\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",\"{9}\",\"{10}\",\"{11}\",\"{12}\");",name,monthNames[0],monthNames[1],monthNames[2],monthNames[3],monthNames[4],monthNames[5],monthNames[6],monthNames[7],monthNames[8],monthNames[9],monthNames[10],monthNames[11]);
			output.WriteLine("{0}.dayLabels = new Array(\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\");",name,dayHeaders[0],dayHeaders[1],dayHeaders[2],dayHeaders[3],dayHeaders[4],dayHeaders[5],dayHeaders[6]);
			output.WriteLine("{0}.postBack = {1};",name,postBack?"true":"false");
			output.WriteLine("renderCalendar({0});",name);
			output.WriteLine("</script>");
		}
		#endregion

		#region IPostBackEventHandler Members
		/// <summary>
		/// Postback
		/// </summary>
		/// <param name="eventArgument"></param>
		public void RaisePostBackEvent(String eventArgument)
		{
			// The event argument is ignored; handlers read StartDate and EndDate instead.
			if (DateSelect != null)
				DateSelect(this, new EventArgs());
		}
		#endregion
	}
}
