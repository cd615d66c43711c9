/*
 * Wraps the SqlHelperInternal execute calls so that each statement run through this class is timed
 * and reported to subscribers. Each public method builds a SqlDoneEventArgs, which starts timing,
 * and then runs the matching SqlHelperInternal overload with the same arguments. It then stops
 * timing and raises SqlStatementCompleted with the query, the parameter values and the elapsed
 * time, and only after that returns the result. The overloads come in four groups: non-query,
 * DataSet, reader and scalar. Each group takes a connection string, a SqlConnection or a
 * SqlTransaction, combined with raw command text, command text plus SqlParameter values, or a
 * stored procedure name plus plain values. Subscribers are held in one static delegate shared by
 * all callers on all threads.
 */
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace Microsoft.ApplicationBlocks.Data
{
	/// <summary>
	/// Holds only static members, and the private constructor prevents instances.
	/// </summary>
	public sealed class SqlHelper
	{
      /// <summary>
      /// Receives one SqlDoneEventArgs per finished statement, after its timing has stopped.
      /// </summary>
      public delegate void SqlStatementCompletedHandler(SqlDoneEventArgs args);

      /// <summary>
      /// Combined delegate of all current subscribers, shared by every overload and every thread.
      /// </summary>
      private static SqlStatementCompletedHandler cb;

	   private SqlHelper() {}

      /// <summary>
      /// Add and remove are synchronized, so concurrent subscribe and unsubscribe calls from
      /// different threads are serialized and no handler is lost. Because the accessors are static,
      /// the lock is taken on the type.
      /// </summary>
      public static event SqlStatementCompletedHandler SqlStatementCompleted
      {
         [MethodImpl(MethodImplOptions.Synchronized)]
         add
         {
            cb += value;
         }
         [MethodImpl(MethodImplOptions.Synchronized)]
         remove
         {
            cb -= value;
         }
      }

      /// <summary>
      /// Runs every handler synchronously, in subscription order, on the thread that executed the
      /// statement. A slow handler therefore delays the caller's return. An exception thrown by a
      /// handler reaches the caller even though the statement has already run. With no subscribers,
      /// nothing happens.
      /// </summary>
      private static void FireSqlStatementCompleted(SqlDoneEventArgs args)
      {
         if (cb != null)
            cb(args);
      }

      /// <summary>
      /// If SqlHelperInternal throws, StopTiming and the event are skipped, so a failed statement
      /// is not reported. The same holds for every overload below.
      /// </summary>
      public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText)
      {
         // Built before the call so that the stopwatch is already running when the statement
         // starts.
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         int val = SqlHelperInternal.ExecuteNonQuery(connectionString, commandType, commandText);
         args.StopTiming();
         // Raised only after StopTiming, so handlers see the final ExecutionTime rather than zero.
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Parameter values are captured as strings when args is built, before execution. Output
      /// parameter values set by the statement therefore do not appear in ParameterValues.
      /// </summary>
      public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText,params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         int val = SqlHelperInternal.ExecuteNonQuery(connectionString, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// The stored procedure name serves as Query, and the plain values are recorded under the
      /// positional keys parameter_0, parameter_1 and so on.
      /// </summary>
      public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         int val = SqlHelperInternal.ExecuteNonQuery(connectionString, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Same flow as the connection-string overloads, except that the caller's SqlConnection is
      /// passed through to SqlHelperInternal unchanged.
      /// </summary>
      public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         int val = SqlHelperInternal.ExecuteNonQuery(connection, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters are flattened by the SqlParameter constructor of SqlDoneEventArgs.
      /// Entries with a null Value are left out of ParameterValues but are still passed on.
      /// </summary>
      public static int ExecuteNonQuery(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         int val = SqlHelperInternal.ExecuteNonQuery(connection, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Positional values are flattened by the object constructor. A null value is shown as "NULL"
      /// in ParameterValues but is passed on to SqlHelperInternal as it was given.
      /// </summary>
      public static int ExecuteNonQuery(SqlConnection connection, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         int val = SqlHelperInternal.ExecuteNonQuery(connection, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Transaction overloads follow the same order of steps, with the SqlTransaction handed
      /// through so that the statement runs under it.
      /// </summary>
      public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         int val = SqlHelperInternal.ExecuteNonQuery(transaction, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// ExecutionTime measures only this statement, not the whole transaction around it.
      /// </summary>
      public static int ExecuteNonQuery(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         int val = SqlHelperInternal.ExecuteNonQuery(transaction, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure variant under a transaction; the values are recorded by position, as
      /// above.
      /// </summary>
      public static int ExecuteNonQuery(SqlTransaction transaction, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         int val = SqlHelperInternal.ExecuteNonQuery(transaction, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// ExecutionTime here includes filling the DataSet, because the call returns it already
      /// filled.
      /// </summary>
      public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         DataSet val = SqlHelperInternal.ExecuteDataset(connectionString, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Command text with named parameters, returning a filled DataSet, timed and reported like
      /// the other overloads.
      /// </summary>
      public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         DataSet val = SqlHelperInternal.ExecuteDataset(connectionString, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// The stored procedure name becomes Query in the event, and its values are recorded by
      /// position.
      /// </summary>
      public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         DataSet val = SqlHelperInternal.ExecuteDataset(connectionString, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// DataSet variant on the caller's connection; timing covers execution and the fill.
      /// </summary>
      public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         DataSet val = SqlHelperInternal.ExecuteDataset(connection, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters are flattened into ParameterValues before the call and passed on
      /// unchanged.
      /// </summary>
      public static DataSet ExecuteDataset(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         DataSet val = SqlHelperInternal.ExecuteDataset(connection, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure variant on the caller's connection, with the values recorded by position.
      /// </summary>
      public static DataSet ExecuteDataset(SqlConnection connection, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         DataSet val = SqlHelperInternal.ExecuteDataset(connection, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// DataSet variant under the caller's transaction; the event fires after the DataSet is
      /// returned.
      /// </summary>
      public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         DataSet val = SqlHelperInternal.ExecuteDataset(transaction, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters under a transaction; output values set by the statement are not in
      /// ParameterValues.
      /// </summary>
      public static DataSet ExecuteDataset(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         DataSet val = SqlHelperInternal.ExecuteDataset(transaction, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure under a transaction, with values keyed parameter_0, parameter_1 and so
      /// on.
      /// </summary>
      public static DataSet ExecuteDataset(SqlTransaction transaction, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         DataSet val = SqlHelperInternal.ExecuteDataset(transaction, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Timing stops as soon as the reader is returned, so ExecutionTime excludes the time the
      /// caller later spends reading rows. The event also fires before any row has been read.
      /// </summary>
      public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connectionString, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters are recorded before the call. The returned reader goes to the caller, who
      /// is responsible for closing it.
      /// </summary>
      public static SqlDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connectionString, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure reader variant; as with the other readers, the reported time covers only
      /// execution up to the first result.
      /// </summary>
      public static SqlDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connectionString, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Reader on the caller's connection; the event is raised before the reader is handed back.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connection, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Reader with named parameters on the caller's connection, timed up to the return of the
      /// reader.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connection, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure reader on the caller's connection, with values recorded by position.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlConnection connection, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(connection, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Reader under the caller's transaction; the rows are still unread when handlers run.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(transaction, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters under a transaction; the reader is returned only after every handler has
      /// finished.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(transaction, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure reader under a transaction, with positional keys in ParameterValues.
      /// </summary>
      public static SqlDataReader ExecuteReader(SqlTransaction transaction, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         SqlDataReader val = SqlHelperInternal.ExecuteReader(transaction, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Scalar variants return a single object, which is reported only through the return value
      /// and not through the event.
      /// </summary>
      public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         object val = SqlHelperInternal.ExecuteScalar(connectionString, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters are flattened before execution; timing covers the whole call that yields
      /// the scalar.
      /// </summary>
      public static object ExecuteScalar(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         object val = SqlHelperInternal.ExecuteScalar(connectionString, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure scalar, with spName reported as Query and the values keyed by position.
      /// </summary>
      public static object ExecuteScalar(string connectionString, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         object val = SqlHelperInternal.ExecuteScalar(connectionString, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Scalar on the caller's connection, following the same time, raise and return order.
      /// </summary>
      public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         object val = SqlHelperInternal.ExecuteScalar(connection, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters on the caller's connection; entries with a null Value are left out of
      /// ParameterValues.
      /// </summary>
      public static object ExecuteScalar(SqlConnection connection, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         object val = SqlHelperInternal.ExecuteScalar(connection, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure scalar on the caller's connection, with a null value shown as "NULL".
      /// </summary>
      public static object ExecuteScalar(SqlConnection connection, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         object val = SqlHelperInternal.ExecuteScalar(connection, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Scalar under the caller's transaction; only this statement's duration is reported.
      /// </summary>
      public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText);
         object val = SqlHelperInternal.ExecuteScalar(transaction, commandType, commandText);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Named parameters under a transaction; the values are captured before the statement runs.
      /// </summary>
      public static object ExecuteScalar(SqlTransaction transaction, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(commandText, commandParameters);
         object val = SqlHelperInternal.ExecuteScalar(transaction, commandType, commandText, commandParameters);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }

      /// <summary>
      /// Stored procedure scalar under a transaction. As with every overload, an exception from
      /// SqlHelperInternal skips the event and propagates to the caller.
      /// </summary>
      public static object ExecuteScalar(SqlTransaction transaction, string spName, params object[] parameterValues)
      {
         SqlDoneEventArgs args = new SqlDoneEventArgs(spName, parameterValues);
         object val = SqlHelperInternal.ExecuteScalar(transaction, spName, parameterValues);
         args.StopTiming();
         FireSqlStatementCompleted(args);

         return val;
      }
	}
}
