/*
 * Holds the settings of a linkable report column: the column it applies to, a target URL, an image
 * URL, a linked id and URL format objects. The class has no behavior beyond get and set.
 */
using System.Web.UI.WebControls;

namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// Holds information regarding a linkable column
    /// </summary>
    public class LinkColumn
    {
        #region Variable Declaration
        private string column;
        private string url;
        private string imageUrl;
        private string linkedId;
        private string urlFormatObjs;
        #endregion

        #region CTOR
        /// <summary>
        /// Default CTOR
        /// </summary>
        public LinkColumn()
        {
            // Every field starts as an empty string, so readers get "" rather than null until
            // something is assigned.
            column = "";
            url = "";
            imageUrl = "";
            linkedId = "";
            urlFormatObjs = "";
        }
        #endregion

        #region Properties
        public string Column
        {
            get { return column; }
            set { column = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string ImageUrl
        {
            get { return imageUrl; }
            set { imageUrl = value; }
        }

        public string LinkedID
        {
            get { return linkedId; }
            set { linkedId = value; }
        }

        /// <summary>
        /// Kept as a single string. Nothing here splits or validates it.
        /// </summary>
        public string UrlFormatObjs
        {
            get { return urlFormatObjs; }
            set { urlFormatObjs = value; }
        }
        #endregion
    }
}
