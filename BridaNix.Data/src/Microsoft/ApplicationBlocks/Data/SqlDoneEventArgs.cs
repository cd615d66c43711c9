/*
 * Captures the text and parameter values of one SQL statement and measures how long it runs. A
 * constructor records the query, flattens the parameters into strings and then starts a stopwatch,
 * so the flattening itself is not timed. StopTiming later freezes the elapsed time into
 * ExecutionTime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
   public class SqlDoneEventArgs : EventArgs
   {
      private Stopwatch stopwatch;

      public SqlDoneEventArgs(string query)
      {
         stopwatch = new Stopwatch();
         Query = query;
         stopwatch.Start();
      }

      /// <summary>
      /// Keys each value by the parameter's own name. A parameter with a null name or a null Value
      /// is left out, and a repeated name keeps the last value.
      /// </summary>
      public SqlDoneEventArgs(string query, params SqlParameter[] parameters)
      {
         stopwatch = new Stopwatch();
         Query = query;
         if (parameters != null)
         {
            foreach (SqlParameter item in parameters)
            {
               if (item != null && item.ParameterName != null && item.Value != null)
               {
                  ParameterValues[item.ParameterName] = item.Value.ToString();
               }
            }
         }
         stopwatch.Start();
      }

      /// <summary>
      /// Keys by position, so the values 5 and null give parameter_0 = "5" and parameter_1 =
      /// "NULL".
      /// </summary>
      public SqlDoneEventArgs(string query, params object[] parameters)
      {
         stopwatch = new Stopwatch();
         Query = query;
         if (parameters != null)
         {
            int count = 0;
            foreach (object item in parameters)
            {
               if (item != null)
               {
                  ParameterValues["parameter_" + count.ToString()] = item.ToString();
               }
               else
               {
                  ParameterValues["parameter_" + count.ToString()] = "NULL";
               }
               count++;
            }
         }
         stopwatch.Start();
      }

      public TimeSpan ExecutionTime = new TimeSpan(0);

      public string Query = String.Empty;

      public Dictionary<string, string> ParameterValues = new Dictionary<string, string>();

      /// <summary>
      /// Call after the statement ends; until then ExecutionTime stays zero.
      /// </summary>
      public void StopTiming()
      {
         stopwatch.Stop();
         ExecutionTime = stopwatch.Elapsed;

         if (ExecutionTime.TotalMilliseconds < 0)
         {
            ExecutionTime = new TimeSpan(0);
         }
      }
   }
}
