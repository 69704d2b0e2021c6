/*
 * Lists production order rows that have both an unlinked subcontractor load and a subcontractor
 * unload, and lets the user turn a selected row into subcontractor transformation transactions.
 * The constructor builds the query, sorter and paginator and loads the first page. Filtering runs
 * through two objects: a lazily created BaseFilterModel whose property changes are forwarded to
 * the FilterModel callback. The create-transformation command checks the database in its
 * can-execute test, and each validation tick re-raises that test on the UI thread. Creating asks
 * for confirmation, may open a waste-quantities window first, then saves and reloads the list.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRows;
using ERP.Core.UserControls.ProductTransactionRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel dell'Editable List delle Righe Ordine di Produzione in conto lavoro
    /// </summary>
    public class ProductionOrderRowsSubcontractorsEditableListViewModel : BaseEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        /// <summary>
        /// Backing field for IsFiltering; writing it directly skips the change notification that
        /// the property setter raises.
        /// </summary>
        public bool _isFiltering;

        private ProductionOrderRowSubcontractorFilterModel _baseFilterModel;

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

        private IFilterModel<ProductionOrderRow, IGenericTable<ITableField>> _filterModel;




        public ProductionOrderRowSubcontractorFilterModel BaseFilterModel
        {
            get
            {
                // Created on first read, so the getter never returns null; after ClearFilter sets
                // it to null, the next read makes a fresh instance.
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new ProductionOrderRowSubcontractorFilterModel();
                }

                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }
        public override IFilterModel<ProductionOrderRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    // While no FilterModel is set, reading the getter hooks OnPropertyChanged to
                    // BaseFilterModel, so every change to a base filter field is forwarded to the
                    // FilterModel callback.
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

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Forwards each base filter property change to the FilterModel's filter callback.
            _filterModel.OnFilterCallback();
        }

        public override void ClearFilter(object param)
        {
            // Resets both filter objects and the flag, then reloads the list unfiltered.
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            Filter();
            // Reading BaseFilterModel here creates the new instance, so the handler is attached to
            // the fresh object rather than to the discarded one.
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        private DelegateCommand _createTransformationCommand;

        public DelegateCommand CreateTransformationCommand
        {
            get
            {
                if (_createTransformationCommand == null)
                {
                    // Built once on first access. The parameter is cast with "as", so anything
                    // other than a ProductionOrderRowModel arrives as null, and the command is
                    // then disabled.
                    _createTransformationCommand = new DelegateCommand(param => CreateTransformation(param as ProductionOrderRowModel), param => CanCreateTransformation(param as ProductionOrderRowModel));
                }
                return _createTransformationCommand;
            }
        }

        public bool CanCreateTransformation(ProductionOrderRowModel productionOrderRowModel)
        {
            if (productionOrderRowModel == null)
                return false;

            // A new context is opened and queried on every can-execute check, and the validation
            // tick triggers such a check each time it elapses.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The supplier comes from the transaction of the row's first subcontractor unload;
                // its deposit decides whether a transformation is possible.
                var supplier = dbContext.Suppliers.Where(x => x.Id == productionOrderRowModel.FirstSubcontractorUnloadModel.Entity.ProductTransaction.SupplierId).FirstOrDefault();

                // Setting ids for the transformation treatment and the subcontractor production
                // treatment, used together to find a matching transaction type.
                var transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
                var subContractorProductionId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                var transactionType = dbContext.TransactionTypes
                    .Where(x =>
                            x.SubcontractorTreatmentId == subContractorProductionId &&
                            x.TreatmentId == transformationId &&
                            x.IsDeleted == false)
                    .FirstOrDefault();

                // All four must hold: a non-deleted transaction type with both treatments exists,
                // the supplier has a non-zero deposit, and there is at least one load and one
                // unload to link. For example, a row with two loads but no unloads to link gives
                // false.
                return transactionType != null &&
                        !MathExtensions.IsNullOrZero(supplier.DepositId) &&
                        productionOrderRowModel.SubcontractorLoadModelsToLink.Count > 0 &&
                        productionOrderRowModel.SubcontractorUnloadModelsToLink.Count > 0;
            }
        }

        public async Task CreateTransformation(ProductionOrderRowModel productionOrderRowModel)
        {
            try
            {

                var metroDialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative,
                };


                // Cancel is mapped to Negative in the settings, so dismissing the dialog creates
                // nothing.
                MessageDialogResult result = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow,
                                                          App.Resources.GetByKey("Dialogs.ConfirmCreationTrasformationDialog.Message.Text"),
                                                          string.Empty,
                                                          MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Waste quantities are asked for only when the row has a non-zero
                        // subcontractor waste quantity and at least one unload to link is closed.
                        // For example, waste 3 with one closed unload opens the window, while
                        // waste 0 saves at once with no waste models.
                        if (productionOrderRowModel.SubcontractorWasteQuantity != 0 && productionOrderRowModel.SubcontractorUnloadModelsToLink.Any(x => x.Entity.IsClosed))
                        {
                            // The waste view model receives the open context and the row's waste
                            // quantity.
                            ProductTransactionRowWasteQuantitiesViewModel productTransactionRowWasteQuantitiesViewModel = new ProductTransactionRowWasteQuantitiesViewModel(dbContext, productionOrderRowModel.SubcontractorWasteQuantity.GetValueOrDefault());
                            var child = new Child(new ProductTransactionRowWasteQuantities()
                            {
                                DataContext = productTransactionRowWasteQuantitiesViewModel
                            });
                            // Manual sizing with a fixed width of 500, centred on screen.
                            child.SizeToContent = SizeToContent.Manual;
                            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            child.Width = 500;


                            // Gives the view model its window so it can close it and report
                            // through SaveCloseWindow.
                            productTransactionRowWasteQuantitiesViewModel.Window = child;

                            // The callback runs when the window closes; transformations are
                            // generated only if the window was closed by saving, so any other
                            // close leaves the data unchanged.
                            WindowsManager.OpenWindowDialog(child, Window, Core.Properties.Resources.Views_MainWindow_Menu_Items_WasteQuantities_Text ?? "", () =>
                            {
                                if (productTransactionRowWasteQuantitiesViewModel.SaveCloseWindow)
                                {
                                    // Uses the waste quantities entered in the window; the
                                    // returned flag chooses between the saved and the error
                                    // message.
                                    var saveSuccess = ProductionOrderRowModel.GenerateSubcontractorTransformations(productionOrderRowModel, productTransactionRowWasteQuantitiesViewModel.WasteQuantityModels);

                                    if (saveSuccess)
                                    {
                                        // Reloads the list so it shows the state after the save.
                                        Filter();

                                        // The snackbar is shown through the dispatcher so the
                                        // message is queued on the UI thread.
                                        Application.Current.Dispatcher.Invoke(() =>
                                        { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                                    }
                                    else
                                    {
                                        Application.Current.Dispatcher.Invoke(() =>
                                        { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                                    }
                                }
                            });

                            // Ends here because the save and its messages happen in the window
                            // callback, not in this method.
                            return;
                        }
                        else
                        {
                            // Without waste to distribute, transformations are generated at once
                            // with null waste models.
                            bool saveSuccess = ProductionOrderRowModel.GenerateSubcontractorTransformations(productionOrderRowModel, null);

                            if (saveSuccess)
                            {
                                Filter();

                                Application.Current.Dispatcher.Invoke(() =>
                                { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                            }
                            else
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                // Any exception, including one from the dialog or the save, ends in the same
                // generic save-error snackbar and is not rethrown.
                Application.Current.Dispatcher.Invoke(() =>
                { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            }
        }

        public override async Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Raised on the UI thread so the button's enabled state is recomputed with fresh
                // database values on each tick.
                CreateTransformationCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Costruttore
        /// </summary>
        public ProductionOrderRowsSubcontractorsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Setting ids of the subcontractor load and unload treatments, used by the default
            // filter below.
            var subcontractorLoadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");
            var subcontractorUnloadId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");

            // The filter view model calls back into Filter whenever it needs the list reloaded.
            FilterViewModel = new ProductionOrderRowsSubcontractorsFilterViewModel(() => Filter());

            /*********** CREAZIONE DEL QUERY BUILDER ***********/
            var includeProperties = new List<string>()
            {
                "Order",
                "Product",
                "Product.ProductGroup",
            };
            // Order, Product and the product's group are listed as include paths so the list can
            // read them from each row.
            var queryBuilder = new QueryBuilder<ProductionOrderRow>(DbContext.ProductionOrderRows, null, null, null, includeProperties);

            // A predicate that is always true and so restricts nothing; the real restriction
            // follows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // A row qualifies only if it has a non-deleted load row with no
            // LinkedProductTransactionRowId and a non-deleted unload row. A row whose only load is
            // already linked is excluded even if it has an unload.
            queryBuilder.DefaultWhereExpressions.Add(x =>
                   x.ProductTransactionRows.Any(y =>
                   y.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorLoadId && !y.IsDeleted && (y.LinkedProductTransactionRowId == null))
                   &&
                   x.ProductTransactionRows.Any(z =>
                   z.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorUnloadId && !z.IsDeleted));

            /*********** CREAZIONE DEL SORTER ***********/
            var sortableFields = new List<SortableField<ProductionOrderRow>>
            {
                new SortableField<ProductionOrderRow>(entity => null, 0, 0), // Inserisco un campo senza riferimento per il tasto "CLOSE"
                new SortableField<ProductionOrderRow>(entity => entity.Order.DocumentNumber, 0, 0),
                new SortableField<ProductionOrderRow>(entity =>  entity.Product.Description1, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
                new SortableField<ProductionOrderRow>(entity => null, 0, 0),
            };

            // Default ordering is descending by order date, then by document number, so the newest
            // orders come first.
            queryBuilder.DefaultOrderDescExpressions.Add(x => x.Order.Date);
            queryBuilder.DefaultOrderDescExpressions.Add(x => x.Order.DocumentNumber);

            // The nine sortable fields follow the list's columns in order; only document number
            // and product description have real sort keys.
            var sorter = new Sorter<ProductionOrderRow>(sortableFields);

            /*********** CREAZIONE DEL PAGINATOR ***********/
            Paginator = new Paginator<ProductionOrderRow>(queryBuilder, 15, 7, sorter);


            // Loads the first page as soon as the view model is built.
            Filter();
        }



        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
        {
            // Each entity is wrapped in its own model, one per row.
            return new ProductionOrderRowModel(entity);
        }


        /// <summary>
        /// Adding is not offered from this list.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Add(object param)
        {

        }



        public override void Edit(ProductionOrderRowModel model)
        {

        }

        public override void Delete(ProductionOrderRowModel model)
        {

        }

        /// <summary>
        /// Gestisce l'apertura dell'Editable List in una nuova finestra
        /// </summary>
        /// <param name="param"></param>
        public override void UndockEditableList(object param)
        {
            // Invoke della classe base
            base.UndockEditableList(param);

            // Opens the same list control, maximized, in its own window; the title is given as a
            // resource key.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProductionOrderRowsSubcontractorsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.ProductionOrderRowsSubcontractors.Text");
        }


        /// <summary>
        /// Cambia la pagina visualizzata
        /// </summary>
        public override void ChangePage(Page page)
        {
            // Rebuilds the list for the requested page, building models with ModelBuilder.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Ordina la lista
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<ProductionOrderRow> sortableField)
        {
            // Toggles the direction of the chosen field, clearing the others, then rebuilds from
            // the first page.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, resetSortingDirections: true);
            // Called without a page, so the list is rebuilt with the new sort order.
            BuildListAsync(ModelBuilder);
        }
    }
}
