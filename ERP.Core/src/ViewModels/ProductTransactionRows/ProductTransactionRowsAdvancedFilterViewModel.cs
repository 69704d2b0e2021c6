/*
 * Backs the advanced filter panel for product transaction rows. Deposit type and deposit
 * selections are written straight into the ProductTransactionRowFilterModel of CurrentList's
 * filter view model, and picking a deposit type reloads the deposit choices for that type.
 * Commands created on first read call the methods below, which clear the filter, re-sort the list
 * by date and id in memory, or build a spreadsheet export over the list's paginator. CurrentList
 * must be set before any deposit selection, ClearFilter, OrderCurrentList or Export runs, since
 * each of them reaches into it. The order search lists and combo-item dictionaries are loaded
 * lazily and cached in their fields.
 */
using ERP.Core.Interfaces;
using ERP.Database;
using ERP.Core.Models;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Components.Exporter.FormatExporter;

namespace ERP.Core.ViewModels.ProductTransactionRows
{
    public class ProductTransactionRowsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Contructors

        /// <summary>
        /// Passes the owning list's filter view model on to the base constructor; CurrentList is
        /// still unset after either constructor and has to be assigned by the caller.
        /// </summary>
        public ProductTransactionRowsAdvancedFilterViewModel(BaseFilterViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel) : base(editableListViewModel)
        {
        }

        public ProductTransactionRowsAdvancedFilterViewModel()
            : base()
        {
        }

        #endregion Contructors

        #region DelegateCommands

        private DelegateCommand _showDialogCommand;
        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    // Built once on first read and then reused; the can-execute check always
                    // returns true, and the command parameter is passed through to ShowDialog.
                    _showDialogCommand = new DelegateCommand((param) => ShowDialog(param), (param) => CanShowDialog());
                }
                return _showDialogCommand;
            }
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    // Export ignores the command parameter, and CanExport always returns true.
                    _exportCommand = new DelegateCommand((param) => Export(), (param) => CanExport());
                }
                return _exportCommand;
            }
        }

        private DelegateCommand _clearFilterCommand;
        public DelegateCommand ClearFilterCommand
        {
            get
            {
                if (_clearFilterCommand == null)
                {
                    // Only an execute action is given here, so no can-execute check is supplied
                    // for this command.
                    _clearFilterCommand = new DelegateCommand((param) => ClearFilter());
                }
                return _clearFilterCommand;
            }
        }

        private DelegateCommand _orderCurrentListCommand;
        public DelegateCommand OrderCurrentListCommand
        {
            get
            {
                if (_orderCurrentListCommand == null)
                {
                    // Passes the current IsDesc, which OrderCurrentList then flips, so each run
                    // reverses the sort direction; because IsDesc starts at true, the first run
                    // sorts ascending.
                    _orderCurrentListCommand = new DelegateCommand((param) => OrderCurrentList(IsDesc));
                }
                return _orderCurrentListCommand;
            }
        }

        #endregion DelegateCommands

        #region ViewModels

        private PurchaseOrdersSearchListViewModel _purchaseOrdersSearchListViewModel;
        public PurchaseOrdersSearchListViewModel PurchaseOrdersSearchListViewModel
        {
            get
            {
                if (_purchaseOrdersSearchListViewModel == null)
                {
                    // Created on first read with the base class's Window; ClearFilter reads this
                    // property too, so clearing can create the search list even if it was never
                    // shown.
                    _purchaseOrdersSearchListViewModel = new PurchaseOrdersSearchListViewModel(Window);
                }
                return _purchaseOrdersSearchListViewModel;
            }
        }

        private OrdersSearchListViewModel _productionOrdersSearchListViewModel;
        public OrdersSearchListViewModel ProductionOrdersSearchListViewModel
        {
            get
            {
                if (_productionOrdersSearchListViewModel == null)
                {
                    // Production and sales order searches use separate OrdersSearchListViewModel
                    // instances, so each keeps its own SelectedModel.
                    _productionOrdersSearchListViewModel = new OrdersSearchListViewModel(Window);
                }
                return _productionOrdersSearchListViewModel;
            }
        }

        private OrdersSearchListViewModel _salesOrdersSearchListViewModel;
        public OrdersSearchListViewModel SalesOrdersSearchListViewModel
        {
            get
            {
                if (_salesOrdersSearchListViewModel == null)
                {
                    _salesOrdersSearchListViewModel = new OrdersSearchListViewModel(Window);
                }
                return _salesOrdersSearchListViewModel;
            }
        }

        private ComboBoxItemsListViewModel _depositTypesComboBoxViewModel;
        public ComboBoxItemsListViewModel DepositTypesComboBoxViewModel
        {
            get
            {
                if (_depositTypesComboBoxViewModel == null)
                {
                    // The default combo is built from the DepositTypes key and SortIndex; the
                    // setter below replaces it and raises the change notification.
                    _depositTypesComboBoxViewModel = new ComboBoxItemsListViewModel("DepositTypes", "SortIndex");
                }
                return _depositTypesComboBoxViewModel;
            }
            set
            {
                _depositTypesComboBoxViewModel = value;
                NotifyPropertyChanged(nameof(DepositTypesComboBoxViewModel));
            }
        }

        #endregion

        #region Properties

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The model is disposed only after ToDictionary has read the query into
                    // memory, so the dictionary does not depend on it afterwards.
                    using (DepositModel dm = new DepositModel())
                    {
                        // Loaded once from the non-deleted deposits and kept; ToDictionary throws
                        // if two deposits share an Id. Unlike DepositComboItems, this field is
                        // assigned only here, so it is not narrowed when the deposit type changes.
                        _depositsComboItems = dm.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _depositTypeComboItems;
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (ComboBoxItemModel combBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only non-deleted items of the combo box described as DepositTypes are
                        // kept. Each label is looked up in App.Resources by its NameResourceKey,
                        // so the labels reflect the resources loaded at first read.
                        _depositTypeComboItems = combBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                // Starts as every non-deleted deposit; the DepositTypeId setter later replaces it
                // through the setter below, which raises the change so a bound combo refreshes.
                if (_depositComboItems == null)
                {
                    using (DepositModel dm = new DepositModel())
                    {
                        _depositComboItems = dm.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged(nameof(DepositComboItems));
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so bindings only see a later change if
        /// they read it again.
        /// </summary>
        public bool IsDepositsComboItemsEnabled { get; set; } = true; // default value

        /// <summary>
        /// The backing field starts at the enum default, Visibility.Visible, until something
        /// assigns it.
        /// </summary>
        private System.Windows.Visibility _isDepositTypesComboBoxVisible;
        public System.Windows.Visibility IsDepositTypesComboBoxVisible
        {
            get
            {
                return _isDepositTypesComboBoxVisible;
            }

            set
            {
                _isDepositTypesComboBoxVisible = value;
                NotifyPropertyChanged(nameof(IsDepositTypesComboBoxVisible));
            }
        }

        /// <summary>
        /// The list being filtered. The deposit setters, ClearFilter, OrderCurrentList and Export
        /// all dereference it, and its FilterViewModel.FilterModel is cast to
        /// ProductTransactionRowFilterModel.
        /// </summary>
        public ProductTransactionRowsEditableListViewModel CurrentList { get; set; }

        public string DialogHostIdentifier { get; set; }

        /// <summary>
        /// Starts true; holds the direction used by the last OrderCurrentList call and is fed back
        /// into it by OrderCurrentListCommand.
        /// </summary>
        private bool _isDesc = true;
        public bool IsDesc { get => _isDesc; set { _isDesc = value; NotifyPropertyChanged(nameof(IsDesc)); } }

        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }

            set
            {
                // The value is mirrored into the list's filter model so the next Filter call uses
                // it.
                _depositTypeId = value;
                (CurrentList.FilterViewModel.FilterModel as ProductTransactionRowFilterModel).DepositTypeId = value;
                // Clearing DepositId first also clears it on the filter model, so a deposit chosen
                // under the previous type cannot stay selected with the new one.
                DepositId = null;
                using (DepositModel dm = new DepositModel())
                {
                    // With a type chosen, only that type's deposits are offered, so selecting type
                    // 2 keeps just deposits whose DepositTypeId is 2. Null, as ClearFilter sets
                    // it, brings back every non-deleted deposit.
                    if (value != null)
                    {
                        DepositComboItems = dm.GetEntities(x => !x.IsDeleted && x.DepositTypeId == value).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                    else
                    {
                        DepositComboItems = dm.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                // Raised last, after the deposit list has been rebuilt.
                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }

        public int? DepositId {
            get
            {
                return _depositId;
            }

            set
            {
                // As with DepositTypeId, the choice is copied into the filter model, but the list
                // is not re-filtered here.
                _depositId = value;
                (CurrentList.FilterViewModel.FilterModel as ProductTransactionRowFilterModel).DepositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Backing fields for the two deposit filters; changing them through the properties above
        /// keeps the filter model in step.
        /// </summary>
        private int? _depositTypeId, _depositId;

        #endregion Properties

        #region Methods

        public bool CanShowDialog() => true;
        public void ShowDialog(object param)
        { }

        public bool CanExport() => true;
        /// <summary>
        /// Builds an export over the list's paginator, with this filter as context and XlsExporter
        /// as the exporter type. It then replaces the exportable fields it starts with by a fixed
        /// set of eleven columns before exporting.
        /// </summary>
        public void Export()
        {
            //base part of allowing use advFilter manage export parameters
            BaseExportViewModel<ProductTransactionRowModel, ProductTransactionRow> exportViewModel = new BaseExportViewModel<ProductTransactionRowModel, ProductTransactionRow>(
                CurrentList.Paginator,
                this,
                typeof(XlsExporter<ProductTransactionRow>));

            //export params
            exportViewModel.ExportableFields.Clear();
            // Picks the exporter whose ShortName is Xls; FirstOrDefault leaves null if none is
            // available.
            exportViewModel.SelectedFormatExporter = exportViewModel.AvailableFormatExporters.Where(x => x.ShortName == "Xls").FirstOrDefault();

            //fields needed for exporting params: choose the app's entity and declare all properties (eg of IssueDate here)
            var entity = new ProductTransactionRowModel();

            //default exporting fields
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = "DocumentDate", NameResourceKey = "Entities.ProductTransaction.Properties.EmissionDate.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            // Each field is marked default-exportable and virtualized and points at the
            // ProductTransactionRows table; First throws if that table is missing from
            // App.DatabaseContext.Tables. Names written with nameof are checked against
            // ProductTransactionRowModel, while DocumentDate and IssueDate are plain strings.
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = "IssueDate", NameResourceKey = "Entities.ProductTransaction.Properties.IssueDate.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.DocumentNumber), NameResourceKey = "Entities.ProductTransaction.Properties.DocumentNumber.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.TransactionTypeDescription), NameResourceKey = "Entities.ProductTransaction.Properties.TransactionType.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.HolderFullName), NameResourceKey = "Entities.ProductStock.Properties.Holder.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.DepositFullName), NameResourceKey = "ComboBoxes.TransactionTypeAccountTypes.Items.Deposit", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.LoadedQuantity), NameResourceKey = "Entities.ProductStock.Properties.LoadedQuantity.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.UnloadedQuantity), NameResourceKey = "Entities.ProductStock.Properties.UnloadedQuantity.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.PurchaseOrderRowModelReference), NameResourceKey = "Entities.ProductStock.Properties.PurchaseOrderReference.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.ProductionOrderRowReference), NameResourceKey = "Entities.ProductStock.Properties.ProductionOrderReference.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });
            exportViewModel.ExportableFields.Add(new TableFieldModel { IsDefaultExportableField = true, Entity = new TableField { Name = nameof(entity.SalesOrderRowReference), NameResourceKey = "Entities.ProductStock.Properties.SalesOrderReference.Label", IsVirtualized = true, Table = App.DatabaseContext.Tables.Where(x => x.Name == "ProductTransactionRows").First() } });

            //actually call the export method
            exportViewModel.Export();
        }

        /// <summary>
        /// Resets every advanced filter input and then re-runs the list's filter so the list
        /// reflects the cleared state.
        /// </summary>
        public void ClearFilter()
        {
            DepositId = null;
            // Setting the type to null clears DepositId again and reloads the full deposit list,
            // so the deposit combo shows all deposits after the reset.
            DepositTypeId = null;
            //clear the filter model's properties
            (CurrentList.FilterViewModel.FilterModel as ProductTransactionRowFilterModel).ClearProperties();
            //unset order fields
            PurchaseOrdersSearchListViewModel.SelectedModel = null;
            // Selected orders are cleared on all three search lists, which creates any list that
            // was not yet built.
            ProductionOrdersSearchListViewModel.SelectedModel = null;
            SalesOrdersSearchListViewModel.SelectedModel = null;
            // Filter runs last so it sees the cleared filter model.
            CurrentList.Filter();
        }

        /// <summary>
        /// Deals with the sorting by date and id
        /// IsDesc is set to the opposite of the given isDesc, then the list is sorted by date and then by Id in that direction
        /// </summary>
        /// <param name="isDesc"></param>
        public void OrderCurrentList(bool isDesc)
        {
            // The direction is flipped before sorting: called with true, it sets IsDesc to false
            // and sorts ascending.
            IsDesc = !isDesc;
            // Clearing both default order lists drops the query's default ordering, so the final
            // order comes from the in-memory sort below.
            CurrentList.Paginator.QueryBuilder.DefaultOrderAscExpressions.Clear();
            CurrentList.Paginator.QueryBuilder.DefaultOrderDescExpressions.Clear();
            // Pagination is turned off before filtering, so the sort below covers the whole
            // filtered result instead of one page.
            CurrentList.ShouldPaginate = false;
            CurrentList.Filter();
            // Sorts by ProductStocksDocumentDate and breaks ties by entity Id. For rows (date A,
            // Id 3), (date A, Id 7) and (later date B, Id 1), descending gives Ids 1, 7, 3 and
            // ascending gives 3, 7, 1.
            if (IsDesc)
            {
                CurrentList.ModelsList = new System.Collections.ObjectModel.ObservableCollection<ProductTransactionRowModel>(
                CurrentList.ModelsList.OrderByDescending(x => x.ProductStocksDocumentDate).ThenByDescending(x => x.Entity.Id).ToList());
            }
            else
            {
                CurrentList.ModelsList = new System.Collections.ObjectModel.ObservableCollection<ProductTransactionRowModel>(
                CurrentList.ModelsList.OrderBy(x => x.ProductStocksDocumentDate).ThenBy(x => x.Entity.Id).ToList());
            }
            // The change is raised on CurrentList itself so its bindings pick up the new
            // collection.
            CurrentList.NotifyPropertyChanged(nameof(CurrentList.ModelsList));
        }

        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// Empty override, so a culture change does not reload DepositTypeComboItems, whose labels
        /// keep the resource text read on first access.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        #endregion EventHandlers
    }
}
