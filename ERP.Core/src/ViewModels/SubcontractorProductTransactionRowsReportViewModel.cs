/*
 * Drives a report window that lists product transaction rows belonging to subcontractor treatments
 * and tied to a production order row. Filter properties bound to the UI collect dates, supplier,
 * series, product group, product and production order row. CreateReport turns them into query
 * predicates, runs the query on a background thread and hands the models back to the UI thread as
 * a dynamic list. The PDF and Excel exports reuse that last result, and the Crystal export passes
 * the filters to a viewer. Export buttons are refreshed through RaiseCanExecuteChanged, both after
 * each report and on the validation tick.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.SubcontractorProductTransactionRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class SubcontractorProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        private ProductsSearchListViewModel _productsSearchListViewModel;

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        private ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;

        private Dictionary<int, string> _productGroupComboItems;

        private Dictionary<int, string> _seriesComboItems;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;

        private DateTime? _startDate;

        private DateTime? _endDate;

        private int? _supplierId;

        private int? _seriesId;

        private int? _productGroupId;

        private int? _productId;

        private int? _productionOrderRowId;

        private List<CrystalTemplate> _crystalTemplates;

        private DelegateCommand _createReportCommand;

        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Each search list is created lazily with the window reference known at first
                    // read, unless a setter has already supplied one.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set { _suppliersSearchListViewModel = value; }
        }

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
            set { _productsSearchListViewModel = value; }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                // This is the only search-list setter that raises a change notification. Replacing
                // the other two does not update bindings.
                NotifyPropertyChanged("ProductionOrderRowsSearchListViewModel");
            }
        }

        public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    // Order matters: the first entry, the Excel exporter, becomes the default in
                    // SelectedFormatExporter.
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>();
                    _availableFormatExporters.Add(new XlsExporter<ProductTransactionRow>());
                    _availableFormatExporters.Add(new PdfExporter<ProductTransactionRow>());
                }

                return _availableFormatExporters;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Loaded once per view model from non-deleted groups and cached, so groups
                    // added later appear only in a new instance. The model is disposed as soon as
                    // the dictionary is built.
                    using (ProductGroupModel productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select((ProductGroup x) => new
                        {
                            Key = x.Id,
                            Value = x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        // Each label is the code and the description joined by " - ", for example
                        // code S1 and description Sales give "S1 - Sales".
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select((ERP.Database.Series x) => new
                        {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _seriesComboItems;
            }
        }

        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The child view model reads and writes the filters through these delegates.
                    // Its getters return GetValueOrDefault, so an unset group or product is
                    // reported to it as 0 rather than null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(delegate (int? value)
                    {
                        ProductGroupId = value;
                    }, () => (int?)ProductGroupId.GetValueOrDefault(), null, null, delegate (int? value)
                    {
                        ProductId = value;
                    }, () => (int?)ProductId.GetValueOrDefault(), false, true, true, true);
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // With no explicit choice, the first available exporter is used.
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

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start later than the current end is rejected by storing null instead. For
                // example, with EndDate set to 10 March, setting 15 March leaves StartDate null.
                // Any start is accepted while EndDate is null.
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

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // This mirrors StartDate: an end earlier than the start becomes null. Because the
                // first setter keeps its value, entering the later date first can clear the other
                // one.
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

        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // Changing the group resets the product picker. Its selection is cleared and its
                // default filters are replaced, so it only offers products of the new group.
                ProductsSearchListViewModel.SelectedModel = null;
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (!value.IsNullOrZero())
                {
                    // The lambda captures this call's value, so the filter keeps the group that
                    // was current when it was added.
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add((Product x) => x.ProductGroupId == value);
                }

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();
                    // Only templates whose .rpt file exists under the client template folder are
                    // offered, with ids 1 and 2. The list can be empty, and it is built once, so
                    // files added later are not seen by this instance.
                    string text = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsCrystal.rpt";
                    if (ZlpIOHelper.FileExists(text))
                    {
                        _crystalTemplates.Add(new CrystalTemplate(1, "Template 1", Core.Properties.Resources.Crystals_SubContractorProductTransactionRowsReport_Description, "SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsCrystal.rpt"));
                    }

                    text = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\SubcontractorStocksCrystal.rpt";
                    if (ZlpIOHelper.FileExists(text))
                    {
                        _crystalTemplates.Add(new CrystalTemplate(2, "Template 2", Core.Properties.Resources.Crystals_SubcontractorStocksCrystal_Description, "SubContractorProductTransactionRowsReport\\SubcontractorStocksCrystal.rpt"));
                    }
                }

                return _crystalTemplates;
            }
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // The command's CanExecute runs CanCreateReport each time WPF re-queries it.
                    _createReportCommand = new DelegateCommand(delegate
                    {
                        CreateReport();
                    }, (object param) => CanCreateReport());
                }

                return _createReportCommand;
            }
        }

        public SubcontractorProductTransactionRowsReportViewModel()
        {
            // Loads the application functionality record tied to this report's filter control.
            // FirstOrDefault leaves it null when no record matches.
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                CustomTableApplicationFunctionality = erpDatabaseContainer.TablesApplicationFunctionalities.Where((TableApplicationFunctionality x) => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.SubcontractorProductTransactionRowsReportFilter").FirstOrDefault();
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // CanExportCrystal depends on file existence and on the dates, neither of which raises
            // the command itself, so the Crystal button is refreshed on every tick.
            ExportCrystalCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get
            {
                return _productTransactionRowModels;
            }
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }

        public override void CreateReport()
        {
            // Clearing the list first keeps old results from showing while a new query runs. The
            // cursor is restored inside the dispatcher callback, or by the fault continuation if
            // the background query throws.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // The predicates are collected here and chained as Where calls in the background task,
            // so every one of them must hold for a row.
            List<Expression<Func<ProductTransactionRow, bool>>> list = new List<Expression<Func<ProductTransactionRow, bool>>>();
            list.Add((ProductTransactionRow x) => !x.IsDeleted);

            // When App.IsF1 is false, documents whose number starts with "*" are left out.
            if (!App.IsF1)
            {
                list.Add((ProductTransactionRow x) => !x.ProductTransaction.DocumentNumber.StartsWith("*"));
            }

            // These two fixed filters define the report: the transaction type must have a
            // subcontractor treatment, and the row must be linked to a production order row.
            list.Add((ProductTransactionRow x) => x.ProductTransaction.TransactionType.SubcontractorTreatmentId != null);
            list.Add((ProductTransactionRow x) => x.ProductionOrderRowId != null);
            if (StartDate.HasValue)
            {
                // The lambdas read the properties through this, so their values are taken when EF
                // translates the query on the background thread, not when they are added here.
                list.Add((ProductTransactionRow x) => x.ProductTransaction.DocumentDate >= StartDate);
            }

            if (EndDate.HasValue)
            {
                list.Add((ProductTransactionRow x) => x.ProductTransaction.DocumentDate <= EndDate);
            }

            // Each optional filter is added only when IsNullOrZero returns false for its id.
            if (!SupplierId.IsNullOrZero())
            {
                list.Add((ProductTransactionRow x) => x.ProductTransaction.SupplierId == SupplierId);
            }

            if (!SeriesId.IsNullOrZero())
            {
                list.Add((ProductTransactionRow x) => x.ProductTransaction.SeriesId == SeriesId);
            }

            if (!ProductId.IsNullOrZero())
            {
                list.Add((ProductTransactionRow x) => x.ProductId == ProductId);
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                list.Add((ProductTransactionRow x) => x.Product.ProductGroupId == ProductGroupId);
            }

            if (!ProductionOrderRowId.IsNullOrZero())
            {
                list.Add((ProductTransactionRow x) => x.ProductionOrderRowId == ProductionOrderRowId);
            }

            // Filled on the background thread and published only after the loop ends, so the UI
            // never binds to a half-filled collection.
            ObservableCollection<ProductTransactionRowModel> productTransactionRowModelsTask = new ObservableCollection<ProductTransactionRowModel>();
            Task.Run((Action)delegate
            {
                using (ErpDatabaseContainer erpDatabaseContainer2 = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    IQueryable<ProductTransactionRow> queryable = erpDatabaseContainer2.ProductTransactionRows;
                    // The related entities are eager-loaded with the query. They must already be
                    // loaded because the models outlive the context, which is disposed when the
                    // using block ends.
                    foreach (string item in new List<string> {
                    "ProductTransaction",
                    "ProductTransaction.TransactionType",
                    "ProductTransaction.Supplier",
                    "ProductionOrderRow",
                    "ProductionOrderRow.Order",
                    "ProductionOrderRow.Product",
                    "ProductionOrderRow.Product.ProductGroup",
                    "Product",
                    "Product.ProductGroup",
                    "MainMeasureUnit"
                }.AsEnumerable())
                    {
                        queryable = queryable.Include(item);
                    }

                    foreach (Expression<Func<ProductTransactionRow, bool>> item2 in list)
                    {
                        queryable = queryable.Where(item2);
                    }

                    // Newest production orders come first. Within an order, rows go by ascending
                    // document date, then descending treatment id, then descending quantity.
                    queryable = from x in queryable
                        orderby x.ProductionOrderRow.Order.Date descending,
                            x.ProductTransaction.DocumentDate,
                            x.ProductTransaction.TransactionType.SubcontractorTreatmentId descending,
                            x.MainQuantity descending
                        select x;
                    foreach (ProductTransactionRow item3 in queryable)
                    {
                        ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(item3);

                        productTransactionRowModelsTask.Add(productTransactionRowModel);
                    }
                }

                // The assignment runs on the worker thread. This property is what CanExportPdf and
                // CanExportExcel inspect.
                ProductTransactionRowModels = productTransactionRowModelsTask;
                StopReport();
                // The dynamic list is a UI element, so it must be created on the dispatcher
                // thread.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    DynamicList = new SubcontractorProductTransactionRowsReportDynamicList
                    {
                        DataContext = productTransactionRowModelsTask
                    };
                    // The export buttons re-evaluate their CanExecute now that rows exist.
                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith(t =>
            {
                // This runs only when the task faulted, so the cursor and the report state are
                // restored here instead of in the success path.
                StopReport();
                Application.Current.Dispatcher.Invoke(delegate
                {
                    Mouse.OverrideCursor = null;
                    // t.Exception is an AggregateException. GetBaseException unwraps it to the
                    // innermost error, whose message is shown.
                    MessageBox.Show(t.Exception.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// The export needs the first template file and both dates. ExportCrystal relies on this,
        /// because it reads StartDate.Value and EndDate.Value.
        /// </summary>
        public override bool CanExportCrystal()
        {
            string text = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\SubContractorProductTransactionRowsReport\\SubContractorProductTransactionRowsCrystal.rpt";
            if (!ZlpIOHelper.FileExists(text))
            {
                return false;
            }

            return StartDate.HasValue && EndDate.HasValue;
        }

        public override async void ExportCrystal()
        {
            string crystalTemplatePath = await GetCrystalTemplatePath();
            // The filters are passed as they currently are, not as they were when the last report
            // ran.
            SubContractorProductTransactionRowsReportCrystalViewerViewModel viewModel = new SubContractorProductTransactionRowsReportCrystalViewerViewModel(crystalTemplatePath, StartDate.Value, EndDate.Value, ProductionOrderRowId, ProductGroupId, ProductId, SupplierId, GroupType.Customer, SeriesId);
            WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            }, "Views.MainWindow.Menu.Items.SubcontractorProductTransactionRowsReport.Text");
        }

        /// <summary>
        /// PDF and Excel exports need at least one row from the last report. Both are false before
        /// any report has run.
        /// </summary>
        public override bool CanExportPdf()
        {
            if (ProductTransactionRowModels != null)
            {
                return ProductTransactionRowModels.Count > 0;
            }

            return false;
        }

        public override async void ExportPdf()
        {
            // An indeterminate progress dialog stays open over the main window until the export
            // task finishes.
            ProgressDialogController progressDialogController = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            progressDialogController.SetIndeterminate();
            // The rows and dates are wrapped in the report model so the exporter receives them as
            // one data source.
            PdfExporter<ProductTransactionRow> pdfExporter = new PdfExporter<ProductTransactionRow>
            {
                DataSource = new SubcontractorProductTransactionRowReportModel(ProductTransactionRowModels, StartDate, EndDate)
            };
            PdfTemplate entity;
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The PDF layout is looked up by its type name, read without change tracking since
                // the context is disposed right after.
                entity = erpDatabaseContainer.PdfTemplates.Where((PdfTemplate x) => x.TypeIdComboBoxItem.Name == "SubcontractorProductTransactionRowsReport").AsNoTracking().FirstOrDefault();
            }

            PdfTemplateModel template = new PdfTemplateModel(entity);
            string generatedFilePath = await Exporter.ExportTask(pdfExporter, template, null, null, new Progress<int>(), false, true);
            await progressDialogController.CloseAsync();
            try
            {
                // Opens the generated file with its associated program. Any exception from
                // starting it is ignored, so the export still ends normally.
                System.Diagnostics.Process.Start(generatedFilePath);
            }
            catch
            {
            }
        }

        public override bool CanExportExcel()
        {
            if (ProductTransactionRowModels != null)
            {
                return ProductTransactionRowModels.Count > 0;
            }

            return false;
        }

        public override async void ExportExcel()
        {
            // The export dialog gets the last report's rows. It opens modally over this view
            // model's window.
            SubcontractorProductTransactionRowsReportExportViewModel exportViewModel = new SubcontractorProductTransactionRowsReportExportViewModel(ProductTransactionRowModels);
            DynaExportWindow model = new DynaExportWindow(exportViewModel);
            WindowsManager.OpenWindowDialog(model, Window, "EXPORT EXCEL");
        }
    }
}
