namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Visitors that agents have removed from the Who's On list.
    /// </summary>
    public class WhosOnRemovedUsersNode : CountablePanelTreeNodeBase
    {
        public override NodeContextBase GetContext() {
            return new WhosOnNodeContext(Text, WhosOnPageMode.RemovedUsers);
        }

        public override int GetCount() {
            return ((WhosOnNodeContext)GetContext()).GetCount();
        }

        public override string Text
        {
            get { return GetString("@RemovedUsers"); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("delete.gif"); }
        }
    }
}
