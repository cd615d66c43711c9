/*
 * Tree node for one brand in the survey tree, labelled with the translated brand name. Its context
 * selects surveys at brand level for this brand. Its children are one survey department node for
 * each department that DepartmentCache returns for the brand.
 */
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree.Survey
{
    public class SurveyBrandNode : PanelTreeNode, IServerSideExpandableTreeNode, INavigableTreeNode
    {
        private readonly BrandEntity brand;

        public SurveyBrandNode(BrandEntity brand)
        {
            this.brand = brand;
        }

        public List<PanelTreeNode> GetChildren()
        {
            var children = new List<PanelTreeNode>();

            List<DepartmentEntity> departments = DepartmentCache.GetByBrand(brand.BrandID);

            foreach (var department in departments)
                children.Add(new SurveyDepartmentNode(department));

            return children;
        }

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Only the Telerik node whose value matches this node's ID is handled. Children come
            // from the same GetChildren that PreaddChildren uses; the subtree is then mapped onto
            // the Telerik node and the expanded state stored.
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
            get { return TranslationHelper.GetTranslation(brand.BrandName); }
        }

        public override string ImageUrl
        {
            get { return ImagePath("Brands.gif"); }
        }

        public NodeContextBase GetContext()
        {
            return new SurveyNodeContext(SurveyLevel.Brand, brand.BrandID);
        }
    }
}
