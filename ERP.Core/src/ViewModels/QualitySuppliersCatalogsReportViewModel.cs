/*
 * Builds a report of supplier catalog prices for each quality at a chosen date.
 * InitializeViewModel sets up the export model, the supplier and quality search lists and today's
 * date. BuildReport cancels any build still running, clears the results and calls GetQueryResults,
 * which runs _getItems on the thread pool. _getItems loads the qualities and the catalogs active
 * at AtDate, honouring the optional quality and supplier filters, and makes one item per quality
 * and catalog. _generateDataTable then pivots those items into DataItems, with one row per quality
 * description and one column per supplier. BuildReport finally adds the items to Items one at a
 * time and clears the loading state.
 */
using ERP.Core.UserControls.UtilityDynaReport.QualitySuppliersCatalogsReport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database;
using ERP.Domain;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels
{
    public class QualitySuppliersCatalogsReportViewModel : BaseUtilityDynaReportViewModel<QualitySuppliersCatalogItem>
    {
        #region properties
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                return _suppliersDynaSearchListViewModel;
            }

            set
            {
                // The assigned list view model is given this report's Window and loses add
                // permission, so any instance set here behaves as a pick-only search list.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _suppliersDynaSearchListViewModel = value;
                    _suppliersDynaSearchListViewModel.Window = Window;
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                    NotifyPropertyChanged("OrdersSearchListViewModel");
                });
            }
        }

        private QualitiesDynaSearchListViewModel _qualitiesDynaSearchListViewModel;
        public QualitiesDynaSearchListViewModel QualitiesDynaSearchListViewModel
        {
            get
            {
                return _qualitiesDynaSearchListViewModel;
            }

            set
            {
                // Configured the same way as the supplier list: it gets this report's Window and
                // add permission is turned off.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _qualitiesDynaSearchListViewModel = value;
                    _qualitiesDynaSearchListViewModel.Window = Window;
                    _qualitiesDynaSearchListViewModel.CanAddPermission = false;
                    NotifyPropertyChanged("OrdersSearchListViewModel");
                });
            }
        }

        private int? _supplierId;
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

        private int? _qualityId;
        public int? QualityId
        {
            get
            {
                return _qualityId;
            }

            set
            {
                _qualityId = value;

                NotifyPropertyChanged("QualityId");
            }
        }

        private bool _showOnlyWithPrice;
        public bool HideWithoutPrice
        {
            get
            {
                return _showOnlyWithPrice;
            }

            set
            {
                _showOnlyWithPrice = value;

                NotifyPropertyChanged("HideWithoutPrice");
            }
        }

        private DateTime? _atDate;
        public DateTime? AtDate
        {
            get
            {
                return _atDate;
            }

            set
            {
                _atDate = value;

                // Assigning null resets the filter to today's date, so once AtDate has been set it
                // is never null when the query reads it.
                if (!_atDate.HasValue)
                    _atDate = DateTime.Now.Date;

                NotifyPropertyChanged("AtDate");
            }
        }

        private DataTable _dataItems;
        public DataTable DataItems
        {
            get
            {
                // Lazily recreates an empty table. BuildReport nulls the field, so the next read
                // in _generateDataTable starts with no columns and adding the same column names
                // again does not clash.
                if (_dataItems == null)
                    _dataItems = new DataTable();

                return _dataItems;
            }

            set
            {
                _dataItems = value;

                NotifyPropertyChanged("DataItems");
            }
        }
        #endregion

        #region constructor

        public QualitySuppliersCatalogsReportViewModel() : base()
        {
        }

        public override async Task InitializeViewModel()
        {
            // Created over the Items collection that BuildReport later fills.
            BaseViewExportViewModel = new
                QualitySuppliersCatalogsReportExportViewModel(Items);

            DataItems = new DataTable();
            // Goes through the property setters, so each list also receives Window and
            // CanAddPermission = false there.
            SuppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
            QualitiesDynaSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
            AtDate = DateTime.Now.Date;
        }
        #endregion

        #region Methods

        public override UserControl GetDynamicList()
        {
            return new QualitySuppliersCatalogsReportList();
        }

        public override async Task<List<QualitySuppliersCatalogItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // Task.Run unwraps the async delegate, so the awaited result is the item list itself
            // and the database work stays off the calling thread.
            var items = await Task.Run(() => _getItems(cancellationToken));
            return items;
        }

        private async Task<List<QualitySuppliersCatalogItem>> _getItems(CancellationToken cancellationToken)
        {


            // A single context serves both the item queries and _generateDataTable, which receives
            // it before the using block ends.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With QualityId unset, every non-deleted quality is loaded; with it set, the list
                // holds at most that one quality.
                var qualities = dbContext.Qualities.Where(x => !x.IsDeleted && (QualityId.HasValue ? x.Id == QualityId : true)).ToList();
                // Keeps only catalogs that have a supplier and whose validity range contains
                // AtDate inclusively at both ends, so a catalog that expires exactly on AtDate is
                // still included. SupplierId narrows the list to one supplier when it is set.
                var qualityCatalogs = dbContext
                    .QualityCatalogs
                    .Include("QualityCatalogQualityRows.Quality")
                    .Include("Supplier")
                    .Where(x => !x.IsDeleted && x.SupplierId != null)
                    .Where(x => x.EffectiveDate <= AtDate && x.ExpirationDate >= AtDate)
                    .Where(x => SupplierId.HasValue ? x.SupplierId == SupplierId.Value : true)
                    .ToList();

                var items = new List<QualitySuppliersCatalogItem>();

                foreach (var quality in qualities)
                {
                    // Checked once per quality, so a cancelled build stops between qualities and
                    // the exception is swallowed by BuildReport's cancellation filter.
                    cancellationToken.ThrowIfCancellationRequested();
                    // Every filtered catalog yields one item for this quality, sorted by supplier
                    // name. SupplierId.Value cannot throw because null suppliers were filtered out
                    // above. The price is the helper's CurrentPriceM2 at AtDate, or 0 when the
                    // helper returns null, which costs one helper call per quality and catalog
                    // pair.
                    var qualityCatalogItems = qualityCatalogs
                   .Select(x => new
                   {
                       SupplierId = x.SupplierId,
                       SupplierFullName = x.Supplier.Code + " - " + x.Supplier.Name1,
                       QualityId = quality.Id,
                       QualityDesc = quality.Description,
                       EffectiveDate = x.EffectiveDate,
                       ExpirationDate = x.ExpirationDate

                   }).OrderBy(x => x.SupplierFullName)
                   .Select(x => new QualitySuppliersCatalogItem
                   {
                       EffectiveDate = x.EffectiveDate.Date,
                       ExpirationDate = x.ExpirationDate.Date,
                       SupplierFullName = x.SupplierFullName,
                       SupplierId = x.SupplierId.Value,
                       QualityDesc = x.QualityDesc,
                       Price = CorrugatedSheetQualityCatalogHelper.GetCatalogPrice(dbContext, quality.Id, x.SupplierId.Value, 1, null, 1000, 1000000, AtDate, AtDate)?.CurrentPriceM2 ?? 0
                   }).ToList();

                    if (qualityCatalogItems.Any())
                    {
                        // The filter works per quality, not per item. For example, prices of 0 and
                        // 2.5 keep both items, including the zero one, while prices that are all 0
                        // drop that quality entirely.
                        if (HideWithoutPrice)
                        {
                            if (qualityCatalogItems.Any(x => x.Price > 0))
                                items.AddRange(qualityCatalogItems);
                        }
                        else
                            items.AddRange(qualityCatalogItems);
                    }
                }

                cancellationToken.ThrowIfCancellationRequested();
                // The table is built from the final filtered items before they are returned, while
                // dbContext is still open.
                await _generateDataTable(items, dbContext);

                return items;
            }

        }

        private async Task _generateDataTable(List<QualitySuppliersCatalogItem> items, ErpDatabaseContainer dbContext)
        {
            // The first column holds the quality description and uses a resource string as its
            // header, which is also the key used when filling rows.
            DataItems.Columns.Add(Properties.Resources.ComboBoxes_DepositTypes_Items_Quality);

            // The supplier columns come from every non-deleted catalog that has a supplier,
            // ignoring the date and supplier filters. Suppliers without an item for a quality
            // therefore still get a column, filled with 0.
            var currentSchemaColumns = dbContext
                 .QualityCatalogs
                 .Where(x => !x.IsDeleted && x.SupplierId != null)
                 .Select(x => new {
                     SupplierId = x.SupplierId,
                     SupplierFullName = x.Supplier.Code + " - " + x.Supplier.Name1

                 }).Distinct().OrderBy(x => x.SupplierFullName).ToList();

            foreach (var column in currentSchemaColumns)
            {
                DataItems.Columns.Add(column.SupplierFullName);
            }

            // Rows are keyed by description, so qualities that share a description land in one
            // row, and for each supplier the first matching price wins.
            foreach (var row in items.GroupBy(x => x.QualityDesc))
            {
                var dataRow = DataItems.NewRow();
                dataRow[Properties.Resources.ComboBoxes_DepositTypes_Items_Quality] = row.First().QualityDesc;


                foreach (var column in currentSchemaColumns)
                {
                    // FirstOrDefault gives 0 when the group has no item for this supplier.
                    var price = row
                        .ToList()
                        .Where(x => x.SupplierFullName == column.SupplierFullName)
                        .Select(x => x.Price).FirstOrDefault();

                    // N7 formats with seven decimals and the current culture's separators, so 2.5
                    // becomes 2.5000000 and the cell stores text, not a number.
                    dataRow[column.SupplierFullName] = price.ToString("N7");
                }

                DataItems.Rows.Add(dataRow);
            }


        }


        public override async Task BuildReport()
        {
            // _currentCancellationToken stays set until a build completes, so a value other than
            // None means an earlier build is still running and is cancelled here.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            await OnBeforeBuildReport();
            // Items is cleared and DataItems is nulled before loading starts, so a new run never
            // mixes with old rows or columns.
            Items.Clear();
            DataItems = null;
            DynamicList = null;

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                ExportExcelCommand.RaiseCanExecuteChanged();
                IsLoading = true;
            });

            // Waits 200 ms after the loading state is shown, before the query starts.
            await Task.Delay(200);


            _currentCancellationToken = CancellationTokenSource.Token;
            // The local copy keeps this run's token. A newer BuildReport can overwrite the field,
            // and the checks below must still test this run's token.
            var cancellationToken = _currentCancellationToken;
            try
            {
                var items = await GetQueryResults(_currentCancellationToken);

                // A run cancelled while querying returns without touching IsLoading or the token,
                // leaving both to the run that replaced it.
                if (cancellationToken.IsCancellationRequested)
                    return;

                if (DynamicList == null)
                {
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        DynamicList = GetDynamicList();
                    });
                }


                foreach (var item in items)
                {
                    // Yields before each add, so other work on the calling context runs between
                    // adds and a newer build's cancellation stops the fill partway.
                    await Task.Delay(1);
                    if (cancellationToken.IsCancellationRequested)
                        return;
                    Items.Add(item);
                }


                // Marks that no build is in progress, so the next BuildReport does not cancel
                // anything.
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    NotifyPropertyChanged("Items");
                });


                await OnCompleted();


            }
            catch (Exception) when (cancellationToken.IsCancellationRequested)
            {
            }
            catch (Exception ex)
            {
                // Any failure that is not a cancellation ends loading, refreshes the export
                // command and shows the exception message.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    IsLoading = false;
                    System.Windows.MessageBox.Show(ex.Message);
                });
            }
        }

        public override bool CanExportCrystal()
        {
            // Crystal export is offered only when the report's .rpt template exists under the
            // client templates path.
            if (!ZetaLongPaths.ZlpIOHelper.FileExists(Domain.Components.Exporter.DynaAssetsManager.GetClientCrystalTemplatesPath()
                + @"\QualitySuppliersCatalogsReport\QualitySuppliersCatalogsReportCrystal.rpt"))
                return false;
            else
                return true;
        }

        public async override void ExportCrystal()
        {
        }

        public override bool ValidateFilter()
        {
            return true;
        }

        #endregion

    }
}
