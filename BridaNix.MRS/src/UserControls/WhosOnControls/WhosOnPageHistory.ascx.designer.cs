namespace BridaNix.MRS.UserControls.WhosOnControls
{
    public partial class WhosOnPageHistory
    {
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
