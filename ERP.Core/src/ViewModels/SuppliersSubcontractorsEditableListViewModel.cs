/*
 * Lists suppliers that have both open subcontractor load rows and open subcontractor unload rows,
 * loaded a page at a time through a paginator over a supplier query. Each loaded SupplierModel is
 * wrapped in a SupplierSubcontractorCollectionItemViewModel that holds its load and unload row
 * lists, where the user checks rows. The create transformation command is gated by
 * CanCreateTransformation. After a confirmation dialog it passes the checked rows and the default
 * transaction type id to SupplierModel.GenerateSubcontractorTransformations, then filters the list
 * again. A validation tick re-raises the command's CanExecuteChanged so the button follows
 * checkbox changes, and property changes on BaseFilterModel are forwarded to the current filter
 * model's callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SuppliersSubcontractors;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SuppliersSubcontractorsEditableListViewModel : BaseEditableListViewModel<SupplierModel, Supplier>
    {

        /// <summary>
        /// ClearFilter resets this through the IsFiltering setter, which also raises the change
        /// notification; writing the field directly raises none.
        /// </summary>
        public bool _isFiltering;
        public bool IsFiltering
        {
            get
            {
                return _isFiltering;
            }

            set
            {
                _isFiltering = value;
                NotifyPropertyChanged("IsFiltering");
            }
        }

        private SupplierSubcontractorFilterModel _baseFilterModel;
        /// <summary>
        /// Created on first read, so after ClearFilter sets it to null the next read yields a new
        /// empty model with no handler attached.
        /// </summary>
        public SupplierSubcontractorFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                    _baseFilterModel = new SupplierSubcontractorFilterModel();

                return _baseFilterModel;
            }

            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        private IFilterModel<Supplier, IGenericTable<ITableField>> _filterModel;
        /// <summary>
        /// The getter never builds a filter model. While the backing field is null, each read
        /// attaches OnPropertyChanged to BaseFilterModel, so a change to any of its properties runs
        /// the assigned filter model's callback.
        /// </summary>
        public override IFilterModel<Supplier, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                }
                return _filterModel;
            }

            set
            {
                _filterModel = value;
                NotifyPropertyChanged("FilterModel");
            }
        }

        /// <summary>
        /// Forwards every BaseFilterModel property change, whatever the property, to the filter
        /// model held in _filterModel at that moment.
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        #region Clear
        public override void ClearFilter(object param)
        {
            // FilterModel and BaseFilterModel are cleared before IsFiltering is reset and Filter
            // runs, so the refilter sees no criteria.
            FilterModel = null;

            BaseFilterModel = null;

            IsFiltering = false;

            NotifyPropertyChanged("FilterModel");

            NotifyPropertyChanged("BaseFilterModel");

            Filter();

            // The handler goes on the new BaseFilterModel only after the filter above. That way,
            // building the fresh model does not trigger the filter a second time.
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }
        #endregion

        #region CreateTransformationCommand
        private DelegateCommand _createTransformationCommand;
        public DelegateCommand CreateTransformationCommand
        {
            get
            {
                if (_createTransformationCommand == null)
                {
                    // The binding hands over an object. Anything that is not a
                    // SupplierSubcontractorCollectionItemViewModel becomes null, which
                    // CanCreateTransformation rejects. The Task returned by CreateTransformation
                    // is not awaited, so its own catch block is where errors are reported.
                    _createTransformationCommand = new DelegateCommand((param) => { CreateTransformation(param as SupplierSubcontractorCollectionItemViewModel); },
                                                                       (param) => CanCreateTransformation(param as SupplierSubcontractorCollectionItemViewModel));
                }

                return _createTransformationCommand;
            }
        }

        #endregion

        #region TransactionTypeId

        Dictionary<int, string> _transactionTypesComboItems;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // Built once and then cached. It holds undeleted transaction types with the
                // Transformation treatment and the SubContractorProduction subcontractor
                // treatment, keyed by Id with the text "Code - Description". For example, Id 4
                // with Code TR and Description Outside work gives 4 -> "TR - Outside work".
                if (_transactionTypesComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        int transformation = DynaTransactionTypeModel.TransformationTreatmentId;

                        int subContractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted &&
                                                                                             x.TreatmentId == transformation &&
                                                                                             x.SubcontractorTreatmentId == subContractorProductionId)
                                                                          .Select(x => new { x.Id, Code = x.Code + " - " + x.Description })
                                                                          .ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _transactionTypesComboItems;
            }
        }

        int? _transactionTypeId;
        public int? TransactionTypeId
        {
            get
            {
                // Null or zero both mean "not chosen", and either one triggers the default lookup.
                // The value stays null when no undeleted type has both the Transformation treatment
                // and the SubContractorProduction subcontractor treatment.
                if (_transactionTypeId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
                        int subContractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                        // FirstOrDefault has no ordering, so it takes whichever matching row the
                        // database returns first; ?.Id yields null when none match. Because null
                        // is not cached, each read repeats this query until a match exists.
                        _transactionTypeId = dbContext.TransactionTypes
                                                      .Where(x => x.SubcontractorTreatmentId == subContractorProductionId &&
                                                                  x.TreatmentId == transformationId &&
                                                                  x.IsDeleted == false)
                                                      .FirstOrDefault()
                                                      ?.Id;
                    }

                }
                return _transactionTypeId;
            }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged("TransactionTypeId");
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when all of these hold: a non-zero default transaction type id, a
        /// non-null item, a matching transaction type still in the database, a deposit on the
        /// supplier, at least one checked load row, and at least one checked unload row whose
        /// entity is closed. It opens a database context on every call, and it runs each time the
        /// command is requeried, including after every validation tick.
        /// </summary>
        public bool CanCreateTransformation(SupplierSubcontractorCollectionItemViewModel supplierSubcontractorCollectionItemViewModel)
        {
            if (TransactionTypeId.IsNullOrZero())
                return false;

            if (supplierSubcontractorCollectionItemViewModel == null)
                return false;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Re-reads the supplier by the item's entity id, so the deposit test uses the
                // stored DepositId rather than the in-memory entity.
                Supplier supplier = dbContext.Suppliers.Where(x => x.Id == supplierSubcontractorCollectionItemViewModel.Model.Entity.Id).FirstOrDefault();

                int transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
                int subContractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                TransactionType transactionType = dbContext.TransactionTypes.Where(x => x.SubcontractorTreatmentId == subContractorProductionId &&
                                                                                              x.TreatmentId == transformationId &&
                                                                                              x.IsDeleted == false)
                                                                            .FirstOrDefault();

                // For example, one checked load row plus one checked unload row that is not closed
                // gives false; once that unload row is closed, and the supplier has a deposit, the
                // result is true.
                return transactionType != null &&
                       !supplier.DepositId.IsNullOrZero() &&
                       supplierSubcontractorCollectionItemViewModel.SubcontractorLoadCollectionItemsListViewModel.Any(x => x.IsChecked) &&
                       supplierSubcontractorCollectionItemViewModel.SubcontractorUnloadCollectionItemsListViewModel.Any(x => x.IsChecked && x.Model.Entity.IsClosed);
            }
        }

        /// <summary>
        /// The generation step runs only after an affirmative answer. Closing the dialog counts as
        /// Negative through DialogResultOnCancel, so nothing is saved.
        /// </summary>
        public async Task CreateTransformation(SupplierSubcontractorCollectionItemViewModel supplierSubcontractorCollectionItemViewModel)
        {
            try
            {
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative
                };

                //Display questions
                MessageDialogResult dialogResult = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, App.Resources.GetByKey("Dialogs.ConfirmCreationTrasformationDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    // Only checked rows are passed on. Unlike in CanCreateTransformation, no
                    // IsClosed test is applied to the unload rows collected next.
                    List<ProductTransactionRowModel> loads = supplierSubcontractorCollectionItemViewModel.SubcontractorLoadCollectionItemsListViewModel.Where(x => x.IsChecked).Select(x => x.Model).ToList();

                    List<ProductTransactionRowModel> unloads = supplierSubcontractorCollectionItemViewModel.SubcontractorUnloadCollectionItemsListViewModel.Where(x => x.IsChecked).Select(x => x.Model).ToList();

                    // Value is read without a null test here; the command's CanExecute already
                    // required a non-zero TransactionTypeId before this method could be invoked
                    // through it.
                    bool success = SupplierModel.GenerateSubcontractorTransformations(loads, TransactionTypeId.Value, unloads);

                    if (success)
                    {
                        // Filter reloads suppliers and their rows from the database, so the list
                        // reflects what the transformation saved.
                        Filter();

                        // The message is enqueued through the dispatcher so the snackbar is
                        // updated on the UI thread.
                        Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                    }
                    else
                        Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                }
            }
            catch (Exception)
            {
                // Any exception, whether from the dialog or from the generation call, shows the
                // same save-error message as a false result and is not rethrown.
                Application.Current.Dispatcher.Invoke(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            // Re-raising CanExecuteChanged on the UI thread makes the bound button call
            // CanCreateTransformation again, which picks up rows checked or unchecked since the
            // last tick.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CreateTransformationCommand.RaiseCanExecuteChanged();
            });
        }

        #region GetProperties
        private ObservableCollection<SupplierSubcontractorCollectionItemViewModel> _supplierSubcontractorCollectionItemViewModels;
        public ObservableCollection<SupplierSubcontractorCollectionItemViewModel> SupplierSubcontractorCollectionItemViewModels
        {
            get { return _supplierSubcontractorCollectionItemViewModels; }
            set
            {
                _supplierSubcontractorCollectionItemViewModels = value;
                NotifyPropertyChanged("SupplierSubcontractorCollectionItemViewModels");
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the supplier query, sorting and paginator, and only then calls Filter, so the
        /// first page loads during construction.
        /// </summary>
        public SuppliersSubcontractorsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Gives list queries, which carry two correlated subqueries per supplier, a command
            // timeout of 100 seconds.
            this.DbContext.Database.CommandTimeout = 100;

            // Both ids are read once and captured by the query expression below, so later changes
            // to these settings do not affect this instance.
            int subcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
            int subcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");

            // The filter view model receives Filter on this instance as its callback.
            FilterViewModel = new SuppliersSubcontractorsFilterViewModel(() => { Filter(); });

            IQueryBuilder<Supplier> supplierQueryBuilder = new QueryBuilder<Supplier>(DbContext.Suppliers);

            supplierQueryBuilder.DefaultWhereExpressions.Add(entity => true);

            // A supplier qualifies only if it has at least one open load row and at least one open
            // unload row. An open row is not deleted, has no production order row and no linked
            // row, and belongs to a transaction whose type carries the matching subcontractor
            // treatment. For example, a supplier with three open loads whose only unload is
            // already linked is excluded.
            supplierQueryBuilder.DefaultWhereExpressions.Add(x => DbContext.ProductTransactionRows.Any(y => y.ProductionOrderRowId == null &&
                                                                                                           y.LinkedProductTransactionRowId == null &&
                                                                                                           y.IsDeleted == false &&
                                                                                                           y.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorLoadId &&
                                                                                                           y.ProductTransaction.SupplierId == (int?)x.Id) &&
                                                                                             DbContext.ProductTransactionRows.Any(y => y.ProductionOrderRowId == null &&
                                                                                                                                       y.LinkedProductTransactionRowId == null &&
                                                                                                                                       y.IsDeleted == false &&
                                                                                                                                       y.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorUnloadId &&
                                                                                                                                       y.ProductTransaction.SupplierId == (int?)x.Id));

            // Sorting is offered on Code, ExternalCode and Name1; the extra argument on Name1 is
            // passed to SortableField as given.
            List<SortableField<Supplier>> sortableFields = new List<SortableField<Supplier>>
            {
                new SortableField<Supplier>(entity => entity.Code),
                new SortableField<Supplier>(entity => entity.ExternalCode),
                new SortableField<Supplier>(entity => entity.Name1, 1)
            };

            Sorter<Supplier> sorter = new Sorter<Supplier>(sortableFields);

            // The query builder and the sorter both go to this paginator, through which all paging
            // and sorting of the list run.
            Paginator = new Domain.Components.Paginator.Paginator<Supplier>(supplierQueryBuilder, 15, 7, sorter);

            Filter();
        }
        #endregion



        #region BuildModelsList/Commands
        public override void OnModelsListAsyncResult()
        {
            // The base class processes the loaded page first; the items below are then built from
            // ModelsListAsync.Result.
            base.OnModelsListAsyncResult();

            // Each model is wrapped with this view model's Window and DbContext. Replacing the
            // whole collection raises one property notification for the bound list.
            SupplierSubcontractorCollectionItemViewModels = new ObservableCollection<SupplierSubcontractorCollectionItemViewModel>(ModelsListAsync.Result.Select(x => new SupplierSubcontractorCollectionItemViewModel(x, Window, DbContext)));
        }

        public override SupplierModel ModelBuilder(Supplier entity)
        {
            return new SupplierModel(entity);
        }

        #endregion


        #region Click

        //Add
        public override bool CanAdd(object param)
        {
            // Adding always returns false here, and Add, Edit and Delete do nothing; rows in this
            // list are acted on only through the transformation command.
            return false;
        }
        public override void Add(object param)
        {
        }

        public override void Edit(SupplierModel model)
        {
        }

        //Delete
        public override void Delete(SupplierModel model)
        {
        }
        #endregion


        #region UndockEditableList
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // Opens the same list in a separate maximized child window with manual sizing, titled
            // from the given resource key.
            WindowsManager.OpenWindow(
                    new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SuppliersSubcontractorsEditableList()))
                    {
                        WindowState = System.Windows.WindowState.Maximized,
                        SizeToContent = System.Windows.SizeToContent.Manual
                    },
                    "Views.MainWindow.Menu.Items.SuppliersSubcontractors.Text");
        }
        #endregion
        #region Pagination
        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            // Builds the requested page through ModelBuilder, which wraps each Supplier in a
            // SupplierModel.
            base.BuildListAsync(entity => ModelBuilder(entity),
                                page);
        }
        #endregion

        #region Sorting
        public override void Sort(SortableField<Supplier> sortableField)
        {
            // Changes direction on the sorter shared with the paginator, so the rebuild below
            // loads rows in the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            BuildListAsync(entity => ModelBuilder(entity));
        }
        #endregion
    }
}
