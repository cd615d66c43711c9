/*
 * Runs LIKE searches on the user table and returns UserEntity lists, sorting by a caller-supplied
 * ORDER BY clause only when it matches a strict pattern of column names. The search text always
 * goes in as a SQL parameter. The sort text, which is concatenated into the SQL, goes through
 * SafeOrderBy, which falls back to a fixed column.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Web;
using EvbeDex.Data;

namespace BridaNix.Data.SpecialQueries
{
    public class UserQueries
    {
        /// <summary>
        /// Matches one or more comma-separated identifiers, each optionally in brackets and
        /// followed by asc or desc. For example, "UserName desc, [DisplayName]" matches, while
        /// "UserName; drop" and "1" do not.
        /// </summary>
        private static readonly Regex OrderByPattern = new Regex(@"^\s*\[?[A-Za-z_][A-Za-z0-9_]*\]?(\s+(asc|desc))?(\s*,\s*\[?[A-Za-z_][A-Za-z0-9_]*\]?(\s+(asc|desc))?)*\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Returns orderby unchanged if it matches; a null or non-matching value gives the
        /// fallback.
        /// </summary>
        internal static string SafeOrderBy(string orderby, string fallback)
        {
            if (orderby != null && OrderByPattern.IsMatch(orderby))
                return orderby;
            return fallback;
        }

        /// <summary>
        /// Performs a special query to search User.UserName
        /// </summary>
        /// <param name="searchString">Search string</param>
        /// <returns>List of User's</returns>
        public static List<UserEntity> SearchByUsername(string searchString, string orderby)
        {
            // The search text is wrapped in % so that it matches anywhere in UserName. A null
            // searchString becomes "%%", which matches every non-null name.
            return UserEntityBase.GetListFromQuery("select * from " + UserEntity.TableName + " where UserName like @ss order by " + SafeOrderBy(orderby, "UserName"), new SqlParameter[] { new SqlParameter("@ss", "%" + searchString + "%") });
        }

        /// <summary>
        /// Performs a special query to search User.DisplayName
        /// </summary>
        /// <param name="searchString">Search string</param>
        /// <returns>List of User's</returns>
        public static List<UserEntity> SearchByDisplayName(string searchString, string orderby)
        {
            // This works the same as SearchByUsername but on DisplayName, and sorts by DisplayName
            // by default.
            return UserEntityBase.GetListFromQuery("select * from " + UserEntity.TableName + " where DisplayName like @ss order by " + SafeOrderBy(orderby, "DisplayName"), new SqlParameter[] { new SqlParameter("@ss", "%" + searchString + "%") });
        }
    }
}
