using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Transport costs from the carriers' catalogues.
    /// </summary>
    public static class TripCostsHelper
    {
        /// <summary>
        /// The cost of carrying an estimate's goods with a carrier (supplier), from the first of its
        /// catalogues that covers the trip: by transport area (the cost per m3, else the band of
        /// the volume), by distance (the first band reaching the distance, at least the
        /// catalogue's minimum), by flute (the cost per m2, for the customer when it has its own),
        /// by the province of the city. The vehicle type asked for narrows the catalogues (any when
        /// 0). The catalogue record matched (the tariff rule its extra-cost adjustments hang on; 0
        /// when none) and its kind are given back. Null when no catalogue covers it.
        /// </summary>
        public static decimal? GetEstimateCosts(int customerId, int supplierId, int vehicleTypeId, decimal distance, int cityId, int areaId,
            decimal totalM2, decimal totalM3, int? fluteId, ErpDatabaseContainer dbContext, out int estimateCostsRuleId,
            out TransportCatalogType transportCatalogType)
        {
            estimateCostsRuleId = 0;
            transportCatalogType = TransportCatalogType.Distance;
            DateTime today = DateTime.Today;

            if (!areaId.IsNullOrZero())
            {
                var areaCost = dbContext.AreaTransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.TransportAreaId == areaId)
                    .Where(x => vehicleTypeId == 0 || x.VehicleTypeId == null || x.VehicleTypeId == vehicleTypeId)
                    .FirstOrDefault();
                if (areaCost != null)
                {
                    transportCatalogType = TransportCatalogType.Area;
                    estimateCostsRuleId = areaCost.Id;
                    if (!areaCost.CostPerM3.IsNullOrZero())
                        return areaCost.CostPerM3.Value * totalM3;
                    var band = dbContext.AreaTransportCostQuantities.AsNoTracking()
                        .Where(x => !x.IsDeleted && x.AreaTransportCostId == areaCost.Id && x.QuantityM3 >= totalM3)
                        .OrderBy(x => x.QuantityM3)
                        .FirstOrDefault();
                    if (band != null)
                        return band.Cost;
                }
            }

            if (distance > 0)
            {
                var distanceCost = dbContext.DistanceTransportCosts.AsNoTracking()
                    .Include(x => x.DistanceTransportCostRows)
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.EffectiveDate <= today && x.ExpirationDate >= today)
                    .FirstOrDefault();
                var row = distanceCost?.DistanceTransportCostRows
                    .Where(x => !x.IsDeleted && (vehicleTypeId == 0 || x.VehicleTypeId == vehicleTypeId) && x.Distance >= distance)
                    .OrderBy(x => x.Distance)
                    .FirstOrDefault();
                if (row != null)
                {
                    transportCatalogType = TransportCatalogType.Distance;
                    estimateCostsRuleId = distanceCost.Id;
                    return Math.Max(row.Cost, distanceCost.MinAmount);
                }
            }

            if (fluteId.HasValue)
            {
                var fluteCost = dbContext.FluteTransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.FluteId == fluteId.Value && (x.CustomerId == customerId || x.CustomerId == null))
                    .OrderByDescending(x => x.CustomerId)
                    .FirstOrDefault();
                if (fluteCost != null)
                {
                    transportCatalogType = TransportCatalogType.Flute;
                    estimateCostsRuleId = fluteCost.Id;
                    return fluteCost.Cost * totalM2;
                }
            }

            if (!cityId.IsNullOrZero())
            {
                int? provinceId = dbContext.Cities.Where(x => x.Id == cityId).Select(x => x.ProvinceId).FirstOrDefault();
                var provinceCost = dbContext.TransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.ProvinceId == provinceId)
                    .Where(x => vehicleTypeId == 0 || x.VehicleTypeId == vehicleTypeId)
                    .OrderBy(x => x.Cost)
                    .FirstOrDefault();
                if (provinceCost != null)
                {
                    transportCatalogType = TransportCatalogType.City;
                    estimateCostsRuleId = provinceCost.Id;
                    return provinceCost.Cost;
                }
            }

            return null;
        }

        /// <summary>
        /// A trip's transport cost and extra cost, from its carrier's catalogues and the trip's
        /// rows: the farthest row's customer, city, area and quality, the rows' m2 and m3, the
        /// drop-off points (destination, else customer) and holder deposits. (0, 0) when the trip
        /// has no carrier or no rows. The applied adjustments of the extra charge are given back too
        /// (null when none).
        /// </summary>
        public static async Task<(decimal Transport, decimal Extras, ObservableCollection<TripExtraCostAdjustment> Adjustments)> GetCosts(int tripId, ErpDatabaseContainer dbContext)
        {
            var trip = await dbContext.Trips.Include(x => x.Carrier.VehicleType).Include(x => x.TripRows).FirstOrDefaultAsync(x => x.Id == tripId);
            if (trip?.Carrier == null) return (0, 0, null);

            var tripRowIds = trip.TripRows.Where(x => !x.IsDeleted).Select(x => x.Id).ToList();
            List<TripRowItem> tripRowItems;
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                tripRowItems = await viewsDbContext.TripRowsEditableList.Where(x => tripRowIds.Contains(x.Id)).ToListAsync();
            }
            if (!tripRowItems.Any()) return (0, 0, null);

            decimal distance = tripRowItems.Max(x => x.Distance);
            var farthest = tripRowItems.First(x => x.Distance == distance);
            int? fluteId = dbContext.Qualities.Where(x => !x.IsDeleted && x.Code == farthest.QualityCode).Select(x => x.FluteId).FirstOrDefault();

            decimal transport = GetEstimateCosts(farthest.CustomerId, trip.Carrier.SupplierId ?? 0, trip.Carrier.VehicleTypeId, distance, farthest.CityId,
                farthest.TransportAreaId ?? 0, tripRowItems.Sum(x => x.ScheduledM2.GetValueOrDefault()), tripRowItems.Sum(x => x.ScheduledM3), fluteId,
                dbContext, out int estimateCostsRuleId, out TransportCatalogType transportCatalogType) ?? 0;
            if (estimateCostsRuleId == 0) return (transport, 0, null);

            int totalDestination = tripRowItems.Select(x => x.DestinationId.HasValue ? "D" + x.DestinationId : "C" + x.CustomerId).Distinct().Count();
            int distinctDepositsCount = tripRowItems.Select(x => x.HolderDepositId).Distinct().Count();
            var extraCost = GetExtraCost(estimateCostsRuleId, transport, totalDestination, 0, distinctDepositsCount, trip.Carrier.VehicleType?.Code, transportCatalogType, dbContext);
            return (transport, extraCost.ExtraCostAmount, extraCost.ExtraCostAdjustmentList);
        }

        /// <summary>
        /// The costs of the trip that the given check rows are on.
        /// </summary>
        public static Task<(decimal Transport, decimal Extras, ObservableCollection<TripExtraCostAdjustment> Adjustments)> GetCosts(List<GetTripProductTransactionRowChecksResult> tripRows, ErpDatabaseContainer dbContext) =>
            GetCosts(tripRows.First().TripId, dbContext);

        /// <summary>
        /// The extra charge of a trip priced by a catalogue record (<paramref name="estimateCostsRuleId"/>,
        /// of the kind <paramref name="transportCatalogType"/>): the record's transport cost
        /// adjustments whose condition holds (number of destinations, of holder deposits, of
        /// return journeys, the vehicle type's code, compared by the adjustment's relation with its
        /// value), each adding a value, adding a percentage of the estimated cost or setting the
        /// extra; a matching adjustment's children are then applied too. Each applied adjustment
        /// is given back as a trip extra cost row (sequence, adjustment, amount); null when none.
        /// </summary>
        public static (decimal ExtraCostAmount, ObservableCollection<TripExtraCostAdjustment> ExtraCostAdjustmentList) GetExtraCost(int estimateCostsRuleId,
            decimal? estimatedCost, int totalDestination, int returnJourneys, int distinctDepositsCount, string vehicleCode,
            TransportCatalogType transportCatalogType, ErpDatabaseContainer dbContext)
        {
            string entityName = transportCatalogType == TransportCatalogType.Area ? nameof(AreaTransportCost)
                : transportCatalogType == TransportCatalogType.Distance ? nameof(DistanceTransportCost)
                : transportCatalogType == TransportCatalogType.Flute ? nameof(FluteTransportCost)
                : nameof(TransportCost);
            int? tableId = dbContext.Tables.Where(x => x.EntityName == entityName).Select(x => (int?)x.Id).FirstOrDefault();
            if (tableId == null) return (0, null);

            var adjustments = dbContext.TransportCostAdjustments
                .Where(x => !x.IsDeleted && x.TableId == tableId && x.TableRecordId == estimateCostsRuleId)
                .OrderBy(x => x.Id)
                .ToList();
            if (!adjustments.Any()) return (0, null);

            var comboBoxItemIds = adjustments.SelectMany(x => new[] { x.AdjustmentConditionId, x.AdjustmentRelationId, x.AdjustmentValueTypeId ?? 0 }).Distinct().ToList();
            var comboBoxItems = dbContext.ComboBoxItems.Where(x => comboBoxItemIds.Contains(x.Id)).ToDictionary(x => x.Id, x => x.NameResourceKey ?? x.Name);
            string nameOf(int? id) => id.HasValue && comboBoxItems.TryGetValue(id.Value, out string name) ? name ?? string.Empty : string.Empty;

            decimal extra = 0;
            var applied = new ObservableCollection<TripExtraCostAdjustment>();
            void apply(IEnumerable<TransportCostAdjustment> level)
            {
                foreach (var adjustment in level)
                {
                    string condition = nameOf(adjustment.AdjustmentConditionId);
                    string actual = condition.EndsWith(".Destinations") ? totalDestination.ToString(CultureInfo.InvariantCulture)
                        : condition.EndsWith(".Deposits") || condition.EndsWith(".DepositsShort") ? distinctDepositsCount.ToString(CultureInfo.InvariantCulture)
                        : condition.EndsWith(".ReturnJourney") ? returnJourneys.ToString(CultureInfo.InvariantCulture)
                        : condition.EndsWith(".VehicleType") ? vehicleCode ?? string.Empty
                        : null;
                    if (actual == null || !_holds(actual, nameOf(adjustment.AdjustmentRelationId), adjustment.AdjustmentRelationValue)) continue;

                    decimal.TryParse(adjustment.AdjustmentValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal value);
                    string valueType = nameOf(adjustment.AdjustmentValueTypeId);
                    decimal before = extra;
                    if (valueType.EndsWith(".AddPerc")) extra += (estimatedCost ?? 0) * value / 100;
                    else if (valueType.EndsWith(".Value")) extra = value;
                    else extra += value;

                    applied.Add(new TripExtraCostAdjustment { Sequence = applied.Count + 1, AdjustmentId = adjustment.Id, TransportCostAdjustment = adjustment, Value = extra - before });
                    apply(adjustments.Where(x => x.FatherTransportCostAdjustmentId == adjustment.Id));
                }
            }
            apply(adjustments.Where(x => x.FatherTransportCostAdjustmentId == null));

            return (extra, applied.Any() ? applied : null);
        }

        /// <summary>
        /// Whether <paramref name="actual"/> stands in <paramref name="relation"/> (=, <>, <, <=, >, >=)
        /// to <paramref name="expected"/>: as numbers when both are, else as text (equal or not).
        /// </summary>
        private static bool _holds(string actual, string relation, string expected)
        {
            expected = expected?.Trim() ?? string.Empty;
            relation = relation?.Trim() ?? string.Empty;
            if (decimal.TryParse(actual, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal a)
                && decimal.TryParse(expected, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal e))
            {
                switch (relation)
                {
                    case "<": return a < e;
                    case "<=": return a <= e;
                    case ">": return a > e;
                    case ">=": return a >= e;
                    case "<>": case "!=": return a != e;
                    default: return a == e;
                }
            }
            bool equal = string.Equals(actual.Trim(), expected, StringComparison.OrdinalIgnoreCase);
            return relation == "<>" || relation == "!=" ? !equal : equal;
        }
    }
}
