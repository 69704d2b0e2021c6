/*
 * Builds a report of product transaction rows from the user's filters: product group, product,
 * document date range and party treatment. CreateReport turns the current filter values into a
 * list of LINQ expressions and runs them as one Entity Framework query on a worker thread. Each
 * loaded row is flagged inbound or outbound, and the rows are shown in a dynamic list ordered by
 * document date. The result collection drives the export commands: PDF export fills a template
 * stored in the database, Excel opens a separate export window, and Crystal export stays disabled.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model whose rows are ProductTransactionRowModel wrappers around
    /// ProductTransactionRow entities; StartReport and StopReport from the base class bracket each
    /// load.
    /// </summary>
    public class FiscalRegisterProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Fields section
        /// <summary>
        /// The lazily built properties below cache their first result for the life of this view
        /// model, so a later change in the database is not reflected.
        /// </summary>
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _partyTreatmentComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// Filter values read by CreateReport; a null or zero group or product id means that filter
        /// is not applied.
        /// </summary>
        private int? _productGroupId;
        private int? _productId;
        private int? _partyTreatmentId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private bool _shouldSeeOnlyContractors;
        private ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> _availableFormatExporters;
        private IGenericFormatExporter<ProductTransactionRow> _selectedFormatExporter;
        private DelegateCommand _createReportCommand;
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;
        #endregion
        #region Properties Section
        /// <summary>
        /// Created on first access with the owning Window; the ProductGroupId setter also touches
        /// it, so setting a group creates it if needed.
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
        /// Loads the non-deleted product groups once, keyed by id, with "Code - Description" as the
        /// display text.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var context = new ProductGroupModel())
                    {
                        _productGroupComboItems = context
                            .GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        /// <summary>
        /// Loads the non-deleted items of the combo box described as "PartyTreatment", with the
        /// text resolved from resources; ComboBox is included so the filter on its Description can
        /// be applied.
        /// </summary>
        public Dictionary<int, string> PartyTreatmentComboItems
        {
            get
            {
                if (_partyTreatmentComboItems == null)
                {
                    using (var context = new ComboBoxItemModel())
                    {
                        _partyTreatmentComboItems = context
                            .GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "PartyTreatment", new List<string> { nameof(ComboBoxItem.ComboBox) })
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _partyTreatmentComboItems;
            }
        }

        /// <summary>
        /// Binds the group and product selector to ProductGroupId and ProductId through setter and
        /// getter delegates; the getters hand back 0 when the id is null, and the two null
        /// arguments leave the middle pair of callbacks unset.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId.GetValueOrDefault(),
                        null, null,
                        value => ProductId = value, () => ProductId.GetValueOrDefault());
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Besides storing the id, the setter rebuilds the product search list's default filter so
        /// it only offers products of the chosen group.
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                // Clearing removes every default where expression, not only an earlier group
                // filter; with a null value the product list is left unfiltered.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                if (value.HasValue)
                {
                    ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == value);
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? PartyTreatmentId
        {
            get { return _partyTreatmentId; }
            set
            {
                _partyTreatmentId = value;
                NotifyPropertyChanged(nameof(PartyTreatmentId));
            }
        }

        /// <summary>
        /// Rejecting a start after the end sets the field to null instead of keeping the old value.
        /// </summary>
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // Example: with EndDate on the 10th, setting StartDate to the 12th stores null;
                // with EndDate null, any value is kept.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirror of StartDate: an end before the current start is stored as null rather
                // than accepted.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public bool ShouldSeeOnlyContractors
        {
            get { return _shouldSeeOnlyContractors; }
            set
            {
                _shouldSeeOnlyContractors = value;
                NotifyPropertyChanged(nameof(ShouldSeeOnlyContractors));
            }
        }

        /// <summary>
        /// Built once with two exporters, XLS first and PDF second.
        /// </summary>
        public ObservableCollection<IGenericFormatExporter<ProductTransactionRow>> AvailableFormatExporters
        {
            get
            {
                if (_availableFormatExporters == null)
                {
                    _availableFormatExporters = new ObservableCollection<IGenericFormatExporter<ProductTransactionRow>>();
                    _availableFormatExporters.Add(new XlsExporter<ProductTransactionRow>());
                    _availableFormatExporters.Add(new PdfExporter<ProductTransactionRow>());
                }
                return _availableFormatExporters;
            }
        }

        public IGenericFormatExporter<ProductTransactionRow> SelectedFormatExporter
        {
            get
            {
                if (_selectedFormatExporter == null)
                {
                    // With nothing chosen, the first entry, the XLS exporter, is selected.
                    _selectedFormatExporter = AvailableFormatExporters.First();
                }
                return _selectedFormatExporter;
            }
            set
            {
                _selectedFormatExporter = value;
                NotifyPropertyChanged(nameof(SelectedFormatExporter));
            }
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // The command ignores its parameter and always runs CreateReport.
                    _createReportCommand = new DelegateCommand(param => CreateReport());
                }
                return _createReportCommand;
            }
        }

        /// <summary>
        /// Presets the party treatment from a settings id, so the third-party branch of
        /// CreateReport applies by default only if that id equals the IsThirdParty setting.
        /// </summary>
        public FiscalRegisterProductTransactionRowsReportViewModel()
        {
            PartyTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PartyTreatment:PropertyMerch");
        }

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get { return _productTransactionRowModels; }
            set { _productTransactionRowModels = value; NotifyPropertyChanged(nameof(ProductTransactionRowModels)); }
        }
        #endregion
        #region Command methods
        private Boolean CanChangeRadioButtonSelectedIndex()
        {
            return true;
        }

        #endregion
        #region Methods section
        /// <summary>
        /// Clears the old list, shows the wait cursor, builds the filters on the calling thread and
        /// then loads the rows on a worker thread.
        /// </summary>
        public override void CreateReport()
        {
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            // The lambdas that use ProductGroupId, ProductId, StartDate and EndDate capture this
            // view model, so those properties are read when the query is translated on the worker
            // thread, not when the expression is added.
            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>> expressions = new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>>();

            // not deleted
            expressions.Add(x => x.IsDeleted == false);

            // not test
            if (App.IsF1 == false)
            {
                // Rows whose document number starts with "*" are dropped unless App.IsF1 is true.
                expressions.Add(x => !x.ProductTransaction.DocumentNumber.StartsWith("*"));
            }
            // Product group id
            if (ProductGroupId.IsNullOrZero() == false)
            {
                // IsNullOrZero treats 0 like null, which matches the 0 the selector getters return
                // for an unset id.
                expressions.Add(x => x.Product.ProductGroupId == ProductGroupId);
            }

            // Product id
            if (ProductId.IsNullOrZero() == false)
            {
                expressions.Add(x => x.ProductId == ProductId);
            }

            // Start Date
            if (StartDate != null)
            {
                // Rows without a document date never pass either date bound.
                expressions.Add(x => x.ProductTransaction.DocumentDate != null && x.ProductTransaction.DocumentDate >= StartDate);
            }

            // End Date
            if (EndDate != null)
            {
                expressions.Add(x => x.ProductTransaction.DocumentDate != null && x.ProductTransaction.DocumentDate <= EndDate);
            }
            // party treatment (third party)
            if (PartyTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PartyTreatment:IsThirdParty"))
            {   
                expressions.Add(x => x.Product.ProductCategory.IsThirdParty == true);
            }
            // not third party, fiscal transaction types only
            else
            {
                // Read into a local so the query compares against a plain captured value.
                int NotFiscalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeIsFiscal:NotFiscal");
                expressions.Add(x => x.Product.ProductCategory.IsThirdParty == false);
                expressions.Add(x => x.ProductTransaction.TransactionType.IsFiscalId != NotFiscalId);
            }


            // Filled on the worker thread and assigned to the property as a whole once the query
            // has finished.
            var productTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();
            // The query runs on a worker thread, so ProductTransactionRowModels is set off the UI
            // thread. Only the DynamicList, the command refresh and the cursor reset are
            // marshalled back through the dispatcher. An exception inside this task stops the
            // report, resets the wait cursor and is shown to the user.
            Task.Run(() =>
            {
                // A fresh context per report; the includes load the navigations that are read
                // after it is disposed, such as the document date used for ordering.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var includes = new List<string>() { "ProductTransaction.Customer", "ProductTransaction.Supplier", "ProductTransaction.Deposit", "ProductTransaction.HolderDeposit", "Product.ProductGroup", "ProductTransaction.TransactionType" };
                    IQueryable<ProductTransactionRow> query = context.ProductTransactionRows;
                    foreach (var include in includes)
                    {
                        query = query.Include(include);
                    }
                    foreach (var expression in expressions)
                    {
                        query = query.Where(expression);
                    }
                    // Database order is document number then row number; the later OrderBy on
                    // document date is stable, so rows sharing a date keep this order.
                    query = query.OrderBy(x => x.ProductTransaction.DocumentNumber).ThenBy(x => x.RowNumber);
                    foreach (var entity in query)
                    {
                        var model = new ProductTransactionRowModel(entity);
                        
                        // Rows whose transaction type treatment matches the Inbound setting are
                        // flagged inbound; every other row, whatever its treatment, is flagged
                        // outbound, so exactly one of the two flags is set here.
                        if (model.Entity.ProductTransaction.TransactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
                        {
                            model.IsInbound = true;
                        }
                        else
                        {
                            model.IsOutbound = true;
                        }
                        productTransactionRowModels.Add(model);
                    }
                }
                this.ProductTransactionRowModels = productTransactionRowModels;
                // Called on the worker thread before the UI work is queued to the dispatcher.
                base.StopReport();
                Application.Current.Dispatcher.Invoke(delegate
                {
                    // DataContext gets a deferred OrderBy over the collection, evaluated when the
                    // list enumerates it.
                    DynamicList = new FiscalRegisterProductTransactionRowsReportDynamicList()
                    {
                        DataContext = ProductTransactionRowModels.OrderBy(x => x.Entity.ProductTransaction.DocumentDate),
                    };
                    // The export commands are refreshed because their CanExecute checks depend on
                    // the row count just loaded.
                    ExportPdfCommand.RaiseCanExecuteChanged();
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith(t =>
            {
                // Runs only when the task faults, including a fault inside the dispatcher block,
                // and shows the innermost exception's message.
                base.StopReport();
                Application.Current.Dispatcher.Invoke(delegate
                {
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(t.Exception.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        /// <summary>
        /// Crystal export is always disabled, and ExportCrystal does nothing.
        /// </summary>
        public override Boolean CanExportCrystal()
        {
            return false;
        }
        public override async void ExportCrystal()
        {
        }

        /// <summary>
        /// Enabled only after a report has produced at least one row.
        /// </summary>
        public override Boolean CanExportPdf()
        {
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }
        public override async void ExportPdf()
        {
            
            // An indeterminate progress dialog with empty title and message, attached to the main
            // window.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();
             
            // The PDF gets the same document-date order as the on-screen list.
            var exporter = new PdfExporter<ProductTransactionRow>
            {
                DataSource = this.ProductTransactionRowModels.OrderBy(x => x.Entity.ProductTransaction.DocumentDate),
            };
            PdfTemplateModel template;
            string generatedFilePath;
            // The progress dialog is closed also when the template lookup or the export throws.
            try
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only the first template whose type item is named "FiscalRegisterReport" is
                    // used, read without change tracking.
                    var templateEntity = context.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "FiscalRegisterReport").AsNoTracking().FirstOrDefault();
                    template = new PdfTemplateModel(templateEntity);
                }
                // ExportTask returns the path of the generated file, which is opened below.
                generatedFilePath = await Exporter.ExportTask(exporter, template);
            }
            finally
            {
                await loader.CloseAsync();
            }

            try
            {
                // Opens the file with the shell's default program; any failure to open it is
                // swallowed.
                System.Diagnostics.Process.Start(generatedFilePath);
            }
            catch (Exception)
            {
            }
        }

        public override Boolean CanExportExcel()
        {
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }
        /// <summary>
        /// Excel export opens a modal export window titled "EXPORT EXCEL" over the date-ordered
        /// rows, owned by this view model's Window.
        /// </summary>
        public override async void ExportExcel()
        {
            var window = new DynaExportWindow(new FiscalRegisterProductTransactionRowsReportExportViewModel(this.ProductTransactionRowModels.OrderBy(x => x.Entity.ProductTransaction.DocumentDate)));
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }
        #endregion
    }
}
