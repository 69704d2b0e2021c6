/*
 * Collects report filters (date range, supplier, series, product group, product), turns them into
 * Entity Framework where-expressions and runs the query on a background task. The loaded rows are
 * then shown in a dynamic list control on the UI thread. The group and product setters are linked:
 * each change rewrites the products search list's default filter and selection, and the product
 * groups tree view writes into both through delegates. PDF and Excel export are enabled only once
 * ProductTransactionRowModels holds rows. PDF export wraps those rows, with the dates, in a
 * SupplierSubcontractorProductTransactionRowReportModel, and Excel export hands them to a separate
 * export window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Data.Entity;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model with command related to a suppliers subcontractor product transaction rows report view.
    /// </summary>
    public class SuppliersSubcontractorProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region FIELDS

        /// <summary>
        /// Both search list view models are created lazily with the current Window on first read,
        /// so Window should be set before the view binds to them.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;

        private ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;

        /// <summary>
        /// Combo dictionaries are filled from the database on first read and then cached for the
        /// life of this view model, so later database changes are not reflected.
        /// </summary>
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _seriesComboItems;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;

        /// <summary>
        /// Backing fields for the filters; the date setters below keep start no later than end.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;

        private int? _supplierId;
        private int? _seriesId;
        private int? _productGroupId;
        private int? _productId;

        private DelegateCommand _createReportCommand;

        /// <summary>
        /// Result of the last CreateReport run; null until a report has run, and the export
        /// availability checks read it.
        /// </summary>
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Suppliers search list view model.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Products search list view model.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// Collection of all format exporters.
        /// </summary>
        public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // The XLS exporter is listed first, so it becomes the default
                    // SelectedFormatExporter.
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>
                    {
                        new XlsExporter<ProductTransactionRow>(),
                        new PdfExporter<ProductTransactionRow>()
                    };
                }

                return _availableFormatExporters;
            }
        }

        /// <summary>
        /// Key-value pair (id-description) types collection to display in user interface.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        // Only groups not marked deleted are listed; ToDictionary throws if two
                        // rows share an Id.
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _productGroupComboItems;
            }
        }


        /// <summary>
        /// Key-value pair (id-description) types collection to display in user interface.
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        // The shown text joins code and description, e.g. code "A" and description
                        // "Main" give "A - Main".
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Indicates whether the series combo items control field is visible.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        /// <summary>
        /// Product groups products categories tree view view model.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The tree view gets setter and getter delegates, so its selection goes
                    // through the ProductGroupId and ProductId setters with all their side
                    // effects; the getters return 0 when the value is null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel((value) => ProductGroupId = value, () => ProductGroupId.GetValueOrDefault(), null, null, (value) => ProductId = value, () => ProductId.GetValueOrDefault());
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Selected format exporter.
        /// </summary>
        public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // Falls back to the first available exporter when none has been chosen.
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }

                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged("SelectedFormatExporter");
            }
        }

        /// <summary>
        /// Gets or sets the existing start date.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // Comparisons with a null operand are false, so with EndDate set, a start after it
                // (or a null start) is stored as null instead of being rejected; with no EndDate
                // any value is kept.
                if (value <= EndDate || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Gets or sets the existing end date.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirrors StartDate: an end before the current start is stored as null, and any
                // value is kept while StartDate is null.
                if (value >= StartDate || StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Gets or sets the existing supplier id.
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;

                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// Gets or sets the existing series id.
        /// </summary>
        public int? SeriesId
        {
            get
            {
                return _seriesId;
            }
            set
            {
                _seriesId = value;

                NotifyPropertyChanged("SeriesId");
            }
        }

        /// <summary>
        /// Gets or sets the existing product group id.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;

                // Changing the group drops the current product selection and every default where
                // expression on the products query builder, so the product list can only be
                // narrowed by the new group.
                ProductsSearchListViewModel.SelectedModel = null;
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();

                // Null and zero both mean no group, leaving the product list unfiltered.
                if (!value.IsNullOrZero())
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Gets or sets the existing product id.
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;

                if (!value.IsNullOrZero())
                {
                    // The group is taken from the product selected in the products search list, or
                    // kept when none is selected. Setting ProductGroupId then clears that selection
                    // again, so the group is read before the selection is cleared.
                    ProductGroupId = ProductsSearchListViewModel.SelectedModel?.Entity.ProductGroupId ?? ProductGroupId;
                }
                else
                {
                    // Clearing the product resets the group to 0, which through its setter also
                    // clears the product search filter and selection.
                    ProductGroupId = 0;
                }

                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Gets or sets the report product transaction row models.
        /// </summary>
        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get
            {
                return _productTransactionRowModels;
            }
            set
            {
                // Also assigned from the worker thread in CreateReport, so the change notification
                // can be raised off the UI thread.
                _productTransactionRowModels = value;

                NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }

        #region COMMANDS

        /// <summary>
        /// Command for creating a report.
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // Executes CreateReport; whether the command is enabled comes from
                    // CanCreateReport.
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }

                return _createReportCommand;
            }
        }

        #endregion

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the SuppliersSubcontractorProductTransactionRowsReportViewModel class.
        /// </summary>
        public SuppliersSubcontractorProductTransactionRowsReportViewModel() : base()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Loads the table configuration row matched by the filter control's full name;
                // FirstOrDefault leaves it null when no row matches.
                CustomTableApplicationFunctionality = dbContext.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.SuppliersSubcontractorProductTransactionRowsReportFilter").FirstOrDefault();
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Generates report.
        /// </summary>
        public override void CreateReport()
        {
            // Clears the previous results view so stale rows are not shown while the new query
            // runs.
            DynamicList = null;

            // The wait cursor is reset on the UI thread either after a successful load or in the
            // fault handler.
            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Expressions are built on the UI thread and applied later inside the task; successive
            // Where calls combine them with AND.
            List<Expression<Func<ProductTransactionRow, bool>>> defaultWhereExpressions =
                new List<Expression<Func<ProductTransactionRow, bool>>>();
            defaultWhereExpressions.Add(x => !x.IsDeleted);
            // Unless App.IsF1 is set, rows whose transaction document number starts with "*" are
            // left out.
            if(!App.IsF1)
                defaultWhereExpressions.Add(x => !x.ProductTransaction.DocumentNumber.StartsWith("*"));
            // Only rows of transaction types that have a subcontractor treatment and that are not
            // tied to a production order row are kept.
            defaultWhereExpressions.Add(x => x.ProductTransaction.TransactionType.SubcontractorTreatmentId != null);
            defaultWhereExpressions.Add(x => x.ProductionOrderRowId == null);
            // These lambdas capture the view model's properties, not their current values, so the
            // dates, ids and group are read when the query is translated inside the task.
            if(StartDate.HasValue)
                defaultWhereExpressions.Add(x => x.ProductTransaction.DocumentDate >= StartDate);
            if (EndDate.HasValue)
                defaultWhereExpressions.Add(x => x.ProductTransaction.DocumentDate <= EndDate);
            // Null and zero ids both mean the filter is skipped.
            if(!SupplierId.IsNullOrZero())
                defaultWhereExpressions.Add(x => x.ProductTransaction.SupplierId == SupplierId);
            if (!SeriesId.IsNullOrZero())
                defaultWhereExpressions.Add(x => x.ProductTransaction.SeriesId == SeriesId);
            if(!ProductId.IsNullOrZero())
                defaultWhereExpressions.Add(x => x.ProductId == ProductId);
            // When both a product and a group are set, both conditions apply.
            if (!ProductGroupId.IsNullOrZero())
                defaultWhereExpressions.Add(x => x.Product.ProductGroupId == ProductGroupId);

            // The collection is filled off the UI thread before any control is bound to it, then
            // handed over whole.
            ObservableCollection<ProductTransactionRowModel> productTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();

            System.Threading.Tasks.Task.Run(() =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Eager-loads the navigation properties used for ordering, by the row models
                    // and by the report model's supplier list, since the context is disposed once
                    // the rows are read.
                    var includeEntities = new List<string>
                    {
                        "ProductTransaction",
                        "ProductTransaction.TransactionType",
                        "ProductTransaction.Supplier",
                        "Product",
                        "Product.ProductGroup",
                        "MainMeasureUnit"
                    };

                    IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;

                    foreach (string includeEntity in includeEntities)
                    {
                        query = query.Include(includeEntity);
                    }

                    foreach (var defaultWhereExpression in defaultWhereExpressions)
                    {
                        query = query.Where(defaultWhereExpression);
                    }

                    // Sorts by supplier name descending, then product id ascending, then treatment
                    // id and main quantity descending; e.g. two rows of one supplier and product
                    // with quantities 5 and 2 come out 5 first.
                    query = query.OrderByDescending(x => x.ProductTransaction.Supplier.Name1).ThenBy(x => x.ProductId).ThenByDescending(x => x.ProductTransaction.TransactionType.SubcontractorTreatmentId).ThenByDescending(x => x.MainQuantity);

                    // Enumerating the query is what runs the SQL; every returned entity is wrapped
                    // in a new row model.
                    foreach (var entity in query)
                    {
                        var model = new ProductTransactionRowModel(entity);
                        productTransactionRowModels.Add(model);
                    }
                }

                ProductTransactionRowModels = productTransactionRowModels;

                // StopReport runs before the UI update is dispatched.
                StopReport();

                // Control creation, command refresh and cursor changes must happen on the UI
                // thread, hence the dispatcher call.
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    DynamicList = new SuppliersSubcontractorProductTransactionRowsReportDynamicList()
                    {
                        DataContext = (object)productTransactionRowModels
                    };

                    // The export commands re-evaluate their availability now that
                    // ProductTransactionRowModels has been replaced.
                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();

                    Mouse.OverrideCursor = null;
                }));
            }).ContinueWith(t =>
            {
                // Runs only when the task faults, including an exception thrown inside the
                // UI-update dispatch; it shows the innermost exception's message.
                StopReport();
                Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(t.Exception.GetBaseException().Message);
                }));
            }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
        }

        public override bool CanExportCrystal()
        {
            return false;
        }

        public override async void ExportCrystal()
        {
        }

        public override bool CanExportPdf()
        {
            // PDF export is available only after a report returned at least one row.
            if (ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0)
            {
                return true;
            }

            return false;
        }

        public override async void ExportPdf()
        {
            // Shows an indeterminate progress dialog over the main window, which is cast to
            // MetroWindow.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            // The report model receives the current rows and dates; its supplier list is derived
            // lazily from these rows' transactions.
            PdfExporter<ProductTransactionRow> pdfExporter = new PdfExporter<ProductTransactionRow>()
            {
                DataSource = new SupplierSubcontractorProductTransactionRowReportModel(ProductTransactionRowModels, StartDate, EndDate)
            };

            PdfTemplateModel pdfTemplateModel;
            string generatedFilePath;

            // The progress dialog is closed also when the template lookup or the export throws.
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Uses the first PDF template whose type item name matches, read without
                    // change tracking.
                    pdfTemplateModel = new PdfTemplateModel(dbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "SupplierSubcontractorProductTransactionRowsReport").AsNoTracking().FirstOrDefault());
                }

                // Exports to a file and returns its path.
                generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel, null, null, new Progress<int>(), false, true);
            }
            finally
            {
                // The progress dialog is closed before any exception from the lookup or export
                // leaves this method.
                await loader.CloseAsync();
            }

            // Opens the generated file with its default application; any failure to open it is
            // swallowed, and the file stays written.
            try
            {
                Process.Start(generatedFilePath);
            }
            catch
            {
            }
        }

        public override bool CanExportExcel()
        {
            // Same rule as PDF: at least one loaded row is required.
            if (ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0)
            {
                return true;
            }

            return false;
        }

        public override async void ExportExcel()
        {
            // Excel export goes through a separate export window built on the current rows, opened
            // as a dialog owned by Window.
            DynaExportWindow dynaExportWindow = new DynaExportWindow(new SuppliersSubcontractorProductTransactionRowsReportExportViewModel(ProductTransactionRowModels));
            WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
        }

        #endregion
    }
}
