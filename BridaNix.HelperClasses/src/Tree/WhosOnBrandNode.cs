/*
 * Builds a brand node in the who's-on tree. The constructor finds the brand's default filter, and
 * the context opens that filter or the unfiltered brand. Expanding the node adds one child per
 * enabled non-default filter and maps them onto the Telerik tree.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Web.UI;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.HelperClasses.Tree
{
	public class WhosOnBrandNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
	{
		private readonly BrandEntity brand;
        public int? DefaultFilterID { get; set; }
        public int Count { get; internal set; }

		public WhosOnBrandNode(BrandEntity brand)
		{
			this.brand = brand;
            Count = 0;
            DefaultFilterID = 0;
            // A failure while reading filters is reported and swallowed, which leaves
            // DefaultFilterID at 0 so the node is still built.
            try
            {
                List<WhosOnFilterEntity> filters = WhosOnFilterCache.GetByBrandID(brand.BrandID);
                WhosOnFilterEntity def = filters.Where(p => p.IsDefault).FirstOrDefault();
                if (def != null)
                {
                    DefaultFilterID = def.FilterID;
                }
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Whoson tree", true, false);
            }
		}

		public override NodeContextBase GetContext()
		{
            // The constructor sets this to 0, so filtered mode is used unless a caller sets it to
            // null.
            if (DefaultFilterID.HasValue)
            {
                return new WhosOnNodeContext(Text, WhosOnPageMode.Filtered)
                           {FilterID = DefaultFilterID.Value, BrandID = brand.BrandID};
            }

            return new WhosOnNodeContext(Text, WhosOnPageMode.NA) {BrandID = brand.BrandID};
		}

		public override int GetCount()
		{
			return ((WhosOnNodeContext) GetContext()).GetCount();
		}

		public override string Text
		{
			get { return TranslationHelper.GetTranslation(brand.BrandName); }
		}

		public override string ImageUrl
		{
			get { return ImagePath("Brands.gif"); }
		}


		public List<PanelTreeNode> GetChildren()
		{
			List<PanelTreeNode> results = new List<PanelTreeNode>();

			List<WhosOnFilterEntity> filters = WhosOnFilterCache.GetByBrandID(brand.BrandID);
			foreach (WhosOnFilterEntity filterEntity in filters)
			{
				if (!filterEntity.IsEnabled)
					continue;

			    var node = new WhosOnFilterNode(filterEntity)
			    {
			        Roles = new[] {TreeNodeRoles.Agent},
			        ContainingPage = ContainingPage
			    };

			    // The default filter is left out of the children because the brand node's own
			    // context already opens it.
			    if (!filterEntity.IsDefault)
                    results.Add(node);
			}

			return results;
		}

		public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
		{
			// Expand events for any other node are ignored; the Telerik node's value is matched
			// against this node's ID.
			if (e.Node.Value != ID)
				return;

			AddNodes(GetChildren);

			PanelTreeRadTreeViewMapper panelTreeRadTreeViewMapper = new PanelTreeRadTreeViewMapper();
			panelTreeRadTreeViewMapper.Map(this, e.Node, e.Node.TreeView);
			e.Node.Expanded = true;
			// The expanded state is copied back onto this panel node after mapping.
			Expanded = e.Node.Expanded;
		}

		public void PreaddChildren()
		{
			AddNodes(GetChildren);
		}

	}
}
