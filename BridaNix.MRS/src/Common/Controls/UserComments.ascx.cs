using System;
using System.Collections.Generic;

using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Widgets;
using BridaNix.HelperClasses.Widgets;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.MRS.Common.MasterPages;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Common.Controls
{
    /// <summary>
    /// Shows a user's comments as widgets, sticky ones first, then regular ones, with delete rights
    /// per comment.
    /// </summary>
    public class UserComments : UserControl
    {
        /// <summary>
        /// Role IDs used for the delete check; they must match the role records that
        /// UsersInRoleEntity reads.
        /// </summary>
        private const short RoleIdGroupAdministrator = 3;
        private const short RoleIdSystemAdministrator = 5;

        protected WidgetContainer wigAllComments;

        public bool HideOnNoItems { get; set; }

        public bool IsSinglePreview { get; set; }

        public UserEntity TheUser { get; set; }

        public List<Widget> Widgets { get; set; }
        public int Count { get; set; }

        protected override void OnInit(EventArgs e)
        {
            wigAllComments.OnLoadWidgets += new WidgetContainer.LoadEventHandler(WidgetContainer_OnLoadWidgets);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Copied in OnLoad, so a HideOnNoItems value set before this point takes effect on the
            // container.
            wigAllComments.HideOnNoItems = HideOnNoItems;
            base.OnLoad(e);
        }

        protected List<Widget> WidgetContainer_OnLoadWidgets()
        {
            return this.Widgets ?? new List<Widget>();
        }

        public void Initialize(UserEntity user)
        {
            TheUser = user;
            // With a null user, Widgets is empty and Count is zero.
            Widgets = GetNotes(TheUser);

            // Save the number that we are displaying
            Count = Widgets.Count;
        }

        private List<Widget> GetNotes(UserEntity user)
        {
            if (user == null)
                return new List<Widget>();
            
            var widgets = new List<Widget>(); //List of widgets to return with stuff

            // Get the administrators groups the current agent is in
            var groups = UsersInGroupEntity.Cache.GetAdminGroupsByUser(UserHelper.CurrentUser.UserID);

            // Get the sticky comments
            var stickyComment = UserCommentEntity.GetStickyForUser(user.UserID);

            foreach (var comment in stickyComment)
            {
                var commentUser = UserEntity.Cache.Get(comment.UserID_From);
                // The viewing agent is checked against the comment.
                var canDelete = AgentCanDeleteComment(UserHelper.CurrentUser.UserData, comment);

                widgets.Add(WidgetHelper.GetWidget(comment, canDelete, this.IsSinglePreview, "UserDetails_CommentUpdate"));

                // A single preview returns after the first widget, so a sticky comment, when there
                // is one, is shown before any regular one.
                if (IsSinglePreview)
                    return widgets;
            }

            // Get the regular comments
            var regularComment = UserCommentEntity.GetRegularForUser(user.UserID);

            // Add the note widgets in
            foreach (var comment in regularComment)
            {
                // Get the user
                var commentUser = UserEntity.Cache.Get(comment.UserID_From);
                // Same viewer-based delete rule as for sticky comments.
                var canDelete = AgentCanDeleteComment(UserHelper.CurrentUser.UserData, comment);
                
                // Add the widget
                widgets.Add(WidgetHelper.GetWidget(comment, canDelete, this.IsSinglePreview, "UserDetails_CommentUpdate"));

                if (IsSinglePreview)
                    return widgets;
            }

            return widgets;
        }

        /// <summary>
        /// Determine if an Agent/user can actually delete a comment.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public static bool AgentCanDeleteComment(UserEntity user, UserCommentEntity comment)
        {
            // Can delete their own comments, and comments related to them. Also sys/group admins can delete the comments
            if ((user.UserID == comment.UserID_From) ||
                UsersInRoleEntity.Cache.IsUserInRole(user.UserID, RoleIdGroupAdministrator) ||
                UsersInRoleEntity.Cache.IsUserInRole(user.UserID, RoleIdSystemAdministrator))
                return true;

            return false;
        }
    }
}
