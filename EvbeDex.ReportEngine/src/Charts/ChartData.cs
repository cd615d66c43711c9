using System;
using System.Web;
using System.Drawing;

namespace EvbeDex.ReportEngine.Charts
{
    /// <summary>
    /// A single chart point: a numeric value, its label, and the color to draw it in.
    /// </summary>
    public class ChartData
    {
        #region Private Properties
        private double dataValue;
        private string dataName;
        private Color dataPointColor;

        #endregion

        #region Public Properties
        public double DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }
        public string DataName
        {
            get { return dataName; }
            set { dataName = value; }
        }
        public Color DataPointColor
        {
            get { return dataPointColor; }
            set { dataPointColor = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for the Chart Data Class.
        /// </summary>
        public ChartData()
        {
            // Defaults to zero, an empty label and dark blue.
            dataValue = 0;
            dataName = "";
            dataPointColor = Color.DarkBlue;
        }

        /// <summary>
        /// Constructor wherein a color for the data point is determined by the framework.
        /// This may cause the same data points to be different colors when rendered.
        /// </summary>
        /// <param name="dataValue">int that holds the y axis value.  (v1.x)Prior was numerical or datetime.</param>
        /// <param name="dataName">String that holds the data point title or x axis value</param>
        public ChartData(double dataValue, string dataName)
        {
            this.dataValue = dataValue;
            this.dataName = dataName;

            // A new Random per call is seeded from the clock, so points built in quick succession
            // can get the same color. Next(0, 255) excludes 255, so each channel falls in 0 to
            // 254.
            Random rnd = new Random();
            this.dataPointColor = Color.FromArgb(rnd.Next(0, 255), rnd.Next(0, 255), rnd.Next(0, 255));
        }

        /// <summary>
        /// Constructor wherein a color for the data point is given.  
        /// </summary>
        /// <param name="dataValue">int that holds the y axis value.  (v1.x)Prior was numerical or datetime.</param>
        /// <param name="dataName">String that holds the data point title or x axis value</param>
        /// <param name="dataPointColor">Color object stating which color to use for the data point.</param>
        public ChartData(double dataValue, string dataName, Color dataPointColor)
        {
            this.dataValue = dataValue;
            this.dataName = dataName;
            this.dataPointColor = dataPointColor;
        }
        #endregion
    }
}
