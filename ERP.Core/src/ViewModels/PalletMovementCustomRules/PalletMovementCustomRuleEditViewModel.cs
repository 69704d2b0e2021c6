/*
 * Edits one pallet movement custom rule that lives in a parent list's in-memory collection. Its
 * ProductGroupId and ProductId properties are handed as setter and getter callbacks to a lazily
 * created ProductGroupsProductCategoriesViewModel, so picks made in that child flow back here, and
 * ProductId is stored directly on Model.Entity. Choosing a group that does not match the selected
 * product clears the product and searches again by that product's code. SaveAsync and Delete only
 * change the parent's FatherCollection (Delete also the context's tracked set) and then notify the
 * parent's ModelsList; neither calls a save on the context.
 */
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PalletMovementCustomRules
{
    /// <summary>
    /// This class contains the logic associated with the edit view model of an <see cref="Database.PalletMovementCustomRule"/> entity
    /// </summary>
    public class PalletMovementCustomRuleEditViewModel : BaseEditViewModel<PalletMovementCustomRuleModel, Database.PalletMovementCustomRule>
    {
        #region Attributes

        /// <summary>
        /// Contains the value of the "PalletServiceComboItems" property"
        /// </summary>
        private Dictionary<int, string> _palletServiceComboItems;

        /// <summary>
        /// Contains the value of the "ProductGroupId" property
        /// </summary>
        private int? _productGroupId;

        /// <summary>
        /// Contains the value of the "ProductGroupsProductCategoriesViewModel" property
        /// </summary>
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        /// <summary>
        /// Determines whether the class has been disposed
        /// </summary>
        private bool disposedValue;

        #endregion
        #region Properties

        /// <summary>
        /// Gets the pallet service combo items
        /// </summary>
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                // Built once and cached. It maps each combo box item Id to its resource-resolved
                // name, for items that are not deleted and whose combo box description is
                // "PalletServices". ToDictionary runs the query before the using-scoped model is
                // disposed.
                if (_palletServiceComboItems == null)
                {
                    using var comboBoxItemModel = new ComboBoxItemModel();
                    _palletServiceComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "PalletServices").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                }

                return _palletServiceComboItems;
            }
        }

        /// <summary>
        /// Gets or sets the value of the "ProductGroupId" property
        /// </summary>
        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set
            {
                _productGroupId = value;
                // Runs only when a product is selected, the new group is not null, and it differs
                // from that product's group. For example, if a product in group 3 is selected and
                // the user picks group 5, the product and category are cleared and the search
                // reruns; setting the group to null, or to 3 again, keeps the selection.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel is not null && _productGroupId.HasValue && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // The code must be read now, because SelectedModel is null after the next
                    // line.
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    // Going through the property, not the entity, also makes the child view model
                    // refresh both ids.
                    ProductId = 0;

                    // The search reruns with the old product's code as its filter text.
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }

                NotifyPropertyChanged("ProductGroupId");
            }
        }

        /// <summary>
        /// Gets or sets the value of the "ProductId" property
        /// </summary>
        public int ProductId
        {
            // No backing field is used, so the value always matches the entity; 0 is the value
            // written when the selection is cleared.
            get { return Model.Entity.ProductId; }
            set
            {
                Model.Entity.ProductId = value;
                // The child reads its ids through the getter callbacks, so it must be told to
                // re-read them after each write.
                RefreshProductGroupsProductCategoriesViewModel();
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Gets the value of the "ProductGroupsProductCategoriesViewModel" property
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Created on first access. In the callbacks, a null group is read back as 0, and a
                // null product id from the child is stored as 0.
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId.GetValueOrDefault(),
                        null,
                        null,
                        value => ProductId = value.GetValueOrDefault(),
                        () => ProductId);

                    // Both the group list and the product list are restricted to the pallet
                    // product type id from settings, and adding new products from this list is
                    // turned off.
                    var palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        #endregion
        #region Constructor and destructor

        /// <summary>
        /// Initializes the class
        /// </summary>
        /// <param name="innerEditableListViewModel">Inner editable list view model of the entity</param>
        /// <param name="model">Model of the entity</param>
        public PalletMovementCustomRuleEditViewModel(BaseInnerEditableListViewModel<PalletMovementCustomRuleModel, Database.PalletMovementCustomRule> innerEditableListViewModel, PalletMovementCustomRuleModel model)
            : base(innerEditableListViewModel, model)
        {

        }

        #endregion
        #region Methods and functions

        /// <summary>
        /// Deletes the current model
        /// </summary>
        public override void Delete()
        {
            // The rule always leaves the parent list. It is also removed from the context's set,
            // but only when the context tracks it; a rule the context has never attached is simply
            // dropped from the list.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
                SourceInnerEditableListViewModel.DbContext.PalletMovementCustomRules.Remove(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Saves the current model
        /// </summary>
        /// <returns>True if the model was saved successfully, otherwise, False</returns>
        public async override Task<bool> SaveAsync()
        {
            // The Contains check keeps the same entity from being added twice; an edited rule is
            // normally already in the collection.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            // Always reports success, since nothing here can fail or be awaited.
            return true;
        }

        /// <summary>
        /// Refreshes the product group and product view model
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            // Raising these on the child makes it pull the current values through its getter
            // callbacks.
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
        }

        #endregion
        #region IDisposable

        /// <summary>
        /// The base cleanup runs first. The disposedValue flag makes repeated calls harmless, so
        /// the child view model is disposed at most once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_palletServiceComboItems != null)
                        _palletServiceComboItems = null;

                    if (_productGroupsProductCategoriesViewModel is not null)
                    {
                        _productGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
