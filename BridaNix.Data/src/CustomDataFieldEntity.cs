/*
 * Gives the stored custom data field a typed view of its integer DataType, a display name that
 * goes through the resource manager when it starts with "@", and a fixed key string for each data
 * type. Static helpers delete a field by ID and list fields filtered on the IsGlobal column,
 * optionally ordered. They build a select statement and hand it to GetListFromQuery, which turns
 * the rows into entities. Clone copies the listed properties into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

using System.Xml.Serialization;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace BridaNix.Data
{
    [Serializable]
    public class CustomDataFieldEntity : CustomDataFieldEntityBase
    {
        public const string SpecialMapping_UserDisplayName = "UserDisplayName";
        public const string SpecialMapping_UserEmailAddress = "UserEmailAddress";
        public bool IgnoreDefaultValue;

        /// <summary>
        /// A DisplayName beginning with "@" is passed whole, "@" included, to the global resource
        /// lookup, and the result of that lookup is returned. Any other name is returned as it is.
        /// </summary>
        public string TranslatedDisplayName
        {
            get
            {
                return (DisplayName.StartsWith("@") ? EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(DisplayName) : DisplayName);
            }
        }

        /// <summary>
        /// These integers are what the base DataType property holds, so renumbering a member
        /// changes the meaning of every row already stored with that number.
        /// </summary>
        public enum DataTypes : int
        {
            NotSet = 0,
            SingleLineText = 1,
            MultipleLineText = 2,
            Choice = 3,
            ChoiceWithFillIn = 4,
            Number = 5,
            Date = 6,
            Time = 7,
            DateTime = 8,
            Boolean = 9,
            URL = 10,
            PictureURL = 11,
        }

        /// <summary>
        /// The int-to-enum cast does not validate. A stored 12 becomes (DataTypes)12, and
        /// GetDataTypeName maps that to an empty string.
        /// </summary>
        public DataTypes DataType
        {
            get { return (DataTypes)base.DataType; }
            set { base.DataType = (int)value; }
        }

        public string DataTypeName
        {
            get
            {
                return GetDataTypeName(DataType);
            }
        }

        /// <summary>
        /// Returns one fixed key string for each defined type other than NotSet. The default branch
        /// returns "" for NotSet and for any undefined value.
        /// </summary>
        public static string GetDataTypeName(DataTypes dt)
        {
            switch (dt)
            {
                default:
                    {
                        return "";
                    }
                case DataTypes.SingleLineText:
                    {
                        return "~CustomDataColumnDataTypes_SingleLineText";
                    }
                case DataTypes.MultipleLineText:
                    {
                        return "~CustomDataColumnDataTypes_MultipleLineText";
                    }
                case DataTypes.Choice:
                    {
                        return "~CustomDataColumnDataTypes_Choice";
                    }
                case DataTypes.ChoiceWithFillIn:
                    {
                        return "~CustomDataColumnDataTypes_ChoiceWithFillIn";
                    }
                case DataTypes.Number:
                    {
                        return "~CustomDataColumnDataTypes_Number";
                    }
                case DataTypes.Date:
                    {
                        return "~CustomDataColumnDataTypes_Date";
                    }
                case DataTypes.Time:
                    {
                        return "~CustomDataColumnDataTypes_Time";
                    }
                case DataTypes.DateTime:
                    {
                        return "~CustomDataColumnDataTypes_DateTime";
                    }
                case DataTypes.Boolean:
                    {
                        return "~CustomDataColumnDataTypes_Boolean";
                    }
                case DataTypes.URL:
                    {
                        return "~CustomDataColumnDataTypes_URL";
                    }
                case DataTypes.PictureURL:
                    {
                        return "~CustomDataColumnDataTypes_PictureURL";
                    }
            }
        }

        /// <summary>
        /// Purges the specified column from the database.
        /// NOTE: This does not check any referential integrity issues!
        /// </summary>
        /// <param name="id">The ID that identifies the field to delete from the database</param>
        public static void PurgeFromDatabase(int id)
        {
            // Deletes only by the field ID. Rows elsewhere that refer to this field are left
            // alone.
            CustomDataFieldEntityBase.Delete(id);
        }

        /// <summary>
        /// Returns all the custom fields that are non-global (specific to each department).
        /// </summary>
        public static List<CustomDataFieldEntity> GetAllNonGlobalFields()
        {
            // An empty orderBy adds no order clause, so rows come back in whatever order the
            // database returns them.
            return GetAllNonGlobalFields(string.Empty);
        }

        /// <summary>
        /// Returns all the custom fields that are non-global (specific to each department).
        /// </summary>
        public static List<CustomDataFieldEntity> GetAllNonGlobalFields(string orderBy)
        {
            return GetAllByGlobal(false, orderBy);
        }

        /// <summary>
        /// Returns all the custom fields that are global (applies to all departments).
        /// </summary>
        public static List<CustomDataFieldEntity> GetAllGlobalFields(string orderby)
        {
            return GetAllByGlobal(true, orderby);
        }

        /// <summary>
        /// Returns all the custom fields that are global (applies to all departments).
        /// </summary>
        public static List<CustomDataFieldEntity> GetAllGlobalFields()
        {
            return GetAllByGlobal(true, string.Empty);
        }

        /// <summary>
        /// Get all the global or non-global fields.
        /// </summary>
        private static List<CustomDataFieldEntity> GetAllByGlobal(bool isGlobal, string orderBy)
        {
            // The boolean is turned into text by ToIntString and placed straight into the query
            // text, which then filters on the IsGlobal column.
            string query = string.Format("select * from {0} where IsGlobal = {1}", CustomDataFieldEntity.TableName, isGlobal.ToIntString());

            // Null and empty orderBy are treated alike, and the text is appended as given after
            // "order by".
            if (!String.IsNullOrEmpty(orderBy))
            {
                query += string.Format(" order by {0}", orderBy);
            }
            return GetListFromQuery(query);
        }

        /// <summary>
        /// Cloning a custom data field
        /// </summary>
        public CustomDataFieldEntity Clone()
        {
            // CustomFieldID is copied too, so the clone carries the same ID as the source. The
            // string properties are copied as references, which is harmless because strings are
            // immutable.
            return new CustomDataFieldEntity()
            {
                CustomFieldID = this.CustomFieldID,
                DataType = this.DataType,
                DefaultValue = this.DefaultValue,
                DisplayName = this.DisplayName,
                IgnoreDefaultValue = this.IgnoreDefaultValue,
                IsGlobal = this.IsGlobal,
                Options = this.Options,
                SpecialMapping = this.SpecialMapping
            };
        }
    }
}
