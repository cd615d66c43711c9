namespace BridaNix.MRS.UserControls.WhosOnControls
{
  using System;
  using System.Web.UI;
  using BridaNix.HelperClasses.Tracking;

  /// <summary>
  /// Summary level information about the user.
  /// </summary>
  public partial class WhosOnInvitationSummary : UserControl
  {
    /// <summary>
    /// Event handler for page load event
    /// </summary>
    /// <param name="sender">Calling object</param>
    /// <param name="e">Event arguments</param>
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Allow the parent to set the data from here
    /// </summary>
    /// <param name="user">The user item</param>
    public void Setup(UserTrackingItem user)
    {
      // Every label goes through ToStringOrNA, so a missing value shows the not-available text
      // instead of a blank. The counters are turned into strings first so they can take the same
      // path.
      lblChatStatus.Text = user.InviteStatus.ToStringOrNA();
      lblChatInvitesAccepted.Text = user.ChatInvitesAccepted.ToString().ToStringOrNA();
      lblChatInvitesForced.Text = user.ChatInvitesForced.ToString().ToStringOrNA();
      lblChatInvitesRejected.Text = user.ChatInvitesRejected.ToString().ToStringOrNA();
      lblChatInvitesIgnored.Text = user.ChatInvitesIgnored.ToString().ToStringOrNA();
      lblChatInvitesSent.Text = user.ChatInvitesSent.ToString().ToStringOrNA();
      lblLastChatDate.Text = user.LastChatDate.ToStringOrNA();
      lblFirstChatDate.Text = user.FirstChatDate.ToStringOrNA();
      lblInviteLastSentDate.Text = user.InviteLastSentDate.ToStringOrNA();

      // The last agent, group and department are shown as they are on the item. Only ToStringOrNA
      // decides what text appears when one is unset.
      lblLastAgentToChat.Text = user.LastAgent.ToStringOrNA();
      lblLastGroupToChat.Text = user.LastGroup.ToStringOrNA();
      lblLastDepartmentToChat.Text = user.LastDepartment.ToStringOrNA();
    }
  }
}
