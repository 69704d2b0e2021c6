/*
 * Drives the assembly of a multi-BOM from its component products' stock in one deposit. Choosing a
 * production order row selects its multi-BOM in the search list. Setting the multi-BOM, deposit or
 * quantity recomputes pallet counts and the maximum buildable quantity from component stock, and
 * throws away any generated rows. A periodic validation tick re-queries the assemble command, and
 * its predicate builds one row per component the first time all inputs are valid. Each row shares
 * a single transaction model. Running the command asks for confirmation and passes the rows and
 * quantities to MultiBomModel.AssemblyMultiBom.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels
{
    public class MultiBomAssemblerViewModel : BaseViewModel
    {
        private MultiBomsSearchListViewModel _multiBomsSearchListViewModel;

        /// <summary>
        /// Created on first read with the current Window. The setter replaces it and notifies, so
        /// later reads return the replacement.
        /// </summary>
        public MultiBomsSearchListViewModel MultiBomsSearchListViewModel
        {
            get
            {
                if (_multiBomsSearchListViewModel == null)
                {
                    _multiBomsSearchListViewModel = new MultiBomsSearchListViewModel(Window);
                }

                return _multiBomsSearchListViewModel;
            }
            set
            {
                _multiBomsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(MultiBomsSearchListViewModel));
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        /// <summary>
        /// On creation, a default filter is added to the paginator's query so it lists only
        /// production order rows whose product has at least one non-deleted multi-BOM. Because the
        /// filter is added only inside the null check, it is added once per view model.
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                    _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Product.MultiBoms.Any(m => !m.IsDeleted));
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _depositsComboItems;

        /// <summary>
        /// Loaded once on first read and then cached for the view model's lifetime, so deposits
        /// added later do not appear. Keys are deposit Ids and values are shown as "Code -
        /// Description". Deleted deposits are excluded.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // The model is disposed as soon as the dictionary is built, because
                    // ToDictionary has already materialised the query.
                    using (DepositModel depositModel = new DepositModel())
                    {
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = $"{x.Code} - {x.Description}"
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositsComboItems;
            }
        }

        private ObservableCollection<MultiBomComponentProductCollectionItemViewModel> _multiBomComponentProductCollectionItemViewModels;

        /// <summary>
        /// The generated component rows, one per product of the selected multi-BOM. It is filled
        /// only by GenerateRows and emptied by ClearRows.
        /// </summary>
        public ObservableCollection<MultiBomComponentProductCollectionItemViewModel> MultiBomComponentProductCollectionItemViewModels
        {
            get
            {
                if (_multiBomComponentProductCollectionItemViewModels == null)
                {
                    _multiBomComponentProductCollectionItemViewModels = new ObservableCollection<MultiBomComponentProductCollectionItemViewModel>();
                }

                return _multiBomComponentProductCollectionItemViewModels;
            }
            set
            {
                _multiBomComponentProductCollectionItemViewModels = value;
                NotifyPropertyChanged(nameof(MultiBomComponentProductCollectionItemViewModels));
            }
        }

        private MultiBomComponentProductCollectionItemViewModel _selectedMultiBomComponentProduct;

        public MultiBomComponentProductCollectionItemViewModel SelectedMultiBomComponentProduct
        {
            get { return _selectedMultiBomComponentProduct; }
            set
            {
                _selectedMultiBomComponentProduct = value;
                NotifyPropertyChanged(nameof(SelectedMultiBomComponentProduct));
            }
        }

        private int? _multiBomProductionOrderRowId;

        /// <summary>
        /// Resolves the production order row to its order's multi-BOM and hands that Id to the
        /// search list. The Id is 0 when the row is not found or the value is null. This row Id is
        /// also passed to every stock lookup and to the final assembly call.
        /// </summary>
        public int? MultiBomProductionOrderRowId
        {
            get { return _multiBomProductionOrderRowId; }
            set
            {
                _multiBomProductionOrderRowId = value;
                int multiBomId = DbContext.ProductionOrderRows.Include(rel => rel.Order).Where(x => x.Id == value).FirstOrDefault()?.Order.MultiBomId ?? 0;
                MultiBomsSearchListViewModel.SetSelectedModel(multiBomId);
                NotifyPropertyChanged(nameof(MultiBomProductionOrderRowId));
            }
        }

        private int? _multiBomId;

        public int? MultiBomId
        {
            get { return _multiBomId; }
            set
            {
                // Products are reset before loading, so a null or zero Id leaves an empty product
                // list, a maximum of 0 and no rows.
                _multiBomId = value;
                ProductModels = new List<ProductModel>();

                if (!MathExtensions.IsNullOrZero(value))
                {
                    // The pallet, wrapping and strapping types are loaded untracked with the
                    // multi-BOM, so the entity is detached from DbContext.
                    SelectedMultiBom = DbContext.MultiBoms
                        .Include(rel => rel.PalletType)
                        .Include(rel => rel.WrappingType)
                        .Include(rel => rel.StrappingType)
                        .Where(x => x.Id == value)
                        .AsNoTracking().FirstOrDefault();

                    // Assigning through the property rather than the field recomputes UdcNumber
                    // and LastPalletQuantity for the current QuantityToProduce. A null pallet size
                    // becomes 0.
                    QuantityPerPallet = SelectedMultiBom.QuantityPerPallet == null ? 0 : SelectedMultiBom.QuantityPerPallet.Value;

                    // ToList runs the query before the Select, because LINQ to Entities cannot
                    // call the ProductModel constructor that takes an argument. Only non-deleted
                    // components are included.
                    List<ProductModel> productModels = DbContext.MultiBomComponents
                        .Include(rel => rel.Bom)
                        .Include(rel => rel.Bom.Product.ProductGroup)
                        .Where(x => !x.IsDeleted && x.MultiBomId == value)
                        .ToList()
                        .Select(x => new ProductModel(x.Bom.Product))
                        .ToList();

                    ProductModels = productModels;
                }

                // Must run after ProductModels is assigned, because the maximum is computed from
                // that list.
                MaxMultiBomAvailableQuantity = GetMaxMultiBomAvailableQuantity();
                ClearRows();
                NotifyPropertyChanged(nameof(MultiBomId));
            }
        }

        private MultiBom _selectedMultiBom;

        public MultiBom SelectedMultiBom
        {
            get { return _selectedMultiBom; }
            set
            {
                _selectedMultiBom = value;
                NotifyPropertyChanged(nameof(SelectedMultiBom));
            }
        }

        private List<ProductModel> _productModels;

        /// <summary>
        /// Never returns null: a missing list is replaced by an empty one on read.
        /// </summary>
        public List<ProductModel> ProductModels
        {
            get
            {
                if (_productModels == null)
                {
                    _productModels = new List<ProductModel>();
                }

                return _productModels;
            }
            set
            {
                _productModels = value;
                NotifyPropertyChanged(nameof(ProductModels));
            }
        }

        private int _quantityToProduce;

        /// <summary>
        /// Splits the quantity into full pallets plus a remainder. With 250 and 100 per pallet, the
        /// trace gives 2 full pallets, LastPalletQuantity 50 and UdcNumber 3; with 200 it gives
        /// UdcNumber 2 and LastPalletQuantity 0. When QuantityPerPallet is 0, the whole quantity
        /// becomes one last pallet.
        /// </summary>
        public int QuantityToProduce
        {
            get
            {
                return _quantityToProduce;
            }
            set
            {
                _quantityToProduce = value;
                int udcNumberTemp = value != 0 && QuantityPerPallet != 0 ? value / QuantityPerPallet : 0;
                LastPalletQuantity = value - (QuantityPerPallet * udcNumberTemp);
                UdcNumber = LastPalletQuantity != 0 ? udcNumberTemp + 1 : udcNumberTemp;
                ClearRows();
                NotifyPropertyChanged(nameof(QuantityToProduce));
            }
        }

        private int _quantityPerPallet;

        public int QuantityPerPallet
        {
            get
            {
                return _quantityPerPallet;
            }
            set
            {
                _quantityPerPallet = value;
                // Same split as QuantityToProduce, but from the other side, so whichever of the
                // two is set last recomputes the result. This setter does not clear rows.
                int udcNumberTemp = value != 0 ? QuantityToProduce / value : 0;
                LastPalletQuantity = QuantityToProduce - (value * udcNumberTemp);
                UdcNumber = LastPalletQuantity != 0 ? udcNumberTemp + 1 : udcNumberTemp;
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }

        private int _udcNumber;

        public int UdcNumber
        {
            get { return _udcNumber; }
            set
            {
                _udcNumber = value;
                NotifyPropertyChanged(nameof(UdcNumber));
            }
        }

        private int _lastPalletQuantity;

        public int LastPalletQuantity
        {
            get { return _lastPalletQuantity; }
            set
            {
                _lastPalletQuantity = value;
                NotifyPropertyChanged(nameof(LastPalletQuantity));
            }
        }

        private int? _depositId;

        /// <summary>
        /// Changing the deposit changes which pallets count as stock, so the maximum is recomputed
        /// and the rows are discarded for regeneration.
        /// </summary>
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                MaxMultiBomAvailableQuantity = GetMaxMultiBomAvailableQuantity();
                ClearRows();
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        private int _maxMultiBomAvailableQuantity;

        /// <summary>
        /// The largest quantity the component stock allows. CanAssemblyMultiBom rejects any
        /// QuantityToProduce above it.
        /// </summary>
        public int MaxMultiBomAvailableQuantity
        {
            get { return _maxMultiBomAvailableQuantity; }
            set
            {
                _maxMultiBomAvailableQuantity = value;
                NotifyPropertyChanged(nameof(MaxMultiBomAvailableQuantity));
            }
        }

        private DynaTransformationProductTransactionModel _multiBomProductTransactionModel;

        /// <summary>
        /// Built by GenerateRows and shared by reference with every row, then passed to the
        /// assembly call.
        /// </summary>
        public DynaTransformationProductTransactionModel MultiBomProductTransactionModel
        {
            get { return _multiBomProductTransactionModel; }
            set
            {
                _multiBomProductTransactionModel = value;
                NotifyPropertyChanged(nameof(MultiBomProductTransactionModel));
            }
        }

        /// <summary>
        /// Computed on each read, so GenerateRows and ClearRows raise its change notification
        /// explicitly after changing the collection.
        /// </summary>
        public bool HasRows => MultiBomComponentProductCollectionItemViewModels.Count() != 0;

        private DelegateCommand _multiBomAssemblerCommand;

        public DelegateCommand MultiBomAssemblerCommand
        {
            get
            {
                if (_multiBomAssemblerCommand == null)
                {
                    // The can-execute predicate also generates rows as a side effect, so each
                    // re-query can fill the collection.
                    _multiBomAssemblerCommand = new DelegateCommand(param => AssemblyMultiBom(), param => CanAssemblyMultiBom());
                }
                return _multiBomAssemblerCommand;
            }
        }

        public MultiBomAssemblerViewModel() : base(true)
        {
        }

        /// <summary>
        /// Genera la colección de las filas
        /// </summary>
        public void GenerateRows()
        {
            // A separate container is used for the settings-based lookups and the ratios, while
            // stock and the rows themselves use the view model's DbContext.
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Machine and transaction type are resolved from configured codes. A code that
                // matches no non-deleted record gives Id 0 rather than an error.
                int productStateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                string multiBomAssemblerMachineCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerMachineCode");
                int multiBomAssemblerMachineId = erpDatabaseContainer.Machines.Where(x => x.Code == multiBomAssemblerMachineCode && !x.IsDeleted).AsNoTracking().FirstOrDefault()?.Id ?? 0;
                string multiBomAssemblerTransactionTypeCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerTransactionTypeCode");
                int multiBomAssemblerTransactionTypeId = erpDatabaseContainer.TransactionTypes.Where(x => x.Code == multiBomAssemblerTransactionTypeCode && !x.IsDeleted).AsNoTracking().FirstOrDefault()?.Id ?? 0;

                ProductTransaction productTransaction = new ProductTransaction()
                {
                    TransactionTypeId = multiBomAssemblerTransactionTypeId,
                    DocumentDate = DateTime.Now.Date,
                    StateId = productStateId,
                    DepositId = DepositId.Value,
                    MachineId = multiBomAssemblerMachineId
                };

                MultiBomProductTransactionModel = new DynaTransformationProductTransactionModel(productTransaction);

                foreach (ProductModel productModel in ProductModels)
                {
                    // The ratio is the component's quantity per assembled unit. It is 0 when no
                    // component row matches.
                    decimal ratio = erpDatabaseContainer.MultiBomComponents.Where(x => x.MultiBomId == MultiBomId && x.Bom.ProductId == productModel.Entity.Id).Select(x => x.Ratio).FirstOrDefault();
                    // Stock is the sum of available pallet quantities at today's date in the
                    // chosen deposit. DefaultIfEmpty makes it 0 when there are no pallets.
                    decimal stock = ProductModel.GetAvailablePallets(productModel.Entity.Id, productTransaction.DocumentDate, DepositId.Value, DbContext, MultiBomProductionOrderRowId).Select(x => x.Quantity).DefaultIfEmpty().Sum();

                    MultiBomComponentProductCollectionItemViewModel multiBomComponentProductCollectionItemViewModel = new MultiBomComponentProductCollectionItemViewModel(productModel, Window, DbContext, MultiBomProductTransactionModel, MultiBomProductionOrderRowId)
                    {
                        Ratio = ratio,
                        Stock = stock,
                        QuantityToProduce = QuantityToProduce
                    };

                    // Rows are appended, not replaced; the only caller invokes this method when
                    // the collection is empty.
                    MultiBomComponentProductCollectionItemViewModels.Add(multiBomComponentProductCollectionItemViewModel);
                }

                NotifyPropertyChanged(nameof(HasRows));
            }
        }

        /// <summary>
        /// Runs on every validation tick. Rows are generated only when a warehouse is set, at least
        /// one pallet is needed, the quantity is within the maximum, every component has stock, and
        /// no rows exist yet. After that, they are rebuilt only when the recipe, warehouse or
        /// quantity changes. Until rows exist, this returns
        /// false.
        /// </summary>
        public bool CanAssemblyMultiBom()
        {
            bool baseValidation = !MathExtensions.IsNullOrZero(DepositId) && UdcNumber != 0 && !(QuantityToProduce > MaxMultiBomAvailableQuantity);
            // True only when base validation passes, every product has stock and no rows exist
            // yet; this is the condition for generating rows.
            bool areProductsEntityObservablesExistingInCollectionItemViewModel = baseValidation && !ProductModels.Any(HasNoAvailableStock) && MultiBomComponentProductCollectionItemViewModels.Count() == 0;

            if (areProductsEntityObservablesExistingInCollectionItemViewModel)
            {
                GenerateRows();
            }

            if (baseValidation && MultiBomComponentProductCollectionItemViewModels.Count() != 0)
            {
                // Once rows exist, the command is enabled only if no row's
                // MultiBomComponentAvailableQuantity exceeds its TotalPalletQuantity.
                bool isMultiBomComponentAvailablequantityValid = !MultiBomComponentProductCollectionItemViewModels.Any(x => x.MultiBomComponentAvailableQuantity > x.TotalPalletQuantity);
                return isMultiBomComponentAvailablequantityValid;
            }

            return false;
        }

        /// <summary>
        /// Asks for confirmation, then performs the assembly in one call. Success closes the window
        /// and queues a saved message. A false result or any exception queues the save-error
        /// message instead, so exceptions never escape this method.
        /// </summary>
        public async Task AssemblyMultiBom()
        {
            try
            {
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };

                // The resource text is expected to contain a format placeholder, which receives
                // QuantityToProduce.
                string message = string.Format(App.Resources.GetByKey("Dialogs.AssemblyMultiBomDialog.Message.Text", null, null), QuantityToProduce);
                MessageDialogResult result = await DialogManager.ShowMessageAsync((MetroWindow)Window, message, string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    // MultiBomId.Value assumes a multi-BOM is selected; the command is only
                    // enabled after rows exist, which requires a loaded product list.
                    bool isMultiBomAssemblyActionSucceeded = MultiBomModel.AssemblyMultiBom(MultiBomId.Value, MultiBomProductTransactionModel, MultiBomComponentProductCollectionItemViewModels, QuantityToProduce, QuantityPerPallet, UdcNumber, DbContext, MultiBomProductionOrderRowId, DepositId);

                    if (isMultiBomAssemblyActionSucceeded)
                    {
                        // The window is closed before the message is queued on the main window's
                        // snackbar through the dispatcher.
                        Window.Close();
                        Application.Current.Dispatcher.Invoke(new Action(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null))));
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null))));
                    }
                }
            }
            catch (Exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null))));
            }
        }

        /// <summary>
        /// Returns the minimum, over all component products, of available stock divided by ratio,
        /// truncated to an integer. With stock 10 at ratio 2 (5) and stock 7 at ratio 3 (2.33,
        /// truncated to 2), the result is 2. A ratio of 0 yields 0 for that product and therefore 0
        /// overall.
        /// </summary>
        public int GetMaxMultiBomAvailableQuantity()
        {
            if (!MathExtensions.IsNullOrZero(MultiBomId))
            {
                // Null marks that no product has been seen yet, so the first product's value seeds
                // the minimum.
                int? result = null;
                int currrentValue = 0;

                foreach (ProductModel productModel in ProductModels)
                {
                    decimal quantity = ProductModel.GetAvailablePallets(productModel.Entity.Id, DateTime.Now.Date, DepositId, DbContext, MultiBomProductionOrderRowId).Select(x => x.Quantity).DefaultIfEmpty().Sum();
                    decimal ratio = DbContext.MultiBomComponents.Where(x => !x.IsDeleted && x.MultiBomId == MultiBomId && x.Bom.ProductId == productModel.Entity.Id).Select(x => x.Ratio).FirstOrDefault();
                    currrentValue = ratio != 0 ? (int)(quantity / ratio) : 0;

                    if (result == null)
                    {
                        result = currrentValue;
                        continue;
                    }

                    result = currrentValue < result ? currrentValue : result;
                }

                // With no products the result stays null, and Convert.ToInt32 turns a null into 0.
                return Convert.ToInt32(result);
            }

            return 0;
        }

        /// <summary>
        /// A product counts as lacking stock when its available pallet quantities sum to zero or
        /// less; no pallets also sums to 0.
        /// </summary>
        private bool HasNoAvailableStock(ProductModel productModel)
        {
            return ProductModel.GetAvailablePallets(productModel.Entity.Id, DateTime.Now.Date, DepositId, DbContext, MultiBomProductionOrderRowId).Select(x => x.Quantity).DefaultIfEmpty().Sum() <= 0;
        }

        private void ClearRows()
        {
            MultiBomComponentProductCollectionItemViewModels.Clear();
            NotifyPropertyChanged(nameof(HasRows));
        }

        #region State Methods

        /// <summary>
        /// Marshals the can-execute notification onto the UI thread, so bound controls re-query
        /// CanAssemblyMultiBom, which is where rows get generated.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            Application.Current.Dispatcher.Invoke(new Action(() => MultiBomAssemblerCommand.RaiseCanExecuteChanged()));
        }

        /// <summary>
        /// Culture changes need no handling here, so the override is left empty.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion
    }
}
