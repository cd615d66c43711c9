using System;
using System.Data.SqlClient;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data
{
    /// <summary>
    /// Another installation that tickets can be handed on to (the ticket web service's
    /// TransferTicketToInstance): the root address of its site and the agent account its ticket web
    /// service is called with. One row of the TransferServers table.
    /// </summary>
    [Serializable]
    public class TransferServerEntity
    {
        public int TransferServerID { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Root address of the other installation's site, e.g. http://helpdesk.example.com/
        /// </summary>
        public string ServerUrl { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public static string TableName
        {
            get
            {
                if (DataLayerGenerator_Settings.IsSqlServer)
                    return "[dbo].[" + Constants.DBPrefix + "TransferServers]";
                return Constants.DBPrefix + "TransferServers";
            }
        }

        /// <summary>
        /// The server with this ID, or null when there is none.
        /// </summary>
        public static TransferServerEntity Get(int transferServerID)
        {
            TransferServerEntity server = null;
            QueryRunner.ExecuteReader((reader, data) => server = new TransferServerEntity()
                {
                    TransferServerID = Convert.ToInt32(reader["TransferServerID"]),
                    DisplayName = reader["DisplayName"].ToString(),
                    ServerUrl = reader["ServerUrl"].ToString(),
                    Username = reader["Username"].ToString(),
                    Password = reader["Password"].ToString()
                }, null, "select * from " + TableName + " where TransferServerID = @TransferServerID",
                new SqlParameter("@TransferServerID", transferServerID));
            return server;
        }
    }
}
