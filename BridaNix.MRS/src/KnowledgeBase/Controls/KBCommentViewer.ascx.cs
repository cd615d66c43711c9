/*
 * Builds the list of agent comments shown for one knowledge-base article and hands it to the
 * page's WidgetContainer. Initialize loads each comment as a widget, flagged with whether the
 * management user may delete it. The container then asks for that list through its OnLoadWidgets
 * event. Initialize has to run before the container raises that event, or the container gets an
 * empty list.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BridaNix.Data;
using BridaNix.MRS.Common.Controls;

namespace BridaNix.MRS.KnowledgeBase.Controls {
    public partial class KBCommentViewer : System.Web.UI.UserControl {
        public int Count { get; set; }
        public List<BridaNix.MRS.Common.Controls.Widget> Widgets { get; set; }
        public KbArticleEntity TheArticle { get; set; }

        protected override void OnInit(EventArgs e) {
            // The handler is attached before base.OnInit, so it is in place before the container's
            // own lifecycle asks for widgets.
            this.WidgetContainer.OnLoadWidgets += new WidgetContainer.LoadEventHandler(WidgetContainer_OnLoadWidgets);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e) {

        }

        protected List<Widget> WidgetContainer_OnLoadWidgets() {
            // If Initialize was never called, Widgets is null and an empty list is returned
            // instead, so the container never receives null.
            return Widgets ?? new List<Widget>();
        }


        public void Initialize(KbArticleEntity article) {
            this.TheArticle = article;
            this.Widgets = this.GetNotes(this.TheArticle);
            // Count matches the number of widgets built, which is one per comment stored for the
            // article.
            this.Count = Widgets.Count;
        }

        private List<Widget> GetNotes(KbArticleEntity article) {
            List<Widget> widgets = new List<Widget>();
            List<KbAgentCommentEntity> notes = KbAgentCommentEntity.GetByKbArticleID(article.KbArticleID);
            bool canDelete = false;
            foreach (KbAgentCommentEntity note in notes) {
                // Delete rights are decided per comment for the management user, because the
                // author check depends on each comment's UserID.
                canDelete = AgentCanDeleteComment(note, BridaNix.MRS.HelperClasses.UserHelper.ManagementUser.UserID);
                widgets.Add(WidgetHelper.GetWidget(note, canDelete, "RefreshPreview"));
            }

            return widgets;
        }

        /// <summary>
        /// Returns true for the comment's author or any Admin or Manager. For example, with userID
        /// 5 and comment.UserID 5, the first test succeeds and no role lookup runs.
        /// </summary>
        public static bool AgentCanDeleteComment(KbAgentCommentEntity comment, int userID) {
            if (userID == comment.UserID || UsersInRoleEntity.Cache.IsUserInRole(userID, UserRoles.Admin) || UsersInRoleEntity.Cache.IsUserInRole(userID, UserRoles.Manager)) {
                return true;
            }
            return false;
        }
    }
}
