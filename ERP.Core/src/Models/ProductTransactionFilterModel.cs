/*
 * Holds the stock movements list's criteria in private nullable fields, apart from the wrapped
 * ProductTransaction, and hands itself out as the list's filter model through FilterModel. Every
 * setter stores the value and raises change notification named by nameof, so renaming a property
 * keeps its notification in step. The constructor puts a fresh ProductTransaction in place of null
 * so the base always has an entity.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the stock movements' list: customer, supplier, machine, payment method, deposit,
    /// holder deposit, carrier, document date range and the production order (or order row) a row
    /// refers to.
    /// </summary>
    public class ProductTransactionFilterModel : BaseFilterModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Every criterion starts null; these setters never write to the entity.
        /// </summary>
        private int? _customerId;
        private int? _supplierId;
        private int? _machineId;
        private int? _paymentMethodId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// Text, unlike the id criteria beside it. It can be set together with
        /// ProductionOrderRowId, and neither setter clears the other.
        /// </summary>
        private string _productionOrderCode;
        /// <summary>
        /// DepositId and HolderDepositId are separate criteria; setting one does not touch the
        /// other.
        /// </summary>
        private int? _depositId;
        private int? _holderDepositId;
        private int? _carrierId;
        private int? _productionOrderRowId;

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public int? PaymentMethodId
        {
            get => _paymentMethodId;
            set
            {
                _paymentMethodId = value;
                NotifyPropertyChanged(nameof(PaymentMethodId));
            }
        }

        /// <summary>
        /// The date range is two independent values; nothing here checks their order or that both
        /// are set.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public string ProductionOrderCode
        {
            get => _productionOrderCode;
            set
            {
                _productionOrderCode = value;
                NotifyPropertyChanged(nameof(ProductionOrderCode));
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? HolderDepositId
        {
            get => _holderDepositId;
            set
            {
                _holderDepositId = value;
                NotifyPropertyChanged(nameof(HolderDepositId));
            }
        }

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged(nameof(CarrierId));
            }
        }

        /// <summary>
        /// Narrows to a single production order row, finer than ProductionOrderCode; both are kept
        /// exactly as given.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<ProductTransaction, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// Only forwards to the base; all criteria stay null until set.
        /// </summary>
        public ProductTransactionFilterModel(ProductTransaction entity = null) : base(entity ?? new ProductTransaction())
        {
        }
    }
}
