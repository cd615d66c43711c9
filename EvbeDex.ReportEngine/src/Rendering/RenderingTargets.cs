namespace EvbeDex.ReportEngine.Rendering
{
    ///<summary>
    /// Definition of Renderer Contsants
    ///</summary>
    public class RenderingTargets
    {
        ///<summary>
        /// HTML output constant.
        /// Numeric Value: 0x0001
        /// </summary> 
        public const int Html = 0x0001;
        /// <summary>
        /// Html in an email output constant.
        /// Numeric Value: 0x0002
        /// </summary> 
        public const int HtmlEmail = 0x0002;
        /// <summary>
        /// Plain Test output constant.
        /// Numeric Value: 0x0003
        /// </summary> 
        public const int Plain = 0x0003;
        /// <summary>
        /// CSV ouput constant.
        /// Numeric Value: 0x0004
        /// </summary> 
        public const int CSV = 0x0004;
        /// <summary>
        /// Tab Delineated output constant.
        /// Numeric Value: 0x0005
        /// </summary> 
        public const int TAB = 0x0005;
        /// <summary>
        /// Excel output constant; tables rendered for it carry no links.
        /// Numeric Value: 0x0006
        /// </summary> 
        public const int Excel = 0x0006;
    }
}
