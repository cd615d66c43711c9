namespace BridaNix.MRS.UserControls.WhosOnControls
{
    public partial class WhosOnCustomVariables
    {
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
