/*
 * Prices the pallets of an estimate from the pallet count and the per-pallet, routing and loss
 * costs in the estimate parameters, choosing which of these to add by the pallet service in force.
 * The service comes from the destination, or from the customer when there is no destination or the
 * destination falls back to the customer default. It is compared with service ids read from
 * application settings. Routing-inclusive results apply only when a non-zero routing cost is set;
 * otherwise only the loss service changes the result.
 */
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Estimates.Classes.Cost
{
    public static class PLT
    {
        public static decimal? GetAmount(EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem, decimal? customTotal = null)
        {
            if (estimateResultItem.Params.ManageAssembled)
                return null;

            // Example: 4 pallets, PalletCost 10, routing cost 2 and loss cost 15 give 40, 8 and
            // 60. With no loss cost the third falls back to PalletCost and is also 40. A missing
            // pallet count makes all three 0.
            decimal amount = default, amountWithRouting = default, amountWithLoss = default;
            amount = ((decimal)(estimateResultItem.Params.PalletNumber ?? 0)) * (estimateResultItem.Params.PalletCost ?? decimal.Zero);
            amountWithRouting = ((decimal)(estimateResultItem.Params.PalletNumber ?? 0)) * (estimateResultItem.Params.PalletEstimateRoutingCost ?? decimal.Zero);
            amountWithLoss = ((decimal)(estimateResultItem.Params.PalletNumber ?? 0)) * (estimateResultItem.Params.PalletEstimateLossCost ?? (estimateResultItem.Params.PalletCost ?? decimal.Zero));

            int paletRefundType;
            int paletInvoiceType;
            int paletInvoiceMonthlyType;
            int paletReturnType;
            int paletMixedType;
            int paletReturnOrPayType;

            // The six ids are read on each call and matched only by equality against stored
            // PalletServiceId values.
            paletInvoiceType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Invoice");
            paletInvoiceMonthlyType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:InvoiceEndOfMonth");
            paletRefundType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Loss");
            paletReturnType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Return");
            paletMixedType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:Mixed");
            paletReturnOrPayType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletServices:ReturnOrPay");

            // First throws if the customer id matches no customer. A destination is loaded only
            // for a non-null, non-zero DestinationId, and First throws if it is not found.
            var customer = estimateResultItem.Params.DbContext.Customers.Where(x => x.Id == estimateResultItem.Params.CustomerId).Include(x => x.PalletMovementCustomRules).First();
            Destination destination = null;
            if (!estimateResultItem.Params.DestinationId.IsNullOrZero())
            {
                destination = estimateResultItem.Params.DbContext.Destinations.Where(x => x.Id == estimateResultItem.Params.DestinationId).First();
            }

            //riprendo pallet, avevo le cost as routing popolate sporcando il risultato anche per i task di riuso
            if (!estimateResultItem.Params.PalletEstimateRoutingCost.IsNullOrZero())
            {
                //riprendo pallet
                if (_isPalletService(customer, destination, new List<int> { paletRefundType }))
                {
                    // The checks run in order and the first matching service returns. With the
                    // example figures, loss gives 60 + 8 = 68, return gives 40 + 8 = 48, and the
                    // invoice kinds give 8.
                    return amountWithLoss + amountWithRouting;
                }

                //pallet a rendere
                if (_isPalletService(customer, destination, new List<int> { paletReturnType }))
                {
                    return amount + amountWithRouting;
                }


                //fatturazione, fatturazione fine mese, interscambio
                if (_isPalletService(customer, destination, new List<int> { paletInvoiceType, paletInvoiceMonthlyType, paletReturnOrPayType }))
                {
                    return amountWithRouting;
                }

                //pallet a rendere o riprendo e fatturo
                if (_isPalletService(customer, destination, new List<int> { paletMixedType }))
                {
                    // With the mixed service and no pallet type there is no charge at all, not
                    // even routing.
                    if (estimateResultItem.Params.PalletTypeId.IsNullOrZero())
                    {
                        //qui sono senza corrispettivo
                        return null;
                    }

                    // Takes the lowest-sequence non-deleted detail of the pallet type whose
                    // product's material has the pallet product type. A result of 0 means none was
                    // found.
                    int palletMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    //mi assicuro d'avere un prodotto pallet e non carta
                    int palletId = estimateResultItem.Params.DbContext.PalletTypeDetails
                        .Where(x => x.PalletTypeId == estimateResultItem.Params.PalletTypeId && !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId == palletMaterialTypeId)
                        .OrderBy(x => x.Sequence)
                        .Select(x => x.ProductId)
                        .FirstOrDefault();

                    // When no such product exists, or no service matched above, control drops to
                    // the loss check and the plain amount below.
                    if (!((int?)palletId).IsNullOrZero())
                    {
                        // The default non-deleted currency id (0 if none) is passed with the
                        // customer, destination, product and pallet count. The estimate date is
                        // used for both date arguments.
                        var currencyId = estimateResultItem.Params.DbContext.Currencies
                            .Where(x => x.IsDefault && !x.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault();
                        var hasCatalog = SalesCatalogRowHelper.GetCatalogPrice(estimateResultItem.Params.DbContext, estimateResultItem.Params.CustomerId, estimateResultItem.Params.DestinationId, currencyId, palletId, (decimal)(estimateResultItem.Params.PalletNumber ?? 0), estimateResultItem.Params.Date, estimateResultItem.Params.Date);

                        // Any non-null catalog result counts as a catalog price, whatever its
                        // value.
                        if (hasCatalog is object) //true = lavoro a rendere
                        {
                            return amountWithRouting;
                        }

                        else //false = lavoro in sottrazione
                        {
                            return amount + amountWithRouting;
                        }
                    }
                }
            }

            //pallet a perdere (il resto)
            if (_isPalletService(customer, destination, new List<int> { paletRefundType }))
            {
                // Without a non-zero routing cost, or when no routing branch returned, a loss
                // service uses the loss cost and every other service uses the plain pallet cost.
                return amountWithLoss;
            }

            return amount;
        }

        /// <summary>
        /// Tells whether the effective pallet service id is in types; a null service id never
        /// matches.
        /// </summary>
        private static bool _isPalletService(Customer customer, Destination destination, List<int> types)
        {
            //qui faccio l'ennesimo test per vedere se il cliente in produzione può lavorarci o meno
            if (destination is object)
            {
                //se profilo destinazione è vuoto la destinazione non fa fede
                if (destination.PalletServiceFallBacksToDefault is bool && (bool)destination.PalletServiceFallBacksToDefault)
                {
                    return customer.PalletServiceId is int && types.Contains((int)customer.PalletServiceId);
                }
                else
                {
                    // When the fallback flag is null or false the destination's own service
                    // decides. A null destination service then returns false without consulting
                    // the customer.
                    return destination.PalletServiceId is int && types.Contains((int)destination.PalletServiceId);
                }
            }
            else
            {
                //pallet a perdere (il resto)
                return customer.PalletServiceId is int && types.Contains((int)customer.PalletServiceId);
            }
        }
    }
}
