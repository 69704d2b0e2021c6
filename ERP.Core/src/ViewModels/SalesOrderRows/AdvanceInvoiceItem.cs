/*
 * Holds one sales order row as a candidate for an advance invoice, showing its quantities and
 * deciding whether an advance invoice may be raised for it. The constructor takes the raw row data
 * and the stock result, derives the produced and subcontracted quantities from that stock, and
 * formats an order number that includes the row. CanCreateAdvanceInvoice then checks those
 * quantities against the advance invoice type. Only IsChecked raises a change notification, so
 * bindings are not told when any other value changes after construction.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class AdvanceInvoiceItem : BaseViewModel
    {
        bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }
            set
            {
                this._isChecked = value;
                this.NotifyPropertyChanged("IsChecked");
            }
        }

        public string OrderNumber { get; set; }

        public Product Product { get; set; }

        public ProductionOrderRow ProductionOrderRow { get; set; }

        public SalesOrderRow SalesOrderRow { get; set; }

        public Customer Customer { get; set; }

        public decimal OrderedQuantity { get; set; }

        public decimal ProducedQuantity { get; set; }

        public decimal QualityDepositsStockQuantity { get; set; }

        public decimal SubcontractorQuantity { get; set; }

        public decimal AdvanceInvoicedQuantity { get; set; }

        public string AdvanceInvoiceTypeDescription { get; set; }

        public int DecimalsNumber { get; set; }

        public int AdvanceInvoiceTypeId { get; set; }

        public int SubcontractorSupplierId { get; set; }

        /// <summary>
        /// The result depends on the advance invoice type. It is false when IsNullOrZero holds for
        /// the type id, and false for any type id other than the four checked below.
        /// </summary>
        public bool CanCreateAdvanceInvoice
        {
            get
            {
                if (!((int?)this.AdvanceInvoiceTypeId).IsNullOrZero())
                {
                    // The on-order type qualifies whatever the quantities are.
                    if (this.AdvanceInvoiceTypeId == SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId)
                    {
                        return true;
                    }

                    // The on-production type needs the produced quantity to exceed what sits in
                    // quality deposit stock. For example, 120 produced with 100 in quality stock
                    // leaves 20 and qualifies, while 100 with 100 leaves 0 and does not.
                    if (this.AdvanceInvoiceTypeId == SalesOrderRowModel.OnProductionAdvanceInvoiceTypeId
                        && this.ProducedQuantity - this.QualityDepositsStockQuantity > decimal.Zero)
                    {
                        return true;
                    }

                    // Both tray-assembly outbound types qualify while less has been
                    // advance-invoiced than was shipped to the subcontractor. For example, 50
                    // invoiced of 80 shipped qualifies, and 80 of 80 does not.
                    if (this.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId
                        || this.AdvanceInvoiceTypeId == SalesOrderRowModel.TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId)
                    {
                        if (this.AdvanceInvoicedQuantity < this.SubcontractorQuantity)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public AdvanceInvoiceItem(string orderNumber,
            int rowNumber,
            Product product,
            Customer customer,
            decimal orderedQuantity,
            GetProductionOrderRowStock_Result stock,
            decimal advanceInvoicedQuantity,
            string advanceInvoiceTypeResxKey,
            int decimalsNumber,
            int advanceInvoiceTypeId,
            SalesOrderRow salesOrderRow,
            ProductionOrderRow productionOrderRow,
            int? subcontractorSupplierId) : base(false)
        {
            // The row number arrives zero-based and is shown one-based with at least two digits.
            // Order A100 with rowNumber 0 gives A100.01, rowNumber 11 gives A100.12, and rowNumber
            // 99 gives A100.100.
            this.OrderNumber = string.Format("{0}.{1:00}", orderNumber, rowNumber + 1);
            this.Product = product;
            this.Customer = customer;
            this.OrderedQuantity = orderedQuantity;
            this.ProducedQuantity = ProductionOrderRowModel.ParseProducedQuantityFromFunction(stock);
            // With no stock result the subcontractor quantity falls back to zero, so the
            // tray-assembly check in CanCreateAdvanceInvoice passes only if the invoiced quantity
            // is below zero.
            this.SubcontractorQuantity = stock?.ShippedToSubcontractor ?? decimal.Zero;
            this.AdvanceInvoicedQuantity = advanceInvoicedQuantity;
            // ResourceManager.GetString returns null for a key it cannot find, which leaves the
            // description null.
            this.AdvanceInvoiceTypeDescription = Resources.ResourceManager.GetString(advanceInvoiceTypeResxKey);
            this.DecimalsNumber = decimalsNumber;
            this.AdvanceInvoiceTypeId = advanceInvoiceTypeId;
            // A missing subcontractor supplier is stored as 0.
            this.SubcontractorSupplierId = subcontractorSupplierId ?? 0;
            this.SalesOrderRow = salesOrderRow;
            this.ProductionOrderRow = productionOrderRow;
        }
    }
}
