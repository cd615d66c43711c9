namespace BridaNix.MRS.WhosOn.Controls
{
    public partial class WhosOnCustomVariables
    {
        /// <summary>
        /// HyperGrid1 control
        /// </summary>
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
