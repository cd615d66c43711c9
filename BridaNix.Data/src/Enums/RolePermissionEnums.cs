using System.Linq;

namespace BridaNix.Data.Enums
{
    /// <summary>
    /// The type of role permission restriction. A NULL or Custom restriction will have no overriden enum.
    /// </summary>
    public enum RolePermissionTypes
    {
        /// <summary>
        /// Anonymous users
        /// </summary>
        Anonymous = 1,
        /// <summary>
        /// Logged in or verified users
        /// </summary>
        RegisteredUsers,
        /// <summary>
        /// Verified users only
        /// </summary>
        VerifiedUsers,
        /// <summary>
        /// Agents only
        /// </summary>
        Agents,
        /// <summary>
        /// System Admins only
        /// </summary>
        SystemAdmins,
        /// <summary>
        /// No users/employees
        /// </summary>
        Nobody,
    }

    /// <summary>
    /// The type of role permission areas
    /// </summary>
    public enum RolePermissionsArea
    {
        /// <summary>
        /// The reports management area
        /// </summary>
        Reports = 1,
        /// <summary>
        /// The KB Articles management area
        /// </summary>
        KbArticles,
        /// <summary>
        /// The News Items management area
        /// </summary>
        NewsItems,
        /// <summary>
        /// The Tickets management area
        /// </summary>
        Tickets,
        /// <summary>
        /// The System/management area
        /// </summary>
        ManagementArea,
    }

    /// <summary>
    /// The type of role having permissions to access a page
    /// </summary>
    public enum PagePermissionType
    {
        /// <summary>
        /// Full access to a page
        /// </summary>
        Full_Control = 01,
        /// <summary>
        /// Modify access to a page
        /// </summary>
        Modify,
        /// <summary>
        /// No access to a page
        /// </summary>
        None,
        /// <summary>
        /// Custom settings access to a page
        /// </summary>
        Custom,
        /// <summary>
        /// Read Only access to a page
        /// </summary>
        ReadOnly,
    }

    /// <summary>
    /// The type of role category
    /// </summary>
    public enum RoleCategoryTypes
    {
        /// <summary>
        /// No Restrictions on which roles types can be added to this category
        /// </summary>
        NoRestriction = 0, // Leave this here so we can grandfather in existing roles (They are all employees, but
        // this ensure compatibility with the 1-1 mapping

        /// <summary>
        /// Only assigns end users: Anonymous, Registered, and Verified.
        /// </summary>
        EndUsers,

        /// <summary>
        /// Only assigns agents and admins. Ie System, Admin, and AgentChat
        /// </summary>
        Employees,
    }

    /// <summary>
    /// The page permission type names from current role page permissions
    /// </summary>
    public enum RolePageActionPermissionTypes
    {
        //KB Article Stuff
        /// <summary>
        /// Permission to create KB Articles
        /// </summary>
        KbArticle_Create = 100,
        /// <summary>
        /// Permission to modify KB Articles
        /// </summary>
        KbArticle_Modify = 101,
        /// <summary>
        /// Permission to delete KB Articles
        /// </summary>
        KbArticle_Delete,
        /// <summary>
        /// Permission to mark a KB Articles as reviewed
        /// </summary>
        KbArticle_MarkReviewed,
        /// <summary>
        /// Permission to view KB Articles
        /// </summary>
        KbArticle_View,
        /// <summary>
        /// Permission to purge KB Articles
        /// </summary>
        KbArticle_PurgeDeleted,

        //News Item Stuff
        /// <summary>
        /// Permission to create News Item
        /// </summary>
        NewsItem_Create = 200,
        /// <summary>
        /// Permission to modify News Item
        /// </summary>
        NewsItem_Modify,
        /// <summary>
        /// Permission to delete News Item
        /// </summary>
        NewsItem_Delete,
        /// <summary>
        /// Permission to mark a News Item as reviewed
        /// </summary>
        NewsItem_MarkReviewed,
        /// <summary>
        /// Permission to view News Item
        /// </summary>
        NewsItem_View,
        /// <summary>
        /// Permission to purge News Item
        /// </summary>
        NewsItem_PurgeDeleted,

        //Report Stuff
        /// <summary>
        /// Permission to view reports
        /// </summary>
        Report_View = 300,

        //Ticket Stuff
        /// <summary>
        /// Permission to mark a ticket as deleted
        /// </summary>
        Ticket_MarkAsDeleted = 400,
        /// <summary>
        /// Permission to mark a ticket as spam
        /// </summary>
        Ticket_MarkAsSpam,
        /// <summary>
        /// Permission to purge tickets
        /// </summary>
        Ticket_PurgeDeleted,
        /// <summary>
        /// Permission to purge tickets marked as spam
        /// </summary>
        Ticket_PurgeSpam,

        //Management Area
        /// <summary>
        /// Permission to view the management area
        /// </summary>
        ManagementArea_ViewManageTab = 500,
    }
}
