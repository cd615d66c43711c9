using Xunit;

namespace EvbeDex.HyperControls.Tests
{
    public class HyperTreeViewTests
    {
        [Fact]
        public void AssigningFalseToSelectedDeselectsTheNode()
        {
            HyperTreeView tree = new HyperTreeView();
            HyperTreeViewNode first = new HyperTreeViewNode { Text = "first" };
            tree.Nodes.Add(first);
            tree.Nodes.Add(new HyperTreeViewNode { Text = "second" });
            first.Selected = true;
            first.Selected = false;
            Assert.False(first.Selected);
            Assert.Null(tree.FindSelectedNode());
        }
    }
}
