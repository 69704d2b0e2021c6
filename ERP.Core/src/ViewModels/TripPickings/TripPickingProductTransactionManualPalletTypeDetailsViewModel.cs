/*
 * Edits the manual pallet movements stored on one product transaction in a dialog. The constructor
 * makes sure ManualPalletMovementDTOs exists. After the window loads, an empty collection is
 * seeded with one zero-quantity row per pallet-type product. The user picks a pallet product
 * through a group/product picker limited to pallet types. AddCommand appends a row holding the
 * remaining pallet count, and RemoveCommand drops one row. Saving closes the window through Close,
 * which runs CloseLogic once; it prunes rows that lack a product or quantity and sets the
 * collection to null when nothing remains.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.TripPickings
{
    public class TripPickingProductTransactionManualPalletTypeDetailsViewModel : BaseViewModel
    {
        private DelegateCommand _saveAsyncCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _removeCommand;

        private int? _productGroupId;
        private int? _productId;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Set by CloseLogic after its null check, so the pruning runs at most once per instance
        /// even if Close is triggered again.
        /// </summary>
        private bool _hasClosed;

        public DelegateCommand SaveAsyncCommand
        {
            get
            {
                // Saving only closes the window. The edits already live in the shared
                // ProductTransaction collection, and CloseLogic prunes them.
                if (_saveAsyncCommand == null) { _saveAsyncCommand = new DelegateCommand(param => Close()); }
                return _saveAsyncCommand;
            }
        }
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand(param =>
                    {
                        // Does nothing without a selected product. A null id and a zero id both
                        // count as no product; the ProductGroupId setter sets zero.
                        if (ProductId.IsNullOrZero()) { return; }

                        // Remaining pallets are the UdcNumber sum over non-deleted rows minus the
                        // manual quantities already entered. DefaultIfEmpty(0) makes an empty set
                        // sum to 0. Example: rows with 5 and 3 give 8, and manual rows of 6 leave
                        // 2. If the manual rows sum to 10, the result is -2, which is clamped to
                        // 0.
                        var palletsSum = ProductTransaction.ProductTransactionRows.Where(x => x.IsDeleted == false).Select(x => x.UdcNumber).DefaultIfEmpty(0).Sum();
                        var manualPalletsSum = ProductTransaction.ManualPalletMovementDTOs.Select(x => x.Quantity).DefaultIfEmpty(0).Sum();
                        var remainingPallets = palletsSum - manualPalletsSum;
                        remainingPallets = remainingPallets < 0 ? 0 : remainingPallets;

                        ProductTransaction.ManualPalletMovementDTOs.Add(new PalletMovementDTO
                        {
                            ProductDynaSearchItem = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel,
                            ProductId = ProductId.Value,
                            Quantity = remainingPallets,
                        });

                        // Clears the selection after the row is added. Through the ProductId
                        // setter this also refreshes the picker.
                        ProductId = null;
                    });
                }
                return _addCommand;
            }
        }
        public DelegateCommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new DelegateCommand(param =>
                    {
                        // Ignores any parameter that is not a PalletMovementDTO.
                        if (!(param is PalletMovementDTO dtoToRemove)) { return; }

                        ProductTransaction.ManualPalletMovementDTOs.Remove(dtoToRemove);
                    });
                }
                return _removeCommand;
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;

                // Runs only when a product is selected and the new group differs from that
                // product's group. It clears the product and category selections and sets
                // ProductId to zero. It then re-runs the product search with the old product code
                // as the filter text.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    ProductId = 0;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                // The refresh raises change notifications on the picker for both ids, so it shows
                // the new values.
                RefreshProductGroupsProductCategoriesViewModel();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The picker reads and writes this view model's ids through delegates. A null
                    // group id is read as 0, and a null product id is written as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId ?? 0, null, null, value => ProductId = value ?? 0, () => ProductId, false, true, true, true);

                    // The pallet product type id comes from the application settings and limits
                    // both the group search and the product search. Creating new products from the
                    // search is turned off.
                    var palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");

                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);

                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;

                }
                return _productGroupsProductCategoriesViewModel;
            }
        }
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
        }

        /// <summary>
        /// Opens a new database context on every read. If the resource lookup gives back the key
        /// itself, the raw Name is returned instead of the localized text. Returns null when no
        /// pallet service is found.
        /// </summary>
        public string DefaultPalletService
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var palletService = PalletMovementHelper.GetPalletServiceId(ProductTransaction, dbContext);
                    if (palletService != null)
                    {
                        var localizedName = App.Resources.GetByKey(palletService.NameResourceKey);
                        if (localizedName == palletService.NameResourceKey)
                        {
                            return palletService.Name;
                        }
                        return localizedName;
                    }

                    return null;
                }
            }
        }
        public ProductTransaction ProductTransaction { get; set; }

        public TripPickingProductTransactionManualPalletTypeDetailsViewModel(ProductTransaction productTransaction) : base(true)
        {
            ProductTransaction = productTransaction;

            // AddCommand, RemoveCommand and the seeding all call the collection directly, so it
            // must not be null here.
            if (ProductTransaction.ManualPalletMovementDTOs == null)
            {
                ProductTransaction.ManualPalletMovementDTOs = new System.Collections.ObjectModel.ObservableCollection<PalletMovementDTO>();
            }
        }

        public override async void OnAfterWindowLoaded()
        {

            base.OnAfterWindowLoaded();

            // Waits 100 ms after the window loads before seeding the rows.
            await Task.Delay(100);

            // Seeds only when the collection exists and is empty: one row per pallet-type product,
            // ordered by product code, each with quantity 0. Rows left at 0 are removed later by
            // CloseLogic.
            if (ProductTransaction.ManualPalletMovementDTOs != null && ProductTransaction.ManualPalletMovementDTOs.Any() == false)
            {
                using (var dbContext = new DynaSearchsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedDynaSearchsConnectionString))
                {
                    var palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    var productDynaSearchItems = await dbContext.Set<ProductDynaSearchItem>().Where(x => x.ProductTypeId == palletProductTypeId).OrderBy(x => x.ProductCode).ToListAsync();

                    foreach (var productDynaSearchItem in productDynaSearchItems)
                    {
                        ProductTransaction.ManualPalletMovementDTOs.Add(new PalletMovementDTO
                        {
                            ProductDynaSearchItem = productDynaSearchItem,
                            ProductId = productDynaSearchItem.Id,
                            Quantity = 0
                        });
                    }
                }
            }
        }

        public void Close()
        {
            // CloseLogic runs before the window closes, so the collection is already pruned when
            // the dialog returns.
            CloseLogic();
            Window.Close();
        }

        public void CloseLogic()
        {
            // Returns early if the logic already ran or the collection is null. _hasClosed is set
            // only after both checks pass.
            if (_hasClosed) { return; }

            if (ProductTransaction.ManualPalletMovementDTOs == null) { return; }

            _hasClosed = true;

            if (ProductTransaction.ManualPalletMovementDTOs.Any() == false)
            {
                ProductTransaction.ManualPalletMovementDTOs = null;
                return;
            }

            // Loops over a copy, because removing items from the collection while enumerating it
            // would throw. Example: rows (product 4, qty 0), (product 0, qty 2) and (product 7,
            // qty 3) leave only product 7.
            foreach (var palletMovementDTO in ProductTransaction.ManualPalletMovementDTOs.ToList())
            {
                if (((int?)palletMovementDTO.ProductId).IsNullOrZero()) { ProductTransaction.ManualPalletMovementDTOs.Remove(palletMovementDTO); }
                else if (((decimal?)palletMovementDTO.Quantity).IsNullOrZero()) { ProductTransaction.ManualPalletMovementDTOs.Remove(palletMovementDTO); }
            }

            // When every row has been pruned, the collection becomes null rather than empty,
            // matching the early empty case above.
            if (ProductTransaction.ManualPalletMovementDTOs.Any() == false)
            {
                ProductTransaction.ManualPalletMovementDTOs = null;
            }
        }
    }
}
