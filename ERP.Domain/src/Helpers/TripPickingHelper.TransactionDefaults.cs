using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// What a new document of a trip takes over from its holder, its currency and the trip's
    /// vehicle, as the document screens do when those fields are chosen.
    /// </summary>
    public static partial class TripPickingHelper
    {
        /// <summary>
        /// The trip's own plate, else the plate of its carrier.
        /// </summary>
        private static async Task<string> _getParsedLicensePlate(ErpDatabaseContainer dbContext, Trip trip)
        {
            if (!string.IsNullOrEmpty(trip.LicensePlate) || trip.CarrierId.IsNullOrZero())
                return trip.LicensePlate;
            return await dbContext.Carriers.Where(x => x.Id == trip.CarrierId).Select(x => x.LicensePlate).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The trip's own trailer plate, else the trailer plate of its carrier.
        /// </summary>
        private static async Task<string> _getParsedTrailerLicensePlate(ErpDatabaseContainer dbContext, Trip trip)
        {
            if (!string.IsNullOrEmpty(trip.TrailerLicensePlate) || trip.CarrierId.IsNullOrZero())
                return trip.TrailerLicensePlate;
            return await dbContext.Carriers.Where(x => x.Id == trip.CarrierId).Select(x => x.TrailerLicensePlate).FirstOrDefaultAsync();
        }

        /// <summary>
        /// A deposit holder: the default transport type (else any) when none is set, and the
        /// payment terms and default destination of the customer owning the deposit.
        /// </summary>
        private static async Task _performHolderDepositIdStuff(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            if (productTransaction.TransportTypeId.IsNullOrZero())
                productTransaction.TransportTypeId = await dbContext.TransportTypes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => (int?)x.Id).FirstOrDefaultAsync();
            if (productTransaction.TransportTypeId.IsNullOrZero())
                productTransaction.TransportTypeId = await dbContext.TransportTypes.Where(x => !x.IsDeleted).Select(x => (int?)x.Id).FirstOrDefaultAsync();

            var customer = await dbContext.Customers.Include(x => x.CustomerDestinations).AsNoTracking()
                .Where(x => x.DepositId == productTransaction.HolderDepositId).FirstOrDefaultAsync();
            if (customer == null)
                return;
            productTransaction.PaymentMethodId = customer.PaymentMethodId.IsNullOrZero() ? null : customer.PaymentMethodId;
            productTransaction.DeadlineId = customer.DeadlineId.IsNullOrZero() ? null : customer.DeadlineId;
            int destinationId = customer.CustomerDestinations.Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.DestinationId).FirstOrDefault();
            productTransaction.DestinationId = destinationId.IsNullOrZero() ? (int?)null : destinationId;
        }

        /// <summary>
        /// A customer holder: the customer's payment terms, agents, carriage and transport,
        /// currency, invoice customer and destination (the default one, else the only one).
        /// </summary>
        private static async Task _performHolderCustomerIdStuff(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            if (productTransaction.CustomerId.IsNullOrZero())
                return;
            var customer = await dbContext.Customers.Include(x => x.CustomerDestinations).AsNoTracking()
                .Where(x => x.Id == productTransaction.CustomerId).FirstOrDefaultAsync();
            if (customer == null)
                return;
            productTransaction.PaymentMethodId = customer.PaymentMethodId;
            if (!customer.SalesAgentId.IsNullOrZero())
                productTransaction.SalesAgentId = customer.SalesAgentId;
            if (!customer.SalesAgent2Id.IsNullOrZero())
                productTransaction.SalesAgent2Id = customer.SalesAgent2Id;
            productTransaction.DeadlineId = customer.DeadlineId;
            productTransaction.CarriageTypeId = customer.CarriageTypeId;
            productTransaction.TransportTypeId = customer.TransportTypeId;
            productTransaction.Discount1 = customer.Discount2 ?? 0;
            productTransaction.Discount2 = 0;
            productTransaction.CurrencyId = customer.CurrencyId;
            await _performCurrencyIdStuff(dbContext, productTransaction);
            productTransaction.InvoiceCustomerId = customer.InvoiceCustomerId;
            var destinations = customer.CustomerDestinations.Where(x => !x.IsDeleted).ToList();
            var destination = destinations.FirstOrDefault(x => x.IsDefault) ?? (destinations.Count == 1 ? destinations[0] : null);
            productTransaction.DestinationId = destination?.DestinationId;
        }

        /// <summary>
        /// A supplier holder: the supplier's payment terms, carriage and transport, currency and
        /// plant (the default one, else the only one); its deposit holds the goods when the
        /// document's type treats subcontracting.
        /// </summary>
        private static async Task _performHolderSupplierIdStuff(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            if (productTransaction.SupplierId.IsNullOrZero())
                return;
            var supplier = await dbContext.Suppliers.Include(x => x.SupplierPlants).AsNoTracking()
                .Where(x => x.Id == productTransaction.SupplierId).FirstOrDefaultAsync();
            if (supplier == null)
                return;
            productTransaction.PaymentMethodId = supplier.PaymentMethodId;
            productTransaction.DeadlineId = supplier.DeadlineId;
            productTransaction.CarriageTypeId = supplier.CarriageTypeId;
            productTransaction.TransportTypeId = supplier.TransportTypeId;
            productTransaction.Discount1 = supplier.Discount2 ?? 0;
            productTransaction.Discount2 = 0;
            productTransaction.CurrencyId = supplier.CurrencyId;
            await _performCurrencyIdStuff(dbContext, productTransaction);
            var plants = supplier.SupplierPlants.Where(x => !x.IsDeleted).ToList();
            var plant = plants.FirstOrDefault(x => x.IsDefault) ?? (plants.Count == 1 ? plants[0] : null);
            productTransaction.PlantId = plant?.PlantId;

            int transactionTypeId = productTransaction.TransactionTypeId;
            bool treatsSubcontracting = await dbContext.TransactionTypes
                .Where(x => x.Id == transactionTypeId)
                .Select(x => x.SubcontractorTreatmentId != null && x.SubcontractorTreatmentId != 0)
                .FirstOrDefaultAsync();
            if (treatsSubcontracting)
                productTransaction.HolderDepositId = supplier.DepositId;
        }

        /// <summary>
        /// The document's exchange rate: the latest rate of its currency, 0 when it has none.
        /// </summary>
        private static async Task _performCurrencyIdStuff(ErpDatabaseContainer dbContext, ProductTransaction productTransaction)
        {
            int? currencyId = productTransaction.CurrencyId;
            decimal? rate = await dbContext.ExchangeRates
                .Where(x => !x.IsDeleted && x.CurrencyId == currencyId)
                .OrderByDescending(x => x.Date)
                .Select(x => (decimal?)x.ExchangeRateValue)
                .FirstOrDefaultAsync();
            productTransaction.ExchangeRateValue = rate ?? 0;
        }

        /// <summary>
        /// A picked row of a trip on its way to become a document row: the document it belongs
        /// to is told by its holder, type, deposit and commercial terms.
        /// </summary>
        public class TripPickingCreateProductTransactionsItem
        {
            public int TripRowId { get; set; }
            public int? TransactionTypeId { get; set; }
            public int? SeriesId { get; set; }
            public int DepositId { get; set; }
            public int? HolderId { get; set; }
            public bool IsHolderIsCustomer { get; set; }
            public bool IsHolderIsSupplier { get; set; }
            public bool IsHolderIsDeposit { get; set; }
            public int? DestinationId { get; set; }
            public int? PlantId { get; set; }
            public int? PaymentMethodId { get; set; }
            public int? DeadlineId { get; set; }
            public int? TransportTypeId { get; set; }
            public int? CarriageTypeId { get; set; }
            public int? CurrencyId { get; set; }
            public int? SalesAgentId { get; set; }
            public int? SalesAgent2Id { get; set; }
            public decimal? Discount1 { get; set; }
            public decimal? Discount2 { get; set; }
        }
    }
}
