/*
 * Backs the form that edits an existing purchase quote row, with the same lazily built product
 * search, group, closing-code and measure-unit lists as the add form. Here ProductGroupId is a
 * plain stored value that changes only when a caller sets it or a product is chosen, and each
 * change is also announced on the group/category selector. Saving only raises a refresh notice
 * because the entity is edited in place. Delete removes the row from the parent collection and
 * from the Entity Framework context. A notes view model is built lazily, with a callback that
 * keeps NotesCount current.
 */
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Database;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using MaterialDesignThemes.Wpf;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuoteRowEditViewModel : BaseEditViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow>
    {
        #region Variáveis

        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private Dictionary<int, string> _closingCodeComboItems;
        private Dictionary<int, string> _measureUnitsComboItems;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private int? _productGroupId;
        private NotesViewModel<PurchaseQuoteRow, PurchaseQuoteRowModel> _notesViewModelDataContext;

        #endregion

        #region Propriedades

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built once with the row's product already selected. Its filter reads
                    // ProductGroupId each time the query is built, so it follows later group
                    // changes.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroupId == ProductGroupId);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                // Loaded once from non-deleted groups as a map from Id to "Code - Description".
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productGroupComboItems;
            }
        }

        public Dictionary<int, string> ClosingCodeComboItems
        {
            get
            {
                if (_closingCodeComboItems == null)
                {
                    // Loaded once in the same way, for non-deleted closing codes.
                    using (var closingCodeModel = new ClosingCodeModel())
                    {
                        _closingCodeComboItems = closingCodeModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _closingCodeComboItems;
            }
        }

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                // Reloaded on the next read after the ProductId setter sets this cache to null.
                if (_measureUnitsComboItems == null)
                {
                    using (var measureUnitModel = new MeasureUnitModel())
                    {
                        // A chosen product limits the list to its main and alternative units.
                        // Without one, all non-deleted units appear.
                        if (Model != null && Model.Product != null)
                        {
                            var mainMU = Model.Product.MainMeasureUnitId;
                            var altMU = Model.Product.AlternativeMeasureUnitId;

                            _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == altMU || x.Id == mainMU)).Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? "")).ToDictionary(x => x.Key, x => x.Value);

                            return _measureUnitsComboItems;
                        }

                        _measureUnitsComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new KeyValuePair<int, string>(x.Id, x.Code ?? "")).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if(_productGroupsProductCategoriesViewModel == null)
                {
                    // Here the group callbacks pass null through unchanged, while an unset product
                    // is still reported as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(value => ProductGroupId = value, () => ProductGroupId, null, null, value => ProductId = value, () => ProductId ?? default);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        public int? ProductGroupId
        {
            get
            {
                // Returns only the stored value, which is not derived from the product on read.
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
                // The selector reads the group through its getter callback, so it is notified in
                // order to pull the new value.
                ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? ProductId
        {
            get => Model.ProductId;
            set
            {
                // A null product is stored as 0.
                Model.ProductId = value ?? default;

                // For a real product, the row takes that product's group and main measure unit.
                if (!MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    ProductGroupId = Model.Product.ProductGroupId;
                    Model.Entity.InvoiceMeasureUnitId = Model.Product.MainMeasureUnitId;
                    ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
                    NotifyPropertyChanged(nameof(ProductGroupId));
                }

                // Clearing the cache and notifying makes the unit combo reload for the new
                // product.
                _measureUnitsComboItems = null;
                NotifyPropertyChanged(nameof(MeasureUnitsComboItems));
                Model.NotifyPropertyChanged(nameof(Model.Product));

                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        #endregion

        #region Métodos

        public PurchaseQuoteRowEditViewModel(BaseInnerEditableListViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow> innerEditableListViewModel, PurchaseQuoteRowModel model) : base(innerEditableListViewModel, model)
        {
            // Runs after the base constructor has finished.
            InitializeViewModel();
        }

        /// <summary>
        /// The row entity was edited in place, so only ModelsList is announced. Unlike Delete, this
        /// does not reset the parent's row view models. Always returns true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        public override void Delete()
        {
            // The row leaves the parent's collection first, and then the context is updated.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A row already stored in the database is marked for deletion, so it is removed when
            // the context is saved. A new row was never stored, so it is only detached and the
            // context will not insert it.
            if (!Model.Entity.IsNew)
            {
                SourceInnerEditableListViewModel.DbContext.Set<PurchaseQuoteRow>().Remove(Model.Entity);
            }
            else
            {
                SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = EntityState.Detached;
            }
            // Announcing ModelsList and nulling the parent's row view model list makes the parent
            // rebuild its rows without the deleted one.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            (SourceInnerEditableListViewModel as PurchaseQuoteRowsInnerEditableListViewModel).PurchaseQuoteRowCollectionItemsViewModel = null;
        }

        #endregion

        public override NotesViewModel<PurchaseQuoteRow, PurchaseQuoteRowModel> NotesViewModelDataContext
        {
            get
            {
                if (_notesViewModelDataContext == null)
                {
                    // Built once over the parent's DbContext. The callback copies each count the
                    // notes view model reports into NotesCount.
                    _notesViewModelDataContext = new NotesViewModel<PurchaseQuoteRow, PurchaseQuoteRowModel>(SourceInnerEditableListViewModel.DbContext.NoteUsages, SourceInnerEditableListViewModel.DbContext.Notes, Model, false, count => NotesCount = count);
                }
                return _notesViewModelDataContext;
            }
        }
    }
}
