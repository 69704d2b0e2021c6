/*
 * Drives the sales catalog row list screen. It builds a paginated, sortable query over
 * SalesCatalogRows with their customer, product and lot navigation data, and reloads it through
 * Filter. It also opens the add, edit, delete, recalculate, import and export windows from its
 * commands and its overrides of the base editable list. The filter panel's view model gets a
 * callback to Filter, and GetCustomWhereExpressions contributes that panel's dimensions
 * expression. The bulk actions read Paginator.QueryBuilder.Query, so they work on the rows
 * matching the current filter; the recalculator and bulk delete pass Filter to the windows they
 * open so the list can reload.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.ViewModels.Dialogs;
using MaterialDesignThemes.Wpf;
using System.Data.Entity;
using System.Windows.Controls.Primitives;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using UserControl = System.Windows.Controls.UserControl;

namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowsEditableListViewModel : BaseEditableListViewModel<SalesCatalogRowModel, SalesCatalogRow>
    {
        #region EditableListActions Prooperty
        /// <summary>
        /// Created lazily on the first read, so the actions bar is only built when the view asks
        /// for it; assigning a new one raises change notification.
        /// </summary>
        private UserControl _editableListActions;

        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new SalesCatalogRowsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }
        #endregion

        #region OpenCatalogRowsRecalculatorCommand Prooperty
        /// <summary>
        /// Built once on the first read; its CanExecute follows CanOpenCatalogRowsRecalculator,
        /// which checks the edit permission.
        /// </summary>
        private DelegateCommand _openCatalogRowsRecalculatorCommand;

        public DelegateCommand OpenCatalogRowsRecalculatorCommand
        {
            get
            {
                if (_openCatalogRowsRecalculatorCommand == null)
                {
                    _openCatalogRowsRecalculatorCommand = new DelegateCommand(param => OpenCatalogRowsRecalculator(), param => CanOpenCatalogRowsRecalculator());
                }

                return _openCatalogRowsRecalculatorCommand;
            }
            set
            {
                _openCatalogRowsRecalculatorCommand = value;
                NotifyPropertyChanged(nameof(OpenCatalogRowsRecalculatorCommand));
            }
        }
        #endregion

        #region OpenExportWindowCommand Prooperty
        /// <summary>
        /// No CanExecute predicate is passed here; IsExportEnabled applies only to the separate
        /// Export override.
        /// </summary>
        private DelegateCommand _openExportWindowCommand;

        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand == null)
                {
                    _openExportWindowCommand = new DelegateCommand(param => OpenExportWindow());
                }

                return _openExportWindowCommand;
            }
        }
        #endregion

        #region OpenImportWindowCommand Prooperty
        /// <summary>
        /// CanExecute is tied to the add permission through CanOpenImportWindow.
        /// </summary>
        private DelegateCommand _openImportWindowCommand;

        public DelegateCommand OpenImportWindowCommand
        {
            get
            {
                if (_openImportWindowCommand == null)
                {
                    _openImportWindowCommand = new DelegateCommand(param => OpenImportWindow(), param => CanOpenImportWindow());
                }

                return _openImportWindowCommand;
            }
        }
        #endregion

        #region DeleteCatalogRowsCommand Prooperty
        /// <summary>
        /// Enabled through CanDeleteCatalogRows, which checks the edit permission rather than a
        /// delete permission.
        /// </summary>
        private DelegateCommand _deleteCatalogRowsCommand;

        public DelegateCommand DeleteCatalogRowsCommand
        {
            get
            {
                if (_deleteCatalogRowsCommand == null)
                {
                    _deleteCatalogRowsCommand = new DelegateCommand(param => DeleteCatalogRows(), param => CanDeleteCatalogRows());
                }

                return _deleteCatalogRowsCommand;
            }
            set
            {
                _deleteCatalogRowsCommand = value;
                NotifyPropertyChanged(nameof(DeleteCatalogRowsCommand));
            }
        }
        #endregion

        #region IsFiltering Prooperty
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
                NotifyPropertyChanged(nameof(IsFiltering));
            }
        }
        #endregion

        #region BaseFilterModel Prooperty
        /// <summary>
        /// Reading this while it is null creates a fresh filter model; ClearFilter relies on that
        /// to get a clean instance after nulling the field.
        /// </summary>
        private SalesCatalogRowFilterModel _baseFilterModel;

        public SalesCatalogRowFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new SalesCatalogRowFilterModel();
                }

                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }
        #endregion

        #region FilterModel Prooperty
        private IFilterModel<SalesCatalogRow, IGenericTable<ITableField>> _filterModel;

        public override IFilterModel<SalesCatalogRow, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                // A read while no filter model is assigned hooks OnPropertyChanged to
                // BaseFilterModel, so changes to the base filter fields reach the filter callback.
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                }

                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged(nameof(FilterModel));
            }
        }

        /// <summary>
        /// Forwards any change on BaseFilterModel to the assigned filter model's callback, and does
        /// nothing while none is assigned.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel?.OnFilterCallback();
        }

        /// <summary>
        /// Resets both filter models and the filtering flag, then subscribes again. Because
        /// BaseFilterModel was set to null, reading it on the last line builds a new instance, so
        /// the handler attaches to the new object and not to the discarded one.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged(nameof(FilterModel));
            NotifyPropertyChanged(nameof(BaseFilterModel));
            _filterModel?.OnFilterCallback();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }
        #endregion

        #region AddTypes Prooperty
        private List<AddType> _addTypes;

        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    // The second argument strings, SingleAdd and MassiveAdd, are the same values
                    // the case labels in Add switch on.
                    _addTypes = new List<AddType>
                    {
                        new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"), "SingleAdd", PackIconKind.PlusBox),
                        new AddType(App.Resources.GetByKey("SalesCatalogRows.SalesCatalogRowMassiveAdd.Title.Label"), "MassiveAdd", PackIconKind.PlusBoxMultiple)
                    };
                }

                return _addTypes;
            }
        }
        #endregion

        #region Contructors
        /// <summary>
        /// Guest paths are given relative to SalesCatalogRow; for example, the customer's second
        /// sales agent is reached through Customer.SalesAgent2Id.
        /// </summary>
        public SalesCatalogRowsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCustomerPath = "CustomerId";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";

            FilterViewModel = new SalesCatalogRowsFilterViewModel(DbContext, () => Filter());

            // Eager-loaded navigation paths, so rows arrive with the customer, product and lot
            // data that the list and Export read.
            List<string> includes = new List<string> { "Customer.City.Province", "Customer.PaymentMethod", "Customer.SalesAgent", "Customer.CarriageType", "Customer.TransportType",
                                                       "Customer.CustomerDestinations.Destination", "Product.Quality", "Product.ProductGroup" , "SalesCatalogRowLots" };

            IQueryBuilder<SalesCatalogRow> queryBuilder = new QueryBuilder<SalesCatalogRow>(DbContext.SalesCatalogRows, includes: includes);
            // A condition that matches every row, so the default query filters nothing until
            // custom expressions are added.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Sort candidates are the product code, customer name, destination name and the
            // effective and expiration dates.
            List<SortableField<SalesCatalogRow>> sortableFields = new List<SortableField<SalesCatalogRow>>
            {
                new SortableField<SalesCatalogRow>(entity => entity.Product.Code, 1, 1),
                new SortableField<SalesCatalogRow>(entity => entity.Customer.Name1, 1, 0),
                new SortableField<SalesCatalogRow>(entity => entity.Destination.Name1),
                new SortableField<SalesCatalogRow>(entity => entity.EffectiveDate),
                new SortableField<SalesCatalogRow>(entity => entity.ExpirationDate)
            };

            Sorter<SalesCatalogRow> sorter = new Sorter<SalesCatalogRow>(sortableFields);

            Paginator = new Paginator<SalesCatalogRow>(queryBuilder, 15, 7, sorter);
            // Called only after Paginator is assigned, so the first load runs with the includes
            // and sorter already in place.
            Filter();
        }
        #endregion

        #region GetCustomWhereExpressions
        public override List<Expression<Func<SalesCatalogRow, bool>>> GetCustomWhereExpressions()
        {
            List<Expression<Func<SalesCatalogRow, bool>>> whereExpressions = new List<Expression<Func<SalesCatalogRow, bool>>>();
            // Returns one expression built from the filter panel's dimension fields. The first
            // cast uses as, so a filter view model of any other type leaves a null reference for
            // the call.
            whereExpressions.Add((FilterViewModel as SalesCatalogRowsFilterViewModel).GetDimensionsExpression(FilterViewModel.FilterModel as SalesCatalogRowFilterModel));
            return whereExpressions;
        }
        #endregion

        #region ModelBuilder
        public override SalesCatalogRowModel ModelBuilder(SalesCatalogRow entity)
        {
            return new SalesCatalogRowModel(entity);
        }
        #endregion

        #region CRUD
        /// <summary>
        /// param is a key from AddTypes. SingleAdd opens a fixed-size add window over a new empty
        /// row, and MassiveAdd opens the massive edit control with no starting model. A null param
        /// or any other key does nothing.
        /// </summary>
        public override void Add(object param)
        {
            if (param is null) { return; }

            switch (param.ToString())
            {
                case "SingleAdd":
                    {
                        AddWindow addWindow = new AddWindow(new SalesCatalogRowAdd(this, new SalesCatalogRowModel(new SalesCatalogRow())))
                        {
                            ResizeMode = ResizeMode.NoResize
                        };
                        addWindow.SetStaticDimensions(800, 800);
                        WindowsManager.OpenWindow(addWindow, "SalesCatalogRows.SalesCatalogRowAdd.Title.Label");
                    }
                    break;
                case "MassiveAdd":
                    {
                        Child childWindow = new Child(new SalesCatalogRowMassiveEdit(this))
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            ResizeMode = ResizeMode.NoResize
                        };
                        childWindow.SetStaticDimensions(700, 900);
                        WindowsManager.OpenWindow(childWindow, "SalesCatalogRows.SalesCatalogRowMassiveAdd.Title.Label");
                    }
                    break;
                default:
                    break;
            }
        }

        public override async void Edit(SalesCatalogRowModel model)
        {
            // Asks whether to edit one row or many. Every option other than MassiveEdit falls to
            // the default branch and opens the single edit window, which receives only the row's
            // Id.
            EditOption editOption = await DialogsManager.SingleOrMassiveEdit(CurrentWindow);

            switch (editOption)
            {
                default:
                    {
                        EditWindow editWindow = new EditWindow(new SalesCatalogRowEdit(this, model.Entity.Id))
                        {
                            ResizeMode = ResizeMode.NoResize
                        };
                        editWindow.SetStaticDimensions(800, 800);
                        WindowsManager.OpenWindow(editWindow, "SalesCatalogRows.SalesCatalogRowEdit.Title.Label");
                        break;
                    }
                case EditOption.MassiveEdit:
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Unlike the massive add path, massive edit is handed the chosen model
                            // together with this list.
                            Child childWindow = new Child(new SalesCatalogRowMassiveEdit(this, model))
                            {
                                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                ResizeMode = ResizeMode.NoResize
                            };
                            childWindow.SetStaticDimensions(700, 900);
                            WindowsManager.OpenWindow(childWindow, "SalesCatalogRows.SalesCatalogRowEdit.Title.Label");
                        }
                        break;
                    }
            }

        }

        public override void Delete(SalesCatalogRowModel model)
        {
            // Only shows the confirmation dialog; the deletion itself is left to
            // SalesCatalogRowDeleteViewModel, which gets this list and the model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new SalesCatalogRowDeleteViewModel(this, model) }), string.Empty);
        }
        #endregion

        public override void UndockEditableList(object param)
        {
            // After the base handling, opens a new list instance maximized in its own child
            // window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SalesCatalogRowsEditableList()))
            { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual },
                "Views.MainWindow.Menu.Items.SalesCatalogRows.Text");
        }

        #region Reciclamiento
        /// <summary>
        /// Recalculation is gated by the edit permission.
        /// </summary>
        public bool CanOpenCatalogRowsRecalculator()
        {
            return CanEditPermission;
        }

        public void OpenCatalogRowsRecalculator()
        {
            // Materializes the Ids of the rows the current query returns and hands them to the
            // recalculator; Filter is passed to OpenWindow so the list can reload afterwards.
            List<int> ids = Paginator.QueryBuilder.Query.Select(x => x.Id).ToList();
            DynaWindow DynaWindow = new Child(new SalesCatalogRowsRecalculator(ids))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(DynaWindow, "Views.MainWindow.Menu.Items.SalesCatalogRowsRecalc.Text", () => Filter());
        }
        #endregion

        #region Delete
        public bool CanDeleteCatalogRows()
        {
            return CanEditPermission;
        }

        public void DeleteCatalogRows()
        {
            ObservableCollection<SalesCatalogRowModel> modelsList = new ObservableCollection<SalesCatalogRowModel>();

            // Compares the filtered row count with the count of all non-deleted rows, which takes
            // two database count queries. When the two are equal the collection stays empty;
            // otherwise every matching row is loaded and wrapped in a model for the delete window.
            if (Paginator.QueryBuilder.Query.Count() != DbContext.SalesCatalogRows.Where(x => !x.IsDeleted).Count())
            {
                modelsList = new ObservableCollection<SalesCatalogRowModel>(Paginator.QueryBuilder.Query.ToList().Select(x => new SalesCatalogRowModel(x)));
            }

            // The delete window shares this view model's DbContext, and Filter is passed so the
            // list can refresh.
            DynaWindow DynaWindow = new Child(new DeleteSalesCatalogRows(DbContext, modelsList));
            DynaWindow.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(DynaWindow, "Views.MainWindow.Menu.Items.DeleteSalesCatalogRows.Text", () => Filter());
        }
        #endregion

        #region Export
        public async void OpenExportWindow()
        {
            // Opens the exporter modally over this list's window, sharing its DbContext.
            Child exportWindow = new Child(new SalesCatalogRowExporter(DbContext))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindowDialog(exportWindow, Window, "Entities.SalesCatalogRows.ExportWindow.Label");
        }
        #endregion

        #region Import
        public bool CanOpenImportWindow()
        {
            return CanAddPermission;
        }

        public async void OpenImportWindow()
        {
            string filePath = string.Empty,
                   fileNameWithExtension = string.Empty;

            // Lets the user pick a csv, xls or xlsx file. The importer opens only when the dialog
            // returns OK, and it gets the full path and this list's DbContext.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "csv files (*.csv)|*.csv" +
                                        "|xls files (*.xls)|*.xls" +
                                        "|xlsx files (*.xlsx)|*.xlsx";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    fileNameWithExtension = openFileDialog.FileName;
                    DynaWindow childWindow = new Child(new SalesCatalogRowsImporter(fileNameWithExtension, DbContext))
                    {
                        MinWidth = 800,
                        MinHeight = 400,
                        MaxHeight = 800
                    };
                    WindowsManager.OpenWindow(childWindow, "Entities.SalesCatalogRows.ImportWindow.Label");
                }
            }
        }

        /// <summary>
        /// Exports lot rows rather than catalog rows. Every matching row is loaded, and its
        /// non-deleted lots are appended in ascending Quantity order, so lots stay grouped by
        /// parent row in query order. For example, row A with lots of 10 and 5 followed by row B
        /// with a lot of 3 gives A-5, A-10, B-3.
        /// </summary>
        public override void Export()
        {
            List <SalesCatalogRowLotModel> salesCatalogRowLots = new List<SalesCatalogRowLotModel>();

            var temporalModels = Paginator.QueryBuilder.Query.ToList().Select(x => new SalesCatalogRowModel(x)).ToList();

            foreach (var model in temporalModels)
            {
                salesCatalogRowLots.AddRange(
                    model.Entity.SalesCatalogRowLots
                    .Where(x => !x.IsDeleted)
                    .OrderBy(x => x.Quantity)
                    .Select(x => new SalesCatalogRowLotModel(x))
                    );
            }

            DynaExportViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot> dynaExportViewModel =
                new SalesCatalogRowsExportViewModel(salesCatalogRowLots);

            DynaExportWindow dynaExportWindow = new DynaExportWindow(dynaExportViewModel);

            WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Excel export depends on the export permission alone.
        /// </summary>
        public override bool IsExportEnabled
        {
            get
            {
                return CanExportExcelPermission;
            }
        }

        #endregion
    }
}
