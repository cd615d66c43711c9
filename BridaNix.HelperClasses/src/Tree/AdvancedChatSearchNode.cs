namespace BridaNix.HelperClasses.Tree
{
    /// <summary>
    /// Advanced Chat Search Node
    /// </summary>
    public class AdvancedChatSearchNode : PanelTreeNode, INavigableTreeNode
    {
        #region Methods

        /// <summary>
        /// Gets the context represented by this tree node
        /// </summary>
        /// <returns>The context</returns>
        public NodeContextBase GetContext()
        {
            // New context...no parent so that the check in the navigator will show all matching things
            ChatNodeContext context = new ChatNodeContext(Text, false) { AdvancedSearch = true };

            return context;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text for this node
        /// </summary>
        public override string Text
        {
            get { return GetString("@AdvancedSearch"); }
        }

        /// <summary>
        /// Gets the icon for this node
        /// </summary>
        public override string ImageUrl
        {
            get { return ImagePath("Search.gif"); }
        }

        #endregion
    }
}
