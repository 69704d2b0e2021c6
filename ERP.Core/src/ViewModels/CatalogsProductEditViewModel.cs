/*
 * Loads one product and shows its sales catalog rows and purchase catalogs in two list view
 * models. Each list is built on first read and filtered to that product and to non-deleted rows.
 * Unless its "show expired" flag is set, a list also keeps only the rows that are valid today.
 * Toggling a flag drops the cached list, so the next read rebuilds the query with the new flag
 * value. The add commands open an add window with a new catalog preset to the product. The refresh
 * command works out purchase catalogs from the stereo definition catalogs that are valid today,
 * replaces the matching existing ones, saves them and refilters the purchase list.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CatalogsProductEditViewModel : BaseViewModel
    {
        private DelegateCommand _addSalesCatalogCommand;
        private DelegateCommand _addPurchaseCatalogCommand;
        private DelegateCommand _refereshStereoDefinitionCatalogCommand;

        private SalesCatalogRowsEditableListViewModel _salesCatalogRowsEditableListViewModel;
        private PurchaseCatalogsEditableListViewModel _purchaseCatalogsEditableListViewModel;
        private bool _showExpiredSalesCatalogs;
        private bool _showExpiredPurchaseCatalogs;
        private bool disposedValue;

        /// <summary>
        /// Each command is created on first read and cached in its field, so every binding gets the
        /// same instance.
        /// </summary>
        public DelegateCommand AddSalesCatalogCommand => _addSalesCatalogCommand ??
                                                         (_addSalesCatalogCommand =
                                                             new DelegateCommand(param => AddSalesCatalog(param)));
        public DelegateCommand AddPurchaseCatalogCommand => _addPurchaseCatalogCommand ??
                                                            (_addPurchaseCatalogCommand =
                                                                new DelegateCommand(param => AddPurchaseCatalog(param)));
        public DelegateCommand RefereshStereoDefinitionCatalogCommand => _refereshStereoDefinitionCatalogCommand ??
                                                                         (_refereshStereoDefinitionCatalogCommand =
                                                                             new DelegateCommand(param => RefereshStereoDefinitionCatalogs(param)));
        
        public SalesCatalogRowsEditableListViewModel SalesCatalogRowsEditableListViewModel
        {
            get
            {
                // The cached list is null before the first read and after a flag toggle.
                // CanShowSalesCatalogs is always true, so in practice only the null check decides
                // whether the list is rebuilt here.
                if (_salesCatalogRowsEditableListViewModel == null && CanShowSalesCatalogs)
                {
                    _salesCatalogRowsEditableListViewModel = new SalesCatalogRowsEditableListViewModel(true);
                    // With the filterable fields cleared, the default where expressions added next
                    // are what limit the query.
                    _salesCatalogRowsEditableListViewModel.FilterViewModel.FilterableFields.Clear();
                    // Product.Id is read from the captured Product when the query runs, so Product
                    // must be non-null by then; the constructor leaves it null if no product has
                    // the given id.
                    _salesCatalogRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductId == Product.Id);
                    _salesCatalogRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                    // ShowExpiredSalesCatalogs is read inside the expression, so when it is true
                    // every non-deleted row of the product passes. Otherwise dates are compared by
                    // day only: a row effective on the 1st and expiring on the 10th shows on every
                    // day from the 1st to the 10th inclusive, and a time of day on either date
                    // does not matter.
                    _salesCatalogRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        ShowExpiredSalesCatalogs
                        ||
                        (DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today) &&
                         DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today))
                    );
                    // Loads the first results once, right after the query is set up; later reloads
                    // come from Filter calls elsewhere, such as the end of the refresh.
                    _salesCatalogRowsEditableListViewModel.Filter();
                }
                return _salesCatalogRowsEditableListViewModel;
            }
        }

        public PurchaseCatalogsEditableListViewModel PurchaseCatalogsEditableListViewModel
        {
            get
            {
                if (_purchaseCatalogsEditableListViewModel == null && CanShowPurchaseCatalogs)
                {
                    _purchaseCatalogsEditableListViewModel = new PurchaseCatalogsEditableListViewModel(true);
                    _purchaseCatalogsEditableListViewModel.FilterViewModel.FilterableFields.Clear();
                    _purchaseCatalogsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductId == Product.Id);
                    _purchaseCatalogsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                    // Same rule as the sales list: when ShowExpiredPurchaseCatalogs is true all
                    // non-deleted rows pass, otherwise only rows whose effective and expiration
                    // days include today.
                    _purchaseCatalogsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x =>
                        ShowExpiredPurchaseCatalogs
                        ||
                        (DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today) && 
                         DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today))
                    );
                    _purchaseCatalogsEditableListViewModel.Filter();
                }
                return _purchaseCatalogsEditableListViewModel;
            }
        }

        public bool CanShowSalesCatalogs => true;
        public bool CanShowPurchaseCatalogs => true;
        /// <summary>
        /// Reads ProductGroup.Material, which the constructor includes; it throws if the product
        /// has no group or the group has no material.
        /// </summary>
        public bool CanRefreshStereoDefinitionCatalogs => Product.ProductGroup.Material.ProductTypeId == Domain.ComboBoxItems.ProductGroupProductTypes.Cliche;

        public bool ShowExpiredSalesCatalogs
        {
            get
            {
                return _showExpiredSalesCatalogs;
            }
            set
            {
                _showExpiredSalesCatalogs = value;
                // The old list is not refiltered; setting the field to null and then notifying the
                // list property makes bindings read the getter again, which builds a new list with
                // the new flag.
                _salesCatalogRowsEditableListViewModel = null;
                NotifyPropertyChanged(nameof(ShowExpiredSalesCatalogs));
                NotifyPropertyChanged(nameof(SalesCatalogRowsEditableListViewModel));
            }
        }

        public bool ShowExpiredPurchaseCatalogs
        {
            get
            {
                return _showExpiredPurchaseCatalogs;
            }
            set
            {
                _showExpiredPurchaseCatalogs = value;
                _purchaseCatalogsEditableListViewModel = null;
                NotifyPropertyChanged(nameof(ShowExpiredPurchaseCatalogs));
                NotifyPropertyChanged(nameof(PurchaseCatalogsEditableListViewModel));
            }
        }

        public Product Product { get; set; }

        /// <summary>
        /// Each Include string joins navigation names with a dot to load a nested path, for example
        /// Boms followed by each Bom's BomDetail. FirstOrDefault gives null when no product has the
        /// id.
        /// </summary>
        public CatalogsProductEditViewModel(int productId) : base(true)
        {
            Product = DbContext.Products
                                .Include(nameof(Product.Boms)+"."+nameof(Bom.BomDetail))
                                .Include(nameof(Product.MultiBoms))
                                .Include(nameof(Product.ProductSupplierReferences))
                                .Include(nameof(Product.ProductCustomerReferences))
                                .Include(nameof(Product.ProductGroup)+"."+nameof(ProductGroup.Material))
                                .Where(x => x.Id == productId)
                                .FirstOrDefault();
        }

        public void AddSalesCatalog(object param)
        {
            // The new sales row starts with the product's id and its three description fields
            // copied over.
            var model = new Database.SalesCatalogRow()
            {
                ProductId = Product.Id,
                Description1 = Product.Description1,
                Description2 = Product.Description2,
                Description3 = Product.Description3,
            };
            // Reading SalesCatalogRowsEditableListViewModel here builds the list if it has not
            // been built yet, so the add control always receives a list. The window title is
            // passed as a resource key.
            var control = new SalesCatalogRowAdd(editableListViewModel: SalesCatalogRowsEditableListViewModel, model: new SalesCatalogRowModel(model));
            WindowsManager.OpenWindow(new AddWindow(control), "SalesCatalogRows.SalesCatalogRowAdd.Title.Label");
        }

        public void AddPurchaseCatalog(object param)
        {
            // Only ProductId is preset on a new purchase catalog.
            var model = new PurchaseCatalog();
            model.ProductId = Product.Id;
            var control = new PurchaseCatalogAdd(editableListViewModel: PurchaseCatalogsEditableListViewModel, model: new PurchaseCatalogModel(model));
            WindowsManager.OpenWindow(new AddWindow(control), "PurchaseCatalogs.PurchaseCatalogAdd.Title.Label");
        }

        public async Task RefereshStereoDefinitionCatalogs(object param)
        {
            // Uses its own context, opened on the selected connection string and disposed at the
            // end of the method. The saves below therefore go through this context and not through
            // the view model's DbContext.
            using (var dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A supplier with two valid tariffs appears once here and is costed once.
                var supplierIds = await dbContext.StereoDefinitionCatalogs
                                                .Where(x => !x.IsDeleted)
                                                .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today))
                                                .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today))
                                                .Select(x => x.SupplierId)
                                                .Distinct()
                                                .ToListAsync();
                // If no supplier has a tariff valid today, nothing is saved and the list is not
                // refiltered.
                if (!supplierIds.Any())
                {
                    return;
                }

                // Only the first stereo definition of the product is used, loaded with its
                // components and inks for costing.
                var stereoDefinition = await dbContext.StereoDefinitions
                                                     .Where(x => x.ProductId == Product.Id)
                                                     .Include(nameof(StereoDefinition.StereoDefinitionComponents))
                                                     .Include(nameof(StereoDefinition.StereoDefinitionInks))
                                                     .FirstOrDefaultAsync();
                if (stereoDefinition == null)
                {
                    return;
                }

                var purchaseCatalogs = new List<PurchaseCatalog>();
                // Suppliers are costed one at a time: each Task.Run is awaited before the next
                // starts, and all of them share dbContext. Of the returned pair only the catalog
                // is kept, and a null catalog is skipped.
                foreach (var supplierId in supplierIds)
                {
                    var (totalCost, purchaseCatalog) = await Task.Run(() =>
                    {
                        return ERP.Core.Models.StereoDefinitionCatalogModel.GetPurchaseCost(stereoDefinition, supplierId, dbContext);
                    });
                    if (purchaseCatalog != null)
                    {
                        purchaseCatalogs.Add(purchaseCatalog);
                    }
                }
                if (!purchaseCatalogs.Any())
                {
                    return;
                }

                // For each new catalog, the existing non-deleted catalogs with the same stereo
                // definition catalog, supplier and product are loaded with their rows and queued
                // for removal. The new catalog is then queued for insertion, and nothing is
                // written until the single save after the loop.
                foreach (var purchaseCatalog in purchaseCatalogs)
                {
                    var previousPC = await dbContext.PurchaseCatalogs
                                                  .Where(x => x.StereoDefinitionCatalogId == purchaseCatalog.StereoDefinitionCatalogId)
                                                  .Where(x => x.SupplierId == purchaseCatalog.SupplierId)
                                                  .Where(x => x.ProductId == purchaseCatalog.ProductId)
                                                  .Where(x => !x.IsDeleted)
                                                  .Include(nameof(PurchaseCatalog.PurchaseCatalogRows))
                                                  .ToListAsync();                    
                    dbContext.PurchaseCatalogs.RemoveRange(previousPC);
                    dbContext.PurchaseCatalogs.Add(purchaseCatalog);
                }

                await dbContext.SaveChangesAsync();
                // The getter builds the purchase list if needed, and Filter reloads it so the
                // replaced catalogs appear.
                this.PurchaseCatalogsEditableListViewModel.Filter();
            }
        }

        /// <summary>
        /// disposedValue makes repeat calls do nothing. A first call with disposing true stops
        /// ValidatorTimer, disposes and clears both cached lists, and then passes on to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    _salesCatalogRowsEditableListViewModel?.Dispose();
                    _salesCatalogRowsEditableListViewModel = null;
                    _purchaseCatalogsEditableListViewModel?.Dispose();
                    _purchaseCatalogsEditableListViewModel = null;
                }

                disposedValue = true;
                base.Dispose(disposing);
            }
        }
    }
}
