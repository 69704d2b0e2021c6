/*
 * Edits an existing garbage collection row in place and can remove it. The product search and the
 * ProductId setter work as in the add view, pricing the row from the supplier's current purchase
 * catalog when a product is chosen. Edits go straight to Model.Entity, so saving only tells the
 * owning list to refresh. Delete takes the entity out of the parent collection and, when the
 * context tracks it, out of the database context too.
 */
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.GarbageCollectionRows
{
    public class GarbageCollectionRowEditViewModel : BaseEditViewModel<Models.GarbageCollectionRowModel, Database.GarbageCollectionRow>
    {
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    var garbageTypeId = ProductGroupProductTypes.Garbage;
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == garbageTypeId);
                }
                return _productsDynaSearchListViewModel;
            }
        }
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;

        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // Null is stored as 0, which the check below treats like null, so clearing the
                // product skips the price lookup and keeps the old ValuePerUnit.
                Model.Entity.ProductId = value ?? default;

                if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    using (var database = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes a catalog that is not deleted, is valid today by date only, and
                        // matches this product and the parent's supplier. The catalog rows are
                        // loaded with it through Include.
                        var purchaseCatalog = database.PurchaseCatalogs
                            .Include(x => x.PurchaseCatalogRows)
                            .Where(x => !x.IsDeleted)
                            .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DateTime.Today.Date)
                            .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DateTime.Today)
                            .Where(x => x.ProductId == Model.Entity.ProductId)
                            .Where(x => x.SupplierId == _fatherEntity.SupplierId)
                            .FirstOrDefault();

                        if (purchaseCatalog != null)
                        {
                            // Uses the smallest tier quantity that covers the row's Quantity. For
                            // example, tiers 10, 50 and 100 with quantity 30 give the 50 tier's
                            // price, while quantity 200 matches no tier and gives the default
                            // value. Quantity is read as it stands when the product is chosen.
                            Model.Entity.ValuePerUnit =
                            purchaseCatalog.PurchaseCatalogRows
                            .Where(x => !x.IsDeleted && Model.Entity.Quantity <= x.Quantity)
                            .OrderBy(x => x.Quantity)
                            .Select(x => x.ValuePerUnit)
                            .FirstOrDefault() ?? default;
                        }
                    }
                }
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private Database.GarbageCollection _fatherEntity;

        public GarbageCollectionRowEditViewModel(BaseInnerEditableListViewModel<Models.GarbageCollectionRowModel, Database.GarbageCollectionRow> innerEditableList, Models.GarbageCollectionRowModel model, Database.GarbageCollection fatherEntity) : base(innerEditableList, model)
        {
            Model = model;
            _fatherEntity = fatherEntity;
        }

        public override async Task<bool> SaveAsync()
        {
            // No copying is needed because the bound properties already changed Model.Entity. This
            // only raises the notice so the list redraws, and it always returns true.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // DbSet.Remove throws for an entity the context does not track, so a detached row is
            // only dropped from the collection. A tracked row is also marked for deletion in the
            // context.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.GarbageCollectionRows.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
    }
}
