using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a carrier's distance price list: in force between two dates, one cost per vehicle
    /// type and distance band, with a minimum amount. Distances come from the customers' (and
    /// their destinations') distance rows.
    /// </summary>
    public class DistanceTransportCostModel : BaseModel<DistanceTransportCost, IGenericTable<ITableField>>
    {
        public DistanceTransportCostModel() : base() { }

        public DistanceTransportCostModel(DistanceTransportCost entity) : base(entity ?? new DistanceTransportCost()) { }

        public DistanceTransportCostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DistanceTransportCostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The id of the transport supplier estimates work with (setting, by code); null when
        /// unset.
        /// </summary>
        private static int? DefaultTransportSupplierId(ErpDatabaseContainer dbContext)
        {
            string code = AppSettings.GetValue("Estimates.DefaultTransportCostSupplier");
            if (string.IsNullOrEmpty(code))
                return null;
            return dbContext.Suppliers.Where(x => x.Code == code && !x.IsDeleted).Select(x => (int?)x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Kilometres to a customer: to the destination when one is given and has a distance row,
        /// else to the customer; the default transport supplier's row when there is one. 0 when
        /// unknown.
        /// </summary>
        public static decimal GetDistance(int customerId, ErpDatabaseContainer dbContext, int? destinationId = null)
        {
            var rows = dbContext.Distances.Where(x => x.CustomerId == customerId && !x.IsDeleted).AsNoTracking().ToList();
            if (!rows.Any())
                return 0;
            int? supplierId = DefaultTransportSupplierId(dbContext);
            if (supplierId != null && rows.Any(x => x.SupplierId == supplierId))
                rows = rows.Where(x => x.SupplierId == supplierId).ToList();
            var row = (!destinationId.IsNullOrZero() ? rows.FirstOrDefault(x => x.DestinationId == destinationId) : null)
                      ?? rows.FirstOrDefault(x => x.DestinationId == null)
                      ?? rows.First();
            return row.DistanceKm;
        }

        /// <summary>
        /// Kilometres to where a sales row is delivered (its first live delivery's destination).
        /// </summary>
        public static decimal GetDistance(int customerId, SalesOrderRow salesOrderRow)
        {
            int? destinationId = salesOrderRow?.Deliveries?.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetDistance(customerId, dbContext, destinationId);
            }
        }

        /// <summary>
        /// Kilometres sheet orders of a customer travel (to the customer itself).
        /// </summary>
        public static decimal GetSheetsOrderRowsDistance(ErpDatabaseContainer dbContext, int customerId) => GetDistance(customerId, dbContext);

        /// <summary>
        /// The cost of carrying a load the distance with the vehicle type, by the supplier's list
        /// in force today: the row of the smallest band covering the distance (the largest band
        /// when none does), at least the list's minimum amount. 0, without a row, when there is no
        /// list or no row for the vehicle type.
        /// </summary>
        public static decimal GetDistanceTransportCost(ErpDatabaseContainer dbContext, int? supplierId, decimal distance, int? vehicleTypeId, out DistanceTransportCostRow selectedRow)
        {
            selectedRow = null;
            if (supplierId.IsNullOrZero() || vehicleTypeId.IsNullOrZero())
                return 0;
            DateTime today = DateTime.Today;
            var list = dbContext.DistanceTransportCosts.Include(x => x.DistanceTransportCostRows)
                .Where(x => x.SupplierId == supplierId && !x.IsDeleted && x.EffectiveDate <= today && x.ExpirationDate >= today)
                .OrderByDescending(x => x.EffectiveDate).FirstOrDefault();
            if (list == null)
                return 0;
            var rows = list.DistanceTransportCostRows.Where(x => !x.IsDeleted && x.VehicleTypeId == vehicleTypeId).OrderBy(x => x.Distance).ToList();
            if (!rows.Any())
                return 0;
            selectedRow = rows.FirstOrDefault(x => x.Distance >= distance) ?? rows.Last();
            return Math.Max(selectedRow.Cost, list.MinAmount);
        }
    }
}
