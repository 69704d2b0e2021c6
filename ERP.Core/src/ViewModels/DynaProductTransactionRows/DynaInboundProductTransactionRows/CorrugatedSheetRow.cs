/*
 * Represents one row of a corrugated sheet distribution: it holds the customer, order, production
 * order row, purchase order row and already evaded quantity, plus a quantity that starts as the
 * purchase row's main quantity minus the evaded amount. Every quantity change goes through
 * _setQuantity, which re-runs a threshold check against the purchase row's product and id to set
 * IsClosed, then raises change notifications. Only the Quantity setter also calls the owner's
 * NotifyChanges callback. The constructor and percentage recalculation skip that callback.
 */
using System;
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// ViewModel della riga di distribuzione del cartone ondulato.
    /// </summary>
    public class CorrugatedSheetRow : BaseViewModel
    {
        #region private

        /// <summary>
        /// Written only by _setQuantity, so IsClosed is always recomputed for the current value.
        /// </summary>
        decimal _quantity;
        decimal evaded;
        int udcNumber;
        Customer _customer;
        Order _order;
        ProductionOrderRow _productionOrderRow;
        bool isClosed;

        #endregion

        #region properties

        /// <summary>
        /// Quantità del cedolino.
        /// </summary>
        public decimal Quantity
        {
            get => _quantity;
            set
            {
                // _setQuantity stores the value, refreshes IsClosed and raises the Quantity
                // notification before the owner's callback runs.
                _setQuantity(value);

                // The delegate is invoked directly, so it must be non-null whenever Quantity is
                // set through this property.
                NotifyChanges();
            }
        }

        /// <summary>
        /// Quantità evaso.
        /// </summary>
        public decimal Evaded
        {
            get => evaded;
            set
            {
                evaded = value;
                NotifyPropertyChanged(nameof(Evaded));
            }
        }

        /// <summary>
        /// Numero UDC del cedolino.
        /// </summary>
        public int UdcNumber
        {
            get => udcNumber;
            set
            {
                udcNumber = value;
                NotifyPropertyChanged(nameof(UdcNumber));
            }
        }

        /// <summary>
        /// Percentuale del cedolino.
        /// </summary>
        public decimal Percentage { get; set; }

        /// <summary>
        /// Customer.
        /// </summary>
        public Customer Customer
        {
            get => _customer;
            set
            {
                _customer = value;
                NotifyPropertyChanged(nameof(Customer));
            }
        }

        /// <summary>
        /// Order.
        /// </summary>
        public Order Order
        {
            get => _order;
            set
            {
                _order = value;
                NotifyPropertyChanged(nameof(Order));
            }
        }

        /// <summary>
        /// ProductionOrderRow.
        /// </summary>
        public ProductionOrderRow ProductionOrderRow
        {
            get => _productionOrderRow;
            set
            {
                _productionOrderRow = value;
                NotifyPropertyChanged(nameof(ProductionOrderRow));
            }
        }

        /// <summary>
        /// Order Full Name.
        /// </summary>
        public string OrderFullName
        {
            // Only ProductionOrderRow is null-checked, so Order must be set whenever it is.
            // RowNumber is shifted by one and padded to two digits, for example RowNumber 4 gives
            // the suffix "05".
            get => ProductionOrderRow is not null ? $"{Order.DocumentNumber}.{ProductionOrderRow.RowNumber + 1:00}" : string.Empty;
        }

        /// <summary>
        /// IsClosed.
        /// </summary>
        public bool IsClosed
        {
            get => isClosed;
            set
            {
                isClosed = value;

                NotifyPropertyChanged(nameof(IsClosed));
            }
        }

        /// <summary>
        /// Riga di ordine di acquisto.
        /// </summary>
        public PurchaseOrderRow PurchaseOrderRow { get; set; }

        /// <summary>
        /// Notifica di aggiornamento totali
        /// </summary>
        public Action NotifyChanges { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="customer">Cliente.</param>
        /// <param name="order">Ordine.</param>
        /// <param name="productionOrderRow">Dettaglio riga di ordine di produzione.</param>
        /// <param name="purchaseOrderRow">Riga di ordine di acquisto.</param>
        /// <param name="evaded">Quantità evasa.</param>
        /// <param name="notifyChanges">Comando per notificare aggiornamento totali.</param>
        public CorrugatedSheetRow(Customer customer,
            Order order,
            ProductionOrderRow productionOrderRow,
            PurchaseOrderRow purchaseOrderRow,
            decimal evaded,
            Action notifyChanges) : base(false)
        {
            Customer = customer;
            Order = order;
            Evaded = evaded;
            ProductionOrderRow = productionOrderRow;
            // Must be assigned before _setQuantity below, which reads ProductId and Id from this
            // row.
            PurchaseOrderRow = purchaseOrderRow;
            NotifyChanges = notifyChanges;
            // Example: MainQuantity 1000 with 250 evaded gives a starting quantity of 750. This
            // bypasses the Quantity setter, so NotifyChanges is not called during construction.
            _setQuantity(purchaseOrderRow.MainQuantity - evaded);
        }

        /// <summary>
        /// Percentage is treated as a 0 to 100 value and the result is rounded up. For example,
        /// 12.5 of 1003 is 125.375, which becomes 126. Because of the rounding, the quantities
        /// across rows can add up to more than totalQuantity.
        /// </summary>
        public void CalculatePercentageQuantity(decimal totalQuantity)
        {
            decimal res = Math.Ceiling(Percentage * totalQuantity / 100);
            _setQuantity(res);
        }

        public void _setQuantity(decimal quantity)
        {
            _quantity = quantity;
            // The check uses the base class DbContext. The IsClosed setter raises its own
            // notification.
            IsClosed = DynaInboundProductTransactionRowModel.GetIsClosedFromTresholdCheck(PurchaseOrderRow.ProductId, PurchaseOrderRow.Id, quantity, DbContext);
            NotifyPropertyChanged(nameof(Quantity));
        }

        #endregion
    }
}
