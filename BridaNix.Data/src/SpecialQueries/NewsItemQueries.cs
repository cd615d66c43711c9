using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace BridaNix.Data.SpecialQueries
{
    /// <summary>
    /// Builds the news item search SQL from a NewsItemSearchParameters object and returns one page
    /// of the matching items, newest event first.
    /// </summary>
    public class NewsItemQueries
    {
        /// <summary>
        /// Each set flag must match; the event dates bound EventDateUTC, both ends included. A brand
        /// keeps the items shown in all brands and those linked to it. News items have no search
        /// index, so each word of the search text must appear in the subject, a summary or the body.
        /// totalItems counts all matches, at most MaxResults.
        /// </summary>
        public static List<NewsItemEntity> AdvancedSearch(NewsItemSearchParameters inputs, int pageIndex, int pageSize, out int totalItems)
        {
            StringBuilder where = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            AddFlag(where, "IsDeleted", inputs.IsDeleted);
            AddFlag(where, "IsDraft", inputs.IsDraft);
            AddFlag(where, "IsFlaggedForReview", inputs.IsFlaggedForReview);
            AddFlag(where, "IsPrivate", inputs.IsPrivate);

            if (inputs.EventDateStartUTC.HasValue)
            {
                where.Append(" and N.EventDateUTC >= @dtstart");
                parameters.Add(new SqlParameter("@dtstart", inputs.EventDateStartUTC.Value));
            }
            if (inputs.EventDateEndUTC.HasValue)
            {
                where.Append(" and N.EventDateUTC <= @dtstop");
                parameters.Add(new SqlParameter("@dtstop", inputs.EventDateEndUTC.Value));
            }
            if (inputs.BrandId.HasValue)
            {
                where.AppendFormat(" and (N.DisplayInAllBrands = 1 or exists (select * from {0} NB where NB.NewsItemID = N.NewsItemID and NB.BrandID = @brandid))", NewsItemBrandEntity.TableName);
                parameters.Add(new SqlParameter("@brandid", inputs.BrandId.Value));
            }
            if (!string.IsNullOrEmpty(inputs.SearchString_StorageOnly))
            {
                string[] words = inputs.SearchString_StorageOnly.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < words.Length; i++)
                {
                    where.AppendFormat(" and (N.Subject like @word{0} or N.SummaryShort like @word{0} or N.SummaryLong like @word{0} or N.Body like @word{0})", i);
                    parameters.Add(new SqlParameter("@word" + i, "%" + words[i] + "%"));
                }
            }
            if (where.Length > 4)
                where.Remove(0, 5);

            long skip = Math.Min((long)pageIndex * pageSize, int.MaxValue);
            long take = pageSize;
            if (inputs.MaxResults.HasValue)
                take = Math.Max(0, Math.Min(take, inputs.MaxResults.Value - skip));
            List<NewsItemEntity> items = NewsItemEntity.GetListByRange((int)skip, (int)take, "N.*", NewsItemEntity.TableName + " N", "N.EventDateUTC desc, N.NewsItemID desc", where.ToString(), out totalItems, parameters.ToArray());
            if (inputs.MaxResults.HasValue)
                totalItems = Math.Min(totalItems, inputs.MaxResults.Value);
            return items;
        }

        private static void AddFlag(StringBuilder where, string column, bool? value)
        {
            if (value.HasValue)
                where.AppendFormat(" and N.{0} = {1}", column, value.Value ? 1 : 0);
        }
    }
}
