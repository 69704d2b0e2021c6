/*
 * Builds a tree of estimate structure items from their parent ids and decides, per node, whether
 * margin editing is offered. BuildTree first creates one node per item id, then attaches each node
 * to its parent or to the root list. CanEditMargin reads the node's tree type and Children, so it
 * relies on BuildTree having filled them.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateStructureItemNode
    {
        /// <summary> I pulsanti sono disponibili per: <br/>
        /// - TreeType = Total <br/>
        /// - TreeType = FixedTotal <br/>
        /// - TreeType = Margin <br/>
        /// - E se non appartiene a un totale con altri elementi. <br/>
        /// </summary>
        public bool CanEditMargin
        {
            get
            {
                // The list is rebuilt on every get, and Contains matches tree type names
                // case-sensitively. A null or empty Children both count as a leaf.
                List<string> verifiedTreeTypes = new List<string>() { "Total", "FixedTotal", "Margin" };
                return verifiedTreeTypes.Contains(EstimateStructureItem.TreeType)
                    && (Children == null || !Children.Any());
            }
        }
        public EstimateStructureItem EstimateStructureItem { get; set; }
        public List<EstimateStructureItemNode> Children { get; set; }

        public EstimateStructureItemNode()
        {
            Children = new List<EstimateStructureItemNode>();
        }

        /// <summary>
        /// Two passes let children appear before their parents in the input. A null or zero parent
        /// id makes a root. A parent id not found among the items leaves the node unattached, so it
        /// is missing from the result. Example: A(Id 1, no father), B(Id 2, father 1), C(Id 3,
        /// father 9) gives roots [A], A.Children [B], and C dropped.
        /// </summary>
        public static List<EstimateStructureItemNode> BuildTree(List<EstimateStructureItem> items)
        {
            Dictionary<int, EstimateStructureItemNode> nodes = new Dictionary<int, EstimateStructureItemNode>();
            List<EstimateStructureItemNode> rootNodes = new List<EstimateStructureItemNode>();

            foreach (var item in items)
            {
                nodes[item.Id] = new EstimateStructureItemNode { EstimateStructureItem = item };
            }

            foreach (var item in items)
            {
                if (item.FatherEstimateStructureDetailId.IsNullOrZero())
                {
                    rootNodes.Add(nodes[item.Id]);
                }
                else
                {
                    if (nodes.TryGetValue(item.FatherEstimateStructureDetailId.Value, out EstimateStructureItemNode parentNode))
                    {
                        parentNode.Children.Add(nodes[item.Id]);
                    }
                }
            }

            return rootNodes;
        }
    }
}
