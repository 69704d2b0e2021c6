/*
 * Drives an editable list of sheet catalog rows that belong to one parent catalog, and keeps
 * display wrappers in step with adds, edits, renewals, imports and date changes. Most change paths
 * end by calling BuildList. It clears the wrapper collection, builds wrappers on a worker thread
 * from ModelsList, adds them back one by one, then loads past and future prices from a new
 * database context. The parent collection given to the base class is the shared state: ModelsList
 * reads it on every access, and the import appends new entities to it. A cancellation source and a
 * token field track a build in progress so that a later build can cancel it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SheetsCatalogRows;
using ERP.Database;
using ERP.Domain;
using MongoDB.Driver;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SheetsCatalogRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow>
    {
        /// <summary>
        /// Created lazily on first read. It runs CreateNewRow with the parameter cast to a row
        /// model, and it is enabled only for a non-null parameter. OnValidationTickElapsed
        /// re-raises its can-execute state.
        /// </summary>
        private DelegateCommand _createNewRowCommand;
        public DelegateCommand CreateNewRowCommand
        {
            get
            {
                if (_createNewRowCommand == null)
                {
                    _createNewRowCommand = new DelegateCommand((param) => CreateNewRow((SheetsCatalogRowModel)param), param => CanCreateNewRow(param));
                }

                return _createNewRowCommand;
            }
        }

        /// <summary>
        /// Holds the token of the build in progress, or None when no build is running. BuildList
        /// sets it just before the worker starts and resets it after prices load. A non-None value
        /// at the start of BuildList causes the previous source to be cancelled.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Creates a new source whenever the backing field is null. So after BuildList cancels,
        /// disposes and nulls the field, the next read returns a fresh source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        private bool _isLoading = false;
        /// <summary>
        /// Raises change notification on every set, even when the value is unchanged. BuildList
        /// sets it through the main window dispatcher.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        private bool _showOnlyActives = true;
        /// <summary>
        /// Every set starts BuildList without awaiting it, so the setter returns before the list
        /// refills. When true, _buildList keeps only rows whose expiration date is today or later.
        /// </summary>
        public bool ShowOnlyActives
        {
            get => _showOnlyActives;
            set
            {
                _showOnlyActives = value;
                NotifyPropertyChanged(nameof(ShowOnlyActives));
                NotifyPropertyChanged(nameof(ModelsList));
                BuildList();
            }
        }

        public SheetsCatalogModel FatherModel { get; set; }

        /// <summary>
        /// Rebuilt on every read from the parent collection: non-deleted entities that pass the
        /// base Predicate are wrapped and sorted by quality code, then by quantity. A new
        /// collection is returned each time, so items added to it do not reach the parent
        /// collection, while rows added to the parent show up on the next read.
        /// </summary>
        public ObservableCollection<SheetsCatalogRowModel> ModelsList
        {
            get
            {
                return new ObservableCollection<SheetsCatalogRowModel>
                    (FatherCollection.Where(x => !x.IsDeleted)
                        .Where(Predicate)
                        .Select(child => ModelBuilder(child))
                        .OrderBy(x => x.QualityCode)
                        .ThenBy(x => x.Entity.Quantity));
            }
        }

        private ObservableCollection<SheetsCatalogRowWrapper> _sheetsCatalogRowWrappers;
        /// <summary>
        /// Created once, then cleared and refilled in place by BuildList, so bindings keep the same
        /// collection instance.
        /// </summary>
        public ObservableCollection<SheetsCatalogRowWrapper> SheetsCatalogRowWrappers
        {
            get
            {
                if (_sheetsCatalogRowWrappers == null)
                {
                    _sheetsCatalogRowWrappers = new ObservableCollection<SheetsCatalogRowWrapper>();
                }

                return _sheetsCatalogRowWrappers;
            }
        }

        /// <summary>
        /// The list is built only when the parent collection is non-null and non-empty. The
        /// returned task is not awaited, so construction finishes before wrappers or prices are
        /// ready.
        /// </summary>
        public SheetsCatalogRowsInnerEditableListViewModel(ObservableCollection<SheetsCatalogRow> fatherCollection, ErpDatabaseContainer dbContext, SheetsCatalogModel fatherModel) : base(fatherCollection, dbContext)
        {
            FatherModel = fatherModel;

            if (FatherCollection != null && FatherCollection.Any())
            {
                BuildList();
            }
        }

        /// <summary>
        /// Order of steps: cancel any earlier build, clear the wrappers, show loading, wait 200 ms,
        /// capture a new token, build the wrappers off the UI thread, add them one at a time, then
        /// load prices for each.
        /// </summary>
        private async Task BuildList()
        {
            // A non-None token means an earlier build has not reached its end, so its source is
            // cancelled and disposed. Nulling the field makes the property create a fresh source
            // for this run.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            SheetsCatalogRowWrappers.Clear();

            // When MainWindow is null, the loading flag is left unchanged.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            await Task.Delay(200);

            // The token passed to the worker comes from whichever source is current after the
            // delay.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // _buildList runs on a thread-pool thread and reads DbContext and the parent
                // collection there.
                List<SheetsCatalogRowWrapper> wrappers = await Task.Run(() => _buildList(_currentCancellationToken));
                foreach (SheetsCatalogRowWrapper wrapper in wrappers)
                {
                    // Each await yields control between additions, so with N wrappers this loop
                    // takes at least about N milliseconds.
                    await Task.Delay(1);
                    SheetsCatalogRowWrappers.Add(wrapper);
                }

                // Past prices
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // History is fetched once for the parent catalog's id and then passed to every
                    // wrapper.
                    List<GetSheetsCatalogRowsHistoryResult> history = await dbContext.GetSheetsCatalogRowsHistoryAsync(FatherModel.Entity.Id, null);

                    // Format wrappers go through this loop too. Future prices load only for
                    // wrappers flagged as renewed, and _buildList sets that flag only on row
                    // wrappers.
                    foreach (SheetsCatalogRowWrapper wrapper in SheetsCatalogRowWrappers)
                    {
                        await wrapper.LoadOldPrices(dbContext, FatherModel, history);

                        if (wrapper.IsRenewed)
                        {
                            await wrapper.LoadFuturePrices(dbContext, history);
                        }
                    }
                }

                // Reaching this point marks the build as finished, so the next BuildList skips
                // cancellation.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        // Notification is raised for the collection property even though the
                        // collection was filled in place.
                        NotifyPropertyChanged(nameof(SheetsCatalogRowWrappers));
                    });
                }
            }
            catch (Exception)
            {
                // Any exception, cancellation included, only clears the loading flag. Wrappers
                // already added stay, and the token field keeps its value, so the next build
                // cancels and replaces the source.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Produces a flat list in which each row wrapper is followed by wrappers for its formats,
        /// ordered by sheet width. The lookup values are computed once and copied into every
        /// wrapper.
        /// </summary>
        private List<SheetsCatalogRowWrapper> _buildList(CancellationToken _currentCancellationToken)
        {
            // The product group is the first non-deleted one whose material has the finished-good
            // product type. If there is none, FirstOrDefault gives 0 for both the id and the
            // decimals number.
            int materialsFinishedProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
            int productGroupId = DbContext.ProductGroups.Where(x => !x.IsDeleted && (x.Material.ProductTypeId == materialsFinishedProductTypeId)).Select(x => x.Id).FirstOrDefault();
            // A customer with no currency, or no matching customer at all, gives currency id 0
            // through GetValueOrDefault.
            int currencyId = DbContext.Customers.Where(x => x.Id == FatherModel.Entity.CustomerId).Select(x => x.CurrencyId).FirstOrDefault().GetValueOrDefault();
            // DefaultIfEmpty(0) makes Max return 0 instead of throwing when the customer has no
            // rebate rows. Example: rows at 2 and 5 percent give 5.
            decimal highestRebate = DbContext.RebateRows.Where(x => !x.IsDeleted && x.Rebate.CustomerId == FatherModel.Entity.CustomerId).Select(x => x.Percentage).DefaultIfEmpty(0).Max();
            int decimalsNumber = DbContext.ProductGroups.Where(x => !x.IsDeleted && (x.Material.ProductTypeId == materialsFinishedProductTypeId)).Select(x => x.DecimalsNumber).FirstOrDefault();
            int currencyDecimals = Models.CurrencyModel.GetCurrencyDecimals(currencyId, null, productGroupId, DbContext);

            List<SheetsCatalogRowWrapper> wrappers = new List<SheetsCatalogRowWrapper>();
            ObservableCollection<SheetsCatalogRowModel> models = ModelsList;

            // With ShowOnlyActives, a row that expired yesterday is skipped and one that expires
            // today is kept.
            foreach (SheetsCatalogRowModel model in models.Where(x => ShowOnlyActives ? x.Entity.ExpirationDate >= DateTime.Today : true))
            {
                // A row counts as renewed when another row in the model list names it as its
                // father. That search also covers models removed by the ShowOnlyActives filter, so
                // an expired child still marks its father. It scans the whole list for each row,
                // so the cost grows with the square of the row count.
                SheetsCatalogRowWrapper wrapper = new SheetsCatalogRowWrapper
                {
                    SheetsCatalogRowModel = model,
                    DecimalsNumber = decimalsNumber,
                    ParsedPriceDecimalsNumber = currencyDecimals,
                    HighestRebate = highestRebate,
                    IsRenewed = models.Select(x => x.Entity.FatherSheetsCatalogRowId).Contains(model.Entity.Id)
                };

                wrappers.Add(wrapper);

                foreach (SheetsCatalogRowFormatModel format in model.SheetsCatalogRowFormatModels.OrderBy(x => x.Entity.SheetWidth))
                {
                    // Format wrappers carry only the format model and the two decimals values,
                    // with no row model. That is why UpdateDates skips wrappers whose row model is
                    // null.
                    SheetsCatalogRowWrapper formatWrapper = new SheetsCatalogRowWrapper
                    {
                        SheetsCatalogRowFormatModel = format,
                        DecimalsNumber = decimalsNumber,
                        ParsedPriceDecimalsNumber = currencyDecimals
                    };

                    wrappers.Add(formatWrapper);
                }
            }

            return wrappers;
        }

        /// <summary>
        /// A new row starts with the parent catalog's effective and expiration dates and a quantity
        /// of 99999999. The list rebuilds once OpenWindowDialog returns, whether or not the row was
        /// saved.
        /// </summary>
        public override async void Add(object param)
        {
            SheetsCatalogRowModel row = new SheetsCatalogRowModel(new SheetsCatalogRow());
            row.Entity.SheetsCatalog = FatherModel.Entity;
            row.Entity.EffectiveDate = FatherModel.Entity.EffectiveDate;
            row.Entity.ExpirationDate = FatherModel.Entity.ExpirationDate;
            row.Entity.Quantity = 99999999;

            WindowsManager.OpenWindowDialog(new AddWindow(new SheetsCatalogRowAdd(this, row)), Window, "SheetsCatalogRows.SheetsCatalogRowAdd.Title.Label");
            await BuildList();
        }

        public override void Delete(SheetsCatalogRowModel model)
        {
            return;
        }

        /// <summary>
        /// Opens the edit dialog for the given row, then rebuilds the list once OpenWindowDialog
        /// returns.
        /// </summary>
        public override async void Edit(SheetsCatalogRowModel model)
        {
            WindowsManager.OpenWindowDialog(new EditWindow(new SheetsCatalogRowEdit(this, model)), Window, "SheetsCatalogRows.SheetsCatalogRowEdit.Title.Label");
            await BuildList();
        }

        public override SheetsCatalogRowModel ModelBuilder(SheetsCatalogRow entity)
        {
            return new SheetsCatalogRowModel(entity);
        }

        /// <summary>
        /// On each validation tick, the create-row command rechecks whether it can run before the
        /// base handling continues.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateNewRowCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool CanCreateNewRow(object param)
        {
            return param != null;
        }

        /// <summary>
        /// Renews a row. After a yes/no confirmation, a duplicate of the old row is linked to the
        /// parent catalog and to the old row as its father, and the add dialog gets the old
        /// effective date as IsFromRecalcDate. The list rebuilds through the dialog's callback, and
        /// the closing handler changes the old row's expiration.
        /// </summary>
        private async Task CreateNewRow(SheetsCatalogRowModel oldRowModel)
        {
            if (await DialogsManager.PromptYesNoDialog(Window, Properties.Resources.Dialogs_AreYouSure_Message_Text, "", MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative) == false)
            {
                return;
            }

            SheetsCatalogRowModel row = new SheetsCatalogRowModel(oldRowModel.Duplicate(DbContext));
            row.Entity.SheetsCatalog = FatherModel.Entity;
            row.Entity.FatherSheetsCatalogRow = oldRowModel.Entity;
            SheetsCatalogRowAdd userControl = new SheetsCatalogRowAdd(this, row);
            (userControl.DataContext as SheetsCatalogRowAddViewModel).IsFromRecalcDate = oldRowModel.Entity.EffectiveDate;
            WindowsManager.OpenWindowDialog(new AddWindow(userControl), Window, "SheetsCatalogRows.SheetsCatalogRowAdd.Title.Label", () => { BuildList(); }, (sender, e) => _onCreateNewRowClosing(sender, e));
        }

        private async void _onCreateNewRowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            SheetsCatalogRowAddViewModel viewModel = (window.DataContext as SheetsCatalogRowAddViewModel);
            if (viewModel.HasSaved == false)
            {
                return;
            }

            // On save, the father row expires the day before the new row's effective date.
            // Example: a new row effective on the 10th makes the father expire on the 9th.
            viewModel.Model.Entity.FatherSheetsCatalogRow.ExpirationDate = viewModel.Model.Entity.EffectiveDate.AddDays(-1);

            // If that would put the expiration before the father's own effective date, for example
            // when both rows take effect on the 10th, the expiration becomes the new row's
            // effective date, the 10th.
            if (viewModel.Model.Entity.FatherSheetsCatalogRow.ExpirationDate < viewModel.Model.Entity.FatherSheetsCatalogRow.EffectiveDate)
            {
                viewModel.Model.Entity.FatherSheetsCatalogRow.ExpirationDate = viewModel.Model.Entity.EffectiveDate;
            }

            // Changes are saved through the DbContext of the dialog's view model.
            viewModel.DbContext.SaveChanges();
        }

        /// <summary>
        /// Stops ImportFromOldCatalog from running again while an import is in progress. It is
        /// reset when no old catalog is found and when the copy finishes.
        /// </summary>
        private bool _isImporting = false;

        /// <summary>
        /// Importa un nuevo catálogo de las calidades del último catálogo del mismo cliente
        /// </summary>
        /// <returns></returns>
        public async Task ImportFromOldCatalog()
        {
            if (_isImporting)
            {
                return;
            }

            _isImporting = true;
            // Picks the non-deleted catalog of the same customer and quantity unit, other than
            // this one, that expires last among those expiring on or before this catalog's
            // effective date (compared by date only) and that has at least one non-deleted row.
            // Its rows and formats are loaded eagerly and without tracking.
            SheetsCatalog oldCatalog = DbContext.SheetsCatalogs
                .Include(nameof(SheetsCatalog.SheetsCatalogRows) + "." + nameof(SheetsCatalogRow.SheetsCatalogRowFormats))
                .AsNoTracking().Where(x => !x.IsDeleted && x.CustomerId == FatherModel.Entity.CustomerId && x.Id != FatherModel.Entity.Id && DbFunctions.TruncateTime(x.ExpirationDate) <= DbFunctions.TruncateTime(FatherModel.Entity.EffectiveDate) && x.QuantityMeasureUnitId == FatherModel.Entity.QuantityMeasureUnitId && x.SheetsCatalogRows.Any(catalogRow => !catalogRow.IsDeleted))
                .OrderByDescending(x => x.ExpirationDate)
                .FirstOrDefault();
            if (oldCatalog == null)
            {
                _isImporting = false;
                return;
            }
            // Qualities already in the parent collection are skipped, deleted entities included,
            // so a second import adds no duplicate qualities.
            List<int> existingQualities = FatherCollection.Select(x => x.QualityId).ToList();

            foreach (SheetsCatalogRow row in oldCatalog.SheetsCatalogRows.Where(x => !x.IsDeleted))
            {
                if (existingQualities.Contains(row.QualityId))
                {
                    continue;
                }

                //NOTE: No quiero clonar el row con AsNoTracking porque no me sirve el id, pero igual clono otros datos...
                SheetsCatalogRow entity = new SheetsCatalogRow()
                {
                    SheetsCatalog = FatherModel.Entity,
                    QualityId = row.QualityId,
                    PaperCost = row.PaperCost,
                    OtherPaperCost = row.OtherPaperCost,
                    TransformationCost = row.TransformationCost,
                    TransportCost = row.TransportCost,
                    Price = row.Price,
                    RebateCost = row.RebateCost,
                    Discount = row.Discount,
                    NetPrice = row.NetPrice,
                    Quantity = row.Quantity,
                    EffectiveDate = row.EffectiveDate,
                    ExpirationDate = row.ExpirationDate
                };

                // Only non-deleted formats are copied, as new entities attached to the new row.
                foreach (SheetsCatalogRowFormat format in row.SheetsCatalogRowFormats.Where(x => !x.IsDeleted))
                {
                    SheetsCatalogRowFormat formatEntity = new SheetsCatalogRowFormat()
                    {
                        SheetLength = format.SheetLength,
                        SheetWidth = format.SheetWidth,
                        Price = format.Price,
                        Discount = format.Discount,
                        NetPrice = format.NetPrice
                    };

                    entity.SheetsCatalogRowFormats.Add(formatEntity);
                }

                // Adding to the parent collection is what makes the row appear, because ModelsList
                // reads that collection on each build.
                FatherCollection.Add(entity);
            }

            _isImporting = false;

            await BuildList();
        }

        /// <summary>
        /// For the named date field, this returns without changes unless some invalid row wrapper
        /// has that date earlier than the given one. Otherwise it writes the date to every valid
        /// row wrapper and rebuilds the list. Any field name other than EffectiveDate is treated as
        /// ExpirationDate.
        /// </summary>
        public async Task UpdateDates(string field, DateTime date)
        {
            if (field == nameof(FatherModel.Entity.EffectiveDate))
            {
                bool hasValue = SheetsCatalogRowWrappers.Any(x => x.SheetsCatalogRowModel != null && !x.IsValid && x.SheetsCatalogRowModel.Entity.EffectiveDate < date);
                if (hasValue == false)
                {
                    return;
                }

                foreach (SheetsCatalogRowWrapper wrapper in SheetsCatalogRowWrappers.Where(x => x.SheetsCatalogRowModel != null && x.IsValid))
                {
                    wrapper.SheetsCatalogRowModel.Entity.EffectiveDate = date;
                }
                await BuildList();
            }
            else
            {
                bool hasValue = SheetsCatalogRowWrappers.Any(x => x.SheetsCatalogRowModel != null && !x.IsValid && x.SheetsCatalogRowModel.Entity.ExpirationDate < date);
                if (hasValue == false)
                {
                    return;
                }

                foreach (SheetsCatalogRowWrapper wrapper in SheetsCatalogRowWrappers.Where(x => x.SheetsCatalogRowModel != null && x.IsValid))
                {
                    wrapper.SheetsCatalogRowModel.Entity.ExpirationDate = date;
                }
                await BuildList();
            }
        }
    }
}
