/*
 * Wraps one production order row routing material entity and holds two view models used to choose
 * a product for it: an editable product group list and a product search list. Both view models are
 * created lazily on first access and can be replaced through their setters. When the constructor
 * receives an entity that references a product, it makes sure the product is loaded and seeds the
 * search filter with that product's group. Reads use short-lived contexts and return untracked
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// This  is a MOD representing Production Order Row Routing Materials. Inherits from base model.
    /// </summary>
    public class ProductionOrderRowRoutingMaterialModel : BaseModel<ProductionOrderRowRoutingMaterial, IGenericTable<ITableField>>
    {
        #region Variables, Properties and Indexers
        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel;
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            // Created on first read with the constructor argument false, then reused until the
            // setter replaces it.
            get { _productGroupsEditableListViewModel = _productGroupsEditableListViewModel ?? new ProductGroupsEditableListViewModel(false); return _productGroupsEditableListViewModel; }
            set { _productGroupsEditableListViewModel = value; }
        }
        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            // Created on first read; the constructor below reaches it through this getter, so it
            // exists whenever a product is set.
            get { _productsSearchListViewModel = _productsSearchListViewModel ?? new ProductsSearchListViewModel(); return _productsSearchListViewModel; }
            set
            {
                _productsSearchListViewModel = value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves the base model in its default state, with no product lookup and no search filter
        /// seeding.
        /// </summary>
        public ProductionOrderRowRoutingMaterialModel()
        {
        }

        /// <summary>
        /// A null entity becomes a new material whose ProductId is 0, so the product block is
        /// skipped.
        /// </summary>
        public ProductionOrderRowRoutingMaterialModel(ProductionOrderRowRoutingMaterial entity = null) : base(entity ?? new ProductionOrderRowRoutingMaterial())
        {
            if (Entity.ProductId != 0)
            {
                // The product is fetched only when the navigation is not already loaded. It comes
                // from the shared App.DatabaseContext, and First throws if no product has that id.
                if(Entity.Product == null)
                {
                    Entity.Product = App.DatabaseContext.Products.Where(x => x.Id == Entity.ProductId).First() ;
                }
                // Pre-filters the product search to the selected product's group. For example, a
                // product in group 12 makes the search start on group 12.
                ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.ProductGroupId = this.Entity.Product.ProductGroupId;
            }
        }
        #endregion
        #region Functions


        /// <summary>
        /// Applies each include path in order, reads without tracking, and returns null when the id
        /// is not found.
        /// </summary>
        public override ProductionOrderRowRoutingMaterial GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowRoutingMaterial> productionOrderRowRoutingMaterials = dbContext.ProductionOrderRowRoutingMaterials;
                if (defaultIncludes != null) foreach (var include in defaultIncludes) productionOrderRowRoutingMaterials = productionOrderRowRoutingMaterials.Include(include);
                return productionOrderRowRoutingMaterials.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<ProductionOrderRowRoutingMaterial> GetEntities(Expression<Func<ProductionOrderRowRoutingMaterial, bool>> predicate
            , IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductionOrderRowRoutingMaterial> productionOrderRowRoutingMaterials = dbContext.ProductionOrderRowRoutingMaterials;
                if (defaultIncludes != null) foreach (var include in defaultIncludes) productionOrderRowRoutingMaterials = productionOrderRowRoutingMaterials.Include(include);
                // ToList materializes the results before the context is disposed, so callers can
                // enumerate them after the using block ends.
                return productionOrderRowRoutingMaterials.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductionOrderRowRoutingMaterial Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override ProductionOrderRowRoutingMaterial Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ProductionOrderRowRoutingMaterial Duplicate(ProductionOrderRowRoutingMaterial entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
