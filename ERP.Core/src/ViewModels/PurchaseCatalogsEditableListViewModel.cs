/*
 * Drives the purchase catalog list. It builds a query over PurchaseCatalogs that eager-loads
 * supplier, subcontractor work, product and row data, gives it default and user-selectable
 * ordering, and pages it through a Paginator that Filter re-runs. Add, edit, delete and undock
 * each open their own window or dialog, passing this view model so those screens can refresh the
 * list. There are two export paths: Export flattens the rows of every catalog the query matches,
 * and OpenExportWindow hands catalog models that have a product to an exporter window.
 * GroupedPurchaseCatalogModels pairs one supplier, looked up by id, with a set of catalog models
 * and sets each model's IsInternal flag.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Sorter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PurchaseCatalogRows;
using ERP.Core.Components;
using ERP.Core.Helpers;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogsEditableListViewModel : BaseEditableListViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        #region Fields

        private UserControl _editableListActions;
        private DelegateCommand _openCatalogsRecalculatorCommand;
        private DelegateCommand _openExportWindowCommand;

        #endregion Fields

        #region Properties

        public override UserControl EditableListActions
        {
            get
            {
                // Created on first read. The setter swaps in another control and raises a change
                // notification so bound views update.
                if (_editableListActions == null)
                {
                    _editableListActions = new PurchaseCatalogsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        public DelegateCommand OpenCatalogsRecalculatorCommand
        {
            get
            {
                if (_openCatalogsRecalculatorCommand == null)
                {
                    // Built once. Its canExecute delegate calls CanOpenCatalogsRecalculator each
                    // time the command state is queried.
                    _openCatalogsRecalculatorCommand = new DelegateCommand(param => OpenCatalogsRecalculator(),
                                             param => CanOpenCatalogsRecalculator());
                }

                return _openCatalogsRecalculatorCommand;
            }
            set
            {
                _openCatalogsRecalculatorCommand = value;
                NotifyPropertyChanged("OpenCatalogsRecalculatorCommand");
            }
        }

        public DelegateCommand OpenExportWindowCommand
        {
            get
            {
                if (_openExportWindowCommand == null)
                {
                    // Executable only while CanOpenExportWindow returns true.
                    _openExportWindowCommand = new DelegateCommand(param => OpenExportWindow(),
                                             param => CanOpenExportWindow());
                }

                return _openExportWindowCommand;
            }
        }

        #endregion Properties

        #region Constructors

        public PurchaseCatalogsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model is given Filter as its callback for refreshing the list.
            FilterViewModel = new PurchaseCatalogsFilterViewModel(() => Filter());

            // Navigation paths loaded with each catalog. PurchaseCatalogRows is among them because
            // Export reads the rows from the query results.
            var includeForFilters = new List<string>
             {
                nameof(PurchaseCatalog.Supplier),
                nameof(PurchaseCatalog.SubcontractorWork),
                $"{nameof(PurchaseCatalog.Product)}.{nameof(Product.Quality)}",
                $"{nameof(PurchaseCatalog.Product)}.{nameof(Product.ProductSupplierReferences)}",
                nameof(PurchaseCatalog.PurchaseCatalogRows)
             };

            var queryBuilderPurchaseCatalogs = new QueryBuilder<PurchaseCatalog>(DbContext.PurchaseCatalogs, null, null, null, includeForFilters);

            // An always-true predicate, so this query adds no condition of its own.
            queryBuilderPurchaseCatalogs.DefaultWhereExpressions.Add(entity => true);
            // Default order is supplier name, then subcontractor work id, product id and effective
            // date. For example, two catalogs with the same supplier, work and product are ordered
            // by effective date.
            queryBuilderPurchaseCatalogs.DefaultOrderAscExpressions.Add(x => x.Supplier.Name1);
            queryBuilderPurchaseCatalogs.DefaultOrderAscExpressions.Add(x => x.SubcontractorWorkId);
            queryBuilderPurchaseCatalogs.DefaultOrderAscExpressions.Add(x => x.ProductId);
            queryBuilderPurchaseCatalogs.DefaultOrderAscExpressions.Add(x => x.EffectiveDate);

            // Columns the user can sort on. Only the two date fields set a priority (0) and a
            // direction: effective date ascending, expiration date descending.
            var sortableFields = new List<SortableField<PurchaseCatalog>>() {
              new SortableField<PurchaseCatalog>(entity => entity.SubcontractorWork.Description),
              new SortableField<PurchaseCatalog>(entity => entity.Product.Code),
              new SortableField<PurchaseCatalog>(entity => entity.Product.Description1),
              new SortableField<PurchaseCatalog>(entity => entity.Supplier.Name1),
              new SortableField<PurchaseCatalog>(entity => entity.EffectiveDate, priority: 0, direction: (int)SortDirection.Ascending),
              new SortableField<PurchaseCatalog>(entity => entity.ExpirationDate, priority: 0, direction: (int)SortDirection.Descending) };

            var sorterPurchaseCatalogs = new Sorter<PurchaseCatalog>(sortableFields);
            // The paginator holds the query builder and the sorter. Export and OpenExportWindow
            // read its QueryBuilder.Query directly.
            Paginator = new Paginator<PurchaseCatalog>(queryBuilderPurchaseCatalogs, 15, 7, sorterPurchaseCatalogs);

            // Runs after Paginator is assigned, so the initial load uses this query.
            Filter();
        }

        #endregion Constructors

        #region Methods

        public override PurchaseCatalogModel ModelBuilder(PurchaseCatalog entity)
        {
            return new PurchaseCatalogModel(entity);
        }

        public override void Add(object param)
        {
            // The add window receives a model over a fresh, unsaved PurchaseCatalog, plus this
            // list so it can refresh after saving.
            WindowsManager.OpenWindow(new AddWindow(new PurchaseCatalogAdd(this, new PurchaseCatalogModel(new PurchaseCatalog()))),
                                       "PurchaseCatalogs.PurchaseCatalogAdd.Title.Label");
        }

        public override void Edit(PurchaseCatalogModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new PurchaseCatalogEdit(this, model.Entity.Id)),
                                       "PurchaseCatalogs.PurchaseCatalogEdit.Title.Label");
        }

        public override void Delete(PurchaseCatalogModel model)
        {
            // Deletion goes through a confirmation dialog whose DataContext is the delete view
            // model; nothing is removed here.
            ShowDialog(
            ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new PurchaseCatalogDeleteViewModel(this, model) }),
            string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            // After the base handling, a maximized child window hosts a new list control.
            // SizeToContent is Manual, so the window's size does not follow its content.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate((new PurchaseCatalogsEditableList())))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.PurchaseCatalogs.Text");
        }
        public bool CanOpenCatalogsRecalculator()
        {
            // Always allowed.
            return true;
        }

        public void OpenCatalogsRecalculator()
        {
            WindowsManager.OpenWindow(new Child(new PurchaseCatalogsRecalculator()),
                                       "Views.MainWindow.Menu.Items.PurchaseCatalogsRecalc.Text");
        }

        public override bool IsExportEnabled => CanExportExcelPermission;

        public override void Export()
        {
            var purchaseCatalogRowModels = new List<PurchaseCatalogRowModel>();
            // Materializes every catalog the current query matches, not just the visible page.
            var purchaseCatalogs = Paginator.QueryBuilder.Query.ToList();
            foreach (var purchaseCatalog in purchaseCatalogs.Select(x => new PurchaseCatalogModel(x)))
            {
                // Within each catalog, non-deleted rows are sorted by quantity, while catalogs
                // keep the query order. For example, catalog A with rows of quantity 10 and 1,
                // followed by catalog B, yields A-1, A-10, then B's rows.
                purchaseCatalogRowModels.AddRange(purchaseCatalog.Entity.PurchaseCatalogRows.Where(x => !x.IsDeleted).OrderBy(x => x.Quantity).Select(x => new PurchaseCatalogRowModel(x)));
            }

            DynaExportViewModel<PurchaseCatalogRowModel, PurchaseCatalogRow> model = new PurchaseCatalogRowsExportViewModel(purchaseCatalogRowModels);

            DynaExportWindow dynaWindow = new DynaExportWindow(model);
            // Shown modally over this list's window.
            WindowsManager.OpenWindowDialog(dynaWindow, this.Window, "EXPORT EXCEL");
        }

        public bool CanOpenExportWindow()
        {
            // The export window is available only when CustomizedCode.IsVellalor returns true.
            return CustomizedCode.IsVellalor();
        }

        public void OpenExportWindow()
        {
            var purchaseCatalogModels = new ObservableCollection<PurchaseCatalogModel>();

            //Cuando no esta filtrado, se exportan solo productos.
            if (Paginator.QueryBuilder.Query.Count() != DbContext.PurchaseCatalogs.Where(x => !x.IsDeleted).Count())
            {
                // Filtering is detected by comparing counts, which costs two database queries. If
                // the query's count differs from the number of non-deleted catalogs, its results
                // are used: 40 matches out of 120 takes this branch, while a filter that still
                // matches all 120 falls through to the else branch. In both branches catalogs
                // without a product are dropped.
                purchaseCatalogModels = new ObservableCollection<PurchaseCatalogModel>(
                Paginator.QueryBuilder.Query.ToList().Where(x => x.ProductId != null).Select(x => new PurchaseCatalogModel(x)));
            }
            else
            {
                // Unfiltered case: loads all non-deleted catalogs with a product directly from the
                // context, eager-loading rows, supplier, and the product's quality and group.
                purchaseCatalogModels = new ObservableCollection<PurchaseCatalogModel>(DbContext.PurchaseCatalogs
                .Include("PurchaseCatalogRows")
                .Include("Supplier")
                .Include("Product.Quality")
                .Include("Product.ProductGroup")
                .Where(x => !x.IsDeleted && x.ProductId != null)
                .ToList().Select(x => new PurchaseCatalogModel(x)));

            }

                var child = new Child(new PurchaseCatalogExporter(purchaseCatalogModels.ToList(), DbContext));
                // A fixed 1300 by 800 dialog, opened modally over the list window; the exporter
                // receives the models as a list.
                child.SetStaticDimensions(1300, 800);
                WindowsManager.OpenWindowDialog(child, this.Window, "Entities.PurchaseCatalogs.ExportWindow.Label");
        }
        #endregion Methods
    }
    public class GroupedPurchaseCatalogModels
    {
        #region Fields
        /// <summary>
        /// Read from AuthenticationHelper on every access rather than captured at construction.
        /// </summary>
        public string PrintedBySignature => AuthenticationHelper.PrintedBySignature;
        public string PrintedByName => AuthenticationHelper.PrintedByName;
        private Supplier _supplier;
        private ObservableCollection<PurchaseCatalogModel> _PurchaseCatalogModels;
        public ErpDatabaseContainer DbContext;
        #endregion

        #region Properties
        public Supplier Supplier
        {
            get { return _supplier; }
            set { _supplier = value; }
        }
        public ObservableCollection<PurchaseCatalogModel> PurchaseCatalogModels
        {
            get { return _PurchaseCatalogModels; }
            set { _PurchaseCatalogModels = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Supplier is null when no non-deleted supplier has the given id. The passed models are
        /// changed in place, each getting IsInternal set to the flag, so the caller's collection
        /// reflects it too.
        /// </summary>
        public GroupedPurchaseCatalogModels(int supplierId, ObservableCollection<PurchaseCatalogModel> purchaseCatalogModels, ErpDatabaseContainer dbContext, bool isInternal)
        {
            DbContext = dbContext;
            Supplier = DbContext.Suppliers.Where(x => x.Id == supplierId && !x.IsDeleted).FirstOrDefault();
            PurchaseCatalogModels = purchaseCatalogModels;
            foreach ( var item in PurchaseCatalogModels ) 
            {
                item.IsInternal = isInternal;
            }
        }
        #endregion
    }
}
