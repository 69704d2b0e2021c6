/*
 * Links a finished quantity to a customer, an optional production order row and a product
 * transaction row. Its detail list is created in the constructor, so it is not null on a new
 * instance.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A finished quantity of a production order row for a customer, with its details.
    /// </summary>
    public class Final : BaseEntity
    {
        private int _customerId;
        /// <summary>
        /// ProductionOrderRowId may be null, while CustomerId and ProductTransactionRowId are
        /// non-nullable and read 0 until set. None of these ids has a navigation property here.
        /// </summary>
        private int? _productionOrderRowId;
        private decimal _quantity;
        private int _productTransactionRowId;

        public Final()
        {
            FinalDetails = new ObservableCollection<FinalDetail>();
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value); }
        }

        public virtual ObservableCollection<FinalDetail> FinalDetails { get; set; }
    }
}
