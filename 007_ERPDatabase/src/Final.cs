using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Final : BaseEntity
    {
        private int _customerId;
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
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value, nameof(ProductionOrderRowId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { SetProperty(ref _productTransactionRowId, value, nameof(ProductTransactionRowId)); }
        }

        public virtual ObservableCollection<FinalDetail> FinalDetails { get; set; }
    }
}
