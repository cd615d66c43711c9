namespace BridaNix.MRS.UserControls.ChatChannelControls
{
    public partial class ChatChannelOnlineAgentsGrid
    {
        protected global::EvbeDex.HyperControls.HyperGrid HyperGrid1;
    }
}
