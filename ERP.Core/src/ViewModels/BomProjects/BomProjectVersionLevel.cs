/*
 * Turns a flat list of BOM project versions into a forest by parent id. The first pass wraps every
 * version in a node keyed by Id, and the second attaches each node to its father's Children or to
 * the roots.
 */
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.BomProjects
{
    public class BomProjectVersionLevel
    {
        public Database.BomProjectVersion BomProjectVersion { get; set; }
        public List<BomProjectVersionLevel> Children { get; set; }

        public BomProjectVersionLevel()
        {
            Children = new List<BomProjectVersionLevel>();
        }

        public static List<BomProjectVersionLevel> BuildTree(List<Database.BomProjectVersion> items)
        {
            var lookup = new Dictionary<int, BomProjectVersionLevel>();
            var roots = new List<BomProjectVersionLevel>();

            foreach (var item in items)
                lookup[item.Id] = new BomProjectVersionLevel { BomProjectVersion = item };

            foreach (var item in items)
            {
                // A null or zero father id makes a root. A father id missing from the list drops
                // the node, so it shows up neither as a root nor as a child.
                if (item.FatherBomProjectVersionId.IsNullOrZero())
                    roots.Add(lookup[item.Id]);
                else
                if (lookup.TryGetValue(item.FatherBomProjectVersionId.Value, out var parent))
                    parent.Children.Add(lookup[item.Id]);
            }

            return roots;
        }
    }
}
