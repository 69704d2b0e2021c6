/*
 * Collects the filters for a warehouse product transaction rows report and hands them to a SQL
 * command as parameters. Lookup lists for combo boxes and the search and selection view models are
 * built on first read and cached in fields, so each lookup query runs once per instance. Customer,
 * supplier and machine filters exclude one another. The date pairs refuse inverted ranges.
 * Changing the treatment filter asks the transaction type list to rebuild. ManageQueryParams reads
 * the current state each time it runs and turns multi-selections into semicolon-prefixed id
 * strings.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database.Helpers;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ERP.Core.DynaReports
{
    /// <summary>
    /// Report view model whose filter fields stay null until the user sets them. The report name
    /// goes to the base class. ValidateFilter accepts every combination, so no filter is required.
    /// </summary>
    public class WarehouseProductTransactionRowsReportViewModel: BaseDynaReportViewModel
    {
        #region Private properties
        /// <summary>
        /// Created on first access against the base Window with CanAddPermission set to false.
        /// After that, the same instance is returned for the life of this view model.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private CostCentersDynaSearchListViewModel _costCentersDynaSearchListViewModel;
        /// <summary>
        /// Combo item caches keyed by entity or combo item id. Null means not loaded yet, and the
        /// getter queries the database at that point.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        private Dictionary<int, string> _depositTypeComboItems;
        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _transactionTypeTreatmentComboItems;
        private ComboBoxItemSelectionViewModel _productTransactionStatesSelectionViewModel;
        private TransactionTypesSelectionViewModel _transactionTypesSelectionViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Current filter values; ManageQueryParams writes each one as its own named parameter.
        /// </summary>
        private int? _transactionTypeTreatmentId;
        private int? _customerId;
        private int? _supplierId;
        private int? _machineId;
        private int? _costCenterId;
        private int? _depositTypeId;
        private int? _depositId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DateTime? _issueStartDate;
        private DateTime? _issueEndDate;
        private int? _productCategoryId;
        private int? _productGroupId;
        private int? _productId;
        #endregion Private properties

        #region Public properties
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel 
        { 
            get
            {
                if(_suppliersDynaSearchListViewModel == null)
                {
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window) { CanAddPermission = false};
                }
                return _suppliersDynaSearchListViewModel;
            } 
        }
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if(_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window) { CanAddPermission = false};
                }
                return _customersDynaSearchListViewModel;
            }
        }
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if(_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window) { CanAddPermission = false};
                }
                return _productsDynaSearchListViewModel;
            }
        }
        public CostCentersDynaSearchListViewModel CostCentersDynaSearchListViewModel
        {
            get
            {
                if(_costCentersDynaSearchListViewModel == null)
                {
                    _costCentersDynaSearchListViewModel = new CostCentersDynaSearchListViewModel(Window) { CanAddPermission = false };
                }
                return _costCentersDynaSearchListViewModel;
            }
        }

        public Dictionary<int, string> MachineComboItems
        {
            get 
            {
                if (_machineComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the lookup is complete before
                    // the model is disposed.
                    using (var machineModel = new MachineModel())
                    {
                        // Non-deleted machines are labelled "Code - Description" and sorted by
                        // that label; for example, code M1 with description Lathe shows as "M1 -
                        // Lathe".
                        _machineComboItems = machineModel.GetEntities(x => x.IsDeleted == false)
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = x.Code + " - " + x.Description
                           })
                           .OrderBy(x => x.Value).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _machineComboItems;
            }
            // Assigning replaces the cache and notifies the view. Assigning null makes the next
            // read query the database again.
            set { _machineComboItems = value; NotifyPropertyChanged("MachineComboItems"); }
        }
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the combo box described as "DepositTypes" are
                        // kept. Each label is resolved through App.Resources from its
                        // NameResourceKey, not taken from stored text.
                        _depositTypeComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" })
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = App.Resources.GetByKey(x.NameResourceKey)
                           }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositTypeComboItems;
            }
        }
        public Dictionary<int, string> DepositComboItems
        {
            get 
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Deposits, product categories and product groups use their Description as
                        // the label and, unlike machines, are not sorted.
                        _depositComboItems = depositModel.GetEntities(x => x.IsDeleted == false)
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = x.Description
                           }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositComboItems;
            }
            set { _depositComboItems = value; NotifyPropertyChanged("DepositComboItems"); }
        }
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => x.IsDeleted == false)
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = x.Description
                           }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _productCategoryComboItems;
            }
        }
        public Dictionary<int, string> ProductGroupComboItems
        {
            get 
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => x.IsDeleted == false)
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = x.Description
                           }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }
        public Dictionary<int, string> TransactionTypeTreatmentComboItems
        {
            get
            {
                if (_transactionTypeTreatmentComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same pattern as DepositTypeComboItems, but for the combo box described
                        // as "TransactionTypeTreatments".
                        _transactionTypeTreatmentComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "TransactionTypeTreatments", new List<string>() { "ComboBox" })
                           .Select(x => new
                           {
                               Id = x.Id,
                               Value = App.Resources.GetByKey(x.NameResourceKey)
                           }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _transactionTypeTreatmentComboItems;
            }
        }
        public ComboBoxItemSelectionViewModel ProductTransactionStatesSelectionViewModel
        {
            get
            {
                if (_productTransactionStatesSelectionViewModel == null)
                {
                    // Multi-selection over the "ProductTransactionStates" combo box; its
                    // SelectedIds are sent as @TransactionStatesIds.
                    _productTransactionStatesSelectionViewModel = new ComboBoxItemSelectionViewModel(Resources.Entities_ProductTransaction_Properties_State_Label, "ProductTransactionStates", false);
                }
                return _productTransactionStatesSelectionViewModel;
            }
        }
        public TransactionTypesSelectionViewModel TransactionTypesSelectionViewModel
        {
            get
            {
                if (_transactionTypesSelectionViewModel == null)
                {
                    // The predicate reads TransactionTypeTreatmentId each time it is invoked, not
                    // the value it had at construction. With no treatment chosen every transaction
                    // type passes; otherwise only types whose TreatmentId matches pass.
                    _transactionTypesSelectionViewModel = new TransactionTypesSelectionViewModel(Resources.Views_MainWindow_Menu_Items_TransactionTypes_Text, x => TransactionTypeTreatmentId == null || x.TreatmentId == TransactionTypeTreatmentId);
                }
                return _transactionTypesSelectionViewModel;
            }
        }
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if(_productGroupsProductCategoriesViewModel == null)
                {
                    // The getter and setter delegates let the child read and write ProductGroupId,
                    // ProductCategoryId and ProductId through these properties. Choices made in
                    // the child therefore raise this view model's change notifications.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value, 
                        () => ProductGroupId, 
                        value => ProductCategoryId = value, 
                        () => ProductCategoryId, 
                        value => ProductId = value, 
                        () => ProductId, 
                        false, 
                        true, 
                        true, 
                        true);
                    // Adding is switched off on the child's own product and category search lists
                    // too.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                    _productGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }
        public int? TransactionTypeTreatmentId
        {
            get { return _transactionTypeTreatmentId; }
            // BuildItemsWrapper is called after the field is stored, so whatever it does with the
            // predicate already sees the new treatment.
            set { _transactionTypeTreatmentId = value; NotifyPropertyChanged("TransactionTypeTreatmentId"); TransactionTypesSelectionViewModel.BuildItemsWrapper();  }
        }
        public int? CustomerId
        {
            get { return _customerId; }
            // Customer, supplier and machine are mutually exclusive. Setting one, even to null,
            // clears the other two through their fields and then notifies for each. Going through
            // their setters instead would clear this value again.
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
                _supplierId = null;
                _machineId = null;
                NotifyPropertyChanged("SupplierId");
                NotifyPropertyChanged("MachineId");
            }
        }
        public int? SupplierId
        {
            get { return _supplierId; }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
                _customerId = null;
                _machineId = null;
                NotifyPropertyChanged("CustomerId");
                NotifyPropertyChanged("MachineId");
            }
        }
        public int? MachineId
        {
            get { return _machineId; }
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
                _customerId = null;
                _supplierId = null;
                NotifyPropertyChanged("CustomerId");
                NotifyPropertyChanged("SupplierId");
            }
        }
        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { _costCenterId = value; NotifyPropertyChanged("CostCenterId");  }
        }
        public int? DepositTypeId
        {
            get { return _depositTypeId; }
            set { _depositTypeId = value; NotifyPropertyChanged("DepositTypeId"); }
        }
        public int? DepositId
        {
            get { return _depositId; }
            set { _depositId = value; NotifyPropertyChanged("DepositId"); }
        }
        public DateTime? StartDate
        {
            get { return _startDate; }
            // The start is stored only if no end is set or the start does not fall after the end;
            // otherwise StartDate becomes null. For example, with an end of 10 March, a start of
            // 15 March leaves StartDate null.
            set 
            {
                if(EndDate == null || (value <= EndDate && EndDate != null))
                    _startDate = value;
                else
                    _startDate = null;
                NotifyPropertyChanged("StartDate"); 
            }
        }
        public DateTime? EndDate
        {
            get { return _endDate; }
            // Mirror rule: an end earlier than the start is dropped instead of being stored.
            // Together with the start rule, the pair can never be inverted, and the value just
            // entered is the one discarded.
            set
            {
                if (StartDate == null || (value >= StartDate && StartDate != null))
                    _endDate = value;
                else
                    _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }
        public DateTime? IssueStartDate
        {
            get { return _issueStartDate; }
            // Same rule for the issue date pair, independent of StartDate and EndDate.
            set
            {
                if (IssueEndDate == null || (value <= IssueEndDate && IssueEndDate != null))
                    _issueStartDate = value;
                else
                    _issueStartDate = null;
                NotifyPropertyChanged("IssueStartDate");
            }
        }
        public DateTime? IssueEndDate
        {
            get { return _issueEndDate; }
            set
            {
                if (IssueStartDate == null || (value >= IssueStartDate && IssueStartDate != null))
                    _issueEndDate = value;
                else
                    _issueEndDate = null;
                NotifyPropertyChanged("IssueEndDate");
            }
        }
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            // Plain setters: no consistency is checked here between group, category and product.
            set { _productCategoryId = value;  NotifyPropertyChanged("ProductCategoryId"); }
        }
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set { _productGroupId = value;  NotifyPropertyChanged("ProductGroupId"); }
        }
        public int? ProductId
        {
            get { return _productId; }
            set { _productId = value; NotifyPropertyChanged("ProductId"); }
        }
        #endregion Public properties

        #region Construction and disposal
        /// <summary>
        /// Nothing is loaded here; lists and child view models are built when first read.
        /// </summary>
        public WarehouseProductTransactionRowsReportViewModel(string dynareportname) : base(dynareportname)
        {
        }
        #endregion Construction and disposal

        #region ICompleteReport
        public override void ManageQueryParams(SqlCommand sqlCommand)
        {
            sqlCommand.Parameters.AddWithNullableValue("@IsF1", App.IsF1);
            sqlCommand.Parameters.AddWithNullableValue("@StartDate", StartDate);
            sqlCommand.Parameters.AddWithNullableValue("@EndDate", EndDate);
            sqlCommand.Parameters.AddWithNullableValue("@IssueStartDate", IssueStartDate);
            sqlCommand.Parameters.AddWithNullableValue("@IssueEndDate", IssueEndDate);
            sqlCommand.Parameters.AddWithNullableValue("@CustomerId", CustomerId);
            sqlCommand.Parameters.AddWithNullableValue("@SupplierId", SupplierId);
            sqlCommand.Parameters.AddWithNullableValue("@MachineId", MachineId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductId", ProductId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductGroupId", ProductGroupId);
            sqlCommand.Parameters.AddWithNullableValue("@ProductCategoryId", ProductCategoryId);
            sqlCommand.Parameters.AddWithNullableValue("@CostCenterId", CostCenterId);
            sqlCommand.Parameters.AddWithNullableValue("@TransactionTypeTreatmentId", TransactionTypeTreatmentId);
            sqlCommand.Parameters.AddWithNullableValue("@DepositTypeId", DepositTypeId);
            sqlCommand.Parameters.AddWithNullableValue("@DepositId", DepositId);
            // Selected ids are flattened into text with a semicolon before each id; for example,
            // ids 3 and 7 give ";3;7". With nothing selected, the value passed is the empty
            // string, not null.
            var transactionTypesIds = string.Empty;
            if(TransactionTypesSelectionViewModel.SelectedIds.Any())
            {
                foreach(var id in TransactionTypesSelectionViewModel.SelectedIds)
                {
                    transactionTypesIds += $";{id}";
                }
            }
            sqlCommand.Parameters.AddWithNullableValue("@TransactionTypesIds", transactionTypesIds);
            // Same encoding for the selected product transaction states.
            var productTransactionStatesIds = string.Empty;
            if (ProductTransactionStatesSelectionViewModel.SelectedIds.Any())
            {
                foreach (var id in ProductTransactionStatesSelectionViewModel.SelectedIds)
                {
                    productTransactionStatesIds += $";{id}";
                }
            }
            sqlCommand.Parameters.AddWithNullableValue("@TransactionStatesIds", productTransactionStatesIds);
        }

        /// <summary>
        /// Every filter is optional, so any combination is accepted.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion ICompleteReport 
    }
}
