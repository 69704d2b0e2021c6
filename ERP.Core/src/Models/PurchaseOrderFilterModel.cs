/*
 * Holds the criteria for listing purchase orders as bindable properties over a purchase order
 * entity. Each property keeps its value in a private nullable field. Its setter then raises a
 * change notification with its own name, so bound views refresh on every assignment, even when the
 * value is unchanged. Nothing here applies the criteria; code reading the properties does that.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the purchase orders' list: supplier (or its statistical group), deposit,
    /// reason, product (or its group or category), document date range, and the rows' and
    /// stock documents' state choices of the filter's combo boxes.
    /// </summary>
    public class PurchaseOrderFilterModel : BaseFilterModel<PurchaseOrder, IGenericTable<ITableField>>
    {
        private int? _supplierId;
        private int? _supplierStatisticalGroupId;
        private int? _depositId;
        private int? _purchaseOrderReasonId;
        private int? _productId;
        private int? _productGroupId;
        private int? _productCategoryId;
        /// <summary>
        /// The dates keep whatever time part they are given. Nothing here trims or orders them, so
        /// a start later than the end is stored as is.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _purchaseOrderRowsFilterId;
        private int? _productTransactionStateFilterId;

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                // The notification is raised after the field is written, so a handler reading
                // SupplierId already sees the new value.
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? SupplierStatisticalGroupId
        {
            get => _supplierStatisticalGroupId;
            set
            {
                _supplierStatisticalGroupId = value;
                NotifyPropertyChanged(nameof(SupplierStatisticalGroupId));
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

        public int? PurchaseOrderReasonId
        {
            get => _purchaseOrderReasonId;
            set
            {
                _purchaseOrderReasonId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderReasonId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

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

        /// <summary>
        /// Like the other setters, this stores null as given, which clears the choice and still
        /// notifies.
        /// </summary>
        public int? PurchaseOrderRowsFilterId
        {
            get => _purchaseOrderRowsFilterId;
            set
            {
                _purchaseOrderRowsFilterId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowsFilterId));
            }
        }

        public int? ProductTransactionStateFilterId
        {
            get => _productTransactionStateFilterId;
            set
            {
                _productTransactionStateFilterId = value;
                NotifyPropertyChanged(nameof(ProductTransactionStateFilterId));
            }
        }

        /// <summary>
        /// A missing entity is replaced by a new empty PurchaseOrder, so the base class always gets
        /// an instance, and the model can also be built with no argument.
        /// </summary>
        public PurchaseOrderFilterModel(PurchaseOrder entity = null) : base(entity ?? new PurchaseOrder())
        {
        }
    }
}
