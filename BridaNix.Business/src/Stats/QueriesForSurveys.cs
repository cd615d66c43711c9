/*
 * Builds SQL text for survey statistics by appending to inputs.CurrentQuery: offer count, answered
 * count, the answered-to-offered percentage and the average rating. Each statistic covers offers
 * whose OfferedAt lies between @dtStart and @dtEnd. Every method first sets the column names on
 * inputs, then writes the select, from, join and where clauses, and ends by passing inputs to
 * QueriesBase.AddCommonWhereAndGroupBy. Those column names must use the same SD, SO, D, G and U
 * aliases that the joins declare, and the caller must bind @dtStart and @dtEnd.
 */
using BridaNix.Data;

namespace BridaNix.Business.Stats
{
  public class QueriesForSurveys
  {
    public static void SurveyConversionRate(QueryInput inputs)
    {
      // Prepare the query
      inputs.DateField = "SO.OfferedAt";

      // SD must match the alias the from clause below gives the survey definition table.
      inputs.SurveyIDField = "SD.SurveyDefinitionID";      

      inputs.CurrentQuery.Append("select ");
      // Optional extra columns go ahead of resultValue with a trailing comma; an empty Select
      // leaves resultValue as the only column.
      if (inputs.Select.Length > 0)
      {
        inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
      }
      // Answered offers divided by all offers in range, times 100. Both counts are cast to decimal
      // so the division does not truncate to an integer. Example: 3 answered out of 8 gives 37.50.
      // No offers in range gives null.
      inputs.CurrentQuery.Append("CAST(CAST(count(SO.AnsweredAt) as decimal(18,2)) / NULLIF(CAST(count(SD.SurveyDefinitionID) as decimal(18,2)), 0) * 100 as decimal(18,2)) as resultValue ");
      inputs.CurrentQuery.AppendFormat("from {0} SD ", SurveyDefinitionEntityBase.TableName);
      inputs.CurrentQuery.AppendFormat("inner join {0} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID ", SurveyOfferedEntityBase.TableName);
      inputs.CurrentQuery.Append("where SO.OfferedAt between @dtStart and @dtEnd ");
            

      // Called last because it appends after the where clause, which ends in a space so further
      // text can follow.
      QueriesBase.AddCommonWhereAndGroupBy(inputs);      
    }

    public static void SurveysAnswered(QueryInput inputs)
    {
      // Prepare the query
      inputs.DateField = "SO.OfferedAt";

      inputs.SurveyIDField = "SD.SurveyDefinitionID";

      inputs.CurrentQuery.Append("select ");
      if (inputs.Select.Length > 0)
      {
        inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
      }
      // count of a column skips nulls, so only offers with an AnsweredAt value are counted: 8
      // offers with 3 answered gives 3.
      inputs.CurrentQuery.Append("count(SO.AnsweredAt) as resultValue ");
      inputs.CurrentQuery.AppendFormat("from {0} SD ", SurveyDefinitionEntityBase.TableName);
      inputs.CurrentQuery.AppendFormat("inner join {0} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID ", SurveyOfferedEntityBase.TableName);
      inputs.CurrentQuery.Append("where SO.OfferedAt between @dtStart and @dtEnd ");


      QueriesBase.AddCommonWhereAndGroupBy(inputs);
    }

    public static void SurveyOffered(QueryInput inputs)
    {
      // Prepare the query
      inputs.DateField = "SO.OfferedAt";

      inputs.SurveyIDField = "SD.SurveyDefinitionID";

      inputs.CurrentQuery.Append("select ");
      if (inputs.Select.Length > 0)
      {
        inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
      }
      // The inner join yields one row per offer, so counting the definition ID counts offers, not
      // distinct surveys.
      inputs.CurrentQuery.Append("count(SD.SurveyDefinitionID) as resultValue ");
      inputs.CurrentQuery.AppendFormat("from {0} SD ", SurveyDefinitionEntityBase.TableName);
      inputs.CurrentQuery.AppendFormat("inner join {0} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID ", SurveyOfferedEntityBase.TableName);
      inputs.CurrentQuery.Append("where SO.OfferedAt between @dtStart and @dtEnd ");


      QueriesBase.AddCommonWhereAndGroupBy(inputs);
    }

    public static void SurveyAverageRating(QueryInput inputs)
    {
      // Prepare the query
      inputs.DateField = "SO.OfferedAt";
      
      inputs.SurveyIDField = "SD.SurveyDefinitionID";
      // The D, G and U aliases exist in the query only when the join for that filter is added
      // below.
      inputs.DepartmentIDField = "D.DepartmentID";
      inputs.GroupIDField = "G.GroupID";
      inputs.UserIDField = "U.UserID";

      inputs.CurrentQuery.Append("select ");
      if (inputs.Select.Length > 0)
      {
        inputs.CurrentQuery.AppendFormat("{0}, ", inputs.Select);
      }
      // avg skips null ratings; if no offer in range has a rating, the result is null.
      inputs.CurrentQuery.Append("avg(SO.Rating) as resultValue ");
      inputs.CurrentQuery.AppendFormat("from {0} SD ", SurveyDefinitionEntityBase.TableName);
      inputs.CurrentQuery.AppendFormat("inner join {0} SO on SO.SurveyDefinitionID = SD.SurveyDefinitionID ", SurveyOfferedEntityBase.TableName);
      inputs.CurrentQuery.AppendFormat("inner join {0} SOUC on SOUC.SurveyOfferedUserContextID = SO.SurveyOfferedUserContextID ", SurveyOfferedUserContextEntityBase.TableName);

      if (inputs.DepartmentID != null || inputs.GroupID != null)
      {
        // Left outer joins keep a context that has only a ticket or only a chat, so either one can
        // supply the department or group.
        inputs.CurrentQuery.AppendFormat("left outer join {0} T on T.TicketID = SOUC.TicketID ", TicketEntityBase.TableName);
        inputs.CurrentQuery.AppendFormat("left outer join {0} C on C.ChatID = SOUC.ChatID ", ChatEntityBase.TableName);
      }
      if (inputs.DepartmentID != null)
      {
        // Matches the department of either the ticket or the chat; the inner join drops rows where
        // neither matches.
        inputs.CurrentQuery.AppendFormat("inner join {0} D on D.DepartmentID = T.DepartmentID or D.DepartmentID = C.DepartmentID ", DepartmentEntityBase.TableName);
      }
      if (inputs.GroupID != null)
      {
        inputs.CurrentQuery.AppendFormat("inner join {0} G on G.GroupID = T.GroupID or C.GroupID = G.GroupID ", GroupEntityBase.TableName);
      }

      if (inputs.UserID != null)
      {
        inputs.CurrentQuery.AppendFormat("inner join {0} U on SOUC.UserID = U.UserID ", UserEntityBase.TableName);
      }

      inputs.CurrentQuery.Append("where SO.OfferedAt between @dtStart and @dtEnd ");


      QueriesBase.AddCommonWhereAndGroupBy(inputs);
    }    
  }
}
