/*
 * Supplies the filters for the transformation product transaction list, each a predicate over
 * TransformationProductTransactionItem with a localized label. The predicates read the view
 * model's nullable criteria (dates, deposit, holder, product, production order row) at the moment
 * they are evaluated. A null criterion lets every item through. The list is built once, on first
 * access, and its holder and production-order entries depend on the TransactionTypeModel present
 * at that moment. The advanced filter control is created lazily with this view model as its
 * argument. FilterAction stores the delegate supplied by the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using static ERP.Core.ViewModels.FilterableViewField<ERP.Database.Views.TransformationProductTransactionItem>;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    /// <summary>
    /// Filters whole transaction items; the row-level criteria (product, production order row)
    /// match an item when any of its rows matches.
    /// </summary>
    public class TransformationProductTransactionsViewFilterViewModel : BaseViewFilterViewModel<TransformationProductTransactionItem>
    {

        #region Variables

        /// <summary>
        /// Cache for FilterableFields; it stays null until the first read.
        /// </summary>
        private List<FilterableViewField<TransformationProductTransactionItem>> _filterableFields;
        /// <summary>
        /// The six nullable criteria below are read inside the predicates. Setting one changes the
        /// result of later filtering without rebuilding the list.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _depositId;
        private int? _holderId;
        private int? _productionOrderRowId;
        private int? _productId;
        private UserControl _advancedFilter;
        private Func<Task> _filterAction;
        #endregion Variables

        #region UserPreferencesVariables
        /// <summary>
        /// Decides which holder filters (customer, supplier, machine, deposit) and which
        /// production-order filters are added to the list.
        /// </summary>
        public DynaTransactionTypeModel TransactionTypeModel { get; set; }
        #endregion UserPreferencesVariables

        #region Constructors

        /// <summary>
        /// FilterAction and TransactionTypeModel are assigned before LoadUserFilterableFields. If
        /// that call first reads FilterableFields, the cached list is built from this
        /// TransactionTypeModel.
        /// </summary>
        public TransformationProductTransactionsViewFilterViewModel(Func<Task> filterAction, DynaTransactionTypeModel transactionTypeModel)
        {
            FilterAction = filterAction;
            TransactionTypeModel = transactionTypeModel;
            InitializeViewModel();
            LoadUserFilterableFields();
        }

        #endregion Constructors
        #region Properties
        public override List<FilterableViewField<TransformationProductTransactionItem>> FilterableFields
        {
            get
            {
                // Lazy build: after the first read, later changes to TransactionTypeModel do not
                // add or remove entries. Five entries are always added first, then zero to eight
                // holder entries, three fixed entries, and zero or two production-order entries.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<TransformationProductTransactionItem>>();
                    // The text entries match MixedFilterString and pass true, false. The criterion
                    // entries read the nullable properties and pass false, true.
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), true, false));
                    // With StartDate null the predicate is true for every item. Otherwise only
                    // items dated on or after StartDate pass; EndDate below bounds the range from
                    // the other side.
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => StartDate == null || (StartDate != null && item.DocumentDate >= StartDate), App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false, true));
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => EndDate == null || (EndDate != null && item.DocumentDate <= EndDate), App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false, true));
                    // Exact match on the deposit id. The next entry does a substring match on the
                    // deposit description instead.
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => DepositId == null || (DepositId != null && item.DepositId == DepositId), App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), false, true));
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.DepositDescription.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"), true, false));

                    // With no transaction type model, no holder filter is added at all.
                    if (TransactionTypeModel != null)
                    {
                        // Each of the four flags adds its own pair of entries, but all four
                        // compare the same HolderId. If two flags are set, one HolderId is tested
                        // against, for example, both CustomerId and SupplierId. The text entries
                        // all search HolderName1.
                        if (TransactionTypeModel.IsAccountTypeIdCustomer)
                        {
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => HolderId == null || (HolderId != null && item.CustomerId == HolderId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), false, true));
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), true, false));
                        }

                        if (TransactionTypeModel.IsAccountTypeIdSupplier)
                        {
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => HolderId == null || (HolderId != null && item.SupplierId == HolderId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), false, true));
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"), true, false));
                        }

                        if (TransactionTypeModel.IsAccountTypeIdMachine)
                        {
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => HolderId == null || (HolderId != null && item.MachineId == HolderId), App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), false, true));
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"), true, false));
                        }

                        if (TransactionTypeModel.IsAccountTypeIdDeposit)
                        {
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => HolderId == null || (HolderId != null && item.HolderDepositId == HolderId), App.Resources.GetByKey("Entities.Default.Properties.Source.Label"), false, true));
                            _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.HolderName1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label"), true, false));
                        }
                    }

                    // The two suspended entries share the "suspended" tag. An item with
                    // IsSuspended true passes only the second entry, and one with false passes
                    // only the first.
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.IsSuspended != true, App.Resources.GetByKey("Entities.Pallet.Properties.ShowNotSuspended.Label"), false, false, "suspended"));
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.IsSuspended != false, App.Resources.GetByKey("Entities.Pallet.Properties.ShowSuspended.Label"), false, false, "suspended"));
                    // Matches an item when any of its rows has the chosen ProductId.
                    _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => ProductId == null || (ProductId != null && item.TransformationProductTransactionRowItems.Any(x => x.ProductId == ProductId)), App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), false, true));
                    // TransactionTypeModel is checked for null before Entity is read. Without a
                    // model, the production order filters are left out.
                    if (TransactionTypeModel != null && TransactionTypeModel.Entity.IsProductionOrderReference)
                    {
                        // This is the only entry passing true, true. It matches when any row
                        // refers to the selected production order row.
                        _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => ProductionOrderRowId == null || (ProductionOrderRowId != null && item.TransformationProductTransactionRowItems.Any(x => x.ProductionOrderRowId == ProductionOrderRowId)), App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"), true, true));
                        // Substring search over the ProductionOrder text of every row.
                        _filterableFields.Add(new FilterableViewField<TransformationProductTransactionItem>(item => item.TransformationProductTransactionRowItems.Any(x => x.ProductionOrder.Contains(MixedFilterString)), App.Resources.GetByKey("Entities.ProductTransaction.Properties.ProductionOrderFilter.Label"), true, false));
                    }

                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// Each setter stores the value and raises NotifyPropertyChanged with the property name.
        /// These names must match the property names for bindings to update.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public int? HolderId
        {
            get { return _holderId; }
            set
            {
                _holderId = value;
                NotifyPropertyChanged("HolderId");
            }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // Created on first read with this view model passed to the control, and the same
                // instance is returned afterwards.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView.TransformationProductTransactionsViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        /// <summary>
        /// A plain stored delegate with no notification, set once by the constructor.
        /// </summary>
        public override Func<Task> FilterAction
        {
            get { return _filterAction; }
            set
            {
                _filterAction = value;
            }
        }


        #endregion Properties

        #region Methods
        /// <summary>
        /// Empty here; the constructor still calls it before LoadUserFilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
        }

        #endregion Methods
    }
}
