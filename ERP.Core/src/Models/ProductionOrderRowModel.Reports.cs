using System;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// What the production order rows and stocks reports show of a row: its customer and first
    /// shipping date, its product's stock and reservations held for it, its pallets, and the
    /// product filters the stocks report ran with.
    /// </summary>
    public partial class ProductionOrderRowModel
    {
        public Customer Customer => Entity.Order?.Customer;

        public DateTime? FirstShippingDate => FirstDelivery?.ShippingDate;

        /// <summary>
        /// The stock of the row's product held for this row, in any deposit.
        /// </summary>
        public decimal ProductionStock => GetProductStock(0);

        /// <summary>
        /// The quantity of the row's product reserved for this row.
        /// </summary>
        public decimal ProductionStockReservation
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.ReservationRows
                        .Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id && x.ProductId == Entity.ProductId)
                        .Sum(x => (decimal?)x.MainQuantity) ?? 0;
                }
            }
        }

        /// <summary>
        /// The quantity per pallet of the row's last routing step that sets one.
        /// </summary>
        public int DefaultPalletsQuantityPerPallet
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.ProductionOrderRowRoutings
                        .Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id && x.QuantityPerPallet != null)
                        .OrderByDescending(x => x.Sequence)
                        .Select(x => x.QuantityPerPallet)
                        .FirstOrDefault() ?? 0;
                }
            }
        }

        /// <summary>
        /// What the last pallet holds when the row's quantity is put on full pallets: the
        /// remainder, or a full pallet when nothing remains; 0 without a quantity per pallet.
        /// </summary>
        public decimal LastPalletsQuantityPerPallet
        {
            get
            {
                int quantityPerPallet = DefaultPalletsQuantityPerPallet;
                if (quantityPerPallet == 0 || Entity.Quantity <= 0)
                {
                    return 0;
                }

                decimal remainder = Entity.Quantity % quantityPerPallet;
                return remainder == 0 ? quantityPerPallet : remainder;
            }
        }

        public int? StocksReportProductId { get; set; }

        public int? StocksReportProductGroupId { get; set; }

        public int? StocksReportProductCategoryId { get; set; }
    }
}
