/*
 * Holds the criteria for filtering inbound product transaction items, both as free text in
 * MixedFilterString and as advanced values (date range, deposit, supplier, purchase order row,
 * transaction type), and turns them into predicates over InboundProductTransactionItem. The caller
 * supplies an awaitable FilterAction, which runs the filtering; setting a property only stores it
 * and raises change notification. The predicate list is built once on first read and shared with
 * every later query, and the advanced filter control gets this same instance, so both work on one
 * set of values. A null advanced value means that criterion lets every item through.
 */
using ERP.Core.UserControls.SuspendedInboundsHandler;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SuspendedInboundsHandler
{
    /// <summary>
    /// ViewModel for filtering <see cref="InboundProductTransactionItem"/> entities
    /// </summary>
    public class SuspendedInboundsHandlerFilterViewModel : BaseViewFilterViewModel<InboundProductTransactionItem>
    {
        /// <summary>
        /// InitializeViewModel is called after FilterAction is assigned, so the action is already
        /// set during initialization.
        /// </summary>
        public SuspendedInboundsHandlerFilterViewModel(Func<Task> filterAction)
        {
            // FilterAction returns a Task, so whoever invokes it can await the reload of the list.
            FilterAction = filterAction;
            InitializeViewModel();
        }

        /// <summary>
        /// Stays null until FilterableFields is first read.
        /// </summary>
        private List<FilterableViewField<InboundProductTransactionItem>> _filterableFields;

        /// <summary>
        /// The four text fields (document number, deposit description, supplier name, purchase
        /// order document number) each test Contains against the same MixedFilterString, while the
        /// six fields marked isAdvanced test the nullable properties below.
        /// </summary>
        public override List<FilterableViewField<InboundProductTransactionItem>> FilterableFields
        {
            get
            {
                // The null check makes the first read build the list and every later read return
                // that same instance.
                if (_filterableFields == null)
                {
                    // Built once and cached, but every predicate reads the filter properties when
                    // the query runs, so later property changes still apply without a rebuild.
                    _filterableFields = new List<FilterableViewField<InboundProductTransactionItem>>
                    {
                        new FilterableViewField<InboundProductTransactionItem>(item => item.DocumentNumber.Contains(MixedFilterString),
                                                                               App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label") as string),
                        new FilterableViewField<InboundProductTransactionItem>(item => StartDate == null || (StartDate != null && item.DocumentDate >= StartDate),
                                                                               App.Resources.GetByKey("Entities.Default.Properties.From.Label") as string,
                                                                               isAdvanced: true),
                        new FilterableViewField<InboundProductTransactionItem>(item => EndDate == null || (EndDate != null && item.DocumentDate <= EndDate),
                                                                               App.Resources.GetByKey("Entities.Default.Properties.To.Label") as string,
                                                                               isAdvanced: true),
                        new FilterableViewField<InboundProductTransactionItem>(item => DepositId == null || (DepositId != null && item.DepositId == DepositId),
                                                                               App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label") as string,
                                                                               isAdvanced: true),
                        new FilterableViewField<InboundProductTransactionItem>(item => item.DepositDescription.Contains(MixedFilterString),
                                                                               App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label") as string),
                        new FilterableViewField<InboundProductTransactionItem>(item => HolderId == null || (HolderId != null && item.SupplierId == HolderId),
                                                                               App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label") as string,
                                                                               isAdvanced: true),
                        new FilterableViewField<InboundProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString),
                                                                               App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label") as string),
                        new FilterableViewField<InboundProductTransactionItem>(item => PurchaseOrderRowId == null || (PurchaseOrderRowId != null && item.InboundProductTransactionRowItems.Any(x => x.PurchaseOrderRowId == PurchaseOrderRowId)),
                                                                               App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label") as string,
                                                                               isAdvanced: true),
                        new FilterableViewField<InboundProductTransactionItem>(item => item.InboundProductTransactionRowItems.Any(x => x.PurchaseOrderDocumentNumber.Contains(MixedFilterString)),
                                                                               App.Resources.GetByKey("Entities.ProductTransaction.Properties.PurchaseOrderFilter.Label") as string),
                        new FilterableViewField<InboundProductTransactionItem>(item => TransactionTypeId == null || (TransactionTypeId != null && item.InboundProductTransactionRowItems.Any(x => x.InboundProductTransactionItem.TransactionTypeId == TransactionTypeId)),
                                                                               App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label") as string,
                                                                               isAdvanced: true)
                    };
                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// Stays null until AdvancedFilter is first read.
        /// </summary>
        private UserControl _advancedFilter;

        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    // Created on first use and passed this view model, so the advanced filter
                    // control binds to the same date and id properties read by the predicates.
                    _advancedFilter = new SuspendedInboundsHandlerAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Replaced through the public setter at any time; the value passed to the constructor is
        /// kept until then.
        /// </summary>
        private Func<Task> _filterAction;

        public override Func<Task> FilterAction
        {
            get { return _filterAction; }
            set { _filterAction = value; }
        }

        /// <summary>
        /// StartDate and EndDate are both inclusive bounds on DocumentDate, and each may be null on
        /// its own. For example, a StartDate with a null EndDate keeps every item dated on or after
        /// StartDate, with no upper limit.
        /// </summary>
        private DateTime? _startDate;

        /// <summary>
        /// Setting a filter property does not run the filter; FilterAction has to be invoked for
        /// the list to change.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                // The name passed must match the property name exactly, or bindings in the
                // advanced filter control will not refresh.
                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        private int? _depositId;

        /// <summary>
        /// Compared with the item's DepositId; with a DepositId of 3 only items whose DepositId is
        /// 3 pass, and with null the predicate is true for every item.
        /// </summary>
        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        private int? _holderId;

        /// <summary>
        /// HolderId is compared with the item's SupplierId, not with a field named after the
        /// holder.
        /// </summary>
        public int? HolderId
        {
            get { return _holderId; }
            set
            {
                _holderId = value;
                NotifyPropertyChanged("HolderId");
            }
        }

        private int? _purchaseOrderRowId;

        /// <summary>
        /// Matched against the transaction's row items, so a transaction with several rows passes
        /// if any one of them references this purchase order row.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set
            {
                _purchaseOrderRowId = value;
                NotifyPropertyChanged("PurchaseOrderRowId");
            }
        }

        private int? _transactionTypeId;

        /// <summary>
        /// The comparison goes through each row item's parent InboundProductTransactionItem, so it
        /// is true for every row of a transaction whose type matches, and false when the
        /// transaction has no row items at all.
        /// </summary>
        public int? TransactionTypeId
        {
            get { return _transactionTypeId; }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged("TransactionTypeId");
            }
        }

        /// <summary>
        /// Initialize the filters for the <see cref="BaseFilterViewModel"/>
        /// </summary>
        public override void InitializeViewModel()
        {

        }

        /// <summary>
        /// Resets the AdvancedFilter parameters to their defaults
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
        }
    }
}
