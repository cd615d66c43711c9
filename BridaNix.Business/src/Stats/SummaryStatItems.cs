/*
 * Maps case-insensitive column names to SummaryStatType values, and turns one stat type plus a
 * QueryInput into a list of StatValue totals. QueryStat gives the inputs a fresh SQL builder and
 * parameter list, and one query helper per stat type appends its query to them. It then hands
 * StatValueRowTotalIterator and a new IteratorData to QueryRunner.ExecuteReader. The iterator
 * reads the current reader row, finds or creates a bucket keyed by the View on the inputs
 * (department, group, user, custom field or a date), and adds the row's resultValue to it. StatMap
 * is filled once by the static constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Business.Stats
{
  /// <summary>
  /// Holds no per-call state beyond the read-only StatMap, so every bucket built by QueryStat lives
  /// in the IteratorData it creates for that call.
  /// </summary>
  public static class SummaryStatItems
  {
    /// <summary>
    /// OrdinalIgnoreCase means "TotalCost", "TOTALCOST" and "totalcost" all find the same entry.
    /// Several keys do not spell out their enum value, for example "chatcost" gives TotalChatCost
    /// and "cannedrepliesadded" gives DistinctCannedRepliesAdded.
    /// </summary>
    private static readonly Dictionary<string,SummaryStatType> StatMap = new Dictionary<string,SummaryStatType>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Runs once, before the class is first used. Entries are set through the indexer, so a key
    /// written twice keeps its last value instead of throwing as Dictionary.Add would.
    /// </summary>
    static SummaryStatItems()
    {
      StatMap["abandonedchatsafterassigned"            ] = SummaryStatType.AbandonedChatsAfterAssigned;
      StatMap["acceptedchatsnoresponse"                ] = SummaryStatType.AcceptedChatsNoResponse;
      StatMap["acceptedchatsresponse"                  ] = SummaryStatType.AcceptedChatsResponse;
      StatMap["averageabandonedsessionlengthseconds"   ] = SummaryStatType.AverageAbandonedSessionLengthSeconds;
      StatMap["avgchatmessagesreceivedperchat"         ] = SummaryStatType.AvgChatMessagesReceivedPerChat;
      StatMap["avgchatmessagessentperchat"             ] = SummaryStatType.AvgChatMessagesSentPerChat;
      // The three ticket response-time keys drop the "seconds" wording that their enum values
      // carry.
      StatMap["avgfollowupresponsetime"                ] = SummaryStatType.AverageFollowUpResponseTimeSeconds;
      StatMap["avginitialresponsetime"                 ] = SummaryStatType.AverageInitialResponseTimeSeconds;
      StatMap["avgmessagesreceivedperticket"           ] = SummaryStatType.AvgMessagesReceivedPerTicket;
      StatMap["avgmessagessentperticket"               ] = SummaryStatType.AvgMessagesSentPerTicket;
      StatMap["avgresponsetime"                        ] = SummaryStatType.AverageResponseTimeSeconds;
      // Canned reply and news keys that lack "distinct" still map to the Distinct* stat types,
      // apart from the times-used, agents-using, hits and visitors counts.
      StatMap["cannedrepliesadded"                     ] = SummaryStatType.DistinctCannedRepliesAdded;
      StatMap["cannedrepliesagentsusing"               ] = SummaryStatType.CannedRepliesAgentsUsing;
      StatMap["cannedrepliesdeleted"                   ] = SummaryStatType.DistinctCannedRepliesDeleted;
      StatMap["cannedrepliesedited"                    ] = SummaryStatType.DistinctCannedRepliesEdited;
      StatMap["cannedrepliesflagged"                   ] = SummaryStatType.DistinctCannedRepliesFlagged;
      StatMap["cannedrepliesinsertedintotickets"       ] = SummaryStatType.DistinctCannedRepliesInsertedIntoTickets;
      StatMap["cannedrepliesreviewed"                  ] = SummaryStatType.DistinctCannedRepliesReviewed;
      StatMap["cannedrepliestimesused"                 ] = SummaryStatType.CannedRepliesTimesUsed;
      // "chatcost" and "ticketcost" map to the money totals, while "totalchatcostseconds" and
      // "totalticketcostseconds" further down map to the time totals.
      StatMap["chatcost"                               ] = SummaryStatType.TotalChatCost;
      StatMap["chatmessagesreceived"                   ] = SummaryStatType.ChatMessagesReceived;
      StatMap["chatmessagessent"                       ] = SummaryStatType.ChatMessagesSent;
      StatMap["chatsaverageidleseconds"                ] = SummaryStatType.ChatsAverageIdleSeconds;
      StatMap["chatsaverageinitialresponseseconds"     ] = SummaryStatType.ChatsAverageInitialResponseSeconds;
      StatMap["chatsaveragelongestidleseconds"         ] = SummaryStatType.ChatsAverageLongestIdleSeconds;
      StatMap["chatsaveragequeuewaitseconds"           ] = SummaryStatType.ChatsAverageQueueWaitSeconds;
      StatMap["chatsaveragesessionlengthseconds"       ] = SummaryStatType.ChatsAverageSessionLengthSeconds;
      StatMap["chatstotalchats"                        ] = SummaryStatType.ChatsTotalChats;
      StatMap["chatstransferredfromothergroups"        ] = SummaryStatType.ChatsTransferredFromOtherGroups;
      StatMap["chatstransferredtoothergroups"          ] = SummaryStatType.ChatsTransferredToOtherGroups;
      StatMap["distinctticketsrepliedto"               ] = SummaryStatType.DistinctTicketsRepliedTo;
      StatMap["forcedchatsnoresponse"                  ] = SummaryStatType.ForcedChatsNoResponse;
      StatMap["forcedchatsresponse"                    ] = SummaryStatType.ForcedChatsResponse;
      StatMap["incomingchatsaverageidleseconds"        ] = SummaryStatType.IncomingChatsAverageIdleSeconds;
      StatMap["incomingchatsaveragesessionlengthseconds"] = SummaryStatType.IncomingChatsAverageSessionLengthSeconds;
      StatMap["incomingmessagesreceived"               ] = SummaryStatType.IncomingMessagesReceived;
      StatMap["incomingmessagessent"                   ] = SummaryStatType.IncomingMessagesSent;
      // "incomingtransfers" and "outgoingtransfers" map to the ticket transfer types; the chat
      // transfer types use the "chatstransferred…" keys above.
      StatMap["incomingtransfers"                      ] = SummaryStatType.TicketsTransferredFromOtherGroups;
      StatMap["messagesreceived"                       ] = SummaryStatType.MessagesReceived;
      StatMap["messagessent"                           ] = SummaryStatType.MessagesSent;
      StatMap["newsadded"                              ] = SummaryStatType.DistinctNewsItemsAdded;
      StatMap["newsdeleted"                            ] = SummaryStatType.DistinctNewsItemsDeleted;
      StatMap["newsedited"                             ] = SummaryStatType.DistinctNewsItemsEdited;
      StatMap["newsflagged"                            ] = SummaryStatType.DistinctNewsItemsFlagged;
      StatMap["newsitemhits"                           ] = SummaryStatType.NewsItemHits;
      StatMap["newsitemvisitors"                       ] = SummaryStatType.NewsItemVisitors;
      StatMap["newsreviewed"                           ] = SummaryStatType.DistinctNewsItemsReviewed;
      // The three "newtickets…" keys split NewTickets, mapped from "totalnewtickets", by the
      // source of the ticket.
      StatMap["newticketsagents"                       ] = SummaryStatType.NewTicketsByAgents;
      StatMap["newticketsemail"                        ] = SummaryStatType.NewTicketsByEmail;
      StatMap["newticketsinterface"                    ] = SummaryStatType.NewTicketsByUserInterface;
      StatMap["outgoingavgchatmessagesreceivedperchat" ] = SummaryStatType.OutgoingAvgChatMessagesReceivedPerChat;
      StatMap["outgoingavgchatmessagessentperchat"     ] = SummaryStatType.OutgoingAvgChatMessagesSentPerChat;
      StatMap["outgoingavgresponsetimeseconds"         ] = SummaryStatType.OutgoingAvgResponseTimeSeconds;
      StatMap["outgoingavgsessionlengthseconds"        ] = SummaryStatType.OutgoingAvgSessionLengthSeconds;
      StatMap["outgoingchatsaveragelongestidleseconds" ] = SummaryStatType.OutgoingChatsAverageLongestIdleSeconds;
      StatMap["outgoingmessagesreceived"               ] = SummaryStatType.OutgoingMessagesReceived;
      StatMap["outgoingmessagessent"                   ] = SummaryStatType.OutgoingMessagesSent;
      StatMap["outgoingtransfers"                      ] = SummaryStatType.TicketsTransferredToOtherGroups;
      StatMap["reopenedticketsagents"                  ] = SummaryStatType.DistinctTicketsReopenedByAgents;
      StatMap["reopenedticketsusers"                   ] = SummaryStatType.DistinctTicketsReopenedByUsers;
      // Ticket duration averages use "ticketaverage…" keys, while the enum values are
      // AverageTimeActive and AverageTimeOpen.
      StatMap["ticketaveragetimeactive"                ] = SummaryStatType.AverageTimeActive;
      StatMap["ticketaveragetimeopen"                  ] = SummaryStatType.AverageTimeOpen;
      StatMap["ticketcost"                             ] = SummaryStatType.TotalTicketCost;
      StatMap["ticketsassignedfromqueue"               ] = SummaryStatType.TicketsAssignedFromQueue;
      StatMap["totalabandonedchats"                    ] = SummaryStatType.TotalAbandonedChats;
      StatMap["totalacceptedchats"                     ] = SummaryStatType.TotalAcceptedChats;
      StatMap["totalautoclosedtickets"                 ] = SummaryStatType.DistinctTicketsAutoClosed;
      StatMap["totalchatcostseconds"                   ] = SummaryStatType.TotalChatCostSeconds;
      StatMap["totalchatsdeleted"                      ] = SummaryStatType.ChatsDeleted;
      StatMap["totalclosedtickets"                     ] = SummaryStatType.DistinctTicketsClosed;
      StatMap["totalcost"                              ] = SummaryStatType.TotalCost;
      StatMap["totalforcedchats"                       ] = SummaryStatType.TotalForcedChats;
      StatMap["totalincomingchats"                     ] = SummaryStatType.TotalIncomingChats;
      StatMap["totalinvitedchats"                      ] = SummaryStatType.TotalInvitedChats;
      StatMap["totalinvitesignored"                    ] = SummaryStatType.TotalInvitesIgnored;
      StatMap["totalmodifiedtickets"                   ] = SummaryStatType.DistinctTicketsModified;
      StatMap["totalnewtickets"                        ] = SummaryStatType.NewTickets;
      StatMap["totalopentickets"                       ] = SummaryStatType.DistinctTicketsOpen;
      StatMap["totalopentickets"                       ] = SummaryStatType.DistinctTicketsOpen;
      StatMap["totaloutgoingchats"                     ] = SummaryStatType.TotalOutgoingChats;
      StatMap["totalrejectedchats"                     ] = SummaryStatType.TotalRejectedChats;
      StatMap["totalreopenedtickets"                   ] = SummaryStatType.DistinctTicketsReopened;
      StatMap["totalticketcostseconds"                 ] = SummaryStatType.TotalTicketCostSeconds;
      StatMap["totalticketsdeleted"                    ] = SummaryStatType.DistinctTicketsDeleted;
      StatMap["totalticketslocked"                     ] = SummaryStatType.DistinctTicketsLocked;
      // Survey keys are the only entries not kept in alphabetical order.
      StatMap["surveysoffered"                         ] = SummaryStatType.SurveysOffered;
      StatMap["surveysanswered"                        ] = SummaryStatType.SurveysAnswered;
      StatMap["surveyconversionrate"                   ] = SummaryStatType.SurveyConversionRate;
      StatMap["surveyaveragerating"                    ] = SummaryStatType.SurveyAverageRating;
    }
    
    #region ByTotals

    /// <summary>
    /// Accumulator handed to the row iterator as a plain object. The two lookups point at the same
    /// StatValue objects that sit in stats, so adding to a bucket found through a lookup changes
    /// the list QueryStat returns.
    /// </summary>
    class IteratorData
    {
      /// <summary>
      /// Its View decides which columns the iterator reads and how rows are bucketed.
      /// </summary>
      public QueryInput inputs;
      /// <summary>
      /// Used by the custom-field, department, group, user and user-with-group views. Its keys are
      /// strings built from IDs, or the normalised custom field text.
      /// </summary>
      public readonly Dictionary<string, StatValue> lookup = new Dictionary<string, StatValue>();
      /// <summary>
      /// Used by the date-based views, keyed by the DateTime that marks the start of the bucket.
      /// </summary>
      public readonly Dictionary<DateTime, StatValue> lookupdt = new Dictionary<DateTime, StatValue>();
      /// <summary>
      /// Buckets in the order their first row was seen. This list is what QueryStat returns.
      /// </summary>
      public readonly List<StatValue> stats = new List<StatValue>();
    }
    
    /// <summary>
    /// Reads the reader's current row. The row needs a resultValue column, plus the columns its
    /// View requires. Rows with a null resultValue are skipped before any bucket is made, so they
    /// neither add nor create entries. Rows for an unassigned department or group are dropped in
    /// the views that check for them. A View with no case here leaves sv null, so its row is
    /// ignored.
    /// </summary>
    internal static void StatValueRowTotalIterator(IDataReader reader, object data) {
      // If resulting value is null, no need to continue
      if (reader["resultValue"] == DBNull.Value)
        return;

      DateTime dy;
      string key = string.Empty;
      StatValue sv = null;
      int departmentID, groupID, userID;
      // If data is not an IteratorData, idata is null and reading idata.inputs throws
      // NullReferenceException.
      var idata = data as IteratorData;
      switch(idata.inputs.View)
      {
      // The bucket key is the trimmed, lower-cased DataContent. A null DataContent becomes the
      // empty string, so all such rows share one bucket.
      case QueryView.ByCustomField:
        // Count only items with the specified custom field and value
        key = reader["DataContent"] == DBNull.Value ? string.Empty : reader["DataContent"].ToString();
        key = (key == null ? string.Empty : key.Trim().ToLower(System.Globalization.CultureInfo.CurrentCulture));
        if (!idata.lookup.TryGetValue(key, out sv)) {
          // The stored display value is the raw text of the first row seen for the key, trimmed
          // but not lower-cased. So "Red " then "red" shows as "Red".
          sv = new StatValue() { CustomFieldValue = (reader["DataContent"] == DBNull.Value ? string.Empty : reader["DataContent"].ToString()) };
          sv.CustomFieldValue = (sv.CustomFieldValue ?? "").Trim();
          idata.stats.Add(sv);
          idata.lookup[key] = sv;
        }
        break;
      // This case reads only DepartmentID, so the bucket carries only that ID even when the query
      // also returns other columns.
      case QueryView.ByDepartment:
        // Grouped by department (at least, not grouped by more - we may be
        // grouped by agent in addition to department, but then we access the
        // department value from this point of view).

        // Ignore if unassigned
        departmentID = Convert.ToInt32(reader["DepartmentID"], System.Globalization.CultureInfo.InvariantCulture);
        // Breaking here leaves sv null, and the check after the switch then drops the row's value.
        // A null DepartmentID cannot reach this test, because Convert.ToInt32 throws
        // InvalidCastException on DBNull.
        if (departmentID == DepartmentEntity.Department_InternalUnassigned)
          break;

        // These need accumulated
        key = departmentID.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (!idata.lookup.TryGetValue(key, out sv)) {
          sv = new StatValue() { DepartmentID = departmentID };
          idata.stats.Add(sv);
          idata.lookup[key] = sv;
        }
        break;
      // A row is dropped when either its department or its group is the internal unassigned value.
      case QueryView.ByGroup:
        // Grouped by a department and a group
           
        // Ignore if unassigned
        departmentID = Convert.ToInt32(reader["DepartmentID"], System.Globalization.CultureInfo.InvariantCulture);
        groupID = Convert.ToInt32(reader["GroupID"], System.Globalization.CultureInfo.InvariantCulture);
        if (departmentID == DepartmentEntity.Department_InternalUnassigned || groupID == GroupEntity.Group_InternalUnassigned)
          break;
           
        // The "|" separator keeps pairs apart: department 3 with group 12 gives "3|12", while 31
        // with 2 gives "31|2". Without it, both would become "312".
        key = departmentID.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + groupID.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (!idata.lookup.TryGetValue(key, out sv)) {
          sv = new StatValue() { DepartmentID = departmentID, GroupID = groupID };
          idata.stats.Add(sv);
          idata.lookup[key] = sv;
        }
        break;
      // No row is dropped for an unassigned user here. UserID is read through ReadInt32, with
      // UserEntity.User_Queue as its second argument.
      case QueryView.ByUser:
        // Grouped by user
        userID = reader.ReadInt32("UserID", UserEntity.User_Queue);
        // One bucket for each distinct user ID.
        key = userID.ToString(System.Globalization.CultureInfo.InvariantCulture);
      
        if (!idata.lookup.TryGetValue(key, out sv)) {
          sv = new StatValue() { UserID = userID };
          idata.stats.Add(sv);
          idata.lookup[key] = sv;
        }
        break;
      // The user ID is read before the unassigned check, but only department and group decide
      // whether the row is dropped.
      case QueryView.ByUserWithGroup:
        // Grouped by user and group
        departmentID = Convert.ToInt32(reader["DepartmentID"], System.Globalization.CultureInfo.InvariantCulture);
        groupID = Convert.ToInt32(reader["GroupID"], System.Globalization.CultureInfo.InvariantCulture);
        userID = reader.ReadInt32("UserID", UserEntity.User_Queue);
        
        // Ignore if unassigned
        if (departmentID == DepartmentEntity.Department_InternalUnassigned || groupID == GroupEntity.Group_InternalUnassigned)
          break;
         
        // Three IDs joined with "|". For example, department 3, group 12 and user 45 give
        // "3|12|45", so one user in two groups gets two buckets.
        key = departmentID.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + groupID.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + userID.ToString(System.Globalization.CultureInfo.InvariantCulture);
        if (!idata.lookup.TryGetValue(key, out sv)) {
          sv = new StatValue() { DepartmentID = departmentID, GroupID = groupID, UserID = userID };
          idata.stats.Add(sv);
          idata.lookup[key] = sv;
        }
        break;
      // Builds the hour from the theyear, themonth, theday and thehour columns, with minutes and
      // seconds set to zero. Out-of-range parts, such as month 13 or hour 24, make the DateTime
      // constructor throw ArgumentOutOfRangeException.
      case QueryView.ByHour:
        // Grouped per hour so calculate the hour
        dy = new DateTime(Convert.ToInt32(reader["theyear"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["theday"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["thehour"], System.Globalization.CultureInfo.InvariantCulture),
                          0, 0);
      
        // DateTime equality compares ticks, so every row for the same calendar hour lands in one
        // bucket.
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // Only thehour is read. For example, hour 14 becomes 14:00 on the fixed date, so 14:00 rows
      // from every day add into one bucket.
      case QueryView.ByHourOfDay:
        // Grouped per hour of day so calculate the hour
        // All dates are fake here and just represent the hour. The graph 
        //code will handle them transparently.
        dy = new DateTime(2000, 1, 1, Convert.ToInt32(reader["thehour"], System.Globalization.CultureInfo.InvariantCulture), 0, 0);
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // Time of day is zero, so each calendar day is one bucket whatever hour the rows came from.
      case QueryView.ByDay:
        // Grouped per day so calculate the day
        dy = new DateTime(Convert.ToInt32(reader["theyear"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["theday"], System.Globalization.CultureInfo.InvariantCulture));
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // The base date in January 2008 falls on a Sunday. TheDayOfWeek 1 gives that Sunday and 7
      // gives the following Saturday, so the values are expected to run 1 (Sunday) to 7
      // (Saturday).
      case QueryView.ByDayOfWeek:
        // Grouped per day of week so calculate the day
        // All dates are fake here and just represent the day. The graph 
        //code will handle them transparently.
        dy = new DateTime(2008, 
                          1, 
                          6 + Convert.ToInt32(reader["TheDayOfWeek"], System.Globalization.CultureInfo.InvariantCulture) - 1);
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // A week bucket starts on Sunday. For example, a Wednesday row steps back three days to the
      // Sunday before it, and a Sunday row stays where it is.
      case QueryView.ByWeek:
        // Grouped per week so calculate the start of this week
        dy = new DateTime(Convert.ToInt32(reader["theyear"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["theday"], System.Globalization.CultureInfo.InvariantCulture));
        // Runs at most six times, because every seventh day is a Sunday.
        while(dy.DayOfWeek != DayOfWeek.Sunday)
          dy = dy.AddDays(-1.0);   // subtract days till we get to the start of the week
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // The day is fixed to 1, so all rows from the same year and month merge.
      case QueryView.ByMonth:
        // Grouped per month so calculate the first of the month
        dy = new DateTime(Convert.ToInt32(reader["theyear"], System.Globalization.CultureInfo.InvariantCulture),
                          Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture),
                          1);
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // Uses year 1 (DateTime.MinValue.Year), so March rows from every year add into one bucket
      // dated 1 March of year 1.
      case QueryView.ByMonthOfYear:
        // Grouped per month of year so all dates are fake here and 
        // just represent the month. The graph code will handle them 
        // transparently.
        dy = new DateTime(DateTime.MinValue.Year,
                          Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture),
                          1);
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      // Quarter buckets start on the first day of the quarter's first month. For example, themonth
      // 5 becomes month 4 through GetQuarterStart, so the bucket is 1 April of that year.
      case QueryView.ByQuarter:
        // Grouped per quarter so calculate the first day of the quarter
        dy = new DateTime(Convert.ToInt32(reader["theyear"], System.Globalization.CultureInfo.InvariantCulture),
                          GetQuarterStart(Convert.ToInt32(reader["themonth"], System.Globalization.CultureInfo.InvariantCulture)),
                          1);
      
        if (!idata.lookupdt.TryGetValue(dy, out sv)) {
          sv = new StatValue() { Date = dy };
          idata.stats.Add(sv);
          idata.lookupdt[dy] = sv;
        }
        break;
      }
      // sv is null only when the row was dropped as unassigned or the View matched no case.
      // Otherwise the row's resultValue, converted with the invariant culture, is added to the
      // bucket's running Value.
      if (sv == null) {
          return;
      }
      
      // We have a stat value holder for this row, so add this row value to it
      sv.Value += Convert.ToDouble(reader["resultValue"], System.Globalization.CultureInfo.InvariantCulture);
    }
    
    /// <summary>
    /// Uses integer division. For month 5: (5+2)/3 = 2, minus 1 is 1, times 3 is 3, plus 1 is 4.
    /// For month 12: 14/3 = 4, giving 3*3+1 = 10. There is no range check, so month 0 gives -2, and
    /// a DateTime built from that throws.
    /// </summary>
    public static int GetQuarterStart(int month) {
      // Take month 1-12 and calculate the first month of the quarter
      // that it is in.
      // Jan, Feb, Mar = 1
      // Apr, May, Jun = 4
      // Jul, Aug, Sep = 7
      // Oct, Nov, Dec = 10
      return (((month + 2) / 3) - 1) * 3 + 1;
    }
    
    /// <summary>
    /// Returns null for a name that is not in StatMap, and matches names without regard to case. A
    /// null colName makes Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    public static SummaryStatType? StatTypeFromColumnName(string colName)
    {
      SummaryStatType value;
      // default(SummaryStatType?) is null, so callers can tell an unknown column apart from the
      // enum's zero value.
      return StatMap.TryGetValue(colName, out value) ? value : default(SummaryStatType?);
    }

    /// <summary>
    /// Rejects inputs with no EndUtc or StartUtc (EndUtc is checked first), then builds, runs and
    /// totals one query. The query state lives on inputs, so calls that share one QueryInput
    /// replace each other's builder and parameters.
    /// </summary>
    public static List<StatValue> QueryStat(SummaryStatType statType, QueryInput inputs)
    {
      if (inputs.EndUtc == null)
        throw new ArgumentException("inputs.EndUTC is null");
      if (inputs.StartUtc == null)
        throw new ArgumentException("inputs.StartUTC is null");

      // These must be replaced before the switch, because each query helper appends to
      // CurrentQuery and CurrentParameters. Reusing the old ones would carry the previous call's
      // SQL and parameters into this one.
      inputs.CurrentParameters = new List<SqlParameter>();
      inputs.CurrentQuery = new StringBuilder();
      // Each case calls exactly one helper. A stat type with no case here leaves CurrentQuery
      // empty, and that empty text is still passed to QueryRunner.ExecuteReader below.
      switch(statType)
      {
        #region Tickets

        // Ticket stats dispatch to QueriesForTickets, apart from ChatsDeleted, which sits in this
        // region but uses QueriesForChats.
        case SummaryStatType.DistinctTicketsOpen:
          QueriesForTickets.DistinctTicketsOpenQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsModified:
          QueriesForTickets.DistinctTicketsModifiedQuery(inputs);
          break;

        // Initial, follow-up and overall response times each have their own helper. Note that the
        // follow-up helper's name spells "Followup" with a lower-case u.
        case SummaryStatType.AverageInitialResponseTimeSeconds:
          QueriesForTickets.AverageInitialResponseTimeSecondsQuery(inputs);
          break;
          
        case SummaryStatType.AverageFollowUpResponseTimeSeconds:
          QueriesForTickets.AverageFollowupResponseTimeSecondsQuery(inputs);
          break;
          
        case SummaryStatType.AverageResponseTimeSeconds:
          QueriesForTickets.AverageResponseTimeSecondsQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsLocked:
          QueriesForTickets.DistinctTicketsLockedQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsClosed:
          QueriesForTickets.DistinctTicketsClosedQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsRepliedTo:
          QueriesForTickets.DistinctTicketsRepliedToQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsAutoClosed:
          QueriesForTickets.DistinctTicketsAutoClosedQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsDeleted:
          QueriesForTickets.DistinctTicketsDeletedQuery(inputs);
          break;

        // Listed among the ticket stats but built by the chat query helper.
        case SummaryStatType.ChatsDeleted:
          QueriesForChats.ChatsDeletedQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsReopened:
          QueriesForTickets.DistinctTicketsReopenedQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsReopenedByAgents:
          QueriesForTickets.DistinctTicketsReopenedByAgentsQuery(inputs);
          break;

        case SummaryStatType.DistinctTicketsReopenedByUsers:
          QueriesForTickets.DistinctTicketsReopenedByUsersQuery(inputs);
          break;

        // NewTickets covers all sources, and the next three cases split it by agent, user
        // interface and email.
        case SummaryStatType.NewTickets:
          QueriesForTickets.NewTicketsQuery(inputs);
          break;

        case SummaryStatType.NewTicketsByAgents:
          QueriesForTickets.NewTicketsByAgentsQuery(inputs);
          break;

        case SummaryStatType.NewTicketsByUserInterface:
          QueriesForTickets.NewTicketsByUserInterfaceQuery(inputs);
          break;

        case SummaryStatType.NewTicketsByEmail:
          QueriesForTickets.NewTicketsByEmailQuery(inputs);
          break;

        // The ticket transfer types reached from the "incomingtransfers" and "outgoingtransfers"
        // keys in StatMap.
        case SummaryStatType.TicketsTransferredFromOtherGroups:
          QueriesForTickets.TicketsTransferredFromOtherGroupsQuery(inputs);
          break;

        case SummaryStatType.TicketsTransferredToOtherGroups:
          QueriesForTickets.TicketsTransferredToOtherGroupsQuery(inputs);
          break;
          
        case SummaryStatType.TicketsAssignedFromQueue:
          QueriesForTickets.TicketsAssignedFromQueueQuery(inputs);
          break;

        case SummaryStatType.MessagesReceived:
          QueriesForTickets.MessagesReceivedQuery(inputs);
          break;

        case SummaryStatType.MessagesSent:
          QueriesForTickets.MessagesSentQuery(inputs);
          break;

        case SummaryStatType.AvgMessagesReceivedPerTicket:
          QueriesForTickets.AvgMessagesReceivedPerTicketQuery(inputs);
          break;

        case SummaryStatType.AvgMessagesSentPerTicket:
          QueriesForTickets.AvgMessagesSentPerTicketQuery(inputs);
          break;
          
        // Both duration stats come from the ticket helper, and the results are totalled like any
        // other stat.
        case SummaryStatType.AverageTimeOpen:
          QueriesForTickets.AverageTimeOpenQuery(inputs);
          break;   
          
        case SummaryStatType.AverageTimeActive:
          QueriesForTickets.AverageTimeActiveQuery(inputs);
          break;
        #endregion

        #region Chats

        // Chat stats all dispatch to QueriesForChats, and the helper names do not always match the
        // enum names.
        case SummaryStatType.ChatsTotalChats:
          QueriesForChats.TotalChatsQuery(inputs);
          break;

        case SummaryStatType.TotalForcedChats:
          QueriesForChats.TotalForcedChatsQuery(inputs);
          break;

        case SummaryStatType.TotalAcceptedChats:
          QueriesForChats.TotalAcceptedChatsQuery(inputs);
          break;

        case SummaryStatType.TotalIncomingChats:
          QueriesForChats.TotalIncomingChatsQuery(inputs);
          break;

        case SummaryStatType.TotalOutgoingChats:
          QueriesForChats.TotalOutgoingChatsQuery(inputs);
          break;

        case SummaryStatType.ForcedChatsNoResponse:
          QueriesForChats.ForcedChatsNoResponseQuery(inputs);
          break;   
          
        // The helper for this case is named ForcedChatResponseQuery, singular.
        case SummaryStatType.ForcedChatsResponse:
          QueriesForChats.ForcedChatResponseQuery(inputs);
          break;

        case SummaryStatType.AcceptedChatsNoResponse:
          QueriesForChats.AcceptedChatsNoResponseQuery(inputs);
          break;
          
        case SummaryStatType.AcceptedChatsResponse:
          QueriesForChats.AcceptedChatsResponseQuery(inputs);
          break;


        // The outgoing message stats map to helpers with "Chat" in their names.
        case SummaryStatType.OutgoingMessagesSent:
          QueriesForChats.OutgoingChatMessagesSentQuery(inputs);
          break;

        case SummaryStatType.OutgoingMessagesReceived:
          QueriesForChats.OutgoingChatMessagesReceivedQuery(inputs);
          break;

        case SummaryStatType.OutgoingAvgChatMessagesReceivedPerChat:
          QueriesForChats.OutgoingAvgChatMessagesReceivedPerChatQuery(inputs);
          break;

        case SummaryStatType.OutgoingAvgChatMessagesSentPerChat:
          QueriesForChats.OutgoingAvgChatMessagesSentPerChatQuery(inputs);
          break;

        // The enum value is OutgoingAvgResponseTimeSeconds, while its helper is
        // OutgoingAvgResponseSecondsQuery.
        case SummaryStatType.OutgoingAvgResponseTimeSeconds:
          QueriesForChats.OutgoingAvgResponseSecondsQuery(inputs);
          break;

        case SummaryStatType.OutgoingChatsAverageLongestIdleSeconds:
          QueriesForChats.OutgoingAvgLongestIdleSecondsQuery(inputs);
          break;

        case SummaryStatType.OutgoingAvgSessionLengthSeconds:
          QueriesForChats.OutgoingAvgSessionLengthSecondsQuery(inputs);
          break;

        // The general chat averages map to helpers without the "Chats" prefix.
        case SummaryStatType.ChatsAverageQueueWaitSeconds:
          QueriesForChats.AverageQueueWaitSecondsQuery(inputs);
          break;

        case SummaryStatType.ChatsAverageSessionLengthSeconds:
          QueriesForChats.AverageSessionLengthSecondsQuery(inputs);
          break;

        case SummaryStatType.ChatsAverageIdleSeconds:
          QueriesForChats.AverageIdleSecondsQuery(inputs);
          break;

        case SummaryStatType.ChatsAverageLongestIdleSeconds:
          QueriesForChats.AverageLongestIdleSecondsQuery(inputs);
          break;

        case SummaryStatType.ChatsAverageInitialResponseSeconds:
          QueriesForChats.AverageInitialResponseSecondsQuery(inputs);
          break;

        case SummaryStatType.ChatMessagesReceived:
          QueriesForChats.ChatMessagesReceivedQuery(inputs);
          break;

        case SummaryStatType.ChatMessagesSent:
          QueriesForChats.ChatMessagesSentQuery(inputs);
          break;

        case SummaryStatType.IncomingMessagesReceived:
          QueriesForChats.IncomingChatMessagesReceivedQuery(inputs);
          break;

        case SummaryStatType.IncomingMessagesSent:
          QueriesForChats.IncomingChatMessagesSentQuery(inputs);
          break;

        case SummaryStatType.AvgChatMessagesReceivedPerChat:
          QueriesForChats.AvgChatMessagesReceivedPerChatQuery(inputs);
          break;

        // The incoming idle and session-length averages use helpers prefixed "Incoming" rather
        // than "IncomingChats".
        case SummaryStatType.IncomingChatsAverageIdleSeconds:
          QueriesForChats.IncomingAverageIdleSecondsQuery(inputs);
          break;

        case SummaryStatType.IncomingChatsAverageSessionLengthSeconds:
          QueriesForChats.IncomingAverageSessionLengthSecondsQuery(inputs);
          break;

        case SummaryStatType.AvgChatMessagesSentPerChat:
          QueriesForChats.AvgChatMessagesSentPerChatQuery(inputs);
          break;

        case SummaryStatType.ChatsTransferredFromOtherGroups:
          QueriesForChats.ChatsTransferredFromOtherGroupsQuery(inputs);
          break;

        case SummaryStatType.ChatsTransferredToOtherGroups:
          QueriesForChats.ChatsTransferredToOtherGroupsQuery(inputs);
          break;

        case SummaryStatType.TotalAbandonedChats:
          QueriesForChats.TotalAbandonedChatsQuery(inputs);
          break;

        // Abandoned chats have three stats: the total, those abandoned after assignment, and their
        // average session length.
        case SummaryStatType.AbandonedChatsAfterAssigned:
          QueriesForChats.AbandonedChatsAfterAssignedQuery(inputs);
          break;

        case SummaryStatType.AverageAbandonedSessionLengthSeconds:
          QueriesForChats.AverageAbandonedSessionLengthSecondsQuery(inputs);
          break;
        #endregion

        #region Canned Replies

        // Canned reply stats all dispatch to QueriesForCannedReplies.
        case SummaryStatType.DistinctCannedRepliesAdded:
          QueriesForCannedReplies.DistinctCannedRepliesAddedQuery(inputs);
          break;

        case SummaryStatType.DistinctCannedRepliesEdited:
          QueriesForCannedReplies.DistinctCannedRepliesEditedQuery(inputs);
          break;

        case SummaryStatType.DistinctCannedRepliesFlagged:
          QueriesForCannedReplies.DistinctCannedRepliesFlaggedQuery(inputs);
          break;

        case SummaryStatType.DistinctCannedRepliesReviewed:
          QueriesForCannedReplies.DistinctCannedRepliesReviewedQuery(inputs);
          break;

        case SummaryStatType.DistinctCannedRepliesDeleted:
          QueriesForCannedReplies.DistinctCannedRepliesDeletedQuery(inputs);
          break;

        case SummaryStatType.DistinctCannedRepliesInsertedIntoTickets:
          QueriesForCannedReplies.DistinctCannedRepliesInsertedIntoTicketsQuery(inputs);
          break;

        case SummaryStatType.CannedRepliesTimesUsed:
          QueriesForCannedReplies.CannedRepliesTimesUsedQuery(inputs);
          break;

        case SummaryStatType.CannedRepliesAgentsUsing:
          QueriesForCannedReplies.CannedRepliesAgentsUsingQuery(inputs);
          break;
        #endregion

        #region News Items

        // News item stats all dispatch to QueriesForNewsItems, covering edit-style counts plus
        // visitor and hit counts.
        case SummaryStatType.DistinctNewsItemsAdded:
          QueriesForNewsItems.DistinctNewsItemsAddedQuery(inputs);
          break;

        case SummaryStatType.DistinctNewsItemsEdited:
          QueriesForNewsItems.DistinctNewsItemsEditedQuery(inputs);
          break;

        case SummaryStatType.DistinctNewsItemsFlagged:
          QueriesForNewsItems.DistinctNewsItemsFlaggedQuery(inputs);
          break;

        case SummaryStatType.DistinctNewsItemsReviewed:
          QueriesForNewsItems.DistinctNewsItemsReviewedQuery(inputs);
          break;

        case SummaryStatType.DistinctNewsItemsDeleted:
          QueriesForNewsItems.DistinctNewsItemsDeletedQuery(inputs);
          break;

        case SummaryStatType.NewsItemVisitors:
          QueriesForNewsItems.NewsItemVisitorsQuery(inputs);
          break;

        case SummaryStatType.NewsItemHits:
          QueriesForNewsItems.NewsItemHitsQuery(inputs);
          break;
        #endregion

        #region Cost Estimates

        // Each cost stat comes in two forms, a money total and a seconds total. The seconds
        // helpers drop "Cost" from their names.
        case SummaryStatType.TotalTicketCost:
          QueriesForCostEstimates.TotalTicketCostQuery(inputs);
          break;

        case SummaryStatType.TotalTicketCostSeconds:
          QueriesForCostEstimates.TotalTicketSecondsQuery(inputs);
          break;

        case SummaryStatType.TotalChatCost:
          QueriesForCostEstimates.TotalChatCostQuery(inputs);
          break;

        case SummaryStatType.TotalChatCostSeconds:
          QueriesForCostEstimates.TotalChatSecondsQuery(inputs);
          break;
        #endregion

        #region Miscellaneous

        // Invitation stats dispatch to QueriesForGeneral, and the ignored-invites helper is named
        // TotalInviteIgnoredChatsQuery.
        case SummaryStatType.TotalInvitedChats:
          QueriesForGeneral.TotalInvitedChatsQuery(inputs);
          break;

        case SummaryStatType.TotalRejectedChats:
          QueriesForGeneral.TotalRejectedChatsQuery(inputs);
          break;

        case SummaryStatType.TotalInvitesIgnored:
          QueriesForGeneral.TotalInviteIgnoredChatsQuery(inputs);
          break;
        #endregion

        #region Surveys

        // Survey helper names carry no "Query" suffix, and SurveysOffered calls SurveyOffered in
        // the singular.
        case SummaryStatType.SurveyConversionRate:
          QueriesForSurveys.SurveyConversionRate(inputs);
          break;

        case SummaryStatType.SurveysAnswered:
          QueriesForSurveys.SurveysAnswered(inputs);
          break;

        case SummaryStatType.SurveysOffered:
          QueriesForSurveys.SurveyOffered(inputs);
          break;

        case SummaryStatType.SurveyAverageRating:
          QueriesForSurveys.SurveyAverageRating(inputs);
          break;
        #endregion

      }
      
      // Run the built query and total its rows into stat values
      var data = new IteratorData { inputs = inputs };
      
      // Hands the iterator and the fresh accumulator to QueryRunner together with the built SQL
      // text. The parameter list is passed as an array taken at this point.
      QueryRunner.ExecuteReader(StatValueRowTotalIterator, data, inputs.CurrentQuery.ToString(), inputs.CurrentParameters.ToArray());
      
      // Buckets come back in first-seen order, not sorted by key or date. The list is empty when
      // the query returns no rows, or when every row is skipped for a null value or an unassigned
      // ID.
      return data.stats;
    }
    #endregion //ByTotals
  }
}
