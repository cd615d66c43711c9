using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings
{
  /// <summary>
  /// Popup form for event to display all active groups by agent and what agent is handling each group
  /// </summary>
  public class frmActiveGroupLists : CustomPage
  {
    protected EvbeDex.Web.Controls.ButtonBarEditIcon btnEdit;
    protected EvbeDex.Web.Controls.ButtonBarIcon RefreshIcon;
    protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
    protected EvbeDex.Web.Controls.HyperContextMenu ContextMenu1;
    protected HyperGrid HyperGrid1;

    /// <summary>
    /// Handles the Load event of the Page control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void Page_Load(object sender, EventArgs e)
    {
      // The mode query value picks chat or ticket wording; any value other than "chat" gets the
      // ticket title.
      Title = Request["mode"] == "chat" ? Strings.Settings.frmActiveGroupLists.TitleChat : Strings.Settings.frmActiveGroupLists.TitleTicket;

      HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit);

      // Fill Grid
      string htmID = Request.Form["__EVENTTARGET"];
      // The grid is built on the first load, and on a postback only when the update panel itself
      // is the event target, which is how a client refresh is requested.
      if (IsPostBack == false || (htmID != null && htmID.EqualsInvariant(UpdatePanel1.UniqueID)))
        GenerateGrid();
    }

    /// <summary>
    /// Sets up the grid columns.
    /// </summary>
    public void SetupGrid()
    {
      HyperGrid1.Columns.Clear();

      HyperGrid1.Columns.Add(new HGUrlColumn("UserID", "javascript:ShowAgentStatusPopup('" + EvbeDex.Web.WebPath.VirtualAppPath + "UserControls/Popups/frmAgentStatus.aspx?userid={0}&mode=admin');"));
      // Double-clicking a row opens the same agent status popup as the link in the first column.
      HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

      HyperGrid1.Columns.Add(new HGCheckBoxColumn("UserID"));
      // Image column depends on mode: ticket mode shows ImageTicket, any other mode ImageChat,
      // which can also show the away state.
      HyperGrid1.Columns.Add(new HGImageColumn(Request["mode"] == "ticket" ? "ImageTicket" : "ImageChat", HelperClasses.UserHelper.SelectedSkinVPath + "Images/16x16/{0}") { CssClass = "leftimage" });

      HyperGrid1.Columns.Add(new HGDataColumn("Username", GlobalStrings.Username));
      HyperGrid1.Columns.Add(new HGDataColumn("RealName", GlobalStrings.DisplayName));

      // Unlike the title, columns test for "ticket", so a missing or unknown mode gets the chat
      // columns.
      if (Request["mode"] == "ticket")
      {
        HyperGrid1.Columns.Add(new HGNumberColumn("Tickets", GlobalStrings.ActiveTickets));
        HyperGrid1.Columns.Add(new HGNumberColumn("ActiveGroups", Strings.Settings.frmActiveGroupLists.ActiveTicketGroups));
        HyperGrid1.Columns.Add(new HGNumberColumn("TotalGroups", Strings.Settings.frmActiveGroupLists.TotalTicketGroups));
      }
      else
      {
        HyperGrid1.Columns.Add(new HGNumberColumn("Chats", GlobalStrings.ActiveChats));
        HyperGrid1.Columns.Add(new HGNumberColumn("ActiveGroups", Strings.Settings.frmActiveGroupLists.ActiveChatGroups));
        HyperGrid1.Columns.Add(new HGNumberColumn("TotalGroups", Strings.Settings.frmActiveGroupLists.TotalChatGroups));
      }
    }

    /// <summary>
    /// Generates the grid content.
    /// </summary>
    public void GenerateGrid()
    {
      SetupGrid();

      List<gridData> gridList = new List<gridData>();
      List<UserEntity> agentList = Data.Caching.UserCache.GetAllAgents();
      foreach (UserEntity agent in agentList)
      {
        gridData gd = new gridData();
        gd.Agent = agent;

        if (Request["mode"] == "ticket")
        {
          // Ticket mode counts open tickets; any other mode counts open chats.
          gd.Tickets = TicketEntity.GetOpenByUser(agent.UserID, 0, false).Count;
          AgentStatus agentStatus = AgentStatus.GetTicketStatusByUser(agent.UserID);
          gd.ActiveGroups = agentStatus.ActiveCount;
          gd.TotalGroups = agentStatus.Total;
        }
        else
        {
          gd.Chats = ChatEntity.CountsByUser.ActiveChatSessions(agent.UserID);
          AgentStatus agentStatus = AgentStatus.GetChatStatusByUser(agent.UserID);
          gd.ActiveGroups = agentStatus.ActiveCount;
          gd.TotalGroups = agentStatus.Total;
        }
        gridList.Add(gd);
      }

      HyperGrid1.QuickBind(gridList);
    }

    /// <summary>
    /// Handles the RegenerateGrid event of the Grid control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
    {
      GenerateGrid();
    }

    /// <summary>
    /// Handles the Click event of the RefreshIcon control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected void RefreshIcon_Click(object sender, EventArgs e)
    {
      GenerateGrid();
    }

    /// <summary>
    /// One grid row per agent; its property names match the column data fields set in SetupGrid.
    /// </summary>
    private class gridData
    {
      public UserEntity Agent;

      public gridData()
      {
        LoggedInOut = "";
      }

      public string ImageTicket
      {
        get
        {
          // No groups, or none active, gives the inactive image; all active gives the full image
          // and some active the partial one. For example 3 of 3 active is full, 1 of 3 is partial.
          if (TotalGroups == 0 || ActiveGroups == 0)
            return "AgentStatusInactive.gif";
          
          if (TotalGroups == ActiveGroups)
            return "AgentStatusActiveAll.gif";

          return "AgentStatusActiveSome.gif";
        }
      }
      public string ImageChat
      {
        get
        {
          string retval = ImageTicket;
          // An agent with at least one active group who is marked away in user settings shows the
          // away image instead.
          if (ActiveGroups > 0 && Data.Caching.UserSettingsCache.GetBoolSetting(UserID, UserSettingEntity.Keys.AFK, false))
            retval = "AgentStatusAFK.gif";

          return retval;
        }
      }

      public int UserID { get { return Agent.UserID; } }
      public string Username { get { return Agent.UserName; } }
      public string RealName { get { return Agent.DisplayName; } }
      public int Tickets { get; set; }
      public int Chats { get; set; }
      public int TotalGroups { get; set; }
      public int ActiveGroups { get; set; }
      public string LoggedInOut { get; set; }
    }
  }
}
