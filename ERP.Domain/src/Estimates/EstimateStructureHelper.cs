/*
 * Makes copies of an estimate structure item and appends them to the shared list, either as
 * ordinary siblings or as dynamic children of the source. Both methods clone the source, reset its
 * colours, description and cost-name key, then derive a new id and a sequence path from the
 * source's path and the caller's index.
 */
using ERP.Domain.Estimates.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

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
            // Copies get ids above 999999, one past the highest id already in the list.
            newItem.Id = Math.Max(999999, estimateStructureItems.Select(i => i.Id).DefaultIfEmpty(0).Max()) + 1;
            // Links the copy back to the item it came from.
            newItem.OriginalId = estimateStructureItem.Id;
            estimateStructureItems.Add(newItem);
            // The copy keeps the source's level, with its last level moved by index, and Sequence
            // must be refreshed from the path afterwards.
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
            // The negative id, scaled by position, keeps dynamic items apart from stored ids, e.g.
            // source id 5 gives -5 at index 0 and -15 at index 2.
            newItem.Id = -1 * (index + 1) * estimateStructureItem.Id;
            newItem.DynamicItemId = id;
            estimateStructureItems.Add(newItem);
            // The source tracks its dynamic children, and the child points back through its father
            // id.
            estimateStructureItem.DynamicItems.Add(newItem);
            newItem.FatherEstimateStructureDetailId = estimateStructureItem.Id;
            // The path first goes one level below the source, then the index sets the child's
            // place at that level.
            newItem.SequencePath = estimateStructureItem.SequencePath.Child();
            newItem.SequencePath = newItem.SequencePath.IncrementLastLevel(index);
            newItem.Sequence = newItem.SequencePath.ToString();
            return newItem;
        }
    }
}
