/*
 * Holds one display row that ties a customer, an order, an optional production order row, a sales
 * order row and its first and first upcoming deliveries to stock quantities for corrugated sheet
 * and finished goods. The two constructors fill different subsets: one takes a production order
 * row and stock figures, the other leaves the production order row null and takes planned and
 * evaded shipping quantities. The CanOpen properties decide which related records can be opened,
 * and the two purchase-order checks query the database each time they are read. Disposing only
 * detaches PropertyChanged subscribers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Interfaces;

namespace ERP.Core.ViewModels
{
    public class FinishedGoodAlarmStockInnerModel : IDisposable, INotifyPropertyChanged, INotifyPropertyChangedExtension
    {
        private bool disposedValue;

        public Customer Customer { get; set; }

        public Order Order { get; set; }

        public ProductionOrderRow ProductionOrderRow { get; set; }

        public SalesOrderRow SalesOrderRow { get; set; }

        public Delivery FirstDelivery { get; set; }

        public Delivery FirstUpcomingDelivery { get; set; }

        public decimal CorrugatedSheetRequirementStock { get; set; }

        public decimal CorrugatedSheetPurchaseOrderStock { get; set; }

        public decimal CorrugatedSheetStock { get; set; }

        public decimal FinishedGoodRequirementStock { get; set; }

        public decimal FinishedGoodPurchaseOrderStock { get; set; }

        public decimal FinishedGoodStock { get; set; }

        public decimal ShippingOnlyEvaded { get; set; }

        public decimal ShippingOnlyPlanned { get; set; }

        /// <summary>
        /// Quantity of the sales order row not yet evaded, clamped at zero: Quantity 100 with 30
        /// evaded gives 70, while 120 evaded gives 0 rather than -20. It is zero when there is no
        /// sales order row.
        /// </summary>
        public decimal ShippingOnlyUnevaded => SalesOrderRow != null ? Math.Max(SalesOrderRow.Quantity - ShippingOnlyEvaded, decimal.Zero) : decimal.Zero;

        public bool HasProductionOrderRow => ProductionOrderRow != null;

        public bool CanOpenCorrugatedSheetPurchaseOrder
        {
            get
            {
                if (ProductionOrderRow == null)
                {
                    return false;
                }
                // Opens a new database context on every read, so each evaluation by a binding
                // costs one query. The result is true when any non-deleted purchase order row of
                // this production order row has a product whose material type is corrugated sheet.
                int corrugatedSheetId = Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.PurchaseOrderRows.Any((PurchaseOrderRow x) => x.ProductionOrderRowId == ProductionOrderRow.Id && !x.IsDeleted && x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheetId);
            }
        }

        public bool CanOpenFinishedGoodPurchaseOrder
        {
            get
            {
                if (ProductionOrderRow == null)
                {
                    return false;
                }
                // Same query as the corrugated sheet check, but for purchase order rows whose
                // material type is finished good.
                int finishedGoodId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.PurchaseOrderRows.Any((PurchaseOrderRow x) => x.Product.ProductGroup.Material.ProductTypeId == finishedGoodId && x.ProductionOrderRowId == ProductionOrderRow.Id && !x.IsDeleted);
            }
        }

        public bool CanOpenDeliveries => SalesOrderRow != null;

        /// <summary>
        /// Row with a production order row. All stock amounts default to zero, and the
        /// shipping-only fields stay zero, so ShippingOnlyUnevaded equals the full sales order row
        /// quantity.
        /// </summary>
        public FinishedGoodAlarmStockInnerModel(Customer customer, Order order, ProductionOrderRow productionOrderRow, SalesOrderRow salesOrderRow, Delivery firstDelivery, Delivery firstUpcomingDelivery, decimal corrugatedSheetRequirementStock = decimal.Zero, decimal corrugatedSheetPurchaseOrderStock = decimal.Zero, decimal corrugatedSheetStock = decimal.Zero, decimal finishedGoodRequirementStock = decimal.Zero, decimal finishedGoodPurchaseOrderStock = decimal.Zero, decimal finishedGoodStock = decimal.Zero)
        {
            Customer = customer;
            Order = order;
            ProductionOrderRow = productionOrderRow;
            SalesOrderRow = salesOrderRow;
            FirstDelivery = firstDelivery;
            FirstUpcomingDelivery = firstUpcomingDelivery;
            CorrugatedSheetRequirementStock = corrugatedSheetRequirementStock;
            CorrugatedSheetPurchaseOrderStock = corrugatedSheetPurchaseOrderStock;
            CorrugatedSheetStock = corrugatedSheetStock;
            FinishedGoodRequirementStock = finishedGoodRequirementStock;
            FinishedGoodPurchaseOrderStock = finishedGoodPurchaseOrderStock;
            FinishedGoodStock = finishedGoodStock;
        }

        /// <summary>
        /// Shipping-only row: ProductionOrderRow stays null, so HasProductionOrderRow and both
        /// purchase-order checks return false, and every stock figure stays zero. Note that planned
        /// comes before evaded in the parameter order.
        /// </summary>
        public FinishedGoodAlarmStockInnerModel(Customer customer, Order order, SalesOrderRow salesOrderRow, Delivery firstDelivery, Delivery firstUpcomingDelivery, decimal planned = decimal.Zero, decimal evaded = decimal.Zero)
        {
            Customer = customer;
            Order = order;
            SalesOrderRow = salesOrderRow;
            FirstDelivery = firstDelivery;
            FirstUpcomingDelivery = firstUpcomingDelivery;
            ShippingOnlyEvaded = evaded;
            ShippingOnlyPlanned = planned;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when none is passed.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops; subscribers are cleared only on the
            // disposing path.
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.PropertyChanged = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
