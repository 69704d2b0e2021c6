using System.Linq;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Domain.Estimates.Classes.Cost
{
    /// <summary>
    /// Works out the transport cost item of an estimate.
    /// </summary>
    public static class TRSP
    {
        public static decimal? GetAmount(EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem, decimal? customTotal = null)
        {
            // Assembled handling carries no transport item.
            if (estimateResultItem.Params.ManageAssembled)
                return null;

            //se la bom non è da inviare in assemblaggio o se il cliente gestisce il trasporto a gabbie verifico la spedizione
            decimal amountPerPalletZeroRoute = default;
            // The order sets the priority: a fixed transport cost wins, then cost per m2 times
            // total m2, then free transport for a BOM not sent to assembly, which gives zero.
            if (estimateResultItem.Params.TransportCost is decimal tc)
                return tc;
            else if (estimateResultItem.Params.TransportCostPerM2 is decimal tpm2)
                return tpm2 * estimateResultItem.Params.TotalM2;

            else if (!estimateResultItem.Params.Bom.IsToAssembly && estimateResultItem.Params.TransportCostIsFree)
                return amountPerPalletZeroRoute;

            //se non ha il flag a nojo, verifico la spedizione (anche se la BOM non va in assemblaggio).
            //Sulla base delle impostazioni del cliente potrei gestire autonomamente le spedizioni

            var productionQuality = estimateResultItem.Params.DbContext.Qualities.Where(x => x.Id == estimateResultItem.Params.ProductionQualityId).FirstOrDefault();
            // Missing ids and distance are passed as 0. A quality that is not found passes a null
            // flute. The matched tariff and catalog type outputs are not used here.
            var amount = ERP.Domain.Helpers.TripCostsHelper.GetEstimateCosts(
                     estimateResultItem.Params.CustomerId,
                     estimateResultItem.Params.TransportCostSupplierId ?? 0,
                     estimateResultItem.Params.TransportCostVehicleTypeId ?? 0,
                     estimateResultItem.Params.TransportDistance ?? decimal.Zero,
                     estimateResultItem.Params.TransportCityId ?? 0,
                     estimateResultItem.Params.TransportAreaId ?? 0,
                     estimateResultItem.Params.TotalM2,
                     estimateResultItem.Params.TotalM3,
                     productionQuality?.FluteId,
                     estimateResultItem.Params.DbContext,
                     out int vehicleTypeId,
                     out ERP.Domain.Helpers.TransportCatalogType transportCatalogType);

            return amount;
        }
    }
}
