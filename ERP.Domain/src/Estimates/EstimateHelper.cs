using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Estimates.Classes.Cost;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using static ERP.Domain.DatabaseContextManager;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Estimates
{
    /// <summary>
    /// Works out an estimate from its parameters along the lines of an estimate structure, reads a
    /// saved estimate back, and moves an amount edited on one line onto the estimate's margin.
    /// </summary>
    public static class EstimateHelper
    {
        /// <summary>
        /// The relations a BOM is loaded with to be estimated: its detail and quality, product,
        /// customer, and the routing steps with their machines and materials.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            "BomDetail",
            "BomDetail.ProductionQuality",
            "Product",
            "Product.ProductGroup",
            "Customer",
            "BomComponents.BomRouting.Machine",
            "BomComponents.BomRouting.BomRoutingMaterials.Product.ProductGroup.Material",
        };

        private static int TotalTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Total");
        private static int MarginTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");

        #region Params (de)serialization

        /// <summary>
        /// Leaves out the context, the delegates and the back references, which are set again
        /// after reading (EstimateParamsHelper.InitRawMaterialParamsAfterDeserialize).
        /// </summary>
        private class ParamsContractResolver : NoSetterContractResolver
        {
            protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (typeof(System.Data.Entity.DbContext).IsAssignableFrom(property.PropertyType)
                    || typeof(Delegate).IsAssignableFrom(property.PropertyType)
                    || (property.PropertyType == typeof(EstimateParams) && member.DeclaringType != typeof(EstimateParams)))
                {
                    property.Ignored = true;
                }

                return property;
            }
        }

        private static JsonSerializerSettings ParamsSerializerSettings => new JsonSerializerSettings
        {
            ContractResolver = new ParamsContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string SerializeParams(EstimateParams estimateParams) =>
            estimateParams == null ? null : JsonConvert.SerializeObject(estimateParams, ParamsSerializerSettings);

        /// <summary>
        /// The parameters stored with an estimate (null when none are stored).
        /// </summary>
        public static EstimateParams ParseParamsToDTO(string estimateParams) =>
            string.IsNullOrEmpty(estimateParams) ? null : JsonConvert.DeserializeObject<EstimateParams>(estimateParams, ParamsSerializerSettings);

        public static EstimateParams DeserializeParams(Estimate estimate) => ParseParamsToDTO(estimate?.Params);

        #endregion

        #region Calculation

        /// <summary>
        /// Works out every line of the structure for the parameters given. Null when there are no
        /// parameters or no BOM to estimate.
        /// </summary>
        public static async Task<EstimateResultItem> GetEstimate(ErpDatabaseContainer dbContext, List<EstimateStructureItem> estimateStructureItems, EstimateParams estimateParams)
        {
            if (estimateParams?.Bom == null || estimateStructureItems == null)
            {
                return null;
            }

            estimateParams.DbContext ??= dbContext;
            var estimateResultItem = new EstimateResultItem { Params = estimateParams };
            await Task.Run(() => Calculate(estimateResultItem, estimateStructureItems)).ConfigureAwait(false);
            return estimateResultItem;
        }

        /// <summary>
        /// (Re)computes the amounts of all lines of a result, in the order of the structure: a cost
        /// line from its cost, a total as the sum of the lines above it, a margin or other line from
        /// the value entered for it in the parameters.
        /// </summary>
        public static void Calculate(EstimateResultItem estimateResultItem, List<EstimateStructureItem> estimateStructureItems)
        {
            var estimateParams = estimateResultItem.Params;
            var dbContext = estimateParams.DbContext;
            var costIds = estimateStructureItems.Where(x => x.CostId.HasValue).Select(x => x.CostId.Value).Distinct().ToList();
            var costCodes = dbContext.Costs.Where(x => costIds.Contains(x.Id)).ToDictionary(x => x.Id, x => x.Code);

            estimateResultItem.EstimateDetails = new List<EstimateDetailResultItem>();
            var ordered = estimateStructureItems.Where(x => x.SequencePath != null).OrderBy(x => x.SequencePath).ToList();
            foreach (var estimateStructureItem in ordered.Where(x => x.DynamicItemId == null))
            {
                decimal? amount;
                var children = new List<EstimateDetailResultItem>();
                if (estimateStructureItem.TypeId == TotalTypeId)
                {
                    amount = estimateResultItem.EstimateDetails
                        .Where(x => !x.EstimateStructureItem.Ignore && x.EstimateStructureItem.TypeId != TotalTypeId)
                        .Sum(x => x.Amount ?? 0);
                }
                else if (estimateStructureItem.CostId.HasValue && costCodes.TryGetValue(estimateStructureItem.CostId.Value, out var code) && IsCalculatedCost(code))
                {
                    var amounts = GetCostAmounts(code, estimateResultItem, estimateStructureItem);
                    amount = amounts.Count == 0 ? null : amounts.Sum(x => x ?? 0);
                    // A generated line shows its own amount when there is one for each of them.
                    var dynamicItems = estimateStructureItem.DynamicItems;
                    for (int i = 0; i < dynamicItems.Count; i++)
                    {
                        children.Add(new EstimateDetailResultItem
                        {
                            EstimateStructureItem = dynamicItems[i],
                            Amount = dynamicItems.Count == amounts.Count ? amounts[i] : null
                        });
                    }
                }
                else
                {
                    amount = GetEnteredValue(estimateParams, estimateStructureItem);
                }

                estimateResultItem.EstimateDetails.Add(new EstimateDetailResultItem { EstimateStructureItem = estimateStructureItem, Amount = amount });
                estimateResultItem.EstimateDetails.AddRange(children);
            }

            SetUnitValues(estimateResultItem);
        }

        private static bool IsCalculatedCost(string code) => code switch
        {
            "FIXPROD" or "VARPROD" or "AMMPROD" or "FIXAVV" or "VARAVV" or "AMMAVV" or "MATMAC" or "SPECPRODAVV" or "TRSP" or "PLT" or "VAT" => true,
            _ => false
        };

        private static List<decimal?> GetCostAmounts(string code, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            // Each line takes the machine steps from the first one on.
            estimateResultItem.Params.MachineParams.ForEach(x =>
            {
                x.IsPRODProcessed = false;
                x.IsAVVProcessed = false;
            });

            switch (code)
            {
                case "FIXPROD":
                    return PROD.GetAmounts(CatalogHelpers.CostType.Fix, estimateResultItem, estimateStructureItem);
                case "VARPROD":
                    return PROD.GetAmounts(CatalogHelpers.CostType.Variable, estimateResultItem, estimateStructureItem);
                case "AMMPROD":
                    return PROD.GetAmounts(CatalogHelpers.CostType.Amortization, estimateResultItem, estimateStructureItem);
                case "FIXAVV":
                    return GetSetupAmounts(CatalogHelpers.CostType.Fix, estimateResultItem, estimateStructureItem);
                case "VARAVV":
                    return GetSetupAmounts(CatalogHelpers.CostType.Variable, estimateResultItem, estimateStructureItem);
                case "AMMAVV":
                    return GetSetupAmounts(CatalogHelpers.CostType.Amortization, estimateResultItem, estimateStructureItem);
                case "MATMAC":
                    return MATMAC.GetAmounts(CatalogHelpers.CostType.Variable, estimateResultItem, estimateStructureItem);
                case "SPECPRODAVV":
                    return estimateStructureItem.DynamicItems.Any()
                        ? SPECPRODAVV.GetAmounts(CatalogHelpers.CostType.Variable, estimateResultItem, estimateStructureItem)
                        : new List<decimal?>();
                case "TRSP":
                    return new List<decimal?> { TRSP.GetAmount(estimateResultItem, estimateStructureItem, GetEnteredValue(estimateResultItem.Params, estimateStructureItem)) };
                case "PLT":
                    return new List<decimal?> { PLT.GetAmount(estimateResultItem, estimateStructureItem, GetEnteredValue(estimateResultItem.Params, estimateStructureItem)) };
                case "VAT":
                    return new List<decimal?> { VAT.GetAmount(estimateResultItem, estimateStructureItem, GetEnteredValue(estimateResultItem.Params, estimateStructureItem)) };
                default:
                    return new List<decimal?>();
            }
        }

        private static List<decimal?> GetSetupAmounts(CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem) =>
            estimateStructureItem.DynamicItems
                .Select(x => AVV.GetAmount(x.DynamicItemId ?? 0, costType, estimateResultItem, estimateStructureItem))
                .ToList();

        /// <summary>
        /// The value entered in the parameters for a line (a margin, a dynamic or free cost), null
        /// when none is.
        /// </summary>
        private static decimal? GetEnteredValue(EstimateParams estimateParams, EstimateStructureItem estimateStructureItem) =>
            estimateParams.DynamicCostParams
                .Where(x => x.EstimateStructureDetailId == estimateStructureItem.Id && x.DynamicItemId == estimateStructureItem.DynamicItemId)
                .Select(x => x.Value)
                .FirstOrDefault();

        private static decimal M2PerUnit(EstimateParams estimateParams) => estimateParams.Bom?.BomDetail?.M2Unit ?? 0;

        private static decimal KgPerUnit(EstimateParams estimateParams) => estimateParams.Bom?.BomDetail?.ConaiWeight ?? 0;

        /// <summary>
        /// The line of the last total of the structure (the price of the estimate).
        /// </summary>
        private static EstimateDetailResultItem GetLastTotal(EstimateResultItem estimateResultItem) =>
            estimateResultItem.EstimateDetails.LastOrDefault(x => x.EstimateStructureItem.TypeId == TotalTypeId);

        /// <summary>
        /// Each line's amount per unit, per m2 and per kg of the quantity, and its share of the
        /// last total.
        /// </summary>
        private static void SetUnitValues(EstimateResultItem estimateResultItem)
        {
            var quantity = estimateResultItem.Params.Quantity;
            var m2 = quantity * M2PerUnit(estimateResultItem.Params);
            var kg = quantity * KgPerUnit(estimateResultItem.Params);
            var lastTotal = GetLastTotal(estimateResultItem)?.Amount ?? 0;
            foreach (var detail in estimateResultItem.EstimateDetails)
            {
                var amount = detail.Amount ?? 0;
                detail.PricePerUnit = quantity == 0 ? 0 : amount / quantity;
                detail.PricePerM2Unit = m2 == 0 ? 0 : amount / m2;
                detail.PricePerKg = kg == 0 ? 0 : amount / kg;
                detail.Percentage = lastTotal == 0 ? 0 : amount * 100 / lastTotal;
            }
        }

        /// <summary>
        /// Sets the value edited on a line (name: Amount, Percentage, PricePerUnit, PricePerM2Unit
        /// or PricePerKg) and recomputes the estimate. A line that carries an entered value (a
        /// margin) takes the new amount; on any other line the difference goes to the last margin
        /// at or above it.
        /// </summary>
        public static void UpdateAmountFrom(EstimateDetailResultItem estimateDetailResultItem, EstimateResultItem estimateResultItem, string name, decimal value)
        {
            var estimateParams = estimateResultItem.Params;
            var quantity = estimateParams.Quantity;
            decimal? newAmount = name switch
            {
                "Amount" => value,
                "PricePerUnit" => value * quantity,
                "PricePerM2Unit" => value * quantity * M2PerUnit(estimateParams),
                "PricePerKg" => value * quantity * KgPerUnit(estimateParams),
                "Percentage" => value * (GetLastTotal(estimateResultItem)?.Amount ?? 0) / 100,
                _ => null
            };
            if (newAmount == null)
            {
                return;
            }

            var difference = newAmount.Value - (estimateDetailResultItem.Amount ?? 0);
            if (difference == 0)
            {
                return;
            }

            var structureItems = estimateResultItem.EstimateDetails.Select(x => x.EstimateStructureItem).ToList();
            var index = estimateResultItem.EstimateDetails.IndexOf(estimateDetailResultItem);
            EstimateStructureItem target = estimateDetailResultItem.EstimateStructureItem;
            decimal targetAmount = newAmount.Value;
            if (target.TypeId != MarginTypeId)
            {
                var margin = estimateResultItem.EstimateDetails
                    .Take(index + 1)
                    .LastOrDefault(x => x.EstimateStructureItem.TypeId == MarginTypeId);
                if (margin == null)
                {
                    return;
                }

                target = margin.EstimateStructureItem;
                targetAmount = (margin.Amount ?? 0) + difference;
            }

            SetEnteredValue(estimateParams, target, targetAmount);
            Calculate(estimateResultItem, structureItems.Concat(structureItems.SelectMany(x => x.DynamicItems)).Distinct().ToList());
        }

        /// <summary>
        /// Brings the price per unit of the estimate (its last total) to the sales price given.
        /// </summary>
        public static Task SetSalesPricePerUnit(EstimateResultItem estimateResultItem, decimal price)
        {
            var lastTotal = GetLastTotal(estimateResultItem);
            if (lastTotal != null)
            {
                UpdateAmountFrom(lastTotal, estimateResultItem, "PricePerUnit", price);
            }

            return Task.CompletedTask;
        }

        private static void SetEnteredValue(EstimateParams estimateParams, EstimateStructureItem estimateStructureItem, decimal value)
        {
            var param = estimateParams.DynamicCostParams.FirstOrDefault(x => x.EstimateStructureDetailId == estimateStructureItem.Id && x.DynamicItemId == estimateStructureItem.DynamicItemId);
            if (param == null)
            {
                param = new DynamicCostParam
                {
                    EstimateStructureDetailId = estimateStructureItem.Id,
                    DynamicItemId = estimateStructureItem.DynamicItemId,
                    Description = estimateStructureItem.Description
                };
                estimateParams.DynamicCostParams.Add(param);
            }

            param.Value = value;
        }

        #endregion

        #region Saved estimates

        /// <summary>
        /// The result of a saved estimate: each saved detail on the structure line it was made for
        /// (a generated line by its record id).
        /// </summary>
        public static EstimateResultItem ParseToDTO(Estimate estimate, List<EstimateStructureItem> estimateStructureItems, EstimateParams estimateParams)
        {
            var estimateResultItem = new EstimateResultItem { Params = estimateParams };
            var allItems = estimateStructureItems.Concat(estimateStructureItems.SelectMany(x => x.DynamicItems)).Distinct().ToList();
            foreach (var estimateDetail in estimateDetailsOf(estimate))
            {
                var estimateStructureItem = estimateDetail.DynamicTableRecordId.HasValue
                    ? allItems.FirstOrDefault(x => x.DynamicItemId == estimateDetail.DynamicTableRecordId && x.FatherEstimateStructureDetailId == estimateDetail.EstimateStructureDetailId)
                    : allItems.FirstOrDefault(x => x.Id == estimateDetail.EstimateStructureDetailId && x.DynamicItemId == null);
                if (estimateStructureItem == null)
                {
                    continue;
                }

                estimateResultItem.EstimateDetails.Add(new EstimateDetailResultItem
                {
                    EstimateStructureItem = estimateStructureItem,
                    Amount = estimateDetail.Amount,
                    Percentage = estimateDetail.Percentage ?? 0,
                    PricePerUnit = estimateDetail.PricePerUnit ?? 0,
                    PricePerM2Unit = estimateDetail.PricePerM2Unit ?? 0,
                    PricePerKg = estimateDetail.PricePerKg ?? 0,
                });
            }

            estimateResultItem.EstimateDetails = estimateResultItem.EstimateDetails.OrderBy(x => x.EstimateStructureItem.SequencePath).ToList();
            return estimateResultItem;
        }

        private static IEnumerable<EstimateDetail> estimateDetailsOf(Estimate estimate) =>
            estimate.EstimateDetails?.Where(x => !x.IsDeleted) ?? Enumerable.Empty<EstimateDetail>();

        /// <summary>
        /// A saved estimate can be changed unless it is opened to be viewed or a sales or
        /// production order row already uses it.
        /// </summary>
        public static bool CanEdit(int estimateId, out string message, EstimateEditMode estimateEditMode)
        {
            message = null;
            if (estimateEditMode == EstimateEditMode.View)
            {
                message = "The estimate is opened to be viewed.";
                return false;
            }

            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            if (dbContext.SalesOrderRows.Any(x => x.EstimateId == estimateId && !x.IsDeleted)
                || dbContext.ProductionOrderRows.Any(x => x.EstimateId == estimateId && !x.IsDeleted))
            {
                message = "The estimate is used by an order row.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// The costs an estimate can be worked out with (the "UsersCosts" choices), by their
        /// order; from a cost on, only that cost and the ones after it.
        /// </summary>
        public static async Task<Dictionary<int, string>> _getAvailableCosts(int fromCostId = 0)
        {
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            var costs = await dbContext.ComboBoxItems.Include("ComboBox")
                .Where(x => x.ComboBox.Description == "UsersCosts" && !x.IsDeleted)
                .OrderBy(x => x.SortIndex)
                .ToListAsync()
                .ConfigureAwait(false);
            var from = costs.FirstOrDefault(x => x.Id == fromCostId);
            return costs
                .Where(x => from == null || x.SortIndex >= from.SortIndex)
                .ToDictionary(x => x.Id, x => x.Name);
        }

        #endregion
    }
}
