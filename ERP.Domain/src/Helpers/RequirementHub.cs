using ERP.Database;
using System;
using System.Linq;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Subcontractor costs of a requirement, priced from the supplier's subcontractor work
    /// catalogue in effect today (its first top-level adjustment's value is the unit price).
    /// </summary>
    public static class RequirementHub
    {
        /// <summary>Holes cost: unit price × holes × quantity; null without a catalogue price.</summary>
        public static decimal? GetHolesNumberCostAmount(ErpDatabaseContainer dbContext, int supplierId, int holesNumber, decimal quantity)
        {
            decimal? price = _getUnitPrice(dbContext, supplierId, null);
            return price == null ? (decimal?)null : price.Value * holesNumber * quantity;
        }

        /// <summary>Cleaning cost: unit price × cleanings × quantity; null without a catalogue price.</summary>
        public static decimal? GetCleaningNumberCostAmount(ErpDatabaseContainer dbContext, int supplierId, int cleaningNumber, decimal quantity)
        {
            decimal? price = _getUnitPrice(dbContext, supplierId, null);
            return price == null ? (decimal?)null : price.Value * cleaningNumber * quantity;
        }

        /// <summary>Assembly cost: the work's unit price × assembly time × quantity; 0 without a catalogue price.</summary>
        public static decimal GetAssemblyTimeCostAmount(ErpDatabaseContainer dbContext, int supplierId, int productId, int? subcontractorWorkId, int estimatedAssemblyTime, decimal quantity)
        {
            decimal? price = _getUnitPrice(dbContext, supplierId, subcontractorWorkId);
            return (price ?? 0) * estimatedAssemblyTime * quantity;
        }

        private static decimal? _getUnitPrice(ErpDatabaseContainer dbContext, int supplierId, int? subcontractorWorkId)
        {
            DateTime today = DateTime.Today;
            return dbContext.SubcontractorWorkCatalogAdjustments
                .Where(x => !x.IsDeleted && x.FatherAdjustmentId == null
                    && !x.SubcontractorWorkCatalog.IsDeleted
                    && x.SubcontractorWorkCatalog.SupplierId == supplierId
                    && (subcontractorWorkId == null || x.SubcontractorWorkCatalog.SubcontractorWorkId == subcontractorWorkId)
                    && x.SubcontractorWorkCatalog.EffectiveDate <= today
                    && x.SubcontractorWorkCatalog.ExpirationDate >= today)
                .OrderByDescending(x => x.SubcontractorWorkCatalog.EffectiveDate)
                .ThenBy(x => x.Sequence)
                .Select(x => (decimal?)x.Value)
                .FirstOrDefault();
        }
    }
}
