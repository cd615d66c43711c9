using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.Common;

// Extension methods of the base library on framework types. They stand in the global namespace
// so that every file sees them, whatever namespaces it imports. The "Invariant" comparisons
// use the invariant culture and ignore case.

/// <summary>
/// Extensions of string.
/// </summary>
public static class String_ExtensionMethods
{
    /// <summary>
    /// True for null and "".
    /// </summary>
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True unless null or "".
    /// </summary>
    public static bool HasValue(this string value)
    {
        return !string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True when something other than white space is left.
    /// </summary>
    public static bool HasValueTrimmed(this string value)
    {
        return !string.IsNullOrWhiteSpace(value);
    }

    /// <summary>
    /// Compares without regard to case; two nulls are equal.
    /// </summary>
    public static bool EqualsInvariant(this string value, string other)
    {
        return string.Equals(value, other, StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool StartsWithInvariant(this string value, string start)
    {
        return value.StartsWith(start, StringComparison.InvariantCultureIgnoreCase);
    }

    public static bool EndsWithInvariant(this string value, string end)
    {
        return value.EndsWith(end, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// True when part occurs in value, whatever the case. Throws for a null value or part, as
    /// string.Contains does; ContainsInvariantSafe does not.
    /// </summary>
    public static bool ContainsInvariant(this string value, string part)
    {
        return value.IndexOf(part, StringComparison.InvariantCultureIgnoreCase) >= 0;
    }

    /// <summary>
    /// ContainsInvariant that gives false when value or part is null.
    /// </summary>
    public static bool ContainsInvariantSafe(this string value, string part)
    {
        return value != null && part != null && value.ContainsInvariant(part);
    }

    public static int IndexOfInvariant(this string value, string part)
    {
        return value.IndexOf(part, StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Splits at any of the separators and trims each part; empty parts are kept.
    /// </summary>
    public static string[] SplitAndTrim(this string value, params char[] separators)
    {
        return value.SplitAndTrim(StringSplitOptions.None, separators);
    }

    /// <summary>
    /// Splits at any of the separators and trims each part; with RemoveEmptyEntries, parts
    /// that are empty once trimmed are left out. A null value gives no parts.
    /// </summary>
    public static string[] SplitAndTrim(this string value, StringSplitOptions options, params char[] separators)
    {
        if (value == null)
            return new string[0];
        var parts = new List<string>();
        foreach (string part in value.Split(separators))
        {
            string trimmed = part.Trim();
            if (trimmed.Length > 0 || options != StringSplitOptions.RemoveEmptyEntries)
                parts.Add(trimmed);
        }
        return parts.ToArray();
    }

    /// <summary>
    /// The value, or the "not available" text ("@NA") when it is null or "".
    /// </summary>
    public static string ToStringOrNA(this string value)
    {
        return string.IsNullOrEmpty(value) ? ResourceManager.GetGlobalResourceString("@NA") : value;
    }

    /// <summary>
    /// The strings with separator between them: { "a", "b" }.Join(",") gives "a,b".
    /// </summary>
    public static string Join(this string[] values, string separator)
    {
        return string.Join(separator, values);
    }

    /// <summary>
    /// Reads back an object written by SerializeToBase64.
    /// </summary>
    public static T DeserializeFromBase64<T>(this string value)
    {
        using (var stream = new MemoryStream(Convert.FromBase64String(value)))
            return (T)new BinaryFormatter().Deserialize(stream);
    }
}

/// <summary>
/// Extensions of any object.
/// </summary>
public static class Object_ExtensionMethods
{
    /// <summary>
    /// Writes a serializable object as Base64 text, e.g. to keep it in a string field.
    /// </summary>
    public static string SerializeToBase64<T>(this T value)
    {
        using (var stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, value);
            return Convert.ToBase64String(stream.ToArray());
        }
    }

    /// <summary>
    /// Calls action for each item in turn.
    /// </summary>
    public static void Each<T>(this IEnumerable<T> items, Action<T> action)
    {
        foreach (T item in items)
            action(item);
    }

    /// <summary>
    /// The value stored under key, or defaultValue when there is none.
    /// </summary>
    public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
    {
        TValue value;
        return key != null && dictionary.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static string ToInvariantString(this double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "1" for true and "0" for false, as SQL writes bits.
    /// </summary>
    public static string ToIntString(this bool value)
    {
        return value ? "1" : "0";
    }
}

/// <summary>
/// Extensions of DateTime and TimeSpan.
/// </summary>
public static class DateTime_ExtensionMethods
{
    /// <summary>
    /// The short date and the short time of the current culture, e.g. "5/1/2024 3:07 PM"; with
    /// includeSeconds the long time is used ("3:07:45 PM").
    /// </summary>
    public static string ToShortDateAndTimeString(this DateTime value, bool includeSeconds = false)
    {
        return value.ToShortDateString() + " " + (includeSeconds ? value.ToLongTimeString() : value.ToShortTimeString());
    }

    /// <summary>
    /// The date as RSS writes it (RFC 822), taken as UTC: "Wed, 01 May 2024 15:07:45 GMT".
    /// </summary>
    public static string ToRSSFeedString(this DateTime utc)
    {
        return utc.ToString("ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " GMT";
    }

    /// <summary>
    /// A duration as a clock reads it: "02:05" (hours and minutes). showSeconds adds the seconds
    /// ("02:05:09"); showDays writes whole days in front ("1.02:05"), else the hours run on
    /// past 24 ("26:05"); without showHours, the hours are left out while there are none
    /// ("05:09"). Negative durations start with "-".
    /// </summary>
    public static string ToDurationString(this TimeSpan value, bool showHours = true, bool showDays = true, bool showSeconds = false)
    {
        TimeSpan span = value.Duration();
        long hours = showDays ? span.Hours : (long)Math.Floor(span.TotalHours);
        var sb = new System.Text.StringBuilder();
        if (value < TimeSpan.Zero)
            sb.Append('-');
        if (showDays && span.Days > 0)
            sb.Append(span.Days.ToString(CultureInfo.InvariantCulture)).Append('.');
        if (showHours || hours > 0 || (showDays && span.Days > 0))
            sb.Append(hours.ToString("00", CultureInfo.InvariantCulture)).Append(':');
        sb.Append(span.Minutes.ToString("00", CultureInfo.InvariantCulture));
        if (showSeconds)
            sb.Append(':').Append(span.Seconds.ToString("00", CultureInfo.InvariantCulture));
        return sb.ToString();
    }
}

/// <summary>
/// Extensions of web request and control types.
/// </summary>
public static class Web_ExtensionMethods
{
    /// <summary>
    /// The query string value name as a number, or null when it is missing or not a number.
    /// </summary>
    public static int? QueryInt(this HttpRequest request, string name)
    {
        int value;
        return int.TryParse(request.QueryString[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
    }

    public static int QueryInt(this HttpRequest request, string name, int defaultValue)
    {
        return request.QueryInt(name) ?? defaultValue;
    }

    /// <summary>
    /// The query string value name as a flag ("true", "false", "1" or "0", any case), or null
    /// when it is missing or none of these.
    /// </summary>
    public static bool? QueryBool(this HttpRequest request, string name)
    {
        string text = request.QueryString[name];
        if (text == null)
            return null;
        text = text.Trim();
        if (text == "1")
            return true;
        if (text == "0")
            return false;
        bool value;
        return bool.TryParse(text, out value) ? value : (bool?)null;
    }

    public static bool QueryBool(this HttpRequest request, string name, bool defaultValue)
    {
        return request.QueryBool(name) ?? defaultValue;
    }

    /// <summary>
    /// The query string value name as a Guid, or null when it is missing or not a Guid.
    /// </summary>
    public static Guid? QueryGuid(this HttpRequest request, string name)
    {
        Guid value;
        return Guid.TryParse(request.QueryString[name], out value) ? value : (Guid?)null;
    }

    /// <summary>
    /// Adds an item with the given text and value and returns it; the value is written with the
    /// invariant culture.
    /// </summary>
    public static ListItem Add<T>(this ListItemCollection items, string text, T value)
    {
        var item = new ListItem(text, Convert.ToString(value, CultureInfo.InvariantCulture));
        items.Add(item);
        return item;
    }

    /// <summary>
    /// Fills the list from items: each item's textField property is shown and its valueField
    /// property is the entry's value.
    /// </summary>
    public static void QuickBind(this ListControl list, IEnumerable items, string textField, string valueField)
    {
        list.DataSource = items;
        list.DataTextField = textField;
        list.DataValueField = valueField;
        list.DataBind();
    }

    /// <summary>
    /// Adds a SQL parameter; null becomes DBNull.
    /// </summary>
    public static void Add(this List<SqlParameter> parameters, string name, object value)
    {
        parameters.Add(new SqlParameter(name, value ?? DBNull.Value));
    }
}

/// <summary>
/// Reading columns by name from a data reader; a column that is NULL gives the default given.
/// </summary>
public static class IDataReader_ExtensionMethods
{
    public static int ReadInt32(this IDataReader reader, string column, int defaultValue = 0)
    {
        return System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadInt32(reader, column, defaultValue);
    }

    public static bool ReadBool(this IDataReader reader, string column, bool defaultValue = false)
    {
        return System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadBool(reader, column, defaultValue);
    }

    public static string ReadString(this IDataReader reader, string column, string defaultValue = null)
    {
        return System.Data.IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25.ReadString(reader, column, defaultValue);
    }
}

namespace System.Data
{
    /// <summary>
    /// The data reader helpers under the name some callers give in full.
    /// </summary>
    public static class IDataReader_ExtensionMethods7BCA73B06BAB478aA3AC6AC60979BA25
    {
        public static int ReadInt32(IDataReader reader, string column, int defaultValue = 0)
        {
            object value = reader[column];
            return value == null || value is DBNull ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static bool ReadBool(IDataReader reader, string column, bool defaultValue = false)
        {
            object value = reader[column];
            return value == null || value is DBNull ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static string ReadString(IDataReader reader, string column, string defaultValue = null)
        {
            object value = reader[column];
            return value == null || value is DBNull ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

namespace System.Web.UI
{
    /// <summary>
    /// Extensions of control collections. They stand in System.Web.UI, not in the global namespace,
    /// so that a project without System.Web still reaches LINQ's All.
    /// </summary>
    public static class ControlCollection_ExtensionMethods
    {
        /// <summary>
        /// Every control below the collection's owner, at any depth, each before its own
        /// children. The walk is lazy: each enumeration sees the control tree as it is then.
        /// </summary>
        public static IEnumerable<Control> All(this ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                yield return control;
                foreach (Control child in control.Controls.All())
                    yield return child;
            }
        }
    }
}
