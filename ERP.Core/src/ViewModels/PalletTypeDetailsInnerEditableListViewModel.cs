/*
 * Manages the ordered pallet type details of one pallet type, together with the row view models
 * that edit each detail. The list view model works directly on the parent's entity collection.
 * Adding appends a new entity. Deleting removes the entity and, for stored entities, also removes
 * it from the database context. Moving up or down swaps an entity with its neighbour and then
 * renumbers Sequence from zero. Each row view model lets the user pick a product group and a
 * product, both limited to the pallet product type. The chosen product id is written to the row's
 * entity, while the group id stays on the row view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel used to manage the PalletTypeDetails that are displayed in each palletType.
    /// </summary>
    public class PalletTypeDetailsInnerEditableListViewModel : BaseInnerEditableListViewModel<PalletTypeDetailModel, PalletTypeDetail>
    {
        #region Fields
        private DelegateCommand _moveUpCommand;
        private DelegateCommand _moveDownCommand;

        private ObservableCollection<PalletTypeDetailCollectionItemViewModel> _palletTypeDetailsCollectionItemViewModels;
        #endregion

        #region Properties
        /// <summary>
        /// Both move commands are created on first read and are always enabled. The bounds are
        /// checked inside MoveUp and MoveDown instead, so a move at either end of the list changes
        /// nothing.
        /// </summary>
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand is null)
                {
                    _moveUpCommand = new DelegateCommand(param => MoveUp(param as PalletTypeDetailModel), param => CanMoveUp());
                }

                return _moveUpCommand;
            }
        }

        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand is null)
                {
                    _moveDownCommand = new DelegateCommand(param => MoveDown(param as PalletTypeDetailModel), param => CanMoveDown());
                }
                return _moveDownCommand;
            }
        }

        private bool CanMoveUp()
        {
            return true;
        }

        /// <summary>
        /// Finds the model's entity in FatherCollection, then calls Move(newIndex, _index), which
        /// takes the preceding entity and puts it at the model's position, swapping the two. For
        /// [A, B, C] with B selected, _index is 1 and Move(0, 1) gives [B, A, C].
        /// </summary>
        private void MoveUp(PalletTypeDetailModel model)
        {
            var _index = 0;
            var index = 0;
            foreach (var palletType in FatherCollection)
            {
                if (palletType == model.Entity) _index = index;
                index++;
            }
            if (_index > 0)
            {
                var newIndex = _index - 1;
                FatherCollection.Move(newIndex, _index);
            }
            // Sequence is renumbered from 0 in collection order after every move, so it mirrors
            // the list position: [B, A, C] becomes B=0, A=1, C=2.
            index = 0;
            foreach (var palletType in FatherCollection)
            {
                palletType.Sequence = index;
                index++;
            }


            NotifyPropertyChanged(nameof(ModelsList));
        }

        private bool CanMoveDown()
        {
            return true;
        }

        /// <summary>
        /// Mirror of MoveUp: Move(_index + 1, _index) brings the following entity to the model's
        /// position. For [A, B, C] with B selected, Move(2, 1) gives [A, C, B]. The last entity
        /// stays put because _index equals Count - 1.
        /// </summary>
        private void MoveDown(PalletTypeDetailModel model)
        {
            var _index = 0;
            var index = 0;
            foreach (var palletType in FatherCollection)
            {
                if (palletType == model.Entity) _index = index;
                index++;
            }
            if (_index < FatherCollection.Count - 1)
            {
                var newIndex = _index + 1;
                FatherCollection.Move(newIndex, _index);
            }
            index = 0;
            foreach (var palletType in FatherCollection)
            {
                palletType.Sequence = index;
                index++;
            }

            NotifyPropertyChanged(nameof(ModelsList));
        }

        public ObservableCollection<PalletTypeDetailCollectionItemViewModel> PalletTypeDetailsCollectionItemViewModels
        {
            get
            {
                // Built from ModelsList on first read, with one row per model and this list view
                // model as each row's parent. Add and Delete keep it in step, but the move methods
                // reorder only FatherCollection.
                if (_palletTypeDetailsCollectionItemViewModels is null)
                {
                    _palletTypeDetailsCollectionItemViewModels = new ObservableCollection<PalletTypeDetailCollectionItemViewModel>(ModelsList.Select(x => new PalletTypeDetailCollectionItemViewModel(x, Window, DbContext, this)));
                }

                return _palletTypeDetailsCollectionItemViewModels;
            }
        }
        #endregion

        #region Constructors
        public PalletTypeDetailsInnerEditableListViewModel(ObservableCollection<PalletTypeDetail> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext) { }
        #endregion

        #region Methods

        public override PalletTypeDetailModel ModelBuilder(PalletTypeDetail entity)
            => new PalletTypeDetailModel(entity);

        public override void Add(object param)
        {
            // Create the model that is going to be added to the collection
            var entity = new PalletTypeDetail();
            var model = new PalletTypeDetailModel(entity);

            // Add the model to the collections
            FatherCollection.Add(entity);
            
            // An unbuilt row collection is left alone here, because its getter builds it from
            // ModelsList on first read.
            if(_palletTypeDetailsCollectionItemViewModels != null)
            {
                PalletTypeDetailsCollectionItemViewModels.Add(new PalletTypeDetailCollectionItemViewModel(model, Window, DbContext, this)); 
            }
            NotifyPropertyChanged(nameof(ModelsList));
        }

        public override void Edit(PalletTypeDetailModel model) { }

        public override void Delete(PalletTypeDetailModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Entities flagged as new are only dropped from the collection. All other entities are
            // also removed from the context's PalletTypeDetail set, so the deletion is tracked by
            // the context.
            if (!model.Entity.IsNew)
            {
                DbContext.Set<PalletTypeDetail>().Remove(model.Entity);
            }

            // Remove the ViewModel in charge in this dialog
            PalletTypeDetailsCollectionItemViewModels.Remove(PalletTypeDetailsCollectionItemViewModels.First(x=> x.Model == model));

            NotifyPropertyChanged(nameof(ModelsList));
        }
        #endregion
    }

    /// <summary>
    /// Row view model for one pallet type detail. It keeps the product group choice, which is not
    /// stored on the entity, next to the entity's product.
    /// </summary>
    public class PalletTypeDetailCollectionItemViewModel : BaseCollectionItemViewModel<PalletTypeDetailModel, PalletTypeDetail>
    {
        #region Properties
        #region Pallet Type
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Instance the viewModel
                if (_productGroupsProductCategoriesViewModel is null)
                {
                    // The group id is read from and written to ProductGroupId on this row, and no
                    // category accessors are passed. A cleared product (null) is stored on the
                    // entity as 0 through GetValueOrDefault.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        (value) => ProductGroupId = value,
                        () => ProductGroupId,
                        null,
                        null,
                        (value) => Model.Entity.ProductId = value.GetValueOrDefault(),
                        () => Model.Entity.ProductId,
                        productCategoryEnabled: false);

                    // Load the product Group and Product of type PALLET
                    var palletProductType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    // Both search lists are narrowed to the pallet product type id read from
                    // application settings, so only pallet groups and products can be chosen.
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductType);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductType);
                }

                // Return the ViewModel
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Queried from the context on every read. It is null when ProductGroupId is null or
        /// matches no group.
        /// </summary>
        public ProductGroup ProductGroup => DbContext.ProductGroups.Where(x => x.Id == ProductGroupId).FirstOrDefault();

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get => _productGroupId;
            // Raises ProductGroup as well, so the derived group is queried again. Reading the
            // picker property here builds the picker if it does not exist yet, then tells it the
            // id changed.
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
                NotifyPropertyChanged(nameof(ProductGroup));

                ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        #endregion
        #endregion

        #region Constructors
        public PalletTypeDetailCollectionItemViewModel(PalletTypeDetailModel model, DynaWindow window, ErpDatabaseContainer dbContext, PalletTypeDetailsInnerEditableListViewModel palletTypeDetailsInnerEditableListViewModel) : base(model, window, dbContext, palletTypeDetailsInnerEditableListViewModel)
        { }
        #endregion
    }
}
