using ERP.Domain.Estimates.Classes;
using System.Collections.Generic;

namespace ERP.Domain.Estimates
{
    public static class EstimateStructureHelper
    {
        public static EstimateStructureItem AddStructureItem(int index, List<EstimateStructureItem> estimateStructureItems, EstimateStructureItem estimateStructureItem, string description)
        {
            var newItem = estimateStructureItem.Clone();
            newItem.Background = "#FFFFFF";
            newItem.Foreground = "#000000";
            newItem.Ignore = false;
            newItem.Description = description;
            newItem.CostNameResourceKey = null;
            // Example: index 0 and source Id 5 give 1000004. Large ids or indexes can overflow
            // int.
            newItem.Id = 999999 + ((index + 1) * estimateStructureItem.Id);
            newItem.OriginalId = estimateStructureItem.Id;
            estimateStructureItems.Add(newItem);
            // IncrementLastLevel(index) moves the copy's position on from the source's own
            // position.
            newItem.SequencePath = newItem.SequencePath.IncrementLastLevel(index);
            newItem.Sequence = newItem.SequencePath.ToString();
            return newItem;
        }

        public static EstimateStructureItem AddDynamicStructureItem(int index, List<EstimateStructureItem> estimateStructureItems, EstimateStructureItem estimateStructureItem, int id, string description)
        {
            var newItem = estimateStructureItem.Clone();
            newItem.Background = "#FFFFFF";
            newItem.Foreground = "#000000";
            newItem.Ignore = true;
            newItem.Description = description;
            newItem.CostNameResourceKey = null;
            // Generated rows get negative ids: index 2 with source Id 5 gives -15. A source Id of
            // zero gives 0 for every index.
            newItem.Id = -1 * (index + 1) * estimateStructureItem.Id;
            newItem.DynamicItemId = id;
            estimateStructureItems.Add(newItem);
            // The row is added to both the flat list and the source's DynamicItems, and that
            // source becomes its parent.
            estimateStructureItem.DynamicItems.Add(newItem);
            newItem.FatherEstimateStructureDetailId = estimateStructureItem.Id;
            // The position goes one level under the source, then IncrementLastLevel(index) numbers
            // it among its siblings.
            newItem.SequencePath = estimateStructureItem.SequencePath.Child();
            newItem.SequencePath = newItem.SequencePath.IncrementLastLevel(index);
            newItem.Sequence = newItem.SequencePath.ToString();
            return newItem;
        }
    }
}
