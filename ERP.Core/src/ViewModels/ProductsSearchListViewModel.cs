/*
 * Drives a product search list. InitializeViewModel builds a query over DbContext.Products with
 * eager-loaded related data, default filters and sortable columns, then hands it to a paginator.
 * GuestDefaultWhereExpressions narrows rows by the session user's role; it is built once and then
 * cached. The filter view model calls back into Filter when it needs a refresh. OpenWindow and Add
 * both choose which window to open from the product type of the product group's material, so they
 * rely on ProductGroup.Material being loaded.
 */
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class ProductsSearchListViewModel : BaseSearchListViewModel<ProductModel, Product>
    {
        #region Fields

        /// <summary>
        /// Backing field for BaseFilterModel; it stays null until the getter first creates it.
        /// </summary>
        private ProductFilterModel _baseFilterModel;

        #endregion Fields



        #region Properties

        /// <summary>
        /// The getter creates an empty filter model on first read, so readers never get null.
        /// Assigning null is allowed: the next read simply builds a fresh one. The setter raises
        /// change notification so bound views pick up the replacement.
        /// </summary>
        public ProductFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new ProductFilterModel();
                }

                return _baseFilterModel;
            }

            set
            {
                _baseFilterModel = value;

                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        /// <summary>
        /// Returns a new list on every read, so a caller that changes it does not affect later
        /// reads. Each entry is a fully qualified user control type name held as a string.
        /// </summary>
        public override List<string> MenuItems => new List<string>
        {
             "ERP.Core.UserControls.Products.ProductsEditableList",
             "ERP.Core.UserControls.ProductsView.ProductsViewList"
        };

        #endregion Properties



        #region Constructors

        public ProductsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public ProductsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        #endregion Constructors



        #region Override Methods

        /// <summary>
        /// Cache for FilterViewModel, filled on first access of that property.
        /// </summary>
        public BaseFilterViewModel<ProductModel, Product> _filterViewModel;

        public override BaseFilterViewModel<ProductModel, Product> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null) 
                {
                    // The lambda delays the call, so Filter runs on this view model each time the
                    // filter view model invokes the callback, not during construction.
                    _filterViewModel = new ProductsFilterViewModel(() => Filter());
                }
                return _filterViewModel;
            }
        }


        /// <summary>
        /// Built on the first read and then kept, so role predicates reflect the session user at
        /// that moment. Customer id sets are also captured then.
        /// </summary>
        private List<System.Linq.Expressions.Expression<Func<Product, bool>>> _guestDefaultWhereExpressions;
        public override List<System.Linq.Expressions.Expression<Func<Product, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                if (_guestDefaultWhereExpressions == null)
                {
                    _guestDefaultWhereExpressions = new List<System.Linq.Expressions.Expression<Func<Product, bool>>>();
                    var user = SessionHandler.GetUserType();
                    // With no session user type, an always-false predicate is added, so this role
                    // filter matches no product at all.
                    if (user == null)
                    {
                        _guestDefaultWhereExpressions.Add(x => false);
                    }
                    else
                    {
                        // Sales agents see products linked to customers where they are first or
                        // second agent. The customer ids are loaded into memory once. A product
                        // matches when at least one of its non-deleted customer references points
                        // to one of them. Example: agent 7 serves customers 3 and 9. A product
                        // with a live reference to 9 matches. A product whose only reference, to
                        // 3, is deleted does not.
                        if (user is SalesAgent agent)
                        {
                            var customerIds = new HashSet<int>(DbContext.Customers
                                .Where(x => x.SalesAgentId == agent.Id || x.SalesAgent2Id == agent.Id)
                                .Select(x => x.Id));
                            _guestDefaultWhereExpressions.Add(entity => entity.ProductCustomerReferences.Where(x => !x.IsDeleted).Select(x => x.CustomerId).Intersect(customerIds).Any());
                        }
                        // Same rule as for sales agents, but a customer counts when this
                        // commercial holds any of its three commercial slots.
                        if (user is Commercial commercial)
                        {
                            var customerIds = new HashSet<int>(DbContext.Customers
                                .Where(x => x.CommercialId == commercial.Id || x.Commercial2Id == commercial.Id || x.Commercial3Id == commercial.Id)
                                .Select(x => x.Id));
                            _guestDefaultWhereExpressions.Add(entity => entity.ProductCustomerReferences.Where(x => !x.IsDeleted).Select(x => x.CustomerId).Intersect(customerIds).Any());
                        }
                        if (user is Customer customer)
                        {
                            // A customer sees only products with a non-deleted reference to its
                            // own id; no extra database lookup is needed.
                            _guestDefaultWhereExpressions.Add(entity => entity.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == customer.Id).Any());
                        }
                    }
                }
                return _guestDefaultWhereExpressions;
            }
        }


        /// <summary>
        /// Must set the: <para />
        /// * The <see cref="Paginator" /> object. <para />
        /// * The <see cref="FilterViewModel" /> object. <para />
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Navigation paths loaded with each page. Dotted entries load nested data: the group's
            // material, and the supplier of each supplier reference. The material path is what
            // OpenWindow and Add read to pick a window.
            var includePropertiesList = new List<string> 
            {
                nameof(Product.Certification),
                nameof(Product.ProductGroup),
                $"{nameof(Product.ProductGroup)}.{nameof(ProductGroup.Material)}",
                nameof(Product.ProductCategory),
                $"{nameof(Product.MainMeasureUnit)}",
                $"{nameof(Product.AlternativeMeasureUnit)}",
                $"{nameof(Product.ProductStatus)}",
                $"{nameof(Product.Quality)}",
                $"{nameof(Product.ProductCustomerReferences)}",
                $"{nameof(Product.ProductSupplierReferences)}.{nameof(ProductSupplierReference.Supplier)}"
            };
            
            IQueryBuilder<Product> queryBuilder = new QueryBuilder<Product>(DbContext.Products, includes: includePropertiesList);

            // An always-true predicate goes in first, so the list has an entry even when the group
            // restriction below is skipped.
            queryBuilder.DefaultWhereExpressions.Add((entity) => true);
            var userProductGroups = AuthenticationHelper.GetUserProductGroups();
            // An empty group list means no group restriction, not zero rows. A non-empty list
            // limits results to products whose ProductGroupId is in it.
            if (userProductGroups.Any())
            {
                queryBuilder.DefaultWhereExpressions.Add((entity) => userProductGroups.Contains(entity.ProductGroupId));
            }

            // Only Description1 is given an explicit ascending direction. Dimension1 and
            // ConaiWeight sort by their string form, so for example 10 comes before 9.
            var sortableFieldsList = new List<Domain.Components.Sorter.SortableField<Product>>
            {
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ProductGroup.Description),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ProductCategory.Description),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Code),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ExternalCode),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Description1, Domain.Components.Sorter.SortDirection.Ascending),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Description2),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Description3),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Dimension1.ToString()),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.MainMeasureUnit.Description),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.AlternativeMeasureUnit.Description),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ReOrderQuantity),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.AlarmStock),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.MinimumStock),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.OptimalProductionQuantity),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ConaiId),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ConaiWeight.ToString()),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.ProductStatus.Description),
                new Domain.Components.Sorter.SortableField<Product>(entity => entity.Quality.Code),
            };

            Sorter<Product> sorter = new Sorter<Product>(sortableFieldsList);
            // Replaces any earlier paginator every time this method runs.
            Paginator = new Paginator<Product>(queryBuilder, sorter: sorter);
        }
        
        /// <summary>
        /// Wraps each loaded entity in a ProductModel for display.
        /// </summary>
        public override ProductModel ModelBuilder(Product entity)
        {
            return new ProductModel(entity);
        }

        public override void OpenWindow(ProductModel model)
        {
            // An explicit model wins; otherwise the current selection is used. With neither,
            // nothing opens.
            model = model ?? SelectedModel;

            if (model != null)
            {
                int clicheId = ProductGroupProductTypes.Cliche;
                int cutterId = ProductGroupProductTypes.Cutter;
                int corrugatedSheetId = ProductGroupProductTypes.CorrugatedSheet;
                int finishedGoodsId = ProductGroupProductTypes.FinishedGood;
                int stockId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

                // A finished good opens its BOM rather than the product form. The lookup uses a
                // separate short-lived context on the selected connection string and takes the
                // first non-deleted BOM for this product id. If none exists, no window opens.
                if(model.Entity.ProductGroup.Material.ProductTypeId == finishedGoodsId) 
                {
                    using (ERP.Database.ErpDatabaseContainer erpDatabaseContainer = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Encontrar a BOM associada a este produto (produto descritivo)
                        var productBom = erpDatabaseContainer.Boms.FirstOrDefault(x => x.IsDeleted == false && x.ProductId == model.Entity.Id);

                        // Se encontrou BOM, abre a janela de edição da BOM
                        if (productBom != null)
                        {
                            // Both the BOM id and its type are passed so the BOM list view model
                            // can open the matching edit window.
                            ERP.Core.ViewModels.BomsViews.BomsViewListViewModel.OpenEditWindow(productBom.Id, productBom.Type);
                        }
                    }
                }
                else
                {
                    // Every other product type opens the product edit window by product id.
                    ProductsEditableListViewModel.OpenEditWindow(model.Entity.Id);
                }
            }
        }

        public override async void Add()
        {
            // Get model based on the currently selected row, or use the first row as a fallback
            var model = SelectedModel ?? ModelsList?.FirstOrDefault();
            int clicheId = ProductGroupProductTypes.Cliche;
            int cutterId = ProductGroupProductTypes.Cutter;

            if (model != null)
            {
                // Create a new product model based on the currently selected group and type
                var newProductModel = new ProductModel(new Product())
                {
                    ProductGroupId = model.Entity.ProductGroupId,
                    Entity = { ProductCategoryId = model.Entity.ProductCategoryId }
                };

                // BeforeAdd is invoked without a null check, so it must be assigned before Add
                // runs. It runs after group and category are copied, so a subscriber can override
                // them.
                BeforeAdd.Invoke(newProductModel);

                DynaWindow addProductWindow;
                // Cutters get the tool form. Cliches get the stereo definition form with the
                // printing mode from the new model's stereo definition. Any other type gets the
                // catalogs form.
                if (model.Entity.ProductGroup.Material.ProductTypeId == cutterId)
                {
                    addProductWindow = new AddWindow(new ToolProductAdd(null, newProductModel), false);
                }
                else if (model.Entity.ProductGroup.Material.ProductTypeId == clicheId)
                {
                    addProductWindow = new AddWindow(new StereoDefinitionProductAdd(null, newProductModel, newProductModel.StereoDefinitionModel.Entity.PrintingMode), false);
                }
                else
                {
                    addProductWindow = new AddWindow(new ProductWithCatalogsAdd(null, newProductModel), false);
                }
                addProductWindow.WindowState = WindowState.Maximized;
                // Manual sizing keeps the maximized window from shrinking to fit its content.
                addProductWindow.SizeToContent = SizeToContent.Manual;
                // The dialog is owned by this view model's Window. The callback reports the new
                // entity's id to AfterAdd, if AfterAdd is assigned.
                WindowsManager.OpenWindowDialog(addProductWindow, Window, "Products.ProductAdd.Title.Label", () =>
                {
                    AfterAdd?.Invoke(newProductModel.Entity.Id);
                });
            }
            else
            {
                // With no template row, the product starts empty, and only BeforeAdd can preset
                // its group.
                var newProductModel = new ProductModel(new Product());
                DynaWindow addProductWindow = null;
                BeforeAdd.Invoke(newProductModel);

                // When BeforeAdd set a group, that group's material is loaded untracked from a
                // separate context to pick the same form as in the branch above.
                if (!newProductModel.ProductGroupId.IsNullOrZero())
                {
                    using (ERP.Database.ErpDatabaseContainer erpDatabaseContainer = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productGroup = erpDatabaseContainer.ProductGroups.Include(nameof(Material)).Where(x => x.Id == newProductModel.ProductGroupId).AsNoTracking().FirstOrDefault();
                        if (productGroup.Material.ProductTypeId == cutterId)
                        {
                            addProductWindow = new AddWindow(new ToolProductAdd(null, newProductModel), false);
                        }
                        else if (productGroup.Material.ProductTypeId == clicheId)
                        {
                            addProductWindow = new AddWindow(new StereoDefinitionProductAdd(null, newProductModel, newProductModel.StereoDefinitionModel.Entity.PrintingMode), false);
                        }
                        else
                        {
                            addProductWindow = new AddWindow(new ProductWithCatalogsAdd(null, newProductModel), false);
                        }
                    }
                }
                else
                {
                    // Without a group there is no product type to go on, so the catalogs form is
                    // used.
                    addProductWindow = new AddWindow(new ProductWithCatalogsAdd(null, newProductModel), false);
                }
                addProductWindow.WindowState = WindowState.Maximized;
                addProductWindow.SizeToContent = SizeToContent.Manual;
                WindowsManager.OpenWindowDialog(addProductWindow, Window, "Products.ProductAdd.Title.Label", () =>
                {
                    AfterAdd?.Invoke(newProductModel.Entity.Id);
                });
            }
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // A new search list control is built on each call, bound to this view model as its
            // data context, and wrapped in its own window.
            ProductsSearchList productsSearchList = new ProductsSearchList
            {
                DataContext = this,
            };

            SearchListWindow searchListWindow = new SearchListWindow(productsSearchList);
            return searchListWindow;
        }

        #endregion Override Methods


        #region IDisposable Region

        private bool disposedValue;

        /// <summary>
        /// Base disposal runs on every call. The flag only records that disposal has happened at
        /// least once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion IDisposable Region
    }
}
