/*
 * Shows a confirmation popup for deleting one of several kinds of item, with the kind chosen by
 * the "type" query value. Page_Load writes a matching confirmation message into txtNote.
 * ConfirmButton_Click re-reads the same "type", carries out the deletion, and writes a client
 * script into InjectScript that refreshes the calling window and closes the popup. Both handlers
 * do nothing for users who are not local agents. Most actions work on the single "id" query value;
 * agent deletion works on the comma-separated "ids" list.
 */
using System;
using System.Collections.Generic;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Enums;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls.Common;

namespace BridaNix.MRS.UserControls.Popups
{
	public class frmDeleteConfirmation : CustomPage
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label InjectScript;
		protected ButtonBarIcon CancelButton;
		protected ButtonBarIcon OkIcon;
		protected SettingsContainer SettingsContainer1;
		protected SettingsHeader txtNote;

		/// <summary>
		/// int.TryParse leaves 0 when "id" is missing or not a number, so every lookup and delete
		/// below then receives id 0.
		/// </summary>
		private int PassedID
		{
			get
			{
				int id;
				
				int.TryParse(Request.QueryString["id"], out id);
				return id;
			}
		}

		/// <summary>
		/// Splits the "ids" query value on commas and converts each piece, so "4,9,12" becomes [4,
		/// 9, 12]. Only agent deletion reads this list.
		/// </summary>
		private List<int> PassedIDs
		{
			get
			{

				List<int> ids = new List<int>();
				string sids = Request.QueryString["ids"];
				foreach(string id in sids.Split(','))
				{
					ids.Add(Convert.ToInt32(id));
				}
				
				return ids;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// A user who is not a local agent gets the page with no popup style, title or message
			// set.
			if (!UserHelper.ManagementUser.IsLocalAgent)
			{
				return;
			}
			PopupStyle = PopupType.ResponseBox;
			Title = GlobalStrings.Message;
			AddNoCacheHeadItems();
			// The type is matched case-insensitively, so "KbArticle" selects the "kbarticle"
			// branch. An unknown type leaves txtNote unchanged.
			switch (Request.QueryString["type"].ToLowerInvariant())
			{
				case "kbcategory":
					PrepareToDeleteCategory();
					break;
				case "responsecategory":
					PrepareToDeleteResponseCategory();
					break;
				case "agents":
					PrepareToDeleteAgents();
					break;
				case "custom":
					PrepareToDeleteCustomReport();
					break;
				case "favorite":
					PrepareToDeleteFavoriteReport();
					break;
				case "kbarticle":
					PrepareToDeleteKBArticle();
					break;
				case "cannedreply":
					PrepareToDeleteCannedReply();
					break;
				case "newsitem":
					PrepareToDeleteNewsItem();
					break;
				case "ticketdelete":
					PrepareToDeleteTicketItem();
					break;
				case "ticketpurge":
					PrepareToPurgeTicketItem();
					break;
				case "ticketspam":
					PrepareToSpamTicketItem();
					break;
			}
		}

		protected void ConfirmButton_Click(object sender, EventArgs e)
		{
			if (!UserHelper.ManagementUser.IsLocalAgent)
			{
				return;
			}
			// Each branch runs the deletion first and only then sets the script, which runs in the
			// browser when the postback response loads.
			switch (Request.QueryString["type"].ToLowerInvariant())
			{
				case "kbcategory":
					DeleteCategory();
					InjectScript.Text = "<script>ReloadLeftBar()</script>";
					break;
				case "responsecategory":
					DeleteResponseCategory();
					InjectScript.Text = "<script>ReloadLeftBar()</script>";
					break;
				case "agents":
					DeleteAgents();
					InjectScript.Text = "<script>ReloadParent()</script>";
					break;
				case "custom":
					DeleteCustomReport();
					// The parent switches to the custom report editor for the same id, reloads the
					// left bar and closes the popup. With a VirtualAppPath of "/app/" and id 7,
					// the script calls ChangeToReport('/app/Reports/frmEditCustomReport.aspx',
					// '7').
					InjectScript.Text = string.Format("<script>parent.ChangeToReport('{0}Reports/frmEditCustomReport.aspx', '{1}');ReloadLeftBar();ClosePopup();</script>", EvbeDex.Web.WebPath.VirtualAppPath, PassedID);
					break;
				case "favorite":
					DeleteFavoriteReport();
					InjectScript.Text = string.Format("<script>parent.ChangeFromCustomReport('{0}Reports/ViewReport.aspx?reportId={1}');ReloadLeftBar();ClosePopup();</script>", EvbeDex.Web.WebPath.VirtualAppPath, PassedID);
					break;
				case "kbarticle":
                    DeleteKBArticle();
					
					// The script calls UpdateGrid on the window that opened the parent, but only
					// if that function exists. Errors from this call are ignored, and the parent
					// window is closed either way.
					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
				case "cannedreply":
					DeleteCannedReply();
					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
				case "newsitem":
					DeleteNewsItem();
					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
				case "ticketdelete":
					// The ticket actions also check a ticket-specific permission. The
					// refresh-and-close script is set whether or not the action was allowed.
					if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsDeleted))
					{
						MarkTicketAsDeleted();
					}

					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
				case "ticketpurge":
					if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_PurgeDeleted))
					{
						PurgeTicket();
					}

					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
				case "ticketspam":
					if (UserHelper.ManagementUser.HasPermission(RolePermissionsArea.Tickets, RolePageActionPermissionTypes.Ticket_MarkAsSpam))
					{
						MarkTicketAsSpam();
					}

					InjectScript.Text = string.Format("<script>{0}</script>", "try { if (parent.window.opener && parent.window.opener.UpdateGrid) parent.window.opener.UpdateGrid(); } catch(err) {} parent.window.close();");
					break;
			}
		}

		private void PrepareToDeleteKBArticle()
		{
			// The article subject is formatted into the localized message, so the user sees which
			// article will be deleted.
			KbArticleEntity kb = KbArticleEntity.Get(PassedID);
			txtNote.Text = string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.KBArticleDeleteMessage, kb.Subject);
		}
		private void PrepareToDeleteTicketItem()
		{
			txtNote.Text = BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.TicketDeleteMessage;
		}

		private void PrepareToPurgeTicketItem()
		{
			txtNote.Text = GlobalStrings.TicketPurge;
		}

		private void PrepareToSpamTicketItem()
		{
			txtNote.Text = BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.TicketSpamMessage;
		}

		private void PrepareToDeleteCannedReply()
		{
			CannedReplyEntity cannedReply = CannedReplyEntity.Get(PassedID);
			txtNote.Text = string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.CRDeleteMessage, cannedReply.Subject);
		}
		private void PrepareToDeleteNewsItem()
		{
			NewsItemEntity item = NewsItemEntity.Get(PassedID);
			txtNote.Text = string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.NewsItemDeleteMessage, item.Subject);
		}

		private void PrepareToDeleteCategory()
		{
			// Like the other lookup-based messages, this formats the category name into its
			// message.
			KbCategoryEntity category = KbCategoryEntity.Get(PassedID);
			txtNote.Text = string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.KBDeleteMessage, category.CategoryName);
		}

		private void PrepareToDeleteResponseCategory()
		{
			CannedCategoryEntity cat = CannedCategoryEntity.Get(PassedID);

			txtNote.Text = string.Format(BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.ResponseDeleteMessage, cat.CategoryName);
		}

		private void PrepareToDeleteAgents()
		{
			txtNote.Text = BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.AgentsDeleteMessage;
		}

		private void PrepareToDeleteCustomReport()
		{
			txtNote.Text = BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.CustomReportDeleteMessage;
		}

		private void PrepareToDeleteFavoriteReport()
		{
			txtNote.Text = BridaNix.Data.Strings.UserControls.Popups.frmDeleteConfirmation.FavoriteReportDeleteMessage;
		}

		/// <summary>
		/// Deleting and marking as spam both go through MarkAsDeleted and differ only in the third
		/// argument, which is false here and true in MarkTicketAsSpam.
		/// </summary>
		private void MarkTicketAsDeleted()
		{
			TicketHandling.MarkAsDeleted(PassedID, UserHelper.ManagementUser.UserID, false, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
		}

		private void PurgeTicket()
		{
			TicketHandling.PurgeDeletedTicket(PassedID, UserHelper.ManagementUser.UserID);
		}

		private void MarkTicketAsSpam()
		{
			TicketHandling.MarkAsDeleted(PassedID, UserHelper.ManagementUser.UserID, true, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface);
		}

		private void DeleteCategory()
		{
			// Child categories are moved up to the deleted category's parent rather than removed
			// with it.
			KbCategoryEntity.DeleteCategory(PassedID, KbCategoryEntity.DeleteAction.MoveChildrenToParent);
		}

		private void DeleteResponseCategory()
		{
			CannedCategoryEntity.DeleteCategory(PassedID, CategoryDeleteAction.MoveChildrenToParent);
		}

		private void DeleteAgents()
		{
			// For each user the steps run in this order: stop ticket assignment, delete the user's
			// email reports, flag the user deleted and save, then redistribute the user's tickets
			// in each of the user's groups. Ids with no user are skipped. An exception for one
			// user is caught, so the remaining ids are still processed, and any steps already
			// completed for that user stay done.
			foreach (int id in PassedIDs)
			{
				UserEntity user = UserEntity.Get(id);

				if (user != null)
				{
					try
					{
						UserHandling.SetReceivingTickets(user.UserID, false);

						foreach (EmailReportEntity report in EmailReportEntity.GetByUser(user.UserID))
						{
							EmailReportEntity.Delete(report.EmailReportID);
						}

						user.IsDeleted = true;
						user.Save();

						foreach (GroupEntity group in GroupCache.GetByUser(user.UserID))
						{
							TicketHandling.RedistributeTickets(user.UserID, group, BridaNix.Data.HelperClasses.InterfaceUsedTypes.AgentWebInterface, false);
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void DeleteCustomReport()
		{
			CustomReportEntity.Delete(PassedID);
		}

		private void DeleteFavoriteReport()
		{
			FavoriteReportEntity.Delete(PassedID);
		}

		private void DeleteNewsItem()
		{
			NewsItemEntity c = NewsItemEntity.Get(PassedID);
			// News items and KB articles pass the user's UserData to MarkDeleted, while canned
			// replies pass the UserID.
			c.MarkDeleted(UserHelper.ManagementUser.UserData, true);
		}

		private void DeleteCannedReply()
		{
			CannedReplyEntity c = CannedReplyEntity.Get(PassedID);
			c.MarkDeleted(UserHelper.ManagementUser.UserID, true);
		}

		private void DeleteKBArticle()
		{
			// The article's translations are detached before the article itself is marked deleted.
			KbArticleTranslationEntity.Detach(PassedID);
			KbArticleEntity k = KbArticleEntity.Get(PassedID);
			k.MarkDeleted(UserHelper.ManagementUser.UserData, true);
		}
	}
}
