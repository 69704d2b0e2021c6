/*
 * Compares a text file of scanned SSCC codes against the pallets stored in the database and
 * reports the state of each pallet for an inventory. The user picks a file through FilePicker;
 * setting FilePath loads the text into FileContent, and ScannedSsccs splits it into codes.
 * RunInventory clears the result collections on the UI thread and runs Inventory on a worker task.
 * Inventory first looks up every scanned code, then adds the non-deleted pallets that were not
 * scanned, passing each through AddToOutputList and finally SetInventoryLogs. The product, group,
 * category, deposit and date properties are read during that run, so they must be set beforehand.
 * CopyDetails and Export then hand the accumulated results to the clipboard or to an Xls file.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using ZetaLongPaths;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Forms.Clipboard;

namespace ERP.Core.ViewModels
{
    public class InventoryAddViewModel : BaseAddViewModel<ProductModel, Product>
    {
        #region Commands

        private Interfaces.DelegateCommand _showDialogCommand;
        public Interfaces.DelegateCommand ShowDialogCommand
        {
            get
            {
                // Built on first read and reused; the parameter is passed through to ShowDialog,
                // which ignores it.
                if (_showDialogCommand == null) _showDialogCommand = new Interfaces.DelegateCommand(param => ShowDialog(param));
                return _showDialogCommand;
            }
        }

        private Interfaces.DelegateCommand _runInventoryCommand;
        public Interfaces.DelegateCommand RunInventoryCommand
        {
            get
            {
                // The can-execute check is re-evaluated each second by the timer started in the
                // constructor.
                if (_runInventoryCommand == null) _runInventoryCommand = new Interfaces.DelegateCommand(param => RunInventory(), param => CanRunInventory());
                return _runInventoryCommand;
            }
        }


        private Interfaces.DelegateCommand _copyDetailsCommand;
        public Interfaces.DelegateCommand CopyDetailsCommand => _copyDetailsCommand ?? (_copyDetailsCommand = new Interfaces.DelegateCommand(param => CopyDetails()));

        private Interfaces.DelegateCommand _exportCommand;
        public Interfaces.DelegateCommand ExportCommand => _exportCommand ?? (_exportCommand = new Interfaces.DelegateCommand(param => Export()));

        #endregion


        #region addington

        private DynaDepositsEditableListViewModel _depositsEditableListViewModel;
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {
            get
            {
                // The false argument is forwarded to the list view model's constructor as is; this
                // list only supplies the deposit choices bound to DepositId.
                if (_depositsEditableListViewModel == null) _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
                return _depositsEditableListViewModel;
            }
        }

        /// <summary>
        /// Selected deposit; null or zero means no deposit filter in Inventory.
        /// </summary>
        private int? _depositId;
        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel;

        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null) _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);
                return _productGroupsEditableListViewModel;
            }
        }

        /// <summary>
        /// Selected product group; read by SetProductRelatedFilters, where null or zero skips the
        /// filter.
        /// </summary>
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }


        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel;
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null) _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel(false);
                return _productCategoriesEditableListViewModel;
            }
        }

        /// <summary>
        /// Selected product category; read by SetProductRelatedFilters, where null or zero skips
        /// the filter.
        /// </summary>
        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged("ProductCategoryId");
            }
        }


        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Created with the current Window, so Window must be available on first access.
                if (_productsSearchListViewModel == null) _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// Selected product; read by SetProductRelatedFilters, where null or zero skips the filter.
        /// </summary>
        private int? _productId;
        public int? ProductId
        {
            get { return _productId; }
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }


        /// <summary>
        /// When set, Inventory judges pallets by their state at this date instead of their current
        /// state.
        /// </summary>
        private DateTime? _situationAtDate;
        public DateTime? SituationAtDate
        {
            get { return _situationAtDate; }
            set
            {
                _situationAtDate = value;
                NotifyPropertyChanged("SituationAtDate");
            }
        }

        private Domain.Components.FilePicker _filePicker;
        public Domain.Components.FilePicker FilePicker
        {
            get
            {
                if (_filePicker == null)
                {
                    // Opens on the desktop, lists only .txt files, and shows any open error as a
                    // snackbar message instead of throwing.
                    _filePicker = new Domain.Components.FilePicker(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
                    _filePicker.SetExtensions("*.txt");
                    _filePicker.OnOpenException = new Action<Exception>((Exception e) =>
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(e.Message);
                    });
                }

                return _filePicker;
            }
        }

        private string _filePath;
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                // A null or empty path leaves FileContent as it was; otherwise the whole file is
                // read synchronously here, so read errors propagate out of the setter.
                if (!_filePath.IsNullOrEmpty())
                {
                    using (var reader = new System.IO.StreamReader(_filePath))
                    {
                        FileContent = reader.ReadToEnd();
                    }
                }
                NotifyPropertyChanged("FilePath");
            }
        }

        private string _fileContent;
        public string FileContent
        {
            get { return _fileContent; }
            set
            {
                _fileContent = value;
                NotifyPropertyChanged("FileContent");
                // IsFileContentEmpty is derived from FileContent, so bindings on it are refreshed
                // here too.
                NotifyPropertyChanged("IsFileContentEmpty");
            }
        }
        public bool IsFileContentEmpty => FileContent.IsNullOrEmpty();
        /// <summary>
        /// Each read strips carriage returns, writes the result back to FileContent (raising change
        /// notifications), then splits on "\n" and drops duplicates and empty entries, so
        /// "A\r\nA\r\n" gives ["A"].
        /// </summary>
        public List<string> ScannedSsccs
        {
            get
            {
                if (!IsFileContentEmpty)
                {
                    // Removing carriage returns first lets Windows line endings split cleanly on
                    // "\n".
                    string pattern = "\r";
                    FileContent = FileContent.Replace(pattern, string.Empty);

                    return Regex.Split(FileContent, "\n").OfType<string>().Where(x => x != string.Empty).Distinct().ToList();
                }
                else
                    return new List<string>();
            }
        }

        /// <summary>
        /// Fixed-width text report, reset at the start of Inventory and extended by
        /// AddToOutputList; CopyDetails puts it on the clipboard.
        /// </summary>
        public string PalletDetails { get; set; }



        /// <summary>
        /// Summary lines shown after a run: a start message, then one entry per distinct pallet
        /// state with its count.
        /// </summary>
        public ObservableCollection<InventoryAddReportItem> _log;
        public ObservableCollection<InventoryAddReportItem> Log
        {
            get
            {
                if (_log == null) _log = new ObservableCollection<InventoryAddReportItem>();
                return _log;
            }
        }

        /// <summary>
        /// Every pallet evaluated by the last run, scanned or not; bound to the UI, so it is
        /// changed only through the dispatcher.
        /// </summary>
        private ObservableCollection<PalletModel> _palletModelsObservableCollection;
        public ObservableCollection<PalletModel> PalletModelsObservableCollection
        {
            get
            {
                if (_palletModelsObservableCollection == null)
                    _palletModelsObservableCollection = new ObservableCollection<PalletModel>();

                return _palletModelsObservableCollection;
            }
        }


        private bool _isRunning;

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                NotifyPropertyChanged("IsRunning");
            }
        }

        #endregion

        #region Constructors

        public InventoryAddViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel = null, ProductModel entityModel = null) : base(editableListViewModel, entityModel)
        {
            {
                // Ticks on the dispatcher of the constructing thread and asks the view to re-query
                // RunInventoryCommand each second.
                var dispatcherTimer = new DispatcherTimer();
                dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
                dispatcherTimer.Tick += async (object sender, EventArgs e) =>
                {
                    RunInventoryCommand.RaiseCanExecuteChanged();
                };
                dispatcherTimer.Start();
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Running is always allowed; IsRunning is not checked here.
        /// </summary>
        public bool CanRunInventory()
        {
            return true;
        }

        public bool CanAlignInventory()
        {
            return false;
        }

        public bool IsContentFormatFine()
        {
            // Without a file path the content is not checked and the result is false.
            if (!FilePath.IsNullOrEmpty())
            {
                // Accepts only letters, digits, whitespace and commas across the whole content, so
                // "ABC123\n456" passes and "A-1" fails; empty content matches.
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9\\s,]*$");
                return rgx.IsMatch(FileContent);
            }
            return false;
        }

        public async Task RunInventory()
        {
            await Task.Run(() =>
            {
                // The collections are bound to the UI, so they are cleared on its thread before
                // the worker starts filling them.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    PalletModelsObservableCollection.Clear();
                    Log.Clear();
                });

                try
                {
                    Inventory();
                }
                catch (Exception e)
                {
                    // Any failure in Inventory ends the run and is shown as a snackbar message,
                    // leaving the results gathered so far in place.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(e.Message);
                    });
                }
                finally
                {
                    // Resets the flag even when Inventory threw before reaching its own reset.
                    IsRunning = false;
                }
            });
        }

        public void Inventory()
        {
            IsRunning = true;
            PalletDetails = string.Empty;
            Application.Current.Dispatcher.Invoke(delegate
            {
                // Start message with no count, added before any pallet results.
                Log.Add(new InventoryAddReportItem("Confronto bancali scannerizzati in corso..."));
            });

            foreach (string sscc in ScannedSsccs)
            {
                // A fresh context per scanned code; lazy loading is off, so Product and
                // DepositLocation are available only through the Include calls.
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
                    var pallet = erpDatabaseContainer
                    .Pallets
                    .Include(x => x.Product)
                    .Include(x => x.DepositLocation)
                    .Where(x => x.Sscc == sscc);

                    pallet = SetProductRelatedFilters(pallet);

                    // The first matching pallet, or null when no row matches the code and filters,
                    // is wrapped as a found pallet tagged with the chosen date and deposit; the
                    // deposit filter is not applied to scanned codes.
                    PalletModel palletModel = new PalletModel(pallet.AsNoTracking().FirstOrDefault())
                    {
                        HasPalletBeenFound = true,
                        SituationAtDate = SituationAtDate,
                        InventoryDepositId = this.DepositId
                    };
                    AddToOutputList(palletModel, sscc);
                }
            }

            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
                var pallets = erpDatabaseContainer.Pallets
                    .Include(x => x.Product)
                    .Include(x => x.DepositLocation)
                    .Where(x => !x.IsDeleted && !ScannedSsccs.Contains(x.Sscc)).AsNoTracking();

                pallets = SetProductRelatedFilters(pallets);

                List<PalletModel> palletModels = new List<PalletModel>();
                // Without a date, the current state is used: downloaded pallets and, when a
                // deposit is chosen, pallets in other deposits are filtered in the database query.
                if (!SituationAtDate.HasValue)
                {
                    pallets = pallets.Where(x => !x.HasBeenDownloaded);
                    if (!DepositId.IsNullOrZero())
                        pallets = pallets.Where(x => x.DepositLocation.DepositId == DepositId);


                    palletModels = pallets
                        .ToList()
                        .Select(x => new PalletModel(x))
                        .ToList();

                }
                else
                {
                    // With a date, all candidates are loaded and the download and deposit checks
                    // use model values computed for that date, so they run in memory after ToList.
                    palletModels = pallets
                        .ToList()
                        .Select(x => new PalletModel(x) { SituationAtDate = SituationAtDate, HasPalletBeenFound = false })
                        .Where(x => !x.HasBeenDownloadedAtDate)
                        .ToList();

                    if (!DepositId.IsNullOrZero())
                        palletModels = palletModels.Where(x => x.DepositIdAtDate == DepositId).ToList();
                }

                foreach (PalletModel palletModel in palletModels)
                {
                    AddToOutputList(palletModel, palletModel.Entity.Sscc);
                }
            }

            // Counts are built only after every pallet has been added to the collection.
            Application.Current.Dispatcher.Invoke(delegate
            {
                SetInventoryLogs();
            });

            IsRunning = false;
        }


        public async void CopyDetails()
        {
            // Puts the report text on the clipboard, kept after the application exits, retrying up
            // to 10 times 100 ms apart.
            Clipboard.SetDataObject(PalletDetails, true, 10, 100);
        }

        /// <summary>
        /// Adds one Where clause for each of ProductId, ProductGroupId and ProductCategoryId that
        /// is set; with none set the query is returned unchanged. Used by both queries in
        /// Inventory.
        /// </summary>
        public IQueryable<Pallet> SetProductRelatedFilters(IQueryable<Pallet> palletQuery)
        {
            if (!ProductId.IsNullOrZero())
            {
                palletQuery = palletQuery.Where(x => x.ProductId == ProductId);
            }

            if (!ProductGroupId.IsNullOrZero())
            {
                palletQuery = palletQuery.Where(x => x.Product.ProductGroupId == ProductGroupId);
            }

            if (!ProductCategoryId.IsNullOrZero())
            {
                palletQuery = palletQuery.Where(x => x.Product.ProductCategoryId == ProductCategoryId);
            }

            return palletQuery;
        }

        public void AddToOutputList(PalletModel palletModel, string sscc)
        {
            // The code shown in reports comes from this argument: the scanned text for scanned
            // pallets, the stored code for the others.
            palletModel.InventorySscc = sscc;
            Application.Current.Dispatcher.Invoke(delegate
            {
                PalletModelsObservableCollection.Add(palletModel);
            });

            // Appends one line per pallet in left-aligned columns of 25, 25, 25 and 50 characters,
            // so a code "123" is followed by 22 spaces before the product.
            PalletDetails += $"{sscc,-25:s}{palletModel.InventoryProduct,-25:s}{palletModel.InventoryQuantity,-25:N}{palletModel.InventoryState,-50:s}\n";
        }

        /// <summary>
        /// Must run on the UI thread, since it reads and adds to bound collections; with states
        /// Found, Found, Missing it adds ("Found", 2) and ("Missing", 1) in order of first
        /// appearance.
        /// </summary>
        public void SetInventoryLogs()
        {
            var distinctStates = PalletModelsObservableCollection
                .Select(x => x.InventoryState)
                .Distinct()
                .ToList();

            foreach (var status in distinctStates)
            {
                Log.Add(new InventoryAddReportItem(status, PalletModelsObservableCollection.Count(x => x.InventoryState == status)));
            }
        }

        public void Export()
        {
            PalletsViewListViewModel palletViewListViewModel = new PalletsViewListViewModel(true);
            // Exports a snapshot of the current results, taken with ToList, through the pallet
            // list view model.
            BaseExportViewModel<PalletModel, Pallet> baseExportViewModel = new BaseExportViewModel<PalletModel, Pallet>(PalletModelsObservableCollection.ToList(), palletViewListViewModel, typeof(XlsExporter<Pallet>));

            // The default field set is removed so only the four inventory columns added below are
            // exported.
            baseExportViewModel.ExportableFields.Clear();

            /// Setting format exporter
            baseExportViewModel.SelectedFormatExporter = baseExportViewModel.AvailableFormatExporters.Where(x => x.ShortName == "Xls").FirstOrDefault();


            /// Building file name
            var fileName = $"Report_{App.Resources.GetByKey("Views.MainWindow.Menu.Items.Inventories.Text")}_{DateTime.Now:yyyyMMdd}_{DateTime.Now:HHmmss}";
            // The name is Report_, a localized menu text, the date and the time, passed through
            // MakeValidFileName before use.
            fileName = fileName.MakeValidFileName();

            baseExportViewModel.Exporter.CustomFileName = fileName;

            // A blank PalletModel is created only to read the table name used to look up the field
            // definitions.
            PalletModel temporaryPalletModel = new PalletModel();
            TableFieldModel property0 = BuildExportableFieldModel("InventorySscc", temporaryPalletModel.Table.Name);
            TableFieldModel property1 = BuildExportableFieldModel("InventoryProduct", temporaryPalletModel.Table.Name);
            TableFieldModel property2 = BuildExportableFieldModel("InventoryQuantity", temporaryPalletModel.Table.Name);
            TableFieldModel property3 = BuildExportableFieldModel("InventoryState", temporaryPalletModel.Table.Name);

            baseExportViewModel.ExportableFields.Add(property0);
            baseExportViewModel.ExportableFields.Add(property1);
            baseExportViewModel.ExportableFields.Add(property2);
            baseExportViewModel.ExportableFields.Add(property3);

            temporaryPalletModel = null;

            baseExportViewModel.Export();
        }
        /// <summary>
        /// Opens its own context for each call and loads the field definition by field and table
        /// name, with its table and foreign-key table fields; Entity is null when no row matches.
        /// </summary>
        public TableFieldModel BuildExportableFieldModel(string name, string tableName)
        {
            TableFieldModel tableFieldModel;
            using (var erpContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                tableFieldModel = new TableFieldModel()
                {
                    IsDefaultExportableField = true,
                    Entity = erpContainer.TableFields.Include("Table").Include("ForeignKeyTable").Include("ForeignKeyTable.TableFields").Where(x => (x.Name == name && x.Table.Name == tableName)).FirstOrDefault()
                };
            }

            return tableFieldModel;
        }
        public void ShowDialog(object param)
        {
            // Setting FilePath also loads the chosen file into FileContent.
            FilePath = FilePicker.ShowDialog(CurrentWindow);
        }

        public override Task<bool> SaveAsync()
        {
            return base.SaveAsync();
        }

        #endregion
    }

    /// <summary>
    /// One line in Log: a message with an optional pallet count, null for plain messages.
    /// </summary>
    public class InventoryAddReportItem : BaseEntity
    {
        public string Message { get; set; }
        public int? PalletsCount { get; set; }

        public InventoryAddReportItem(string message, int? palletsCount = null)
        {
            Message = message;
            PalletsCount = palletsCount;
        }
    }
}
