/*
 * Backs a dialog for editing a product transaction's pallet movements. On load it reads the
 * transaction type's pallet rules and fills the subjects, or marks the type unmanaged when there
 * are none. It then builds one editable row per group of existing non-deleted movements or, when
 * there are none, one zero-quantity row per eligible pallet product, and loads balances for rows
 * that have movements. Rows are edited in memory, and CloseLogic writes them into the parent's
 * shared DbContext, saves once and builds stock movements. Product selection comes back from the
 * embedded group/category view model through delegates into ProductGroupId and ProductId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PalletMovements;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;

namespace ERP.Core.ViewModels.PalletMovements
{
    /// <summary>
    /// Edits ProductTransaction.PalletMovements through the DbContext handed in by the parent form,
    /// so removals and additions are tracked by the same context that the parent later uses.
    /// </summary>
    public class PalletMovementsViewModel : BaseViewModel
    {
        private System.Windows.Controls.UserControl _windowActions;

        /// <summary>
        /// The actions bar the screen's frame shows for this view.
        /// </summary>
        public System.Windows.Controls.UserControl WindowActions
        {
            get => _windowActions;
            set
            {
                _windowActions = value;
                NotifyPropertyChanged(nameof(WindowActions));
            }
        }

        private DelegateCommand _saveAsyncCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _removeCommand;
        private DelegateCommand _getBalanceCommand;
        private DelegateCommand _rebuildCommand;

        private int? _productGroupId;
        private int? _productId;

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        private ObservableCollection<PalletMovementDTO> _manualPalletMovementDTOs;
        private ObservableCollection<PalletMovementSubject> _palletMovementSubjects;

        #region [ DelegateCommands ]
        /// <summary>
        /// Only calls Close, which awaits CloseLogic to write and save the rows and then closes the
        /// window.
        /// </summary>
        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                if (_saveAsyncCommand == null)
                {
                    _saveAsyncCommand = new DelegateCommand(param =>
                    {
                        Close();
                    });
                }
                return _saveAsyncCommand;
            }
        }

        /// <summary>
        /// Can execute only while IsTransactionTypeManaged is true; _buildRoute raises
        /// CanExecuteChanged when it sets the flag to false.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(param =>
                        {
                            Add();
                        },
                        param => IsTransactionTypeManaged);
                }
                return _addCommand;
            }
        }

        /// <summary>
        /// A null parameter casts to null and Remove ignores it.
        /// </summary>
        public DelegateCommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new DelegateCommand(param =>
                    {
                        Remove((PalletMovementDTO)param);
                    });
                }
                return _removeCommand;
            }
        }

        public DelegateCommand GetBalanceCommand
        {
            get
            {
                if (_getBalanceCommand == null)
                {
                    _getBalanceCommand = new DelegateCommand(param =>
                        {
                            GetBalance((PalletMovementDTO)param);
                        });
                }
                return _getBalanceCommand;
            }
        }

        /// <summary>
        /// Shares Add's can-execute check on IsTransactionTypeManaged.
        /// </summary>
        public DelegateCommand RebuildCommand
        {
            get
            {
                if (_rebuildCommand == null)
                {
                    _rebuildCommand = new DelegateCommand(param =>
                    {
                        Rebuild();
                    },
                        param => IsTransactionTypeManaged);
                }
                return _rebuildCommand;
            }
        }
        #endregion [ DelegateCommands ]

        /// <summary>
        /// Setting a group that differs from the selected product's group drops the product and
        /// category selections and sets ProductId to 0, which runs the ProductId setter's refresh
        /// and service check. It then refilters the product list by the old code; for example, a
        /// product in group 3 followed by group 5 leaves the list searching that code within group
        /// 5.
        /// </summary>
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    //  Save selected product code to filter for when ProductGroupId changes in order to keep it.
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;

                    ProductId = 0;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Every assignment, including null and 0, refreshes the child bindings and runs the pallet
        /// service check, which opens its own database context.
        /// </summary>
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                RefreshProductGroupsProductCategoriesViewModel();

                _checkForPalletService();

                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Created lazily and wired with setter and getter delegates, so the child reads and writes
        /// this view model's ProductGroupId and ProductId. A null product from the child becomes 0
        /// through GetValueOrDefault. Group selection is disabled, and both group and product lists
        /// are limited to the pallet product type id read from the settings.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { ProductGroupId = value; },
                        () =>
                        {
                            return ProductGroupId.GetValueOrDefault();
                        },
                        null,
                        null,
                        value =>
                        {
                            ProductId = value.GetValueOrDefault();
                        },
                        () =>
                        {
                            return ProductId;
                        },
                        productGroupEnabled: false);

                    //  Only palletes.
                    var palletsId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletsId);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletsId);

                    //  Cannot create Products from parent.
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// The parent's entity; its PalletMovements collection is changed directly by the remove
        /// and update steps.
        /// </summary>
        public ProductTransaction ProductTransaction { get; set; }        

        /// <summary>
        /// Each row is either a group of existing movement entities or a new row with no entities,
        /// which CloseLogic turns into movements only when it has a product and a non-zero
        /// quantity.
        /// </summary>
        public ObservableCollection<PalletMovementDTO> ManualPalletMovementDTOs
        {
            get
            {
                if (_manualPalletMovementDTOs == null)
                {
                    _manualPalletMovementDTOs = new ObservableCollection<PalletMovementDTO>();
                }

                return _manualPalletMovementDTOs;
            }
        }

        public ObservableCollection<PalletMovementSubject> PalletMovementSubjects
        {
            get
            {
                if (_palletMovementSubjects == null)
                {
                    _palletMovementSubjects = new ObservableCollection<PalletMovementSubject>();
                }

                return _palletMovementSubjects;
            }
        }

        /// <summary>
        /// Stays true until _buildRoute finds no pallet rules for the transaction type.
        /// </summary>
        public bool IsTransactionTypeManaged { get; set; } = true;

        public PalletMovementsViewModel(
            ProductTransaction productTransaction,
            ErpDatabaseContainer dbContext)
            : base(true)
        {
            WindowActions = new PalletMovementsWindowActions();

            ProductTransaction = productTransaction;

            //  Use the same DbContext as from parent form.
            DbContext = dbContext;
        }

        /// <summary>
        /// Async void, so callers cannot await it. Order is subjects first, then rows, then
        /// balances, and only rows holding existing entities get a balance here. Balance queries
        /// use a fresh context rather than the shared one.
        /// </summary>
        public override async void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            //  Let window load.
            await Task.Delay(100);
            
            await _buildRoute();

            await _buildManualPalletMovements();

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {   
                // ToList takes a snapshot of the matching rows before the queries run.
                foreach (var palletMovementDTO in ManualPalletMovementDTOs.Where(x => x.PalletMovementEntities != null && x.PalletMovementEntities.Any()).ToList())
                {
                    await _getBalance(dbContext, palletMovementDTO);
                }
            }

            // The explicit notification makes bindings re-read the list after the balances have
            // been written into its rows.
            Dispatcher.CurrentDispatcher.Invoke(delegate
            {
                NotifyPropertyChanged("ManualPalletMovementDTOs");                    
            });
        }

        /// <summary>
        /// Re-raises the child's ProductGroupId and ProductId notifications so its bindings read
        /// the current values again through the getter delegates.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
        }

        /// <summary>
        /// Contains no await, so it finishes synchronously. With no rules it leaves
        /// PalletMovementSubjects empty and disables Add; otherwise it appends every subject built
        /// from the rules.
        /// </summary>
        private async Task _buildRoute()
        {
            var transactionTypePalletRules = PalletMovementHelper.GetTransactionTypePalletRules(DbContext, ProductTransaction.TransactionTypeId);

            if (!transactionTypePalletRules.Any())
            {
                IsTransactionTypeManaged = false;
                AddCommand.RaiseCanExecuteChanged();

                return;
            }

            var palletMovementSubjects = PalletMovementHelper.GetSubjectsList(DbContext, ProductTransaction, transactionTypePalletRules);

            foreach(var palletMovementSubject in palletMovementSubjects)
            {
                PalletMovementSubjects.Add(palletMovementSubject);
            }
        }

        /// <summary>
        /// With non-deleted movements present, these are grouped by product and absolute quantity,
        /// so a +10 and a -10 movement for the same product become one row of quantity 10 holding
        /// both entities. Groups whose product is not found in the DynaSearchs context are skipped.
        /// With no movements, every pallet product ordered by code is offered at quantity 0.
        /// </summary>
        private async Task _buildManualPalletMovements()
        {
            using (var dbContext = new DynaSearchsDbContext(ConnectionStringsManager.SelectedDynaSearchsConnectionString))
            {
                if (ProductTransaction.PalletMovements.Any(x => x.IsDeleted == false))
                {                    
                    var palletMovementsGroupList = ProductTransaction.PalletMovements.Where(x => x.IsDeleted == false).GroupBy(x => new { x.ProductId, Quantity = Math.Abs(x.Quantity) });

                    foreach (var palletMovementsGroup in palletMovementsGroupList)
                    {
                        var productItem = await dbContext.Set<ProductDynaSearchItem>().Where(x => x.Id == palletMovementsGroup.Key.ProductId).FirstOrDefaultAsync();

                        if (productItem != null)
                        {
                            Dispatcher.CurrentDispatcher.Invoke(delegate
                            {
                                ManualPalletMovementDTOs.Add(new PalletMovementDTO
                                {
                                    ProductDynaSearchItem = productItem,
                                    ProductId = palletMovementsGroup.Key.ProductId,
                                    Quantity = palletMovementsGroup.Key.Quantity,
                                    PalletMovementEntities = palletMovementsGroup.ToList(),
                                    PalletService = _getPalletService(palletMovementsGroup.Key.ProductId),
                                });
                            });
                        }
                    }
                }
                else
                {
                    var palletsId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    var products = await dbContext.Set<ProductDynaSearchItem>().Where(x => x.ProductTypeId == palletsId).OrderBy(x => x.ProductCode).ToListAsync();
                    
                    foreach (var productDynaSearchItem in products)
                    {
                        var palletService = _getPalletService(productDynaSearchItem.Id);
                        // A product is offered when it has no pallet service (id 0 from
                        // _getPalletService) or its service id is in neither helper list. For
                        // example, a product whose service id is in
                        // ShouldGeneratePalletMovementRowsServiceIds gets no row.
                        if (((int?)palletService.Item1).IsNullOrZero() || (!PalletMovementHelper.ShouldGeneratePalletMovementRowsServiceIds.Contains(palletService.Item1) && !PalletMovementHelper.ShouldNotGeneratePalletMovementsServiceIds.Contains(palletService.Item1)))
                        {
                            Dispatcher.CurrentDispatcher.Invoke(delegate
                            {
                                ManualPalletMovementDTOs.Add(new PalletMovementDTO
                                {
                                    ProductDynaSearchItem = productDynaSearchItem,
                                    ProductId = productDynaSearchItem.Id,
                                    Quantity = 0,
                                    PalletService = palletService,
                                });
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queries balances up to today for the transaction's customer and supplier, with
        /// destination and plant joined as "destinationId;plantId", for the row's product. The last
        /// entry's balance is stored as an absolute value, so -25 is shown as 25. An empty result
        /// or a null balance leaves Balance unchanged.
        /// </summary>
        private async Task _getBalance(ErpDatabaseContainer dbContext, PalletMovementDTO palletMovementDTO)
        {
            var palletMovementsBalance = await dbContext.GetPalletMovementsBalanceAsync(
                stopDate: DateTime.Today,
                customerId: ProductTransaction.CustomerId,
                supplierId: ProductTransaction.SupplierId,
                companyId: null,
                destinationAndPlantIds: $"{ProductTransaction.DestinationId};{ProductTransaction.PlantId}",
                productGroupId: null,
                productId: palletMovementDTO.ProductId);

            var balance = palletMovementsBalance.LastOrDefault()?.Balance;

            if (balance != null)
            {
                palletMovementDTO.Balance = Math.Abs(balance.Value);

                Dispatcher.CurrentDispatcher.Invoke(delegate
                {
                    palletMovementDTO.NotifyPropertyChanged("Balance");
                });
            }
        }

        /// <summary>
        /// Runs for the current ProductId, using 0 when it is null. The service's display name is
        /// sent as an error when the id is in the generate list and as a warning when it is in the
        /// not-generate list; an id in both lists sends both.
        /// </summary>
        private void _checkForPalletService()
        {
            var palletService = _getPalletService(ProductId.GetValueOrDefault(0));

            if (!((int?)palletService.Item1).IsNullOrZero())
            {
                if (PalletMovementHelper.ShouldGeneratePalletMovementRowsServiceIds.Contains(palletService.Item1))
                {
                    NotificationAlertManager.Send(palletService.Item2, string.Empty, NotificationType.Error);                             
                }
                if (PalletMovementHelper.ShouldNotGeneratePalletMovementsServiceIds.Contains(palletService.Item1))
                {
                    NotificationAlertManager.Send(palletService.Item2, string.Empty, NotificationType.Warning);
                }
            }
        }

        /// <summary>
        /// Returns the service id and display name for the product, or (0, null) when the helper
        /// finds no item. When the resource lookup returns the key itself, the item's plain Name is
        /// used instead. Each call opens a new context, including once per product in the load
        /// loop.
        /// </summary>
        private (int, string) _getPalletService(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var comboBoxItem = PalletMovementHelper.GetPalletServiceId(ProductTransaction, dbContext, productId);

                if (comboBoxItem != null)
                {
                    var resourcePalletService = App.Resources.GetByKey(comboBoxItem.NameResourceKey);

                    if (resourcePalletService == comboBoxItem.NameResourceKey)
                    {
                        return (comboBoxItem.Id, comboBoxItem.Name);
                    }

                    return (comboBoxItem.Id, resourcePalletService);
                }
            }

            return (0, null);
        }


        /// <summary>
        /// A row quantity of 0 deletes its entities. Otherwise each entity keeps its direction:
        /// positive entities get the row quantity, and zero or negative ones get its negative, so a
        /// row of 8 over entities +10 and -10 gives +8 and -8.
        /// </summary>
        private void _updatePalletMovements(PalletMovementDTO palletMovementDTO)
        {
            if (palletMovementDTO.Quantity == 0)
            {
                _removePalletMovements(palletMovementDTO);
                return;
            }

            foreach (var palletMovement in palletMovementDTO.PalletMovementEntities)
            {
                palletMovement.Quantity = palletMovement.Quantity > 0 ? palletMovementDTO.Quantity : palletMovementDTO.Quantity * -1;
            }
        }

        /// <summary>
        /// Rules are read again from the shared context. With none, the row creates nothing;
        /// otherwise ForceBuildPalletMovements builds its movements against the shared context.
        /// </summary>
        private void _savePalletMovements(PalletMovementDTO palletMovementDTO)
        {
            var transactionTypePalletRules = PalletMovementHelper.GetTransactionTypePalletRules(DbContext, ProductTransaction.TransactionTypeId);

            if (!transactionTypePalletRules.Any())
            {
                return;
            }

            PalletMovementHelper.ForceBuildPalletMovements(ProductTransaction, transactionTypePalletRules, palletMovementDTO, DbContext);
        }

        /// <summary>
        /// Entities are removed from the context only while it tracks them, because EF6 refuses to
        /// remove a detached entity. They are always taken out of the transaction's collection. The
        /// list is then nulled so CloseLogic treats the row as having no entities.
        /// </summary>
        private void _removePalletMovements(PalletMovementDTO palletMovementDTO)
        {                      
            palletMovementDTO.PalletMovementEntities?.ForEach(palletMovement =>
            {
                if (DbContext.Entry(palletMovement).State != System.Data.Entity.EntityState.Detached)
                {
                    DbContext.PalletMovements.Remove(palletMovement);
                }

                ProductTransaction.PalletMovements.Remove(palletMovement);
            });

            palletMovementDTO.PalletMovementEntities = null;
        }

        /// <summary>
        /// Does nothing unless a product is selected. The default quantity is the UdcNumber sum
        /// over non-deleted, unlinked transaction rows minus the quantities already on the rows,
        /// floored at 0. For example, UDCs 12 and 8 with 15 already entered give 5; with 25 entered
        /// the result is -5, so 0. Resetting ProductId afterwards re-runs the refresh and service
        /// check.
        /// </summary>
        private void Add()
        {
            if (ProductId.IsNullOrZero())
            {
                return;
            }

            decimal quantity = ProductTransaction.ProductTransactionRows.Where(x => x.IsDeleted == false).Where(x => x.LinkedProductId == null).Select(x => x.UdcNumber).DefaultIfEmpty(0).Sum()
                               -
                               ManualPalletMovementDTOs.Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

            quantity = quantity < 0 ? 0 : quantity;

            ManualPalletMovementDTOs.Add(new PalletMovementDTO
            {
                ProductDynaSearchItem = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel,
                ProductId = ProductId.Value,
                Quantity = quantity,
                PalletService = _getPalletService(ProductId.Value),
            });

            ProductId = null;
        }

        /// <summary>
        /// Async void and uses its own context for each click, independent of the shared one.
        /// </summary>
        private async void GetBalance(PalletMovementDTO palletMovementDTO)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                await _getBalance(dbContext, palletMovementDTO);
            }
        }

        /// <summary>
        /// After confirmation the entities are removed before the row, because
        /// _removePalletMovements needs the row's entity list.
        /// </summary>
        private async void Remove(PalletMovementDTO palletMovementDTO)
        {
            if (palletMovementDTO == null)
            {
                return;
            }

            var promptDeletionDialog = await DialogsManager.PromptDeletionDialog(Window);

            if (!promptDeletionDialog)
            {
                return;
            }

            _removePalletMovements(palletMovementDTO);
            ManualPalletMovementDTOs.Remove(palletMovementDTO);
        }

        /// <summary>
        /// Cancelling the dialog counts as No. On Yes, Build regenerates the movements for the
        /// transaction id in the shared context, and the rows are rebuilt from
        /// ProductTransaction.PalletMovements. Balances are not reloaded here.
        /// </summary>
        private async Task Rebuild()
        {
            var settings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Negative
            };

            var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Dialogs.ConfirmFilterDialog.Message.Text"), "", MessageDialogStyle.AffirmativeAndNegative, settings);

            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            PalletMovementHelper.Build(ProductTransaction.Id, DbContext);
            ManualPalletMovementDTOs.Clear();
            await _buildManualPalletMovements();
        }

        /// <summary>
        /// Makes CloseLogic do its work at most once per view model; both Close and the window
        /// helper's close callback call it.
        /// </summary>
        private bool _hasClosed;

        public async void Close()
        {
            // CloseLogic is awaited, so the window closes only after saving and the stock
            // movement build have finished.
            await CloseLogic();
            Window.Close();
        }

        public async Task CloseLogic()
        {
            if (_hasClosed)
            { 
                return;
            }

            // The flag is set before any await, so a second call made while saving is still in
            // progress returns at once.
            _hasClosed = true;
            
            // With no rows, nothing is saved and no stock movement is built.
            if (!ManualPalletMovementDTOs.Any())
            {
                return;
            }
            
            // Iterates a snapshot so rows can be removed from the collection inside the loop.
            foreach (var palletMovementDTO in ManualPalletMovementDTOs.ToList())
            {
                if (palletMovementDTO.PalletMovementEntities?.Any() == true)
                {
                    _updatePalletMovements(palletMovementDTO);
                }
                else
                {
                    // A row without entities is dropped when its product is 0 or its quantity is
                    // 0; otherwise new movements are built for it.
                    if (((int?)palletMovementDTO.ProductId).IsNullOrZero())
                    {
                        ManualPalletMovementDTOs.Remove(palletMovementDTO);
                        continue;
                    }
                    if (((decimal?)palletMovementDTO.Quantity).IsNullOrZero())
                    {
                        ManualPalletMovementDTOs.Remove(palletMovementDTO);
                        continue;
                    }

                    _savePalletMovements(palletMovementDTO);
                }
            }

            // One save covers every row's changes, and the stock movement build runs only after it
            // completes.
            await DbContext.SaveChangesAsync();

            PalletMovementHelper.BuildStockMovement(DbContext, ProductTransaction.Id);
        }
    }
}
