/*
 * Backs an inline-edited list of product category discounts held in a parent-owned collection. New
 * discounts are appended empty. A deleted discount leaves the collection and, when the shared
 * context tracks it, the context's set too. The product category combo source is loaded once and
 * dropped on dispose.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.ProductCategoryDiscounts
{
    public class ProductCategoryDiscountsInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductCategoryDiscountModel, ProductCategoryDiscount>
    {
        #region NEEDS TO BE DISPOSED
        private Dictionary<int, string> _productCategoryComboItems;
        #endregion

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems is null)
                {
                    using var productCategoryModel = new ProductCategoryModel();
                    // Keys are non-deleted category Ids and labels join code and description; for
                    // example, code A1 with description Tools gives "A1 - Tools".
                    _productCategoryComboItems = productCategoryModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _productCategoryComboItems;
            }
        }
        public ProductCategoryDiscountsInnerEditableListViewModel(ObservableCollection<ProductCategoryDiscount> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }

        public override void Add(object param)
        {
            var newUserComponent = new ProductCategoryDiscount();
            FatherCollection.Add(newUserComponent);
            NotifyPropertyChanged("ModelsList");
        }

        public override void Edit(ProductCategoryDiscountModel model) { }

        public override void Delete(ProductCategoryDiscountModel model)
        {
            FatherCollection.Remove(model.Entity);
            // A Detached discount is only removed from the collection; a tracked one is also
            // removed from the set so that saving deletes it.
            if (DbContext.Entry(model.Entity).State != EntityState.Detached)
            {
                DbContext.Set<ProductCategoryDiscount>().Remove(model.Entity);
            }
            NotifyPropertyChanged("ModelsList");
        }

        #region DISPOSABLE

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The base is disposed first on every call, but the cache is cleared only on the first
        /// call with disposing set. disposedValue is set even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productCategoryComboItems is not null)
                    {
                        _productCategoryComboItems = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion

        #endregion

        public override ProductCategoryDiscountModel ModelBuilder(ProductCategoryDiscount entity)
        {
            return new ProductCategoryDiscountModel(entity);
        }
    }
}
