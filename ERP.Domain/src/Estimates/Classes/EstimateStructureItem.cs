using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain.ComboBoxItems;

namespace ERP.Domain.Estimates.Classes
{
    /// <summary>
    /// The position of a line in the estimate structure's tree, as its numbers per level
    /// ("2.1.3"). Paths are values: each change gives a new path.
    /// </summary>
    public class EstimateStructureSequencePath : IComparable<EstimateStructureSequencePath>
    {
        private readonly int[] _levels;

        public EstimateStructureSequencePath(params int[] levels)
        {
            _levels = levels == null || levels.Length == 0 ? new[] { 0 } : levels.ToArray();
        }

        public IReadOnlyList<int> Levels => _levels;

        public static EstimateStructureSequencePath Parse(string sequence) =>
            new EstimateStructureSequencePath((sequence ?? string.Empty)
                .Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse)
                .ToArray());

        /// <summary>
        /// The path of the line placed index + 1 positions after this one at the same level.
        /// </summary>
        public EstimateStructureSequencePath IncrementLastLevel(int index)
        {
            var levels = _levels.ToArray();
            levels[levels.Length - 1] += index + 1;
            return new EstimateStructureSequencePath(levels);
        }

        /// <summary>
        /// The path one level below this one, before its first child (incrementing it gives the
        /// first child's).
        /// </summary>
        public EstimateStructureSequencePath Child() => new EstimateStructureSequencePath(_levels.Concat(new[] { 0 }).ToArray());

        public int CompareTo(EstimateStructureSequencePath other)
        {
            if (other == null)
                return 1;
            for (int i = 0; i < Math.Min(_levels.Length, other._levels.Length); i++)
            {
                int c = _levels[i].CompareTo(other._levels[i]);
                if (c != 0)
                    return c;
            }
            return _levels.Length.CompareTo(other._levels.Length);
        }

        public override string ToString() => string.Join(".", _levels);
    }

    /// <summary>
    /// A line of the estimate structure as a result shows it: a cost, a total or a margin, with
    /// the lines generated under it for each machine or material of the estimate (its dynamic
    /// items).
    /// </summary>
    public class EstimateStructureItem
    {
        public EstimateStructureItem()
        {
        }

        public EstimateStructureItem(EstimateStructureDetail detail)
        {
            Id = detail.Id;
            OriginalId = detail.Id;
            Description = detail.Description;
            Background = detail.Background;
            Foreground = detail.Foreground;
            CostId = detail.CostId;
            TypeId = detail.TypeId;
            DynamicTypeId = detail.DynamicTypeId;
            FatherEstimateStructureDetailId = detail.FatherEstimateStructureDetailId;
            SequencePath = new EstimateStructureSequencePath(detail.Sequence);
            Sequence = SequencePath.ToString();
        }

        public int Id { get; set; }
        public int OriginalId { get; set; }
        public string Description { get; set; }
        public string CostNameResourceKey { get; set; }

        /// <summary>
        /// The text shown: the cost's localized name when it has one, else the description.
        /// </summary>
        public string ParsedDescription => string.IsNullOrEmpty(CostNameResourceKey)
            ? Description
            : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString(CostNameResourceKey) ?? Description;

        public string Background { get; set; }
        public string Foreground { get; set; }

        /// <summary>
        /// A line left out of the totals (a generated line whose amount its father carries).
        /// </summary>
        public bool Ignore { get; set; }

        public int? CostId { get; set; }
        public int TypeId { get; set; }
        public int? DynamicTypeId { get; set; }

        /// <summary>
        /// A line with a cost adds to the estimate's total cost.
        /// </summary>
        public bool IsCost => CostId.HasValue;

        /// <summary>
        /// The kind of line ("Cost", "Total", "FixedTotal", "Margin"...): the name of the item of
        /// the combo box "EstimateStructureDetailTypes" its type is; null for a type none names.
        /// </summary>
        public string TreeType => TreeTypeNames.FirstOrDefault(x => ComboBoxItemIds.Get("EstimateStructureDetailTypes", x) == TypeId);

        private static readonly string[] TreeTypeNames = { "Cost", "FreeCost", "LinkedCost", "DynamicCost", "Total", "FixedTotal", "Margin" };

        public string Sequence { get; set; }
        public EstimateStructureSequencePath SequencePath { get; set; }

        public int? DynamicItemId { get; set; }
        public List<EstimateStructureItem> DynamicItems { get; set; } = new List<EstimateStructureItem>();
        public int? FatherEstimateStructureDetailId { get; set; }

        /// <summary>
        /// A copy of the line with no generated lines of its own.
        /// </summary>
        public EstimateStructureItem Clone()
        {
            var clone = (EstimateStructureItem)MemberwiseClone();
            clone.DynamicItems = new List<EstimateStructureItem>();
            return clone;
        }
    }

    /// <summary>
    /// The amount of one structure line in a result, with the same amount per unit, per m2 and as
    /// a share of the total.
    /// </summary>
    public class EstimateDetailResultItem
    {
        public EstimateStructureItem EstimateStructureItem { get; set; }
        public decimal? Amount { get; set; }
        public decimal Percentage { get; set; }
        public decimal PricePerUnit { get; set; }
        public decimal PricePerM2Unit { get; set; }
        public decimal PricePerKg { get; set; }
        public decimal? LastTotalPercentage { get; set; }

        /// <summary>
        /// The same amounts in the estimate's alternative currency.
        /// </summary>
        public decimal? AlternativeAmount { get; set; }
        public decimal? AlternativePricePerUnit { get; set; }
        public decimal? AlternativePricePerM2Unit { get; set; }
        public decimal? AlternativePricePerKg { get; set; }

        /// <summary>
        /// The name of the cost the line was worked out with, when it is a suggested price.
        /// </summary>
        public string CostCode { get; set; }
    }

    /// <summary>
    /// The result of an estimate: its parameters, the amount of each structure line, and the
    /// estimates linked to it (the others of a multi-BOM).
    /// </summary>
    public class EstimateResultItem
    {
        public EstimateParams Params { get; set; }
        public List<EstimateDetailResultItem> EstimateDetails { get; set; } = new List<EstimateDetailResultItem>();
        public List<EstimateResultItem> LinkedEstimates { get; set; } = new List<EstimateResultItem>();
        public bool MultiBomEstimate { get; set; }
        public EstimateEditMode? EstimateEditMode { get; set; }

        /// <summary>
        /// Whether the estimate may still be changed, and why not when it may not.
        /// </summary>
        public bool CanEdit { get; set; } = true;
        public string CanEditMessage { get; set; }

        /// <summary>
        /// The line of the gross amount (the price before the last discounts); null without totals.
        /// </summary>
        public EstimateDetailResultItem GrossAmountEstimateDetail
        {
            get
            {
                var grossAmountStructureItemId = this.GetTotalsStructureIds().GrossAmountStructureItemId;
                return EstimateDetails.FirstOrDefault(x => x.EstimateStructureItem != null && x.EstimateStructureItem.Id == grossAmountStructureItemId);
            }
        }

        /// <summary>
        /// The sum of the amounts of the cost lines counted in the totals.
        /// </summary>
        public decimal GetTotalCosts() =>
            EstimateDetails
                .Where(x => x.EstimateStructureItem != null && x.EstimateStructureItem.IsCost && !x.EstimateStructureItem.Ignore)
                .Sum(x => x.Amount ?? 0);
    }
}
