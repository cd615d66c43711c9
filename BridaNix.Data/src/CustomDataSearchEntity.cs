/*
 * Wraps the generated CustomDataSearchEntityBase so that QueryType reads and writes as a
 * QueryTypes enum over the stored int. It also maps each type to a fixed key string and exposes
 * the protected row delete as a public static method.
 */
using System;

namespace BridaNix.Data
{

    [Serializable]
    public class CustomDataSearchEntity : CustomDataSearchEntityBase
    {
        public enum QueryTypes
        {
            NotSet = 0,
            HttpGet = 1,
            SqlQuery = 2
        }
        public new QueryTypes QueryType
        {
            // Any stored int without a named member casts to an unnamed enum value, and
            // GetQueryTypeName turns that value into an empty string.
            get { return (QueryTypes)base.QueryType; }
            set { base.QueryType = (int)value; }
        }

        public string QueryTypeString
        {
            get { return GetQueryTypeName(this.QueryType); }
        }

        public static string GetQueryTypeName(QueryTypes dt)
        {
            switch(dt)
            {
				case QueryTypes.SqlQuery:
					return "~CustomDataQueryTypes_SqlQuery";
				case QueryTypes.HttpGet:
					return "~CustomDataQueryTypes_HttpGet";
				default:
					// NotSet and any unnamed value fall through to an empty string.
					return "";
            }
        }

        public static void PurgeFromDatabase(int id)
        {
            Delete(id);
        }
    }

}
