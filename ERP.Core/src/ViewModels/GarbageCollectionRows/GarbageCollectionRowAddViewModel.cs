/*
 * Adds a new garbage collection row to the parent's in-memory row collection. Choosing a product
 * through the search list, which offers only garbage-type products, sets ProductId. Its setter
 * looks up the current purchase catalog for that product from the parent's supplier and copies a
 * unit price into the row. Saving only attaches the row to the parent collection and refreshes the
 * list.
 */
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.GarbageCollectionRows
{
    public class GarbageCollectionRowAddViewModel : BaseAddViewModel<Models.GarbageCollectionRowModel, Database.GarbageCollectionRow>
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
                // A null value is stored as 0, which the check below treats like null. Clearing
                // the product therefore skips the lookup and leaves ValuePerUnit unchanged.
                Model.Entity.ProductId = value ?? default;

                if (!((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    using (var database = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes a catalog that is not deleted, is in force today (comparing dates
                        // only) and matches the product and the parent's supplier. If several
                        // match, FirstOrDefault takes whichever the database returns first.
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
                            // Picks the row with the smallest quantity that still covers the row's
                            // Quantity. With tiers 10, 50 and 100 and a quantity of 30, the 50
                            // tier's price is used. With 200, no tier fits and the price becomes
                            // the default value. If no catalog is found, the price is left as it
                            // was.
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

        Database.GarbageCollection _fatherEntity;

        public GarbageCollectionRowAddViewModel(BaseInnerEditableListViewModel<Models.GarbageCollectionRowModel, Database.GarbageCollectionRow> innerEditableList, Models.GarbageCollectionRowModel model, Database.GarbageCollection fatherEntity) : base(innerEditableList, model)
        {
            _fatherEntity = fatherEntity;
        }

        public override async Task<bool> SaveAsync()
        {
            // Only the parent collection changes here and nothing is written to the database. The
            // method runs without awaiting and always reports success.
            SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }
    }
}
