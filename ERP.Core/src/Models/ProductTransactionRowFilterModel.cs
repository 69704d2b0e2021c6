/*
 * Holds the stock movement rows lists' criteria in private nullable fields, apart from the wrapped
 * ProductTransactionRow, and returns itself as the filter model the lists use. Setters store the
 * value and raise change notification named by nameof. ClearProperties resets every criterion
 * through those same setters, so bound controls see each reset. A null entity is replaced by a
 * fresh ProductTransactionRow.
 */
using System;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Criteria of the stock movement rows' lists: deposit (or deposit type), product, the
    /// purchase, production or sales order the rows refer to, the document number, and the
    /// document and issue date ranges.
    /// </summary>
    public class ProductTransactionRowFilterModel : BaseFilterModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// All eleven criteria start null and are never copied to the entity. A new criterion field
        /// also needs a line in ClearProperties, or clearing will leave it set.
        /// </summary>
        private int? _depositId;
        /// <summary>
        /// DepositTypeId is separate from DepositId; both can be set at once and neither setter
        /// clears the other.
        /// </summary>
        private int? _depositTypeId;
        private int? _productId;
        /// <summary>
        /// The production, purchase and sales order ids are independent criteria, each stored as
        /// given.
        /// </summary>
        private int? _productionOrderId;
        private int? _purchaseOrderId;
        private int? _salesOrderId;
        /// <summary>
        /// Free text, stored as given, null and empty string alike.
        /// </summary>
        private string _documentNumber;
        private DateTime? _startDate;
        private DateTime? _endDate;
        /// <summary>
        /// The issue range is kept apart from StartDate and EndDate, so a list can filter by either
        /// range or by both.
        /// </summary>
        private DateTime? _issueStartDate;
        private DateTime? _issueEndDate;

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? DepositTypeId
        {
            get => _depositTypeId;
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged(nameof(DepositTypeId));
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

        public int? ProductionOrderId
        {
            get => _productionOrderId;
            set
            {
                _productionOrderId = value;
                NotifyPropertyChanged(nameof(ProductionOrderId));
            }
        }

        public int? PurchaseOrderId
        {
            get => _purchaseOrderId;
            set
            {
                _purchaseOrderId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderId));
            }
        }

        public int? SalesOrderId
        {
            get => _salesOrderId;
            set
            {
                _salesOrderId = value;
                NotifyPropertyChanged(nameof(SalesOrderId));
            }
        }

        public string DocumentNumber
        {
            get => _documentNumber;
            set
            {
                _documentNumber = value;
                NotifyPropertyChanged(nameof(DocumentNumber));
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

        public DateTime? IssueStartDate
        {
            get => _issueStartDate;
            set
            {
                _issueStartDate = value;
                NotifyPropertyChanged(nameof(IssueStartDate));
            }
        }

        public DateTime? IssueEndDate
        {
            get => _issueEndDate;
            set
            {
                _issueEndDate = value;
                NotifyPropertyChanged(nameof(IssueEndDate));
            }
        }

        /// <summary>
        /// The filter model the lists filter with: this one.
        /// </summary>
        public ERP.Domain.Interfaces.Models.IFilterModel<ProductTransactionRow, IGenericTable<ITableField>> FilterModel => this;

        /// <summary>
        /// Only forwards to the base; every criterion starts null.
        /// </summary>
        public ProductTransactionRowFilterModel(ProductTransactionRow entity = null) : base(entity ?? new ProductTransactionRow())
        {
        }

        /// <summary>
        /// Empties every criterion, so the list shows all rows again.
        /// </summary>
        public void ClearProperties()
        {
            // Going through the setters rather than the fields raises one change notification per
            // criterion, eleven in all, so every bound control refreshes. The wrapped entity is
            // not touched.
            DepositId = null;
            DepositTypeId = null;
            ProductId = null;
            ProductionOrderId = null;
            PurchaseOrderId = null;
            SalesOrderId = null;
            DocumentNumber = null;
            StartDate = null;
            EndDate = null;
            IssueStartDate = null;
            IssueEndDate = null;
        }
    }
}
