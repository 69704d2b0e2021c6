/*
 * Drives the paged, sortable list of sheets catalogs and every window opened from it: add, edit,
 * delete confirmation, the undocked list, the recalculator and the PDF, Crystal and Excel
 * exporters. The constructor wires a filter view model to Filter. It builds a query that preloads
 * customer, price unit, rows and formats, hands it with a sorter to a Paginator, and then builds
 * the first list. The recalculator and the PDF and Crystal exporters get models from the
 * paginator's query only when its count differs from the count of all non-deleted catalogs;
 * otherwise they get an empty collection. Excel export flattens every row and format of the
 * queried catalogs into export lines.
 */
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.UserControls.SheetsCatalogs;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.Interfaces;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using ERP.Domain.Components.Sorter;
using System.Data.Entity;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Windows.Documents;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.SalesCatalogRows;
using System.ComponentModel;
using ERP.Core.UserControls.Exporter;
using System.Windows.Interop;
using ERP.Core.ViewModels.SheetsCatalogs;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogsEditableListViewModel : BaseEditableListViewModel<SheetsCatalogModel, SheetsCatalog>
    {
        /// <summary>
        /// Groups catalog models under one customer, looked up by Id among non-deleted customers.
        /// The customer is null when none matches.
        /// </summary>
        public class GroupedSheetsCatalogModels {
            private Customer _customer;
            private ObservableCollection<SheetsCatalogModel> _sheetsCatalogModels;
            public ErpDatabaseContainer DbContext;


            public Customer Customer {
                get => _customer;
                set => _customer = value;
            }

            public ObservableCollection<SheetsCatalogModel> SheetsCatalogModels {
                get => _sheetsCatalogModels;
                set => _sheetsCatalogModels = value;
            }

            public GroupedSheetsCatalogModels(int customerId, ObservableCollection<SheetsCatalogModel> sheetsCatalogRowModels, ErpDatabaseContainer dbContext, bool isInternal) {
                DbContext = dbContext;
                Customer = DbContext.Customers.Where(x => x.Id == customerId && x.IsDeleted == false).FirstOrDefault();
                SheetsCatalogModels = sheetsCatalogRowModels;
                // Mutates the models passed in, so the caller's collection sees the new IsInternal
                // value.
                foreach (var model in SheetsCatalogModels) {
                    model.IsInternal = isInternal;
                }
            }
        }

        #region Fields
        /// <summary>
        /// Backing fields for the lazily created actions control and commands, plus the filter
        /// check flags and filter text.
        /// </summary>
        private UserControl _editableListActions;
        private bool _checkCode;
        private bool _checkDescription;
        private bool _checkCustomer;
        private string _mixedFilterString;
        private DelegateCommand _openCatalogsRecalculatorCommand;
        private DelegateCommand _openExportWindowCommand;
        private DelegateCommand _openExportCrystalWindowCommand;
        #endregion

        /// <summary>
        /// Creates the SheetsCatalogsEditableListActions control on first read. A later set
        /// replaces it and notifies the view.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new SheetsCatalogsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        /// <summary>
        /// CheckCode, CheckDescription and CheckCustomer only store their value and raise change
        /// notifications; nothing in this class reads them.
        /// </summary>
        public bool CheckCode 
        {
            get
            {
                return _checkCode;
            }
            set 
            { 
                _checkCode = value;
                NotifyPropertyChanged(nameof(CheckCode));
            }
        }

        public bool CheckDescription
        {
            get
            {
                return _checkDescription;
            }
            set
            {
                _checkDescription = value;
                NotifyPropertyChanged(nameof(CheckDescription));
            }
        }

        public bool CheckCustomer
        {
            get
            {
                return _checkCustomer;
            }
            set
            {
                _checkCustomer = value;
                NotifyPropertyChanged(nameof(CheckCustomer));
            }
        }

        public string MixedFilterString 
        {
            get
            {
                // A null filter string is returned as empty, so bindings never receive null.
                if (_mixedFilterString is null)
                {
                    return string.Empty;
                } else
                {
                    return _mixedFilterString;
                }
            }
            set
            {
                _mixedFilterString = value;
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        /// <summary>
        /// Built on first read. Its CanExecute asks CanOpenCatalogsRecalculator, which always
        /// returns true.
        /// </summary>
        public DelegateCommand OpenCatalogsRecalculatorCommand
        {
            get
            {
                if (_openCatalogsRecalculatorCommand is null)
                {
                    _openCatalogsRecalculatorCommand = new DelegateCommand(
                    (param) =>
                    {
                        OpenCatalogsRecalculator();
                    },
                    (param) =>
                    {
                        return CanOpenCatalogsRecalculator();
                    });
                }
                return _openCatalogsRecalculatorCommand;
            }
            set
            {
                _openCatalogsRecalculatorCommand = value;
                NotifyPropertyChanged(nameof(OpenCatalogsRecalculatorCommand));
            }
        }
        /// <summary>
        /// PDF export can execute exactly when Crystal export cannot, so only one of the two export
        /// commands is enabled at a time.
        /// </summary>
        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand is null)
                {
                    _openExportWindowCommand = new DelegateCommand(
                    (param) =>
                    {                       
                        OpenExportWindow();
                    },
                    (param) =>
                    {
                        return CanExportPdf();
                    });
                }
                return _openExportWindowCommand;
            }
        }

        public DelegateCommand OpenExportCrystalWindowCommand
        {
            get
            {
                if (_openExportCrystalWindowCommand is null)
                {
                    _openExportCrystalWindowCommand = new DelegateCommand(
                    (param) =>
                    {
                        OpenExportCrystalWindow();
                    },
                    (param) =>
                    {
                        return CanExportCrystal();
                    });
                }
                return _openExportCrystalWindowCommand;
            }
        }

        public SheetsCatalogsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever it needs the list to be
            // requeried.
            FilterViewModel = new SheetsCatalogsFilterViewModel(() => Filter());

            // Preloading these paths lets models, the recalculator and Export read customers,
            // units, row qualities and row formats from the loaded entities.
            List<string> includesToPreload = new List<string>
            {
                "Customer",
                "PriceMeasureUnit",
                "SheetsCatalogRows.Quality",
                "SheetsCatalogRows.SheetsCatalogRowFormats.SheetsCatalogRow"
            };

            // Build the query with the includes but no conditions
            IQueryBuilder<SheetsCatalog> queryBuilder = new QueryBuilder<SheetsCatalog>
                (
                    DbContext.SheetsCatalogs,
                    null,
                    null,
                    null,
                    includesToPreload
                );
                 //The default where shows all items
                queryBuilder.DefaultWhereExpressions.Add(entity => true);
                // Sorting options offered for the list. Only Description is given the extra
                // argument 1.
                var sortableFields = new List<SortableField<SheetsCatalog>>
                {
                new SortableField<SheetsCatalog>(entity => entity.Description, 1),
                new SortableField<SheetsCatalog>(entity => entity.Customer.Name1),
                new SortableField<SheetsCatalog>(entity => entity.EffectiveDate),
                new SortableField<SheetsCatalog>(entity => entity.ExpirationDate),
                new SortableField<SheetsCatalog>(entity => entity.PriceMeasureUnit.Description),
                };
                Sorter<SheetsCatalog> sorter = new Sorter<SheetsCatalog>(sortableFields);
                Paginator = new Paginator<SheetsCatalog>(queryBuilder, 15, 7, sorter);

                // Fills the first list using ModelBuilder, so each entity becomes a
                // SheetsCatalogModel.
                BuildListAsync(ModelBuilder);
        }

        public override SheetsCatalogModel ModelBuilder(SheetsCatalog entity)
        {
            return new SheetsCatalogModel(entity);
        }

        /// <summary>
        /// Opens a maximized add window around a new, empty catalog and registers onClosing to
        /// guard the window's close.
        /// </summary>
        public override void Add(object param)
        {
            DynaWindow addWindow = new AddWindow(new SheetsCatalogAdd(this, new SheetsCatalogModel(new SheetsCatalog())))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(addWindow, "SheetsCatalogs.SheetsCatalogAdd.Title.Label",onClosing);
        }

        /// <summary>
        /// If the catalog already has a non-zero Id but IsSaved is false, the close is cancelled
        /// and the user is asked to confirm. For example, Id 42 with IsSaved false prompts, while
        /// Id 0 or a saved catalog closes normally. e.Cancel is set before the await because this
        /// handler is async void and the close decision is read when the handler first yields.
        /// </summary>
        public async void onClosing(object sender, CancelEventArgs e) {
            var window = sender as AddWindow;
            var sheetsCatalogAddViewModel = window.DataContext as SheetsCatalogAddViewModel;

            if (((int?)sheetsCatalogAddViewModel.Model.Entity.Id).IsNullOrZero() == false && sheetsCatalogAddViewModel.IsSaved == false)
            {
                e.Cancel = true;
                var dialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "",
                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                // On Yes, the add view model is cancelled and the partly created catalog is
                // deleted before closing. On No, the window stays open.
                if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
                {
                    sheetsCatalogAddViewModel.CancelAsync();
                    sheetsCatalogAddViewModel.Model.Delete(DbContext);

                    // Unhooks this handler before closing; otherwise Close would run this check
                    // again on the same unsaved catalog.
                    window.Closing -= new System.ComponentModel.CancelEventHandler(onClosing);
                    window.Close();
                }

            }
        }

        public override void Edit(SheetsCatalogModel model)
        {
            // Passes only the Id, so the edit view loads the catalog itself rather than reusing
            // the list's entity.
            DynaWindow editWindow = new EditWindow(new SheetsCatalogEdit(this, model.Entity.Id))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(editWindow, "SheetsCatalogs.SheetsCatalogEdit.Title.Label");
        }

        public override void Delete(SheetsCatalogModel model)
        {
            // Build the dialog used for confirmation of deletion
            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Dialogs.ConfirmDeletionDialog()
            {
                DataContext = new SheetsCatalogDeleteViewModel(this, model)
            });;
            ShowDialog(contentPresenterTemplate, string.Empty);
        }

        /// <summary>
        /// Runs the base undock, then shows a fresh SheetsCatalogsEditableList in its own maximized
        /// child window.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            DynaWindow editableListWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SheetsCatalogsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(editableListWindow, "Views.MainWindow.Menu.Items.SheetsCatalogs.Text");
        }

        public bool CanOpenCatalogsRecalculator() {
            return true;
        }

        public void OpenCatalogsRecalculator(){
            var sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>();
            // Passes the filtered catalogs only when the query count differs from the count of all
            // non-deleted catalogs. For example, a filter matching 12 of 80 sends 12 models, while
            // a query matching all 80 sends an empty collection. Only counts are compared, not
            // which catalogs match.
            if (Paginator.QueryBuilder.Query.Count() != DbContext.SheetsCatalogs.Where(x => x.IsDeleted == false).Count()) {
                sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>
                    (Paginator.QueryBuilder.Query.ToList().Select(x => new SheetsCatalogModel(x)));
            }

            var child = new Child(new SheetsCatalogsRecalculator(sheetsCatalogModels, DbContext));
            child.SetStaticDimensions(1000, 800);
            // Filter is handed to the window manager as a callback so the list can be requeried
            // after recalculation.
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.SheetsCatalogsRecalc.Text", () => Filter());
        }


        public bool CanExportPdf() {
            bool notCrystal = !this.CanExportCrystal();
            return notCrystal;
        }

        /// <summary>
        /// Crystal export is offered only when SheetsCatalogs\SheetsCatalogsCrystal.rpt exists
        /// under the client's Crystal templates path. The check goes through ZlpIOHelper rather
        /// than System.IO.
        /// </summary>
        public bool CanExportCrystal() {            
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(ERP.Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SheetsCatalogs\\SheetsCatalogsCrystal.rpt")) {
                return false;
            }
            return true;
        }
        public async void OpenExportCrystalWindow() {
            var sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>();
            // Same selection rule as the recalculator: filtered models when counts differ,
            // otherwise an empty list.
            if (Paginator.QueryBuilder.Query.Count() != DbContext.SheetsCatalogs.Where(x => x.IsDeleted == false).Count()) {
                sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>
                    (Paginator.QueryBuilder.Query.ToList().Select(x => new SheetsCatalogModel(x)));
            }
            var child = new Child(new SheetsCatalogCrystalExporter(sheetsCatalogModels.ToList(), DbContext));
            child.SetStaticDimensions(500, 600);
            // Opened as a dialog owned by this list's Window.
            WindowsManager.OpenWindowDialog(child, Window, "Entities.SheetsCatalogs.ExportWindow.Label");
        }

        /// <summary>
        /// PDF counterpart of the Crystal export. It uses the same selection rule and opens
        /// SheetsCatalogExporter as a dialog.
        /// </summary>
        public async void OpenExportWindow() {
            var sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>();
            if (Paginator.QueryBuilder.Query.Count() != DbContext.SheetsCatalogs.Where(x => x.IsDeleted == false).Count())
            {
                sheetsCatalogModels = new ObservableCollection<SheetsCatalogModel>
                    (Paginator.QueryBuilder.Query.ToList().Select(x => new SheetsCatalogModel(x)));
            }
            var child = new Child(new SheetsCatalogExporter(sheetsCatalogModels.ToList(), DbContext));
            child.SetStaticDimensions(500, 600);
            WindowsManager.OpenWindowDialog(child, Window, "Entities.SheetsCatalogs.ExportWindow.Label");
        }

        /// <summary>
        /// Excel export availability depends only on the user's permission, not on the list
        /// contents.
        /// </summary>
        public override bool IsExportEnabled
        {
            get
            {               
                return this.CanExportExcelPermission;
            }
        }

        public override void Export()
        {
            List<SheetsCatalogRowExportModel> sheetsCatalogRowModels = new List<SheetsCatalogRowExportModel>();

            // Materializes the whole paginator query, not a list of models already on screen.
            var models = Paginator.QueryBuilder.Query.ToList();
            var modelsModel = models.Select(x => new SheetsCatalogModel(x)).ToList();

            // Each non-deleted row adds one row line followed by one line per non-deleted format.
            // A row with 2 formats gives 3 lines; deleted rows and their formats add none.
            foreach (SheetsCatalogModel sheetsCatalogModel in modelsModel) {
                foreach (SheetsCatalogRow sheetsCatalogRow in sheetsCatalogModel.Entity.SheetsCatalogRows.Where(x => x.IsDeleted == false)) {
                    sheetsCatalogRowModels.Add(new SheetsCatalogRowExportModel(sheetsCatalogRow));
                    foreach (SheetsCatalogRowFormat sheetsCatalogRowFormat in sheetsCatalogRow.SheetsCatalogRowFormats.Where(x => x.IsDeleted == false)) {
                        sheetsCatalogRowModels.Add(new SheetsCatalogRowExportModel(sheetsCatalogRow, sheetsCatalogRowFormat));
                    }
                }
            }

            var exportViewModel = new SheetsCatalogsExportViewModel(sheetsCatalogRowModels);
            var exportWindow = new DynaExportWindow(exportViewModel);
            // Opens the Excel export as a dialog owned by this list's Window, with a literal title
            // rather than a resource key.
            WindowsManager.OpenWindowDialog(exportWindow, this.Window, "EXPORT EXCEL");
        }
    }
}
