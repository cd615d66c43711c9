namespace EvbeDex.ReportEngine.Definition
{
    /// <summary>
    /// Description of ReportColumn.
    /// </summary>
    public class ReportColumn
    {
        /// <summary>
        /// Int.
        /// No. of columns to merge Together when rendering Report.
        /// </summary>
        private int colspan;
        /// <summary>
        /// String.
        /// First Title to appear within column.
        /// </summary>
        private string coltitle;
        /// <summary>
        /// String.
        /// Second Title to appear within column.
        /// </summary>
        private string seccoltitle;
        /// <summary>
        /// Initializes a new instance of the ReportColumn class.
        /// </summary>
        public ReportColumn()
        {
            // A ColSpan of 0 is written as is into the cell's colspan attribute.
            colspan = 0;
            coltitle = "";
            seccoltitle = "";
        }

        /// <summary>
        /// No. of columns to merge Together when rendering Report.
        /// </summary>
        public int ColSpan
        {
            get { return colspan; }
            set { colspan = value; }
        }

        /// <summary>
        /// First Title to appear within column.
        /// </summary>
        public string ColTitle
        {
            get { return coltitle; }
            set { coltitle = value; }
        }

        /// <summary>
        /// Second Title to appear within column.
        /// </summary>
        public string SecColTitle
        {
            get { return seccoltitle; }
            set { seccoltitle = value; }
        }
    }
}
