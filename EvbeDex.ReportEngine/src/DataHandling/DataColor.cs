using System.Drawing;

namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// The DataColor object that holds a prepared Color value. This also contains
    /// a hex string value for other parsers to use to change the color. 
    /// </summary>
    public class DataColor
    {
        /// <summary>
        /// The color and its hex text are stored apart, and neither setter updates the other to
        /// keep them matching.
        /// </summary>
        private Color datColor;
        private string datColorHex;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public DataColor()
        {
            // new Color() is the empty default color, not a real color such as black.
            datColor = new Color();
            datColorHex = "";
        }

        public Color DatColor
        {
            get { return datColor; }
            set { datColor = value; }
        }

        public string DatColorHex
        {
            get { return datColorHex; }
            set { datColorHex = value; }
        }
    }
}
