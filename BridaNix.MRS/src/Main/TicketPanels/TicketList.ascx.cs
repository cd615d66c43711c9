using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;using BridaNix.Data.Caching;
using EvbeDex.HyperControls;
using BridaNix.MRS.Main.WebParts;



namespace BridaNix.MRS.Main.TicketPanels
{
    /// <summary>
    /// UserControl for viewing a list of tickets for customers
    /// </summary>
	public class TicketList : CustomerSidePanelBase
    {
        /// <summary>
        /// Hyper Paging Control
        /// </summary>
        protected HyperPager HyperPager1 = new HyperPager();

        /// <summary>
        /// Default Items Per Page
        /// </summary>
        const int ItemsPerPage = 10; // The default ITEMS PER PAGE to show

        /// <summary>
        /// Items holds every ticket until GenerateGrid trims it to the current page; TotalItems
        /// keeps the full count for the empty message and pager.
        /// </summary>
        List<TicketEntity> Items = new List<TicketEntity>();
        int TotalItems;

        /// <summary>
        /// OnInit Override
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            Controls.Add(HyperPager1);
            HyperPager1.PageChanged += new HyperPager.PageChangedEventHandler(HyperPager1_PageChanged);
            HyperPager1.NavigateMode = HyperPager.NavigateModes.AlwaysNavigate;
            // Page links carry the index in the ticketpage query string, which OnLoad reads back
            // on a fresh request.
            HyperPager1.NavigateQueryFormatString = Page.Request.Url.AbsolutePath + "?ticketpage={0}";
            HyperPager1.NavigateQueryFormatStringFirstPage = Page.Request.Url.AbsolutePath;

            // Pager settings after this call are applied once the base control has initialised.
            base.OnInit(e);

            HyperPager1.ItemsPerPage = ItemsPerPage;
            HyperPager1.CssClass = "CustPager";
            HyperPager1.Page = Page;
        }

        /// <summary>
        /// OnLoad Override, includes generating the grid of items via the GenerateGrid() method
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            HyperPager1.PagerImageFolder = UserHelper.SelectedSkinVPath + "Images/Customer/Pager/";

            if (!Page.IsPostBack) // default loading code
            {
                // LOADS Query String Page Data into Pager
                int qsPage = 0;
                // A missing or non-numeric ticketpage leaves the pager on its default page.
                if (int.TryParse(this.Page.Request.QueryString["ticketpage"], out qsPage))
                {
                    HyperPager1.CurrentPageIndex = qsPage;
                }
            }

            // Tickets are shown only to a signed-in user with a verified email address; otherwise
            // the pager is hidden and the list stays empty.
            if (UserHelper.PortalUser.UserData != null && UserHelper.PortalUser.UserData.IsEmailVerified)
            {
                GenerateGrid();
            }
            else
            {
                HyperPager1.Visible = false;
            }
            
            Title = BridaNix.Data.Strings.Main.TicketPanels.TicketList.Title;
        }

        /// <summary>
        /// Event Handler for the User Pager Page Changed Event
        /// </summary>
        /// <param name="sender">Pager Object</param>
        /// <param name="args">Pager Event Args</param>
        void HyperPager1_PageChanged(object sender, HyperPager.PageChangedEventArgs args)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Helper method for generating the list of tickets to show on this panel
        /// </summary>
        void GenerateGrid()
        {
            Items = new List<TicketEntity>();
            // Tickets are looked up by both the user id and the account email, so both must be
            // current.
            List<TicketEntity> gridTickets = new List<TicketEntity>(TicketEntity.GetByUserIdAndEmail(UserHelper.PortalUser.UserID, UserHelper.PortalUser.UserData.Email));
            foreach (TicketEntity ticket in gridTickets)
            {
                Items.Add(ticket);
            }
            TotalItems = Items.Count;

            // Achieve low page count, shortened list for paging potential
            HyperPager1.SetupPageLimits(ItemsPerPage, Items.Count);

            List<TicketEntity> pagedItems = new List<TicketEntity>();
            // A page index past the last page yields an empty page instead of an out-of-range
            // GetRange call.
            if (Items.Count > (HyperPager1.CurrentPageIndex * HyperPager1.ItemsPerPage))
            {
                // With 23 tickets and 10 per page, index 2 starts at 20 and shows min(10, 3) = 3
                // tickets.
                int itemsToShow = Math.Min(HyperPager1.ItemsPerPage, Items.Count - (HyperPager1.CurrentPageIndex * HyperPager1.ItemsPerPage));
                pagedItems = new List<TicketEntity>(Items.GetRange(HyperPager1.CurrentPageIndex * HyperPager1.ItemsPerPage, itemsToShow));
            }
            Items = pagedItems;
        }

        /// <summary>
        /// Overriden RenderChildren method.  Writes the Custom rendering of ticket and table info
        /// </summary>
        /// <param name="writer">Html Writer Object</param>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            Dictionary<int, TicketStatusEntity> TicketStatuses = TicketStatusCache.GetDictionary();

            writer.Write("<table class='KBArticleResult'>");

            // TotalItems is the unpaged count, so the "no items" row appears only when the user
            // has no tickets at all.
            if (TotalItems == 0)
            {
                writer.Write("<tr><td>{0}</td></tr>", GlobalStrings.NoItemsInThisView);
            }

            TicketResultRow resultRow;

            foreach (TicketEntity item in Items)
            {
                resultRow = new TicketResultRow(item);
                resultRow.TicketStatuses = TicketStatuses;

                // Each row is added to Controls before rendering so it is parented to this panel
                // when RenderControl runs.
                Controls.Add(resultRow);
                resultRow.RenderControl(writer);
            }

            writer.Write("</table>");

            // The pager is drawn only when there is more than one page; the written closing div
            // ends the panel body to place the pager outside it.
            if (TotalItems > HyperPager1.ItemsPerPage)
            {
                writer.Write("</div><div class='cPagerWrapper'>");
                HyperPager1.RenderControl(writer);
            }
        }
    }
}
