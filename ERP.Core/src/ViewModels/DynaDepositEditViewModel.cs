/*
 * Edit view model for a single deposit. It loads the deposit and its related collections into a
 * DepositModel on the inherited DbContext, builds cached lookup dictionaries for the combo boxes,
 * and builds child list view models over the entity's collections. Saving goes through Model.Save
 * on that same context. A separate command unloads every not-yet-downloaded pallet in the
 * deposit's temporary-inventory locations. After the user confirms, it groups the pallets into
 * outbound product transactions of at most 25 active rows, with one row per product and
 * production-order-row pair. It saves each transaction on its own database context.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.DynaDepositLoadingZones;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class DynaDepositEditViewModel : BaseEditViewModel<DepositModel, Deposit>
    {
        #region Declarations

        /// <summary>
        /// Built on first read of ClearDepositLocationCommand.
        /// </summary>
        private DelegateCommand _clearDepositLocationCommand;

        /// <summary>
        /// Built on first read of WindowActions and reused for the lifetime of this view model.
        /// </summary>
        private UserControls.DynaDeposits.DynaDepositWindowActions _windowActions;

        // ComboBox
        private Dictionary<int, string> _depositTypeComboItems;

        /// <summary>
        /// Like the other combo dictionaries below, it stays null until its property is first read,
        /// then holds a snapshot that is never reloaded.
        /// </summary>
        private Dictionary<int, string> _qualityDepositComboItems;

        private Dictionary<int, string> _counterComboItems;

        private Dictionary<int, string> _businessUnitsComboItems;

        private Dictionary<int, string> _seriesComboItems;

        private Dictionary<int, string> _transferTransactionTypesComboItems;

        // ViewModels
        private AddressBooks.AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;

        private DynaDepositLocationsInnerEditableListViewModel _dynaDepositLocationsInnerEditableListViewModel;

        private DynaDepositLoadingZonesInnerEditableListViewModel _dynaDepositLoadingZonesInnerEditableListViewModel;

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        #endregion Declarations

        #region Properties

        public DelegateCommand ClearDepositLocationCommand
        {
            get
            {
                // Whether the command can run is decided by CanClearDepositLocation, which queries
                // the database every time it is evaluated.
                return _clearDepositLocationCommand ??
                    (_clearDepositLocationCommand = new DelegateCommand(param => ClearDepositLocation(), param => CanClearDepositLocation()));
            }
        }

        public UserControls.DynaDeposits.DynaDepositWindowActions WindowActions => _windowActions ??
            (_windowActions = new UserControls.DynaDeposits.DynaDepositWindowActions());

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                // The first read loads the items through a short-lived ComboBoxItemModel and
                // caches them. Items added later are not seen until a new view model is created.
                if (_depositTypeComboItems is null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Keeps only non-deleted items of the combo named DepositTypes. The label
                        // comes from App.Resources by the item's resource key, with the item's
                        // Name passed as the second argument.
                        _depositTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _depositTypeComboItems;
            }
        }

        public Dictionary<int, string> QualityDepositComboItems
        {
            get
            {
                if (_qualityDepositComboItems is null)
                {
                    using (var model = new DepositModel())
                    {
                        // The id of the quality deposit type is read from application settings,
                        // not hard-coded. Only deposits of that type appear in this list.
                        var depositQualityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
                        // Labels are "Code - Description", so a deposit with code D1 and
                        // description North shows as "D1 - North".
                        _qualityDepositComboItems = model.GetEntities(x => !x.IsDeleted && x.DepositTypeId == depositQualityTypeId)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _qualityDepositComboItems;
            }
        }

        public Dictionary<int, string> CounterComboItems
        {
            get
            {
                if (_counterComboItems is null)
                {
                    using (var model = new CounterModel())
                    {
                        // Lists every non-deleted counter, keyed by id and labelled by
                        // description.
                        _counterComboItems = model.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _counterComboItems;
            }
        }

        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems is null)
                {
                    using (var model = new BusinessUnitModel())
                    {
                        // Goes through an anonymous projection first, so only the id and the
                        // combined label are built before the dictionary.
                        _businessUnitsComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _businessUnitsComboItems;
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems is null)
                {
                    using (var model = new SeriesModel())
                    {
                        // Same pattern as business units: non-deleted series labelled "Code -
                        // Description".
                        _seriesComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _seriesComboItems;
            }
        }

        /// <summary>
        /// The series combo is shown only when SeriesHelpers reports that series are in use.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        public Dictionary<int, string> TransferTransactionTypesComboItems
        {
            get
            {
                if (_transferTransactionTypesComboItems is null)
                {
                    using (var model = new TransactionTypeModel())
                    {
                        // Keeps only non-deleted transaction types that have the outbound
                        // treatment and the deposit account type, using the ids defined on
                        // DynaTransactionTypeModel.
                        _transferTransactionTypesComboItems = model.GetEntities(
                            x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId &&
                            x.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId &&
                            !x.IsDeleted)
                            .ToDictionary(x => x.Id, y => y.Description);
                    }
                }

                return _transferTransactionTypesComboItems;
            }
        }

        public AddressBooks.AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel is null)
                {
                    // Wraps the entity's AddressBooks collection and shares this view model's
                    // DbContext, so edits made in the child list are saved by Model.Save on the
                    // same context.
                    _addressBooksInnerEditableListViewModel =
                        new AddressBooks.AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, "Deposit");
                }

                return _addressBooksInnerEditableListViewModel;
            }
        }

        public DynaDepositLocationsInnerEditableListViewModel DynaDepositLocationsInnerEditableListViewModel
        {
            get
            {
                if (_dynaDepositLocationsInnerEditableListViewModel is null)
                {
                    // Receives the deposit entity and the current Window, in addition to the
                    // shared collection and context.
                    _dynaDepositLocationsInnerEditableListViewModel =
                        new DynaDepositLocationsInnerEditableListViewModel(Model.Entity.DepositLocations, DbContext, Model.Entity, Window);
                }

                return _dynaDepositLocationsInnerEditableListViewModel;
            }
        }

        public DynaDepositLoadingZonesInnerEditableListViewModel DynaDepositLoadingZonesInnerEditableListViewModel
        {
            get
            {
                if (_dynaDepositLoadingZonesInnerEditableListViewModel is null)
                {
                    // Built the same way as the locations list but without a window.
                    _dynaDepositLoadingZonesInnerEditableListViewModel =
                        new DynaDepositLoadingZonesInnerEditableListViewModel(Model.Entity.DepositLoadingZones, DbContext, Model.Entity);
                }

                return _dynaDepositLoadingZonesInnerEditableListViewModel;
            }
        }

        public override void OnAfterWindowLoaded()
        {
            // Reading the property creates the child list if it does not exist yet. Assigning
            // Window here gives it the loaded window even if it was built earlier while Window
            // held another value.
            DynaDepositLocationsInnerEditableListViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }

        // Geographic
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                // Starts from the deposit's current CityId. The setter lets the instance be
                // replaced.
                return _geographicsSearchListViewModel ??
                    (_geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window));
            }
            set { _geographicsSearchListViewModel = value; }
        }

        #endregion Properties

        #region Constructors

        public DynaDepositEditViewModel(IEditableListViewModel<DepositModel, Deposit> editableListViewModel, int depositId)
            : base(editableListViewModel, depositId)
        {
            // Eager-load paths, so the city hierarchy, the address book details, the default
            // locations and the child collections are already loaded when the child list view
            // models wrap them.
            var includes = new List<string>
            {
                "City.Province.Region",
                "AddressBooks.AddressBookDetails",
                "DefaultInboundLocation",
                "DefaultSplitDepositLocation",
                "DepositLocations",
                "DepositLoadingZones"
            };

            // The model is bound to the inherited DbContext, which the child list view models also
            // receive. Their changes therefore travel with this model's save.
            Model = new DepositModel(depositId, DbContext, includes);

            // Runs only after Model is set, because the lazy properties it may touch read
            // Model.Entity.
            InitializeViewModel();
        }

        #endregion Constructors

        #region Methods

        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns null when the save fails; any non-null result counts as success.
            var deposit = Model.Save(DbContext);
           
            if (deposit is object)
            {
                // Refreshes the list this editor was opened from, so it shows the saved values.
                SourceEditableListViewModel.Filter();
                // The snackbar message is raised through the window's Dispatcher so that it runs
                // on the UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }

            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)));
            return false;
        }

        // Clear deposit location
        public bool CanClearDepositLocation()
        {
            // Uses a fresh context instead of the edit context. Availability therefore reflects
            // rows already stored in the database, not unsaved edits in this form.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var locationTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:TemporaryInventory");
                // True when the deposit has at least one non-deleted location of the
                // temporary-inventory type, with the type id read from settings.
                return dbContext.DepositLocations.Any(x => x.DepositId == Model.Entity.Id &&
                    x.LocationTypeId == locationTypeId && !x.IsDeleted);
            }
        }

        public async Task ClearDepositLocation()
        {
            // An indeterminate progress dialog is shown on the main window for the whole
            // operation. Every exit path below closes it.
            var loader = await DialogManager.ShowProgressAsync(
                Application.Current.MainWindow as MetroWindow,
                App.Resources.GetByKey("ComboBoxes.BomRoutingMaterialsTypes.Items.Processing"),
                string.Empty,
                false);
            loader.SetCancelable(true);
            loader.SetIndeterminate();

            try
            {
                // One context loads the pallets and is also passed to each transaction save, so
                // the pallet changes made below are tracked by the context used for saving.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var locationTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:TemporaryInventory");
                    // Selects pallets in the deposit's temporary-inventory locations that are
                    // neither downloaded nor deleted. Pallets marked downloaded by an earlier run
                    // are skipped.
                    var pallets = await dbContext.Pallets.Where(x =>
                        x.DepositLocation.DepositId == Model.Entity.Id &&
                        x.DepositLocation.LocationTypeId == locationTypeId &&
                        !x.HasBeenDownloaded &&
                        !x.IsDeleted)
                        .ToListAsync();

                    // With nothing to unload, it shows a warning and stops before any dialog or
                    // change.
                    if (!pallets.Any())
                    {
                        NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                            Resources.Entities_TripRow_Properties_NoPalletsAlert_Label, Notification.Wpf.NotificationType.Warning);
                        await loader.CloseAsync();
                        return;
                    }

                    // Uses this editor's window when there is one, otherwise the application's
                    // main window.
                    var window = Window is object ? Window : Application.Current.MainWindow as MetroWindow;
                    var dialogSettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                        DialogResultOnCancel = MessageDialogResult.Negative
                    };
                    // The dialog title appends the pallet count, for example "(12)".
                    var result = await DialogManager.ShowMessageAsync(window,
                        Resources.Entities_RowMaterialUsage_Properties_MutlipleSsccFound_Label + $" ({pallets.Count()})",
                        Resources.Dialogs_UnloadAllPallets_Message_Text,
                        MessageDialogStyle.AffirmativeAndNegative,
                        dialogSettings);
                    // Any answer other than Yes aborts without changing anything. Closing the
                    // dialog counts as No, because DialogResultOnCancel is Negative.
                    if (result != MessageDialogResult.Affirmative)
                    {
                        await loader.CloseAsync();
                        return;
                    }

                    var productTransactions = new List<ProductTransaction>();
                    ProductTransaction productTransaction = null;
                    foreach (var pallet in pallets)
                    {
                        // A new transaction header is started before the first pallet and whenever
                        // the current one already holds 25 non-deleted rows. With 30 pallets of 30
                        // different products, the first 25 fill one transaction and pallet 26
                        // opens a second one. A pallet that would only join an existing row still
                        // opens a new header once 25 rows are reached.
                        if (productTransaction is null || productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Count() >= 25)
                        {
                            productTransaction = _getClearDepositLocationProductTransaction();
                            productTransactions.Add(productTransaction);
                        }
                        // Reuses the row for the same product and production order row within the
                        // current transaction, or creates one.
                        var productTransactionRow = await _getProductTransactionRow(productTransaction, pallet.ProductionOrderRowId, pallet.ProductId, dbContext);
                        _addPalletToTransformation(pallet, productTransactionRow, dbContext);
                    }

                    // Transactions are saved in order. The first failed save shows an error and
                    // stops, so transactions saved before it stay saved and the later ones are not
                    // saved.
                    foreach (var pt in productTransactions)
                    {
                        using (var model = new DynaTransformationProductTransactionModel(pt))
                        {
                            var productTransactionSaved = model.Save(dbContext);
                            if (productTransactionSaved is null)
                            {
                                NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                                        string.Empty, Notification.Wpf.NotificationType.Error);
                                await loader.CloseAsync();
                                return;
                            }

                            // Each saved transaction produces its own success notification, which
                            // shows the document number returned by the save.
                            NotificationAlert.NotificationAlertManager.Send(Resources.Default_Messages_SaveSuccess_Snackbar,
                                Resources.Entities_Order_Properties_DocumentNumber_Label + " " + productTransactionSaved.DocumentNumber,
                                Notification.Wpf.NotificationType.Success);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block, for example a failed query or an unparsable setting,
                // is shown as an error notification, and the loader is closed.
                NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                    ex.Message, Notification.Wpf.NotificationType.Error);
                await loader.CloseAsync();
                return;
            }

            // A short pause before closing the progress dialog after a successful run.
            await Task.Delay(200);
            await loader.CloseAsync();
        }

        private ProductTransaction _getClearDepositLocationProductTransaction()
        {
            // The transaction type and the machine come from settings stored as strings. A missing
            // value shows an error naming the setting and returns null.
            var transactionTypeId = AppSettings.GetValue<string>("WMS.InventoryPalletUnloadTransactionTypeId");
            if (string.IsNullOrEmpty(transactionTypeId))
            {
                NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                                        "WMS.InventoryPalletUnloadTransactionTypeId setting not set", Notification.Wpf.NotificationType.Error);
                return null;
            }

            var machineId = AppSettings.GetValue<string>("WMS.InventoryPalletUnloadMachineId");
            if (string.IsNullOrEmpty(machineId))
            {
                NotificationAlert.NotificationAlertManager.Send(Resources.Entities_Default_Properties_Error_Label,
                                        "WMS.InventoryPalletUnloadMachineId setting not set", Notification.Wpf.NotificationType.Error);
                return null;
            }

            // int.Parse throws on a non-numeric setting. Inside ClearDepositLocation, that
            // exception is caught and reported.
            var productTransaction = new ProductTransaction()
            {
                TransactionTypeId = int.Parse(transactionTypeId),
                DocumentDate = DateTime.Today,
                DepositId = Model.Entity.Id,
                MachineId = int.Parse(machineId),
                StateId = DynaTransformationProductTransactionModel.PrintedStateId,
                DocumentNumber = "#######"
            };

            return productTransaction;
        }

        private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction,
                int? productionOrderRowId, int productId, ErpDatabaseContainer dbContext)
        {
            // Matches on the nullable ProductionOrderRowId with ==. Pallets that have no
            // production order row therefore share one row per product.
            var productTransactionRow = productTransaction.ProductTransactionRows
                .Where(x => x.ProductionOrderRowId == productionOrderRowId &&
                    x.ProductId == productId &&
                    !x.IsDeleted)
                .FirstOrDefault();

            if (productTransactionRow is null)
            {
                productTransactionRow = await _addProductTransactionRow(productTransaction, productId, productionOrderRowId, dbContext);
                return productTransactionRow;
            }

            return productTransactionRow;
        }

        private async Task<ProductTransactionRow> _addProductTransactionRow(ProductTransaction productTransaction, int productId,
            int? productionOrderRowId, ErpDatabaseContainer dbContext)
        {
            // FirstAsync throws if the product id does not exist. The product is read without
            // tracking because only its values are copied into the row.
            var product = await dbContext.Products.AsNoTracking().Where(x => x.Id == productId).FirstAsync();

            // Returns the default value when no production order row matches, which includes a
            // null productionOrderRowId.
            var certificationId = await dbContext.ProductionOrderRows
                .Where(x => x.Id == productionOrderRowId)
                .Select(x => x.CertificationId)
                .FirstOrDefaultAsync();

            // The next row number is one more than the highest active row number, or 1 on an empty
            // transaction. With rows 1, 2 and 5, the new row gets 6.
            var rowNumber = productTransaction.ProductTransactionRows
                .Where(x => !x.IsDeleted)
                .Select(x => x.RowNumber)
                .DefaultIfEmpty()
                .Max() + 1;

            // Copies the product's descriptive, dimensional, measure-unit and tax fields into the
            // row. Null grammage and null dimensions become 0.
            var productTransactionRow = new ProductTransactionRow()
            {
                ProductTransaction = productTransaction,
                ProductionOrderRowId = productionOrderRowId,
                RowNumber = rowNumber,
                ProductId = product.Id,
                ProductCategoryId = product.ProductCategoryId,
                Grammage = product.Grammage ?? 0,
                IsClosed = false,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                CertificationId = certificationId,
                Dimension1 = product.Dimension1 ?? 0,
                Dimension2 = product.Dimension2 ?? 0,
                Dimension3 = product.Dimension3 ?? 0,
                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                VatId = product.VatId,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight
            };

            // Adding the row to the header's collection is what makes later lookups and the 25-row
            // count see it.
            productTransaction.ProductTransactionRows.Add(productTransactionRow);

            return productTransactionRow;
        }

        public void _addPalletToTransformation(Pallet pallet, ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, bool isLoad = true)
        {
            // Links the pallet to the row with the pallet's full quantity.
            var productTransactionRowPallet = new ProductTransactionRowPallet
            {
                Pallet = pallet,
                Quantity = pallet.Quantity
            };

            productTransactionRow.ProductTransactionRowPallets.Add(productTransactionRowPallet);
            pallet.OutboundProductTransactionRow = productTransactionRow;
            // Marking the pallet as downloaded and pointing it at the outbound row keeps it out of
            // the pallet query on any later run.
            pallet.HasBeenDownloaded = true;

            // Refresh main and alternative quantities
            productTransactionRow.MainQuantity = productTransactionRow.MainQuantity - pallet.Quantity;
            MeasureUnitsHelpers.TryConvert(productTransactionRow.ProductId, productTransactionRow.MainMeasureUnitId,
                productTransactionRow.AlternativeMeasureUnitId, productTransactionRow.Dimension1, productTransactionRow.Dimension2,
                productTransactionRow.Grammage ?? 0, productTransactionRow.MainQuantity, out decimal alternativeQuantity);
            productTransactionRow.AlternativeQuantity = alternativeQuantity;

            // UdcNumber is increased by one for each pallet attached to the row.
            productTransactionRow.UdcNumber += 1;
        }

        #endregion Methods
    }
}
