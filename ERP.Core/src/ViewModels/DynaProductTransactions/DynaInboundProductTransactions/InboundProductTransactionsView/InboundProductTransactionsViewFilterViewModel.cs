/*
 * Builds the filter model for a list of inbound product transactions. It holds a lazily built set
 * of predicates over InboundProductTransactionItem: some match the free-text MixedFilterString,
 * and others read the nullable date and ID criteria exposed to the advanced filter control. Which
 * holder and purchase-order predicates exist depends on the transaction type model. That model
 * must therefore be set before FilterableFields is first read, because the list is built once and
 * cached. The constructor stores the refresh callback and the type model, then calls
 * InitializeViewModel and LoadUserFilterableFields. CleanUpProperties puts every criterion back to
 * null, so the advanced predicates pass every item again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database.Views;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView;
using System;
using System.Windows.Controls.Primitives;
using System.Threading.Tasks;
using ERP.Domain.Helpers;
using ERP.Database;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    public class InboundProductTransactionsViewFilterViewModel : BaseViewFilterViewModel<InboundProductTransactionItem>
    {
        /// <summary>
        /// Cache for FilterableFields. It is filled on the first read and never rebuilt, so later
        /// changes to TransactionTypeModel or to the available series do not change which
        /// predicates exist.
        /// </summary>
        private List<FilterableViewField<InboundProductTransactionItem>> _filterableFields;
        private UserControl _advancedFilter;
        private Func<Task> _filterAction;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _depositId;
        private int? _holderId;
        private int? _seriesId;
        private int? _purchaseOrderRowId;
        private int? _carrierId;

        /// <summary>
        /// Publicly settable, but it only shapes the predicate list if it is set before
        /// FilterableFields is first read.
        /// </summary>
        public DynaTransactionTypeModel TransactionTypeModel { get; set; }

        public override List<FilterableViewField<InboundProductTransactionItem>> FilterableFields
        {
            get
            {
                // Lazy build: only the first getter call pays for building the list, and every
                // later call returns the same instance.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<InboundProductTransactionItem>>();
                    // Free-text predicates use string.Contains, which is ordinal and
                    // case-sensitive. For example, a search for "004" matches "IN-0042", but a
                    // search for "in" does not.
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")));
                    // The advanced predicates read the criterion properties each time they are
                    // evaluated, not when they are built. A null criterion makes the predicate
                    // true for every item, and the bounds are inclusive, so an item whose
                    // DocumentDate equals StartDate passes.
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => StartDate == null || (StartDate != null && item.DocumentDate >= StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => EndDate == null || (EndDate != null && item.DocumentDate <= EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => DepositId == null || (DepositId != null && item.DepositId == DepositId), App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), isAdvanced: true));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.DepositDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")));

                    // The holder predicates all compare the single HolderId against a different
                    // item column per account type: CustomerId, SupplierId or HolderDepositId. If
                    // the type model sets more than one flag, one HolderId value is tested against
                    // each of those columns. With no type model, no holder predicates are added.
                    if (TransactionTypeModel != null)
                    {
                        if (TransactionTypeModel.IsAccountTypeIdCustomer)
                        {
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => HolderId == null || (HolderId != null && item.CustomerId == HolderId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), isAdvanced: true));
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label")));
                        }
                        
                        if (TransactionTypeModel.IsAccountTypeIdSupplier)
                        {
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => HolderId == null || (HolderId != null && item.SupplierId == HolderId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), isAdvanced: true));
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label")));
                        }
                        
                        if (TransactionTypeModel.IsAccountTypeIdDeposit)
                        {
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => HolderId == null || (HolderId != null && item.HolderDepositId == HolderId), App.Resources.GetByKey("Entities.Default.Properties.Source.Label"), isAdvanced: true));
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label")));
                        }
                    }
                    
                    // Added regardless of the transaction type, unlike the holder and
                    // purchase-order predicates.
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => CarrierId == null || (CarrierId != null && item.CarrierId == CarrierId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), isAdvanced: true));

                    // Purchase-order predicates exist only when the type references purchase
                    // orders. Because they use Any, an item passes if at least one of its rows
                    // matches. An item with no rows fails both the PurchaseOrderRowId test when
                    // that criterion is set and the free-text test.
                    if (TransactionTypeModel != null && TransactionTypeModel.IsReferenceIdPurchaseOrder)
                    {
                        _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => PurchaseOrderRowId == null || (PurchaseOrderRowId != null && item.InboundProductTransactionRowItems.Any(x => x.PurchaseOrderRowId == PurchaseOrderRowId)), App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label"), isAdvanced: true));
                        _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.InboundProductTransactionRowItems.Any(x => x.PurchaseOrderDocumentNumber.Contains(MixedFilterString)), App.Resources.GetByKey("Entities.ProductTransaction.Properties.PurchaseOrderFilter.Label")));
                    }
                    // The two suspension predicates share the group "suspended" and start
                    // inactive. Because they use != rather than ==, an item whose IsSuspended is
                    // null passes both. False passes only the first, and true passes only the
                    // second.
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.IsSuspended != true, App.Resources.GetByKey("Entities.Pallet.Properties.ShowNotSuspended.Label"), isActive: false, group: "suspended"));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.IsSuspended != false, App.Resources.GetByKey("Entities.Pallet.Properties.ShowSuspended.Label"), isActive: false, group: "suspended"));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.CarrierDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierFilter.Label")));
                    _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.TripDocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label")));

                    // Adds one inactive predicate per series, grouped under "Series" and labelled
                    // with the series description. An item with a null SeriesId fails all of them.
                    if (SeriesHelpers.HasSeries)
                    {
                        SeriesHelpers.IterateSeries(series =>
                        {
                            // The series parameter is captured per call of the callback, so each
                            // predicate keeps comparing against its own series Id after iteration
                            // ends.
                            _filterableFields.Add(new FilterableViewField<InboundProductTransactionItem>(item => item.SeriesId != null && item.SeriesId == series.Id, series.Description, isActive: false, group: "Series"));
                        });
                    }
                   
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// Created once on first access. It receives this instance so the control can reach the
        /// criterion properties below.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    _advancedFilter = new InboundProductTransactionsViewAdvancedFilter(this);
                }
                return _advancedFilter;
            }
        }

        /// <summary>
        /// Holds the asynchronous callback supplied to the constructor. The setter allows it to be
        /// replaced later.
        /// </summary>
        public override Func<Task> FilterAction
        {
            get { return _filterAction; }
            set { _filterAction = value; }
        }

        /// <summary>
        /// Each criterion setter stores the value and calls NotifyPropertyChanged. The predicates
        /// built above read these properties live, so a new value takes effect the next time the
        /// predicates are evaluated.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                NotifyPropertyChanged();
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Compared against item.DepositId. This is separate from HolderId, which on deposit-type
        /// transactions is compared against HolderDepositId.
        /// </summary>
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged();
            }
        }

        public int? HolderId
        {
            get => _holderId;
            set
            {
                _holderId = value;
                NotifyPropertyChanged();
            }
        }

        public int? SeriesId
        {
            get => _seriesId;
            set
            {
                _seriesId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Matched against the rows of each item rather than against the item itself, and only used
        /// when the type references purchase orders.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get => _purchaseOrderRowId;
            set
            {
                _purchaseOrderRowId = value;
                NotifyPropertyChanged();
            }
        }

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Both arguments are stored before the two initialization calls, so anything those calls
        /// read, including the type-dependent predicate list, already sees the callback and the
        /// transaction type.
        /// </summary>
        public InboundProductTransactionsViewFilterViewModel(Func<Task> filterAction, DynaTransactionTypeModel transactionTypeModel)
        {
            FilterAction = filterAction;
            TransactionTypeModel = transactionTypeModel;

            InitializeViewModel();
            LoadUserFilterableFields();
        }

        /// <summary>
        /// Intentionally empty: the criteria start as null through their backing fields and need no
        /// setup.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Calls the base reset first, then clears each criterion through its property, so change
        /// notifications are raised for every cleared value.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
            HolderId = null;
            CarrierId = null;
            StartDate = null;
            EndDate = null;
            DepositId = null;
            SeriesId = null;
            PurchaseOrderRowId = null;
        }
    }
}
