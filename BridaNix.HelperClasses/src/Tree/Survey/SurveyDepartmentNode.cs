using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree.Survey
{
    /// <summary>
    /// Survey tree node for one department; its children are the department's groups, built on demand.
    /// </summary>
    public class SurveyDepartmentNode : PanelTreeNode, IServerSideExpandableTreeNode, INavigableTreeNode
    {
        private readonly DepartmentEntity department;

        public SurveyDepartmentNode(DepartmentEntity department)
        {
            this.department = department;
        }

        public List<PanelTreeNode> GetChildren()
        {
            var children = new List<PanelTreeNode>();
            foreach (var group in GroupCache.GetByDepartment(department.DepartmentID))
                children.Add(new SurveyGroupNode(group));
            return children;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            if (e.Node.Value != ID)
                return;

            AddNodes(GetChildren);

            var mapper = new PanelTreeRadTreeViewMapper();
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            Expanded = e.Node.Expanded;
        }

        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }

        public override string Text
        {
            get { return TranslationHelper.GetTranslation(department.DisplayName); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("Department.gif"); }
        }

        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(SurveyLevel.Department, department.DepartmentID);
        }
    }
}
