/*
 * Builds a paper stock report grouped by paper type and holder, with one column for each height.
 * BuildReport cancels any build still running, clears Items, and runs GetQueryResults against the
 * views database with the AtDate, DepositId and DepositTypeId filters. It then creates a list
 * control whose columns are the distinct heights found, and fills Items. Excel export reads the
 * loaded Items. Crystal export instead passes the same filters to a viewer window, using a
 * template chosen from files found on disk.
 */
using ERP.Core.UserControls.UtilityDynaReport.PaperPerSupplierStockReport;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using LiveCharts.Wpf;
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PaperPerSupplierReport;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.UtilityDynaReport.ProductStockPerDeposit;

namespace ERP.Core.ViewModels
{
    public class PaperPerSupplierStockReportViewModel : BaseUtilityDynaReportViewModel<PaperPerSupplierStockItem>
    {
        #region Variables

        private DepositsDynaSearchListViewModel _depositsSearchListViewModel;
        private Dictionary<int, string> _depositTypeComboItems;
        private DateTime? _atDate;
        private int? _depositId;
        private int? _depositTypeId;
        #endregion

        #region Properties  

        /// <summary>
        /// Created on first read and bound to the owning Window.
        /// </summary>
        public DepositsDynaSearchListViewModel DepositsSearchListViewModel => _depositsSearchListViewModel ??= new DepositsDynaSearchListViewModel(Window);

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                // Loaded once and cached, so later reads return the same dictionary even if combo
                // entries change in the database.
                if (_depositTypeComboItems != null) return _depositTypeComboItems;

                using var comboBoxItemModel = new Models.ComboBoxItemModel();
                // Takes non-deleted entries of the combo box described as "DepositTypes",
                // including its ComboBox navigation. The key is the entry Id and the value is the
                // localized text for its NameResourceKey.
                _depositTypeComboItems = comboBoxItemModel
                    .GetEntities(x =>
                        !x.IsDeleted
                        && x.ComboBox.Description == "DepositTypes",
                        new List<string> { "ComboBox" })
                    .Select(x => new KeyValuePair<int, string>(x.Id,
                        App.Resources.GetByKey(x.NameResourceKey)))
                    .ToDictionary(x => x.Key, x => x.Value);

                return _depositTypeComboItems;
            }
        }

        /// <summary>
        /// AtDate, DepositId and DepositTypeId are passed unchanged to both the stock query and the
        /// Crystal viewer.
        /// </summary>
        public DateTime? AtDate
        {
            get => _atDate;
            set
            {
                _atDate = value;
                NotifyPropertyChanged(nameof(AtDate));
            }
        }
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public int? DepositTypeId
        {
            get => _depositTypeId;
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }
        #endregion

        public PaperPerSupplierStockReportViewModel()
        {

        }

        public override async Task InitializeViewModel()
        {
            // Defaults the date to today, so a report can be built without picking a date.
            AtDate = DateTime.Today;

            // The export view model gets the same Items collection, so it sees the rows that
            // BuildReport adds later.
            BaseViewExportViewModel = new PaperPerSupplierStockReportExportViewModel(Items);
        }

        #region Commands Methods
        public override void Undock(object param)
        {
            // Opens a new, maximized child window hosting a fresh report control, keyed by the
            // control's full type name.
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PaperPerSupplierStockReport()))
                {
                    WindowState = System.Windows.WindowState.Maximized,
                    SizeToContent = System.Windows.SizeToContent.Manual
                },
                $"ERP.Core.UserControls.UtilityDynaReport.PaperPerSupplierStockReport.PaperPerSupplierStockReport");
        }
        public override async Task BuildReport()
        {
            // A token other than None means an earlier build has not finished, because BuildReport
            // resets it to None only after a successful load; that build's source is cancelled and
            // disposed.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                // Drops the disposed source; the token for this run is read from
                // CancellationTokenSource further down.
                _cancellationTokenSource = null;
            }

            await OnBeforeBuildReport();

            // Cleared before loading so rows from an earlier run never mix with new ones.
            Items.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                // Refreshes export availability against the now empty list and shows the loading
                // state.
                ExportExcelCommand.RaiseCanExecuteChanged();
                IsLoading = true;
            });

            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                // Cleared first so the old height columns are not shown while the query runs.
                DynamicList = null;
                var results = await GetQueryResults(_currentCancellationToken);
                // Distinct height keys across all rows, in order of first appearance, become the
                // dynamic columns; e.g. rows with heights {100,120} and {120,140} give 100, 120,
                // 140.
                List<string> heigths = results.SelectMany(x => x.StockPerHeight).Select(x => x.Key).Distinct().ToList();

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    DynamicList = GetDynamicList(heigths);
                });

                foreach (PaperPerSupplierStockItem item in results)
                {
                    Items.Add(item);
                }

                // Marks that no build is in progress, so the next BuildReport cancels nothing.
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged(nameof(Items));
                });

                await OnCompleted();
            }
            catch (Exception)
            {
                // Any failure, including cancellation raised by GetQueryResults, ends here. Only
                // the command states and loading flag are reset, and Items keeps whatever was
                // already added.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    IsLoading = false;
                });
            }
        }

        public override async Task<List<PaperPerSupplierStockItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString);
            // A timeout of 0 lets the stored query run with no time limit.
            dbContext.Database.CommandTimeout = 0;

            List<GetPaperPerSupplierStockResult> result = await dbContext.GetPaperPerSupplierStockAsync(AtDate, DepositId, DepositTypeId);
            // Cancellation is checked only after the query returns, so a cancelled build still
            // waits for the database and then discards the result.
            cancellationToken.ThrowIfCancellationRequested();

            // One row per paper type and holder pair. ToDictionary requires at most one result row
            // per pair and height; a repeated height within a pair would throw ArgumentException.
            var items = result.GroupBy(x => new { x.PaperTypeFullName, x.HolderFullName }).ToList()
                .Select(x => new PaperPerSupplierStockItem(x.Key.PaperTypeFullName,x.Key.HolderFullName)
                {
                    StockPerHeight = x.ToDictionary(a => a.Height.ToString(), y => y.Stock),
                    UdcPerHeight = x.ToDictionary(c => c.Height.ToString(), y => y.UdcNumber)
                })
                .ToList();
             
            // Subtotal rows per paper type with a null holder, summing stock and units per height
            // over all holders; e.g. A/H1 at height 100 with stock 5 and A/H2 at height 100 with
            // stock 3 give an A row with 100→8.
            var paperTypesItems = result
                  .GroupBy(x => new {x.PaperTypeFullName}).ToList()
                  .Select(x => new PaperPerSupplierStockItem(x.Key.PaperTypeFullName,null)
                  {
                      StockPerHeight = x.GroupBy(a=>a.Height).ToDictionary(a => a.Key.ToString(), y => y.Sum(z=>z.Stock)),
                      UdcPerHeight = x.GroupBy(c=>c.Height).ToDictionary(c => c.Key.ToString(), y => y.Sum(z=>z.UdcNumber))
                  })
                  .ToList();

            items.AddRange(paperTypesItems); 

            // Grand total row with both names null, summing every result row per height.
            var totalItem = new PaperPerSupplierStockItem(null, null)
            {
                StockPerHeight =  result.GroupBy(x => x.Height).ToDictionary( x=>x.Key.ToString(), y=> y.Sum(z=>z.Stock)),
                UdcPerHeight = result.GroupBy(x => x.Height).ToDictionary(x => x.Key.ToString(), y => y.Sum(z => z.UdcNumber))
            };

            items.Add(totalItem);

            // A null paper type is sorted as "ZZZ", so the total row goes after paper types whose
            // names sort below it. ThenBy puts a null holder first, so each subtotal leads its
            // group; e.g. A (subtotal), A/H1, A/H2, then the total.
            return items.OrderBy(x=>x.PaperTypeFullName ?? "ZZZ").ThenBy(x=>x.HolderFullName).ToList();
        }

        public UserControl GetDynamicList(List<string> heights)
        {
            // A fresh control is built on each call, with one column per given key.
            PaperPerSupplierStockReportList orderListControl = new PaperPerSupplierStockReportList();
            orderListControl.SetDynamicColumns(heights); 
            return orderListControl;
        }

        /// <summary>
        /// The list with one column per height of the rows already loaded.
        /// </summary>
        public override UserControl GetDynamicList()
        {
            return GetDynamicList(Items.SelectMany(x => x.StockPerHeight).Select(x => x.Key).Distinct().ToList());
        }

        public override Task OnCompleted()
        {
            // Re-evaluates Crystal export availability on the dispatcher before the base
            // completion runs.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                ExportCrystalCommand.RaiseCanExecuteChanged();
            });

            return base.OnCompleted();
        }

        public override async Task ExportExcel()
        {
            // Heights are recomputed from Items, so the Excel columns match those of the loaded
            // rows.
            var heights = Items.SelectMany(x => x.StockPerHeight).Select(x => x.Key).Distinct().ToList();
            await PaperPerSupplierStockReportExportViewModel.CustomExport(Items, heights);
        }

        public override bool ValidateFilter()
        {
            // No filter is required; each nullable filter is passed to the query as it is, null
            // included.
            return true;
        }

        private List<CrystalTemplate> _crystalTemplates;

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // Records whether the without-document template took slot 2. That decides whether
                // the total template becomes template 2 or template 4, so it is listed only once.
                var hasTotalDocument = false;

                // Built on the first read and then cached, so template files added to the folder
                // later are not picked up by this instance.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    // Template 1 is listed without a file check; CanExportCrystal gates export on
                    // that same file.
                    CrystalTemplate firstTemplate = new CrystalTemplate(1, "Template 1", Core.Properties.Resources.Crystals_PaperPerSupplierReport_Description, @"PaperPerSupplierReport\PaperPerSupplierCrystal.rpt");
                    _crystalTemplates.Add(firstTemplate);

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierCrystalWithoutDocument.rpt"))
                    {
                        CrystalTemplate secondTemplate = new CrystalTemplate(2, "Template 2", Core.Properties.Resources.Crystals_PaperPerSupplierWithoutDocument_Description, @"PaperPerSupplierReport\PaperPerSupplierCrystalWithoutDocument.rpt");
                        _crystalTemplates.Add(secondTemplate);
                        hasTotalDocument = true;
                    }
                    else
                    {
                        // With no without-document file, the total template takes slot 2.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt"))
                        {
                            CrystalTemplate secondTemplate = new CrystalTemplate(2, "Template 2", Core.Properties.Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt");
                            _crystalTemplates.Add(secondTemplate);
                        }
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeCrystal.rpt"))
                    {
                        CrystalTemplate thirdTemplate = new CrystalTemplate(3, "Template 3", Core.Properties.Resources.Crystals_PaperPerSupplierHeightPaperTypeReport_Description, @"PaperPerSupplierReport\PaperPerSupplierHeightPaperTypeCrystal.rpt");
                        _crystalTemplates.Add(thirdTemplate);
                    }

                    if (hasTotalDocument)
                    {
                        // Reached only when slot 2 holds the without-document template; e.g. with
                        // every file present, ids 1 to 6 are listed, but with only the first and
                        // total files present, just 1 and 2.
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt"))
                        {
                            CrystalTemplate fourthTemplate = new CrystalTemplate(4, "Template 4", Core.Properties.Resources.Crystals_TotalPaperPerSupplierReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystal.rpt");
                            _crystalTemplates.Add(fourthTemplate);
                        }
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierCrystalWithoutDocument.rpt"))
                    {
                        CrystalTemplate fifthTemplate = new CrystalTemplate(5, "Template 5", Core.Properties.Resources.Crystals_TotalPaperPerSupplierWithoutDocumentReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierCrystalWithoutDocument.rpt");
                        _crystalTemplates.Add(fifthTemplate);
                    }

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\TotalPaperPerSupplierHeightPaperTypeCrystal.rpt"))
                    {
                        CrystalTemplate sixthTemplate= new CrystalTemplate(6, "Template 6", Core.Properties.Resources.Crystals_TotalPaperPerSupplierHeightPaperTypeReport_Description, @"PaperPerSupplierReport\TotalPaperPerSupplierHeightPaperTypeCrystal.rpt");
                        _crystalTemplates.Add(sixthTemplate);
                    }

                }
                return _crystalTemplates;
            }
        }

        public override bool CanExportCrystal()
        {
            // Export is enabled only when template 1 exists under the client templates path; the
            // other template files do not matter here.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperPerSupplierReport\PaperPerSupplierCrystal.rpt"))
            {
                return false;
            }
            return true;
        }

        public override async void ExportCrystal()
        {
            var ReportPathResult = await GetCrystalTemplatePath();
            // Nothing opens when the returned path is null or empty.
            if (!string.IsNullOrEmpty(ReportPathResult))
            {
                // The viewer receives the current filters rather than the loaded Items; the three
                // trailing arguments are passed as null.
                PaperPerSupplierReportCrystalViewerViewModel viewModel = new PaperPerSupplierReportCrystalViewerViewModel(ReportPathResult, DepositId, DepositTypeId, AtDate, null, null, null);
                WindowsManager.OpenWindow(new CrystalViewerWindow(viewModel) { SizeToContent = System.Windows.SizeToContent.Manual, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen, WindowState = System.Windows.WindowState.Maximized }, "Views.MainWindow.Menu.Items.PaperPerSupplierProductTransactionRowsReport.Text");
            }
        }

        #endregion
    }
}
