using System;
using System.Xml;
using System.Drawing;

namespace EvbeDex.ReportEngine.DataHandling
{
    /// <summary>
    /// Container class that holds a List of DataColor objects.
    /// </summary>
    public class DataColorHandler
    {
        /// <summary>
        /// Collection of colors loaded from the XML file.
        /// </summary>
        private System.Collections.Generic.List<DataColor> rptColors;
        /// <summary>
        /// Path of the XML file containing the colors.
        /// </summary>
        private string xmlFileUrl;

        #region "Constructors"
        /// <summary>
        /// Initializes a new instance of the DataColorHandler class.
        /// </summary>
        public DataColorHandler()
        {
            rptColors = new System.Collections.Generic.List<DataColor>();
            xmlFileUrl = "";
        }

        /// <summary>
        /// Initializes a new instance of the DateColorHandler, requires an xmlFileUrl to load.
        /// </summary>
        /// <param name="xmlFileUrl"></param>
        public DataColorHandler(string xmlFileUrl)
        {
            rptColors = new System.Collections.Generic.List<DataColor>();
            this.xmlFileUrl = xmlFileUrl;
        }
        #endregion

        /// <summary>
        /// Loads the report colors from the XML file.
        /// </summary>
        public void LoadDataItems()
        {       
            // A null resolver stops the reader from fetching external DTDs or entities named in
            // the file.
            XmlTextReader reader = new XmlTextReader(xmlFileUrl);
            reader.XmlResolver = null;
            
		    try
            {
                while (reader.Read())
                {
                    //If the doc is the color var store it as a color
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "ReportColor")
                    {
                        DataColor tmpColor = new DataColor();
                        // Each attribute of a ReportColor element is visited, but the value
                        // attribute is read every time, so the colour is set once for each
                        // attribute present. An element with no value attribute still adds a
                        // DataColor with default values.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader["value"] != null && reader["value"] != "")
                            {
                                tmpColor.DatColor = ColorTranslator.FromHtml(reader["value"]);
                                tmpColor.DatColorHex = reader["value"];
                            }
                        }
                        //Add the color to the collection
                        rptColors.Add(tmpColor);
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions are passed on unchanged; the finally block only makes sure the file
                // is closed.
                throw;
            }
            finally
            {
                reader.Close();
                reader = null;
            }
        }
        /// <summary>
        /// A color or random color if <param name="index"></param> is larger than <see cref="rptColors"/>
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Color GetDataColor(int index)
        {
            // Indexes inside the loaded list return the palette colour; any other index gets a new
            // random colour on every call, so the same index is not stable.
            if (rptColors.Count > index)
            {
                return rptColors[index].DatColor;
            }
            Random seedRandom = new Random();
            Random channelRandom = new Random(seedRandom.Next());
            // Next(0, 255) never returns 255, so each channel falls in the range 0 to 254.
            return Color.FromArgb(channelRandom.Next(0, 255), channelRandom.Next(0, 255), channelRandom.Next(0, 255));
        }

        /// <summary>
        /// A hex color value or random hex color value if <param name="index"></param> is larger than <see cref="rptColors"/>
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetDataColorHex(int index)
        {
            if (rptColors.Count > index)
            {
                return rptColors[index].DatColorHex;
            }
            Random seedRandom = new Random();
            Random useLetter = new Random(seedRandom.Next());
            Random tmpRandom = new Random(seedRandom.Next());
            string[] letters = { "a", "b", "c", "d", "e", "f" };
            string tmpColor = "#";
            for (int i = 0; i < 6; i++)
            {
                // Each of the six characters is a letter from a to f or a digit. Next(0, 9) never
                // returns 9, so digits fall in the range 0 to 8.
                if (useLetter.Next(0, 2) == 1)
                {
                    tmpColor += letters[tmpRandom.Next(0, 6)];
                }
                else
                {
                    tmpColor += tmpRandom.Next(0, 9);
                }
            }
            return tmpColor;
        }

        #region "Accessors"
        /// <summary>
        /// A generic <see cref="System.Collections.Generic.List{T}"/> of type <see cref="DataColor"/>.
        /// Contains the collection of <see cref="DataColor"/> objects loaded from <see cref="xmlFileUrl"/>.
        /// </summary>
        ///<seealso cref="DataColor"/> 
        public System.Collections.Generic.List<DataColor> RptColors
        {
            get { return rptColors; }
            set { rptColors = value; }
        }
        /// <summary>
        /// String.
        /// Should contain relative/absolute filepath of XML file containing parameters for <see cref="DataColor"/> and it's parent <see cref="rptColors"/> object.
        /// </summary>
        public string XmlFileUrl
        {
            get { return xmlFileUrl; }
            set { xmlFileUrl = value; }
        }
        #endregion
    }
}
