using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Interface
{
    /// <summary>
    /// Object in charge of generating valid <see cref="HGDataColumn"/> based on the set of attributes and values specified
    /// </summary>
    [Serializable]
    public class GridColumnConfig
    {
        /// <summary>
        /// The constructor for BridaNix.HelperClasses.Interface.GridColumnConfig
        /// </summary>
        public GridColumnConfig()
        {}

        /// <summary>
        /// The attributes of the column.
        /// Supported attributes are:
        /// CssClass (string): The css class to use for the cell
        /// DashOnEmpty (bool): true to show a blank if the cell content is empty
        /// DashString (string): The string to use to represent a Dash
        /// DataFormatString (string): The .Net format string to use in displaying the column content
        /// Width, DesiredWidth (unit): The desired minimum width of the column
        /// MaxWidth (unit): The maximum width of the column
        /// Sort (string): The sort expression to use, with " asc" and " desc" appended for the ascending and descending direction
        /// SortOrderAsc, SortOrderDesc, SortOrderDefault (string): The sort orders of the column
        /// FooterText (string): The text to show in the footer of the column
        /// Align, HorizontalAlign (string): The horizontal alignment of the column can be one of (Left, Right, Center, Justify)
        /// HTMLEncode (bool): True to encode HTML
        /// ImageUrlField (string, image column only): The data row field to use as the column image source
        /// ImageUrlFormatString (string, image column only): The .Net format string to use in displaying the image url
        /// InsertWBRs (bool): True to insert WBRs
        /// NoWrap (bool): True to not wrap
        /// Visible (bool): True if visible
        /// SortingEnabled (bool): True to allow sorting of the column
        /// resolution (string, timespan column only): The resolution of the timespan values, either Seconds or Minutes
        /// NavigateTarget (string, link column only): The target window of the link
        /// NavigateUrlFormatString (string, link column only): The .net format string to use in creating the link if it is manually being created
        /// NavigateUrlField (string, link column only): The data row field to use as the link source if it is hard coded in the datafield
        /// </summary>
        public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The internal ID of the column
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// The text to show in the column header
        /// </summary>
        public string HeaderText
        {
            get;
            set;
        }

        /// <summary>
        /// The data row field to use as the content of the cells for the column
        /// </summary>
        public string DataField
        {
            get;
            set;
        }

        /// <summary>
        /// The type of column to create.
        /// Can be one of the following:
        /// String: A text column
        /// Number: A number column
        /// DateTime: A datetime column
        /// Link: A hyperlink column
        /// TimeSpan: A timespan column
        /// Image: An image column
        /// </summary>
        public string Type
        {
            get;
            set;
        }

        /// <summary>
        /// True to default this column to being visible
        /// </summary>
        public bool IsSelected
        {
            get; 
            set;
        }

        /// <summary>
        /// True if this column is part of the default grid generation
        /// </summary>
        public bool IsDefault
        {
            get;
            set;
        }

        /// <summary>
        /// Get the HTML to show the checkbox for whether this column is visible or not
        /// </summary>
        /// <param name="key">The key to uniquely identify the column</param>
        /// <returns>The html to output for the column checkbox</returns>
        public string GetCheckboxHtml(string key)
        {
            // {1} is the key used in both name and id. With key "5" and IsSelected true, this
            // gives name and id "chk_column_5" plus checked="checked".
            string html = string.Format("<input type=\"checkbox\" name=\"chk_column_{1}\" id=\"chk_column_{1}\" {0}></input>", IsSelected ? "checked=\"checked\"" : "", key);

            return html;
        }

        /// <summary>
        /// Generate the data column to match the specified attributes
        /// </summary>
        /// <returns>The generated data column</returns>
        public HGDataColumn Generate()
        {
            HGDataColumn column = null;

            // Type is matched case-insensitively. An unrecognized Type yields null.
            switch (Type.ToLowerInvariant())
            {
                case "string":
                    column = CreateStringColumn();
                    break;
                case "image":
                    column = CreateImageColumn();
                    break;
                case "number":
                    column = CreateNumberColumn();
                    break;
                case "link":
                    column = CreateLinkColumn();
                    break;
                case "datetime":
                    column = CreateDateTimeColumn();
                    break;
                case "timespan":
                    column = CreateTimeSpanColumn();
                    break;
            }

            if (column != null)
            {
                // Header text and data field are applied only when a column was created.
                column.HeaderText = HeaderText;
                column.DataField = DataField;
            }

            return column;
        }

        private HGDataColumn CreateStringColumn()
        {
            // Initializer defaults apply first, so any matching attribute overrides them.
            var column = new HGDataColumn
            {
                DashOnEmpty = true,
                HorizontalAlign = HorizontalAlign.Left,
                HtmlEncode = true
            };

            foreach (var attr in Attributes)
            {
                SetBaseAttribute(attr, column);
            }

            return column;
        }

        private HGDataColumn CreateImageColumn()
        {
            var column = new HGImageColumn();

            foreach (var attr in Attributes)
            {
                SetBaseAttribute(attr, column);
            }

            // A "#/" prefix is replaced by the selected skin's virtual path: "#/img/a.gif" becomes
            // SelectedSkinVPath + "img/a.gif". A bare "#/" is left as it is.
            if (column.ImageUrlFormatString.StartsWith("#/") && column.ImageUrlFormatString.Length > 2)
            {
                column.ImageUrlFormatString = UserHelper.SelectedSkinVPath + column.ImageUrlFormatString.Substring(2);
            }

            return column;
        }

        private HGDataColumn CreateNumberColumn()
        {
            var column = new HGNumberColumn
            {
                DashOnEmpty = true,
                DashOnZero = true,
                HorizontalAlign = HorizontalAlign.Center
            };

            foreach (var attr in Attributes)
            {
                SetBaseAttribute(attr, column);
            }

            return column;
        }

        private HGDataColumn CreateDateTimeColumn()
        {
            // Dates are shown in the management user's time zone.
            var column = new HGDateTimeColumn
            {
                DashOnEmpty = true,
                DashOnZero = true,
                HorizontalAlign = HorizontalAlign.Center,
                TimeZone = UserHelper.ManagementUser.TimeZone
            };

            foreach (var attr in Attributes)
            {
                SetBaseAttribute(attr, column);
            }

            return column;
        }

        private HGDataColumn CreateTimeSpanColumn()
        {
            // Resolution starts as Seconds. An unrecognized resolution value leaves it unchanged.
            var column = new HGTimeSpanColumn("", "", HGTimeSpanColumn.Resolutions.Seconds)
            {
                DashOnEmpty = true,
                DashOnZero = true,
                HorizontalAlign = HorizontalAlign.Center
            };

            foreach (var attr in Attributes)
            {
                // Common keys go through SetBaseAttribute, which ignores keys it does not know, so
                // resolution is handled here.
                SetBaseAttribute(attr, column);
                
                switch (attr.Key.ToLowerInvariant())
                {
                    case "resolution":
                        switch (attr.Value.ToLowerInvariant())
                        {
                            case "seconds":
                                column.Resolution = HGTimeSpanColumn.Resolutions.Seconds;
                                break;
                            case "minutes":
                                column.Resolution = HGTimeSpanColumn.Resolutions.Minutes;
                                break;
                        }
                        break;
                }
            }

            return column;
        }

        private HGDataColumn CreateLinkColumn()
        {
            // Defaults are "{0}" as the URL format, so the cell value is used as the link, and
            // "_blank" as the target.
            var column = new HGLinkColumn
            {
                DashOnEmpty = true,
                NavigateTarget = "_blank",
                NavigateUrlFormatString = "{0}",
                HorizontalAlign = HorizontalAlign.Left,
                HtmlEncode = true
            };

            foreach (var attr in Attributes)
            {
                SetBaseAttribute(attr, column);
                // Link-only keys are read after the common ones. SetBaseAttribute ignores them.
                switch (attr.Key.ToLowerInvariant())
                {
                    case "navigatetarget":
                        column.NavigateTarget = attr.Value;
                        break;
                    case "navigateurlfield":
                        column.NavigateUrlField = attr.Value;
                        break;
                    case "navigateurlformatstring":
                        column.NavigateUrlFormatString = attr.Value;
                        break;
                }
            }

            return column;
        }

        private void SetBaseAttribute(KeyValuePair<string, string> attr, HGDataColumn dc)
        {
            // Keys are compared in lower case. Unknown keys are ignored without error.
            string temp = attr.Key.ToLowerInvariant();

            switch (temp)
            {
                case "cssclass":
                    dc.CssClass = attr.Value;
                    break;
                case "dashonempty":
                    // bool.TryParse writes false when parsing fails, so a value such as "yes"
                    // turns the flag off rather than keeping the default. The same holds for the
                    // other bool attributes.
                    bool.TryParse(attr.Value, out dc.DashOnEmpty);
                    break;
                case "dashstring":
                    dc.DashString = attr.Value;
                    break;
                case "dataformatstring":
                    dc.DataFormatString = attr.Value;
                    break;
                // Width and DesiredWidth both set MinWidth. If both are present, whichever the
                // dictionary enumerates later wins. Unit.Parse throws on an unparsable value such
                // as "wide".
                case "width":
                    dc.MinWidth = Unit.Parse(attr.Value);
                    break;
                case "maxwidth":
                    dc.MaxWidth = Unit.Parse(attr.Value);
                    break;
                case "desiredwidth":
                    dc.MinWidth = Unit.Parse(attr.Value);
                    break;
                case "sort":
                    // Sort "Name" enables sorting with "Name asc" and "Name desc".
                    dc.EnableSorting(attr.Value + " asc", attr.Value + " desc");
                    break;
                case "footertext":
                    dc.FooterText = attr.Value;
                    break;
                case "align":
                case "horizontalalign":
                    // An unrecognized alignment keeps the column's current alignment.
                    switch (attr.Value.ToLowerInvariant())
                    {
                        case "left":
                            dc.HorizontalAlign = HorizontalAlign.Left;
                            break;
                        case "right":
                            dc.HorizontalAlign = HorizontalAlign.Right;
                            break;
                        case "center":
                            dc.HorizontalAlign = HorizontalAlign.Center;
                            break;
                        case "justify":
                            dc.HorizontalAlign = HorizontalAlign.Justify;
                            break;
                        default:
                            break;
                    }
                    break;
                case "htmlencode":
                    bool.TryParse(attr.Value, out dc.HtmlEncode);
                    break;
                // This key is only meaningful on image columns. On other column types the cast
                // yields null.
                case "imageurlfield":
                    (dc as HGImageColumn).ImageUrlField = attr.Value;
                    break;
                case "imageurlformatstring":
                    (dc as HGImageColumn).ImageUrlFormatString = attr.Value;
                    break;
                case "insertwbrs":
                    bool.TryParse(attr.Value, out dc.InsertWBRs);
                    break;
                case "nowrap":
                    bool.TryParse(attr.Value, out dc.NoWrap);
                    break;
                case "visible":
                    bool.TryParse(attr.Value, out dc.Visible);
                    break;
                case "sortingenabled":
                    bool.TryParse(attr.Value, out dc.SortingEnabled);
                    break;
                case "sortorderasc":
                    dc.SortOrderAsc = attr.Value;
                    break;
                case "sortorderdesc":
                    dc.SortOrderDesc = attr.Value;
                    break;
                case "sortorderdefault":
                    dc.SortOrderDefault = attr.Value;
                    break;
                default:
                    break;
            }
        }
    }
}
