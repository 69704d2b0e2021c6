/*
 * Checks each estimate detail against a minimum-margin rule and adds a validation failure when the
 * detail's margin falls short. For each detail, a rule is looked up in a fixed fallback order:
 * customer-specific, then the customer's statistical groups in sequence order, then business unit
 * without a group, then a default with neither. The estimate's cost id picks which of the A–D
 * thresholds apply, matched against four ids read from application settings. Every query keeps
 * only rules whose ShouldBlock equals the caller's flag, so blocking and warning rules are checked
 * in separate calls.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Properties;
using FluentValidation;
using System.Linq;

namespace ERP.Domain.Helpers
{
    public static class MinimumMarginValidationHelper
    {
        /// <summary>
        /// Returns nothing; any shortfall is recorded through context.AddFailure, so the outcome is
        /// whatever failures the caller's validator collects. A detail with no matching rule at any
        /// level passes unchecked.
        /// </summary>
        public static void ValidateMargins(ErpDatabaseContainer dbContext, EstimateResultItem estimateResultItem, ValidationContext<EstimateResultItem> context, bool shouldBlock)
        {
            foreach (var estimateDetail in estimateResultItem.EstimateDetails)
            {
                // Reset for each detail so a rule found for one detail cannot be applied to the
                // next.
                MinimumMargin minimumMargin = null;

                // 1. Sprawdź cenę/m² z dedykowanym wyliczeniem dla klienta oraz pozycją cenową
                var customerMinimumMargin = dbContext.CustomerMinimumMargins
                    .Include("EstimateStructureDetail")
                    .Where(x => x.EstimateStructureDetailId == estimateDetail.EstimateStructureItem.Id)
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.ShouldBlock == shouldBlock)
                    .Where(x => x.CustomerId == estimateResultItem.Params.CustomerId)
                    .FirstOrDefault();

                // The customer row is turned into a MinimumMargin so the threshold check at the
                // end handles a rule from any level the same way.
                if (customerMinimumMargin != null)
                {
                    minimumMargin = new MinimumMargin
                    {
                        EstimateStructureDetail = customerMinimumMargin.EstimateStructureDetail,
                        EstimateStructureDetailId = customerMinimumMargin.EstimateStructureDetailId,
                        MinMarginPercentA = customerMinimumMargin.MinMarginPercentA,
                        MinMarginPercentB = customerMinimumMargin.MinMarginPercentB,
                        MinMarginPercentC = customerMinimumMargin.MinMarginPercentC,
                        MinMarginPercentD = customerMinimumMargin.MinMarginPercentD,
                        ShouldBlock = customerMinimumMargin.ShouldBlock,
                    };
                }

                // 2. Sprawdź cenę/m² z dedykowanym wyliczeniem dla grupy statystycznej klienta (wg numeru sekwencji) oraz pozycją cenową
                if (minimumMargin == null)
                {
                    // Item1 orders the groups (lowest first) and Item2 is the group id compared
                    // with CustomerStatisticalGroupId.
                    var customerStatisticalGroups = CustomerStatisticalGroupHelper.GetSequenceByCustomerId(dbContext, estimateResultItem.Params.CustomerId);
                    // Example: groups (1, g7) and (2, g3) are tried as g7 with the BOM's business
                    // unit, g7 with any unit, g3 with the unit, then g3 with any unit, stopping at
                    // the first hit.
                    foreach (var currentCustomerStatisticalGroup in customerStatisticalGroups.OrderBy(x => x.Item1))
                    {
                        // Stops the loop once an earlier group produced a rule.
                        if (minimumMargin != null)
                        {
                            break;
                        }

                        // Narrowest group query: the group must match and the rule's business unit
                        // must equal the one on the estimate's BOM detail.
                        minimumMargin = dbContext.MinimumMargins
                            .Include("EstimateStructureDetail")
                            .Where(x => x.EstimateStructureDetailId == estimateDetail.EstimateStructureItem.Id)
                            .Where(x => !x.IsDeleted)
                            .Where(x => x.ShouldBlock == shouldBlock)
                            .Where(x => x.CustomerStatisticalGroupId != null)
                            .Where(x => x.CustomerStatisticalGroupId == currentCustomerStatisticalGroup.Item2)
                            .Where(x => x.BusinessUnitId == estimateResultItem.Params.Bom.BomDetail.BusinessUnitId)
                            .FirstOrDefault();
                        // Leaves before the broader query below, which would otherwise replace
                        // this business-unit match.
                        if (minimumMargin != null)
                        {
                            break;
                        }
                        // Broader query for the same group, with no business-unit condition.
                        minimumMargin = dbContext.MinimumMargins
                            .Include("EstimateStructureDetail")
                            .Where(x => x.EstimateStructureDetailId == estimateDetail.EstimateStructureItem.Id)
                            .Where(x => !x.IsDeleted)
                            .Where(x => x.ShouldBlock == shouldBlock)
                            .Where(x => x.CustomerStatisticalGroupId != null)
                            .Where(x => x.CustomerStatisticalGroupId == currentCustomerStatisticalGroup.Item2)
                            .FirstOrDefault();
                    }
                }

                // Only rules without a statistical group are used here, so group rules are not
                // matched a second time by business unit alone.
                if (minimumMargin == null)
                {
                    // 3. Sprawdź cenę/m² z dedykowanym wyliczeniem dla jednostki biznesowej oraz pozycją cenową
                    minimumMargin = dbContext.MinimumMargins
                        .Include("EstimateStructureDetail")
                        .Where(x => x.EstimateStructureDetailId == estimateDetail.EstimateStructureItem.Id)
                        .Where(x => !x.IsDeleted)
                        .Where(x => x.ShouldBlock == shouldBlock)
                        .Where(x => x.CustomerStatisticalGroupId == null)
                        .Where(x => x.BusinessUnitId == estimateResultItem.Params.Bom.BomDetail.BusinessUnitId)
                        .FirstOrDefault();
                }

                // Last fallback: a rule tied to neither a group nor a business unit.
                if (minimumMargin == null)
                {
                    // 4. Sprawdź cenę/m² z wyliczenia domyślnego oraz pozycją cenową
                    minimumMargin = dbContext.MinimumMargins
                        .Include("EstimateStructureDetail")
                        .Where(x => x.EstimateStructureDetailId == estimateDetail.EstimateStructureItem.Id)
                        .Where(x => !x.IsDeleted)
                        .Where(x => x.ShouldBlock == shouldBlock)
                        .Where(x => x.CustomerStatisticalGroupId == null)
                        .Where(x => x.BusinessUnitId == null)
                        .FirstOrDefault();
                }

                // If the cost id equals none of the four configured ids, no threshold set is
                // chosen and the detail is not checked.
                if (minimumMargin != null)
                {
                    // 5. Sprawdź czy cena/m2 jest większa niż minimalna zdefiniowana marża
                    if (estimateResultItem.Params.CostId == CostAId)
                    {
                        // Threshold percent is compared with the detail's Percentage and threshold
                        // value with its PricePerM2Unit.
                        ValidateSingleDetailMargins(context, minimumMargin.EstimateStructureDetail, minimumMargin.MinMarginPercentA, minimumMargin.MinMarginValueA, estimateDetail.Percentage, estimateDetail.PricePerM2Unit);
                    }
                    else if (estimateResultItem.Params.CostId == CostBId)
                    {
                        ValidateSingleDetailMargins(context, minimumMargin.EstimateStructureDetail, minimumMargin.MinMarginPercentB, minimumMargin.MinMarginValueB, estimateDetail.Percentage, estimateDetail.PricePerM2Unit);
                    }
                    else if (estimateResultItem.Params.CostId == CostCId)
                    {
                        ValidateSingleDetailMargins(context, minimumMargin.EstimateStructureDetail, minimumMargin.MinMarginPercentC, minimumMargin.MinMarginValueC, estimateDetail.Percentage, estimateDetail.PricePerM2Unit);
                    }
                    else if (estimateResultItem.Params.CostId == CostDId)
                    {
                        ValidateSingleDetailMargins(context, minimumMargin.EstimateStructureDetail, minimumMargin.MinMarginPercentD, minimumMargin.MinMarginValueD, estimateDetail.Percentage, estimateDetail.PricePerM2Unit);
                    }
                }
            }
        }

        /// <summary>
        /// Runs two separate checks, so one detail can add two failures. Both use strict
        /// greater-than: a margin equal to the minimum passes.
        /// </summary>
        private static void ValidateSingleDetailMargins(ValidationContext<EstimateResultItem> context, EstimateStructureDetail estimateStructureDetail, decimal minMarginPercent, decimal minMarginValue, decimal percentage, decimal pricePerM2Unit)
        {
            // Example: minMarginPercent 12.5 and percentage 10 add "Description, label, 12.50
            // (10.00%)", with N2 giving two decimals in the current culture.
            if (minMarginPercent > percentage)
            {
                var minMarginLabel = $@"{estimateStructureDetail.Description} {Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label} {minMarginPercent.ToString("N2")}";
                context.AddFailure($"{minMarginLabel} ({percentage.ToString("N2")}%)");
            }

            // Same check for the per-m² value; its message has no percent sign.
            if (minMarginValue > pricePerM2Unit)
            {
                var minMarginLabel = $@"{estimateStructureDetail.Description} {Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label} {minMarginValue.ToString("N2")}";
                context.AddFailure($"{minMarginLabel} ({pricePerM2Unit.ToString("N2")})");
            }
        }

        /// <summary>
        /// Read from settings on each access, not cached. The else-if chain above tests A, B, C and
        /// D in that order, so if two settings held the same id, the earlier letter would win.
        /// </summary>
        public static int CostAId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:A");
        public static int CostBId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:B");
        public static int CostCId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:C");
        public static int CostDId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.UsersCosts:D");
    }
}
