namespace BridaNix.MRS.UserControls.ChatChannelControls
{
    public partial class ChatChannelActiveAgentsGrid
    {
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
