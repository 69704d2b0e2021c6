/*
 * Builds one draft product transaction for each group of trip picking items. Trip-level fields
 * come from the trip: carrier, driver, plates and the transport date. Holder, destination or
 * plant, payment and pricing fields come from the group key. App settings decide the transport and
 * document dates and the fallback transaction types. Partial-class helpers run right after each
 * holder or currency id is set, so they see that id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using static ERP.Domain.Components.AppSettings;

namespace ERP.Domain.Helpers
{
    public static partial class TripPickingHelper
    {
        /// <summary>
        /// The group key is dynamic, so each key member such as HolderId or DepositId is bound at
        /// runtime. A missing member fails only when that line runs.
        /// </summary>
        public static async Task<List<ProductTransaction>> GetNewProductTransaction(
            ErpDatabaseContainer dbContext,
            Trip trip,
            int userId,
            IEnumerable<IGrouping<dynamic, TripPickingCreateProductTransactionsItem>> groupedItems)
        {
            var result = new List<ProductTransaction>();
            var overrideTransportDateTime = GetValue<bool>("Trips.OverrideTransportDateTime");
            var shouldDocumentDateSameAsTransportDateTime =
                GetValue<bool>("Trips.ShouldOutboundDocumentDateSameAsTransportDateTime");
            // Zero means no fallback type. It stays zero when the setting is empty or when no
            // non-deleted transaction type has that code, since FirstOrDefaultAsync then yields 0.
            var defaultToCustomerTransactionTypeId = 0;
            var defaultToSupplierTransactionTypeId = 0;

            var defaultToCustomerTransactionType =
                GetValue<string>("Trips.DefaultToCustomerTransactionTypeWhenUnset");
            var defaultToSupplierTransactionType =
                GetValue<string>("Trips.DefaultToSupplierTransactionTypeWhenUnset");

            if (!string.IsNullOrEmpty(defaultToCustomerTransactionType))
                defaultToCustomerTransactionTypeId = await dbContext.TransactionTypes
                    .Where(x => x.Code == defaultToCustomerTransactionType && !x.IsDeleted)
                    .Select(x => x.Id).FirstOrDefaultAsync();
            if (!string.IsNullOrEmpty(defaultToSupplierTransactionType))
                defaultToSupplierTransactionTypeId = await dbContext.TransactionTypes
                    .Where(x => x.Code == defaultToSupplierTransactionType && !x.IsDeleted)
                    .Select(x => x.Id).FirstOrDefaultAsync();

            foreach (var item in groupedItems)
            {
                // The key's type id is kept only if it names an IsUdcHandled type; otherwise
                // DefaultIfEmpty gives 0. Example: key id 7 where type 7 is not UDC handled
                // becomes 0, which the customer or supplier fallback below may then replace.
                int? transactionTypeId = item.Key.TransactionTypeId;
                var productTransaction = new ProductTransaction
                {
                    TransactionTypeId = transactionTypeId.IsNullOrZero()
                        ? 0
                        : await dbContext.TransactionTypes
                            .Where(x => x.Id == transactionTypeId && x.IsUdcHandled)
                            .Select(x => x.Id).DefaultIfEmpty(0).FirstAsync(),
                    CarrierId = trip.CarrierId,
                    DriverId = trip.DriverId,
                    TripId = trip.Id,
                    TrailerLicensePlate = await _getParsedTrailerLicensePlate(dbContext, trip),
                    LicensePlate = await _getParsedLicensePlate(dbContext, trip),
                    UserId = userId,
                    StateId = GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"),
                    DocumentDate = DateTime.Now.Date,
                    PaymentDate = DateTime.Now.Date,
                    DocumentNumber = "#######",
                    TransportDateTime = overrideTransportDateTime ? DateTime.Now : trip.TransportDateTime,
                    AppearanceId =
                        await dbContext.Appearances.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id)
                            .FirstOrDefaultAsync(),
                    DepositId = item.Key.DepositId,
                };

                // Moves the document and payment dates to the trip's transport day. This uses the
                // trip value even when TransportDateTime was overridden to now.
                if (shouldDocumentDateSameAsTransportDateTime)
                {
                    productTransaction.DocumentDate = trip.TransportDateTime.Date;
                    productTransaction.PaymentDate = trip.TransportDateTime.Date;
                }

                // Series and holder flags come from the first item only. Groups produced by
                // GroupBy are never empty, and the other items are assumed to share these values.
                productTransaction.SeriesId = item.ToList().First().SeriesId;
                var isHolderIdCustomer = item.ToList().First().IsHolderIsCustomer;
                var isHolderIdSupplier = item.ToList().First().IsHolderIsSupplier;
                var isHolderIsDeposit = item.ToList().First().IsHolderIsDeposit;

                // A deposit holder takes precedence, so the customer and supplier flags are
                // ignored. Payment, currency, sales agent and discount fields also stay unset on
                // this path.
                if (isHolderIsDeposit)
                {
                    productTransaction.HolderDepositId = item.Key.HolderId;
                    await _performHolderDepositIdStuff(dbContext, productTransaction);
                    // Here the transport type is copied only when it is non-null and non-zero,
                    // unlike the unconditional copy in the other branch.
                    if (!(MathExtensions.IsNullOrZero(item.Key.TransportTypeId)))
                    {
                        productTransaction.TransportTypeId = item.Key.TransportTypeId;
                    }
                }
                else
                {
                    // The customer and supplier flags are not exclusive; both blocks can run and
                    // fill CustomerId and SupplierId from the same HolderId.
                    if (isHolderIdCustomer)
                    {
                        productTransaction.CustomerId = item.Key.HolderId;
                        await _performHolderCustomerIdStuff(dbContext, productTransaction);
                        productTransaction.DestinationId = item.Key.DestinationId;
                        // The fallback applies only while the type is still zero. So if both
                        // holder flags are set, the customer default wins. Example: key type 0,
                        // customer default 3, supplier default 5 gives 3.
                        if (MathExtensions.IsNullOrZero((int?)productTransaction.TransactionTypeId) &&
                            !MathExtensions.IsNullOrZero((int?)defaultToCustomerTransactionTypeId))
                            productTransaction.TransactionTypeId = defaultToCustomerTransactionTypeId;
                    }

                    if (isHolderIdSupplier)
                    {
                        productTransaction.SupplierId = item.Key.HolderId;
                        await _performHolderSupplierIdStuff(dbContext, productTransaction);
                        productTransaction.PlantId = item.Key.PlantId;
                        if (MathExtensions.IsNullOrZero((int?)productTransaction.TransactionTypeId) &&
                            !MathExtensions.IsNullOrZero((int?)defaultToSupplierTransactionTypeId))
                            productTransaction.TransactionTypeId = defaultToSupplierTransactionTypeId;
                    }

                    productTransaction.PaymentMethodId = item.Key.PaymentMethodId;
                    productTransaction.DeadlineId = item.Key.DeadlineId;
                    productTransaction.TransportTypeId = item.Key.TransportTypeId;
                    productTransaction.CarriageTypeId = item.Key.CarriageTypeId;
                    productTransaction.CurrencyId = item.Key.CurrencyId;
                    // This runs after CurrencyId is assigned, so the helper sees the group's
                    // currency.
                    await _performCurrencyIdStuff(dbContext, productTransaction);

                    productTransaction.SalesAgentId = item.Key.SalesAgentId;
                    productTransaction.SalesAgent2Id = item.Key.SalesAgent2Id;
                    productTransaction.Discount1 = item.Key.Discount1;
                    productTransaction.Discount2 = item.Key.Discount2;
                }

                // The list holds one transaction per group, in the order the groups are
                // enumerated.
                result.Add(productTransaction);
            }

            return result;
        }
    }
}
