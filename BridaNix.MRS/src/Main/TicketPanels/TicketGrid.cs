/*
 * Lists the signed-in portal user's tickets for the current brand in a sortable, paged grid. Each
 * `GenerateGrid` run rebuilds the columns, reloads the tickets, wraps each in a `gridItem`, and
 * sorts them with `gridItemComparer` according to the grid's sort string. It then binds the result
 * to the pager. Paging works through the `ticketpage` query string, and sorting works through
 * postback events. The part is hidden when the user has no verified email or no tickets.
 */
using System;
using System.Collections.Generic;
using System.Web;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Email;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Main.WebParts;

namespace BridaNix.MRS.Main.TicketPanels
{
	public class TicketGrid : HyperGridCustomerPart
	{
		public string SortMode = "";
		/// <summary>
		/// Every read calls the lookup again and returns a new list; both `GenerateGrid` and
		/// `OnPreRender` read it. The setting picks a lookup keyed by user ID and brand alone, or
		/// one that also passes the account's email.
		/// </summary>
		public List<TicketEntity> TicketEntityList
		{
			get
			{
				BrandEntity brand = BrandCache.GetCurrentBrandFromContext(Context);

				if (Global.Settings.DB_TicketOnlyViewWithUserID)
				{
					return new List<TicketEntity>(TicketEntity.GetByUserIdCustomerAndBrand(UserHelper.PortalUser.UserID, brand.BrandID));
				}
				else
				{
					return new List<TicketEntity>(TicketEntity.GetByUserIdAndEmailAndBrand(UserHelper.PortalUser.UserID, UserHelper.PortalUser.UserData.Email, brand.BrandID));
				}
			}
		}

		protected override void OnInit(EventArgs e)
		{
			// These handlers are attached before `base.OnInit`, which adds the grid and pager to
			// the control tree.
			HyperGrid1.SortChanged += HyperGrid1_SortChanged;
			HyperPager1.PageChanged += HyperPager1_PageChanged;
			HyperPager1.NavigateMode = HyperPager.NavigateModes.UseQueryString;
			// Page links carry the page index as `?ticketpage={n}`, and the first page links to
			// the bare path. `OnLoad` reads that parameter back on a fresh request.
			HyperPager1.NavigateQueryFormatString = Page.Request.Url.AbsolutePath + "?ticketpage={0}";
			HyperPager1.NavigateQueryFormatStringFirstPage = Page.Request.Url.AbsolutePath;
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";
			if (!Page.IsPostBack)
			{
				int pageNumber = 0;
				// A missing or non-numeric parameter fails `TryParse` and leaves the pager's index
				// unchanged.
				if (int.TryParse(Page.Request.QueryString["ticketpage"], out pageNumber))
				{
					HyperPager1.CurrentPageIndex = pageNumber;
				}
			}

			if (UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserData.IsEmailVerified)
			{
				// The configured `SortMode` is applied only on a fresh request, so a postback
				// keeps the sort the user picked in the grid.
				if (!Page.IsPostBack)
				{
					HyperGrid1.SortString = SortMode;
				}
				GenerateGrid();
				Visible = true;
			}
			else
			{
				HyperGrid1.Visible = false;
				HyperPager1.Visible = false;
				Visible = false;
			}
			Title = Data.Strings.Main.TicketPanels.TicketList.Title;
		}

		private void SetupGrid()
		{
			HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/misc/up.gif";
			HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/misc/down.gif";
			// Columns are cleared first because this runs on every `GenerateGrid` call; without
			// it, columns would accumulate.
			HyperGrid1.Columns.Clear();
			HGDataColumn dc;
			// The fields `TicketID`, `EmailInUrl` and `VerificationHash` fill `{0}`, `{1}` and
			// `{2}` of the ticket link in that order.
			HGLinkColumn lc = HyperGrid1.AddColumn(new HGLinkColumn("Subject", GlobalStrings.Subject, "TicketID,EmailInUrl,VerificationHash", WebPath.VirtualAppPath + "Main/frmTicket.aspx?ticketid={0}&email={1}&h={2}"));
			// Sort strings use the form `Field:a` or `Field:d`, which `GenerateGrid` splits on the
			// colon.
			lc.EnableSorting("Subject:a", "Subject:d");

			dc = HyperGrid1.AddColumn(new HGDataColumn("TicketStatus", GlobalStrings.Status));
			dc.EnableSorting("TicketStatus:a", "TicketStatus:d");

			dc = new HGDateTimeColumn("OpenDateUTC", Data.Strings.Main.TicketPanels.TicketList.OpenDate);
			((HGDateTimeColumn)dc).TimeZone = UserHelper.PortalUser.TimeZone;
			dc.DataFormatString = "{0:d}";
			dc.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
			dc.EnableSorting("OpenDateUTC:a", "OpenDateUTC:d", "OpenDateUTC:d");
			HyperGrid1.AddColumn(dc);

			dc = new HGDateTimeColumn("IdleStartTimeUTC", Data.Strings.Main.TicketPanels.TicketList.IdleStartTime);
			((HGDateTimeColumn)dc).TimeZone = UserHelper.PortalUser.TimeZone;
			dc.DataFormatString = "{0:d}";
			dc.HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
			dc.EnableSorting("IdleStartTimeUTC:a", "IdleStartTimeUTC:d", "IdleStartTimeUTC:d");
			HyperGrid1.AddColumn(dc);
		}

		private void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
		{
			GenerateGrid();
		}

		private void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
		{
			// Returns to the first page so a new ordering is shown from its start.
			HyperPager1.CurrentPageIndex = 0;
			GenerateGrid();
		}

		protected override void GenerateGrid()
		{
			SetupGrid();

			List<gridItem> gItems = new List<gridItem>();
			List<TicketEntity> tickets = TicketEntityList;
			foreach (TicketEntity t in tickets)
			{
				gItems.Add(new gridItem(t));
			}

			// Expects a sort string in the `Field:dir` form set up in `SetupGrid`. For example,
			// `OpenDateUTC:d` selects the `OpenDateUTC` mode with `SortDescending` true. A field
			// name matching no case keeps the comparer's default `TicketStatus` mode.
			if (!String.IsNullOrEmpty(HyperGrid1.SortString))
			{
				gridItemComparer comp = new gridItemComparer();
				string[] split = HyperGrid1.SortString.Split(':');
				switch (split[0].ToLowerInvariant())
				{
					case "ticketstatus":
						comp.SortMode = gridItemComparer.SortModes.TicketStatus;
						break;
					case "ticketnumber":
						comp.SortMode = gridItemComparer.SortModes.TicketNumber;
						break;
					case "subject":
						comp.SortMode = gridItemComparer.SortModes.Subject;
						break;
					case "opendateutc":
						comp.SortMode = gridItemComparer.SortModes.OpenDateUTC;
						break;
					case "idlestarttimeutc":
						comp.SortMode = gridItemComparer.SortModes.IdleStartTimeUTC;
						break;
				}
				comp.SortDescending = split[1].EqualsInvariant("d");
				gItems.Sort(comp);
			}

			// Binds the sorted list through the pager, 10 items per page.
			HyperGrid1.QuickBind<gridItem>(gItems, HyperPager1, 10);

			if (gItems.Count == 0)
			{
				this.HyperGrid1.Visible = false;
				this.HyperPager1.Visible = false;
			}
			else
			{
				this.HyperGrid1.Visible = true;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Reloads the list; with no tickets the whole part is hidden, not just the grid.
			if (TicketEntityList.Count == 0)
			{
				Visible = false;
			}
			base.OnPreRender(e);
		}

		/// <summary>
		/// Exposes ticket values under the property names that the columns and link format bind to.
		/// The status entity is fetched from the cache once, when the item is built.
		/// </summary>
		private class gridItem
		{
			public readonly TicketEntity ticket;
			public readonly TicketStatusEntity ticketstatus;

			public gridItem(TicketEntity _t)
			{
				this.ticket = _t;
				this.ticketstatus = TicketStatusCache.Get(ticket.TicketStatusID);
			}

			public int TicketID
			{
				get { return ticket.TicketID; }
			}
			public string TicketNumber
			{
				get { return ticket.TicketNumber; }
			}
			public string Subject
			{
				get
				{
					// A subject that is empty or only whitespace shows the placeholder text. Any
					// other subject is HTML-encoded, so Subject sorting compares the encoded text.
					if (ticket.Subject.Trim().Length == 0)
					{
						return GlobalStrings.NoSubject;
					}
					return HttpUtility.HtmlEncode(ticket.Subject);
				}
			}
			public DateTime OpenDateUTC
			{
				get { return ticket.DateOpenedUTC; }
			}
			public DateTime IdleStartTimeUTC
			{
				get { return ticket.IdleStartTimeUTC; }
			}
			public string TicketStatus
			{
				get { return ResourceManager.GetGlobalResourceString(ticketstatus.DisplayName); }
			}
			public int TicketStatusSort
			{
				get { return ticketstatus.SortOrder; }
			}
			public string EmailInUrl
			{
				// URL-encoded because it is placed into the ticket link's query string.
				get { return HttpUtility.UrlEncode(MailHelper.FormatEmailAddresses(ticket.CustomerEmailAddress)); }
			}
			public string VerificationHash
			{
				get { return (ticket.VerificationHash); }
			}
		}
		private class gridItemComparer : IComparer<gridItem>
		{
			public bool SortDescending = false;
			public SortModes SortMode = SortModes.TicketStatus;

			public enum SortModes
			{
				TicketStatus,
				TicketNumber,
				Subject,
				OpenDateUTC,
				IdleStartTimeUTC
			}

			public int Compare(gridItem x, gridItem y)
			{
				// The comparisons multiply by this sign, turning ascending order into descending.
				int ret = (SortDescending ? -1 : 1);

				switch (SortMode)
				{
					case SortModes.TicketNumber:
						// Ticket numbers are compared as strings, not as numbers.
						return x.TicketNumber.CompareTo(y.TicketNumber) * ret;
					case SortModes.Subject:
						return x.Subject.CompareTo(y.Subject) * ret;
					case SortModes.OpenDateUTC:
						return x.OpenDateUTC.CompareTo(y.OpenDateUTC) * ret;
					case SortModes.IdleStartTimeUTC:
						return CompareIdleStartTime(x, y) * ret;
					default:
						int cval = CompareStatuses(x, y);
						if (cval != 0)
						{
							return cval * ret;
						}

						// Status ties are broken by idle start time, always latest first, whatever
						// `SortDescending` says. For example, two tickets with status `SortOrder`
						// 2 list the one that went idle later first.
						return CompareIdleStartTime(x, y) * -1;
				}
			}

			private int CompareIdleStartTime(gridItem x, gridItem y)
			{
				return x.IdleStartTimeUTC.CompareTo(y.IdleStartTimeUTC);
			}

			private int CompareStatuses(gridItem x, gridItem y)
			{
				return x.TicketStatusSort.CompareTo(y.TicketStatusSort);
			}
		}
	}
}
