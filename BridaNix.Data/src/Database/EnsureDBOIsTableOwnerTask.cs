using System.Collections.Generic;
using System.Data.SqlClient;

namespace BridaNix.Data.Database
{
    /// <summary>
    /// This is a DataLayerGenerator task that will make sure the DBO is the table owner (relevant for SQL Server 2005)
    /// </summary>
    public class EnsureDBOIsTableOwnerTask : Task
    {
        /// <summary>
        /// Name of table that we want the dbo to be owner of
        /// </summary>
        public string TableName = "";

        /// <summary>
        /// Constructor that lets you specify the table name
        /// </summary>
        /// <param name="tableName">Name of table that we want the dbo to be owner of</param>
        public EnsureDBOIsTableOwnerTask(string tableName)
        {
            this.TableName = tableName;
        }

        /// <summary>
        /// Executes the contained SQL on the database
        /// </summary>
        /// <param name="props">Contains settings used in rendering a particular version of the create table SQL</param>
        public override void Execute(DBProperties props)
        {
            if (!IncludeInExecution)
                return;

            using (DataLayerImpersonate impersonation = new DataLayerImpersonate())
            {
                // RenderString emits no "--" lines here, so every statement is executed.
                foreach (string statement in RenderString(props))
                {
                    DataLayerShortcut.ExecuteNonQueryWithWait(statement, new SqlParameter[0]);
                }
            }
        }

        /// <summary>
        /// This returns a string that represents the SQL statements necessary to execute this task using the specified property set
        /// </summary>
        /// <param name="props">Contains settings used in rendering a particular version of the create table SQL</param>
        /// <returns>The string that represents the SQL statements to creat the tables</returns>
        public override List<string> RenderString(DBProperties props)
        {
            if (!IncludeInExecution)
                return new List<string>();

            List<string> returnVal = new List<string>();

            // Only SQL Server gets a statement. For other database types the list is empty and
            // Execute does nothing.
            if (props.DatabaseType == DBTypes.SQLServer)
                returnVal.Add(string.Format("sp_changeobjectowner '{0}', 'dbo'", TableName));

            return returnVal;
        }
    }
}
