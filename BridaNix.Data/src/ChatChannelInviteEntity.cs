/*
 * Adds typed views over an invite row's stored integers, plus lookups of its sender and recipient.
 * InviteStatusType and InviteChannelType convert between the integer columns and the two enums in
 * both directions. UserFrom and UserTo fetch users by the stored ids on every read.
 */
using System;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
    [Serializable]
    public class ChatChannelInviteEntity : ChatChannelInviteEntityBase
    {
        #region Workflows

        /// <summary>
        /// Deletes a invite by an unique id, deletes no matter the TicketID
        /// </summary>
        /// <param name="ID"></param>
        public static void DeleteInvite(int ID)
        {
            Delete(ID);
        }
        #endregion


        #region Enums

        public enum InvitationTypes
        {
            Unknown = 0,
            Private = 1,
            Public = 2,
            TicketRelated = 3,
            ChatRelated = 4
        }


        public enum InviteStatusTypes
        {
            Unknown = 0,
            Sent = 1,
            Accepted = 2,
            Rejected = 3,
            Ignored = 4
        }
        #endregion

        #region Custom Code
        public InviteStatusTypes InviteStatusType
        {
            get
            {
                // Enum.Parse accepts the numeric text, so a stored 2 yields Accepted. A number
                // with no named member, such as 9, comes back as that raw value rather than
                // Unknown.
                object convert = Enum.Parse(typeof(InviteStatusTypes), InviteStatus.ToString());
                if (convert != null)
                    return (InviteStatusTypes)convert;

                return InviteStatusTypes.Unknown;
            }
            // Writes the enum's integer back, e.g. Rejected stores 3.
            set { InviteStatus = (int)value; }
        }
        public InvitationTypes InviteChannelType
        {
            get
            {
                // Same conversion for the invite type, e.g. a stored 3 gives TicketRelated.
                object convert = Enum.Parse(typeof(InvitationTypes), InviteType.ToString());
                if (convert != null)
                    return (InvitationTypes)convert;

                return InvitationTypes.Unknown;
            }
            set { InviteType = (int)value; }
        }


        public UserEntity UserFrom
        {
            get
            {
                // Looked up anew on each read; nothing is cached on the entity.
                return UserEntity.Get(UserID_From);
            }
        }

        public string UserFromDisplayName
        {
            get
            {
                UserEntity user = UserFrom;
                // Gives "Display (login)" when a display name exists, e.g. DisplayName "Admin" and
                // UserName "root" give "Admin (root)"; otherwise just the user name.
                string display = user.UserName;
                if (!string.IsNullOrEmpty(UserFrom.DisplayName))
                    display = user.DisplayName + " (" + user.UserName + ")";
                return display;
            }
        }

        public UserEntity UserTo
        {
            get
            {
                return UserEntity.Get(UserID_To);
            }
        }

        #endregion
    }
}
