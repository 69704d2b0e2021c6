/*
 * Edits a product's cost centers and keeps three lists aligned: the entity collection passed in,
 * the base ModelsList, and a lazily built collection of row view models. Add appends a blank
 * entity, and Delete removes the entity from the collection, from the context if it is tracked,
 * and removes the matching row. Each change ends with a ModelsList notification.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ProductCostCenters
{
    public class ProductCostCentersInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductCostCenterModel, ProductCostCenter>
    {
        private ProductModel _productModel;

        public ProductModel ProductModel
        {
            get => _productModel;
            set
            {
                _productModel = value;
                NotifyPropertyChanged(nameof(ProductModel));
            }
        }
        private ObservableCollection<ProductCostCentersCollectionItemViewModel> _ProductCostCentersCollectionItemViewModels;
        public ObservableCollection<ProductCostCentersCollectionItemViewModel> ProductCostCentersCollectionItemViewModels
        {
            get
            {
                if (_ProductCostCentersCollectionItemViewModels == null)
                {
                    // Rows are built from ModelsList the first time they are read, each sharing
                    // this list's window and context.
                    _ProductCostCentersCollectionItemViewModels = new ObservableCollection<ProductCostCentersCollectionItemViewModel>(ModelsList.Select(x => new ProductCostCentersCollectionItemViewModel(x, Window, DbContext, this)));
                }
                return _ProductCostCentersCollectionItemViewModels;
            }
        }
        public ProductCostCentersInnerEditableListViewModel(ProductModel productModel, ObservableCollection<ProductCostCenter> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            ProductModel = productModel;
        }

        public override void Add(object param)
        {
            // The new entity starts empty; its cost center is chosen afterwards through the row's
            // search.
            var productCostCenter = new ProductCostCenter();
            var productCostCenterModel = new ProductCostCenterModel(productCostCenter);
            FatherCollection.Add(productCostCenter);
            // The row is added by hand only if the rows already exist; otherwise the first read
            // builds them from ModelsList.
            if(_ProductCostCentersCollectionItemViewModels != null)
            {
                ProductCostCentersCollectionItemViewModels.Add(new ProductCostCentersCollectionItemViewModel(productCostCenterModel, Window, DbContext, this));
            }
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Delete(ProductCostCenterModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A Detached entity has no row in the database, so removing it from the collection is
            // enough.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                DbContext.ProductCostCenters.Remove(model.Entity);
            }
            // Reading the property builds the rows if they do not exist yet; the row is found by
            // model reference, and First throws InvalidOperationException when no row holds this
            // model.
            ProductCostCentersCollectionItemViewModels.Remove(ProductCostCentersCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(ProductCostCenterModel model)
        {

        }

        public override ProductCostCenterModel ModelBuilder(ProductCostCenter entity)
        {
            return new ProductCostCenterModel(entity);
        }
    }
}
