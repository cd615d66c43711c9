/*
 * Builds the tree node for one brand's active chats. Its label is the brand name passed through
 * translation, and its count comes from a ChatNodeContext scoped to the brand, the optional agent
 * and the global flag. Children are built only when the node is expanded on the server or when
 * PreaddChildren is called. They are an active-chats node, then an inactive-chats node, then one
 * department node per department the current management user may see. Each child takes this node
 * as parent, shares its tree and page, and gets an ID based on its position in the list.
 */
namespace BridaNix.HelperClasses.Tree
{
    using System.Collections.Generic;
    using System.Linq;
    using Business;
    using Data;
    using Data.Caching;
    using HelperClasses.Translation;
    using MRS.HelperClasses;
    using Telerik.Web.UI;

    public class BrandChatsNode : CountablePanelTreeNodeBase, IServerSideExpandableTreeNode
    {
        private readonly ChatCountCache cacheProvider;
        private readonly int brandId;
        private readonly int? agentId;
        private readonly bool isGlobal;
        /// <summary>
        /// Looked up once in the constructor; Text reads the brand name from this entity on every
        /// access.
        /// </summary>
        private readonly BrandEntity brand;

        /// <summary>
        /// Passes a null agent ID to the four-argument constructor.
        /// </summary>
        public BrandChatsNode(ChatCountCache cacheProvider, bool isGlobal, int brandId)
            : this(cacheProvider, isGlobal, brandId, null)
        {
        }

        public BrandChatsNode(ChatCountCache cacheProvider, bool isGlobal, int brandId, int? agentId)
        {
            this.cacheProvider = cacheProvider;
            this.brandId = brandId;
            this.agentId = agentId;
            this.isGlobal = isGlobal;
            brand = BrandCache.GetFromCache(brandId);
        }

        public override NodeContextBase GetContext()
        {
            return new ChatNodeContext(Text, false)
                       {
                           Global = isGlobal,
                           BrandID = brandId,
                           AgentID = agentId,
                           ChatStatus = ChatStatus.Active,
                       };
        }

        /// <summary>
        /// Builds a new context on every call, so each count reflects the current brand, agent and
        /// global settings rather than a stored value.
        /// </summary>
        public override int GetCount()
        {
            return ((ChatNodeContext) GetContext()).GetCount();
        }

        public override string Text
        {
            get
            {
                return TranslationHelper.GetTranslation(brand.BrandName);
            }
        }

        public override string ImageUrl
        {
            get { return ImagePath("Brands.gif"); }
        }

        public List<PanelTreeNode> GetChildren()
        {
            List<PanelTreeNode> list = new List<PanelTreeNode>();
            // Fetched before the fixed nodes are added; department nodes are appended afterwards
            // in the order this list returns them.
            List<DepartmentEntity> departments = DepartmentCache.GetByBrand(brandId);

            ActiveChatsNode activeChatsNode = new ActiveChatsNode(ChatLevel.Brand, isGlobal, brandId)
                                      {
                                          Parent = this,
                                          ContainingTree = ContainingTree,
                                          ContainingPage = ContainingPage
                                      };
            InactiveChatsNode inactiveChatsNode = new InactiveChatsNode()
                                         {
                                             Parent = this,
                                             ContainingTree = ContainingTree,
                                             ContainingPage = ContainingPage
                                         };

            // Each ID is computed from list.Count before the Add, so positions run in order:
            // active is 0, inactive is 1, and the third department shown gets 4.
            activeChatsNode.ID = PanelTree.GetNodeID(activeChatsNode, list.Count);
            list.Add(activeChatsNode);

            inactiveChatsNode.ID = PanelTree.GetNodeID(inactiveChatsNode, list.Count);
            list.Add(inactiveChatsNode);

            // Looked up once, outside the department loop. If this returns null, the restriction
            // check below is skipped and restricted departments stay visible.
            UserEntity thisUserEntity = UserCache.GetSpecificAgent(UserHelper.ManagementUser.UserID);
            foreach (DepartmentEntity d in departments)
            {
                // Internal and deleted departments never get a node, whatever the user's roles.
                if (d.IsInternal || d.IsDeleted)
                    continue;

                // Visible by default; only the restricted-department branch can hide a department.
                bool go = true;
                if (d.IsRestrictedToMemberAgents && thisUserEntity != null)
                {
                    // A system administrator passes without a group check. Any other user starts
                    // hidden and becomes visible on the first matching group.
                    if (UserInRoleCache.Get(thisUserEntity.UserID, RoleEntity.Role_SystemAdministrator) == null)
                    {
                        go = false;
                        List<GroupEntity> groups = GroupCache.GetByDepartment(d.DepartmentID);
                        foreach (GroupEntity g in groups)
                        {
                            // Internal or deleted groups do not grant access even if the user
                            // belongs to them.
                            if (g.IsInternal || g.IsDeleted)
                                continue;

                            if (UserInGroupCache.GetByGroupAndUserID(g.GroupID, thisUserEntity.UserID) != null)
                            {
                                go = true;
                                // One matching group is enough, so the search stops here.
                                break;
                            }
                        }
                    }
                }

                if (go)
                {
                    // Unlike the active-chats node, the department node receives the agent ID and
                    // the cache provider.
                    DepartmentChatNode n = new DepartmentChatNode(cacheProvider, isGlobal, d.DepartmentID, agentId)
                                               {
                                                   Parent = this,
                                                   ContainingTree = ContainingTree,
                                                   ContainingPage = ContainingPage
                                               };
                    n.ID = PanelTree.GetNodeID(n, list.Count);
                    list.Add(n);
                }
            }

            return list;
        }

        /// <summary>
        /// Handles server-side expansion. Events raised for other nodes are ignored by comparing
        /// the client node's value with this node's ID.
        /// </summary>
        public void HandleNodeExpandEvent(object sender, RadTreeNodeEventArgs e)
        {
            if (e.Node.Value != ID)
            {
                return;
            }

            AddNodes(GetChildren);

            PanelTreeRadTreeViewMapper mapper = new PanelTreeRadTreeViewMapper();
            // Copies the freshly added children onto the client tree node before marking it
            // expanded.
            mapper.Map(this, e.Node, e.Node.TreeView);
            e.Node.Expanded = true;
            // Copied from the client node after it is set, so both trees record the same expanded
            // state.
            Expanded = e.Node.Expanded;
        }

        /// <summary>
        /// Fills the children without waiting for an expand event, using the same builder as
        /// expansion.
        /// </summary>
        public void PreaddChildren()
        {
            AddNodes(GetChildren);
        }
    }
}
