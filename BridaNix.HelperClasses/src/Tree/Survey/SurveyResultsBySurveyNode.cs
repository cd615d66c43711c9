/*
 * A panel tree node that lists surveys. Its children are one SurveyNode per survey definition,
 * ordered by SurveyName. They are built either when the client expands the node or up front
 * through PreaddChildren. The label is a localized string and the icon is fixed.
 */
using System.Collections.Generic;
using BridaNix.Data;
using Telerik.Web.UI;

namespace BridaNix.HelperClasses.Tree.Survey
{
	/// <summary>
	/// A node with results by survey
	/// </summary>
	public class SurveyResultsBySurveyNode : PanelTreeNode, IServerSideExpandableTreeNode
	{
	    #region Other Methods

		public List<PanelTreeNode> GetChildren()
		{
			// Reads every definition on each call; this node keeps no cached list.
			List<SurveyDefinitionEntity> surveys = SurveyDefinitionEntityBase.GetAll("SurveyName");

			List<PanelTreeNode> retNodes = new List<PanelTreeNode>();

			foreach (SurveyDefinitionEntity survey in surveys)
				retNodes.Add(new SurveyNode(survey));

			return retNodes;
		}

	    #endregion

        #region Request Handling Methods

        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            // Ignores expand events meant for other nodes. The children are mapped under the
            // expanded Telerik node, which is then marked expanded on both sides.
            if((e.Node as ControlItem).Value != this.ID)
                return;

            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper treeMapper = new PanelTreeRadTreeViewMapper();
            treeMapper.Map(this, e.Node, e.Node.TreeView);

            e.Node.Expanded = true;
            this.Expanded = e.Node.Expanded;
        }
        
		public void PreaddChildren()
		{
			AddNodes(GetChildren);
		}

		#endregion

	    #region Properties

		public override string Text
		{
			get
			{
				return GetString("UserControls.PanelBarTemplates.SurveyPanel_BySurvey");
			}
		}

		public override string ImageUrl
		{
			get
			{
				return ImagePath("FlaggedArticle.gif");
			}
		}

	    #endregion
	}
}
