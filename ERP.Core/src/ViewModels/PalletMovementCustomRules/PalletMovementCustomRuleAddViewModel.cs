using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PalletMovementCustomRules
{
    /// <summary>
    /// This class contains the logic associated with the add view model of an <see cref="PalletMovementCustomRule"/> entity
    /// </summary>
    public class PalletMovementCustomRuleAddViewModel : BaseAddViewModel<PalletMovementCustomRuleModel, Database.PalletMovementCustomRule>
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
                // The list is loaded once, on first read, and then cached for the life of this
                // view model, so pallet services changed elsewhere do not show until a new dialog
                // is opened.
                if (_palletServiceComboItems == null)
                {
                    using var comboBoxItemModel = new ComboBoxItemModel();
                    // Only non-deleted items of the combo box described as "PalletServices" are
                    // offered, keyed by item id with the localized name as the text. Two items
                    // with the same id would make ToDictionary throw.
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
                // The selected product is only reset when a group is actually chosen and it
                // differs from the selected product's group. Clearing the group (null) keeps the
                // current product.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel is not null && _productGroupId.HasValue && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    // The product code is read before the selection is cleared, because clearing
                    // SelectedModel makes it unavailable.
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;

                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    // Setting ProductId to 0 writes straight to the entity and refreshes the
                    // shared selector, so the rule holds no product until a new one is picked.
                    ProductId = 0;

                    // Filtering the product list by the old code lets the user find the same
                    // product again inside the newly chosen group.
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
            get { return Model.Entity.ProductId; }
            set
            {
                Model.Entity.ProductId = value;
                // The shared selector reads ProductId through the getter passed to it, so it has
                // to be told to re-read both ids whenever the entity changes.
                RefreshProductGroupsProductCategoriesViewModel();
                NotifyPropertyChanged("ProductId");
            }
        }

        /// <summary>
        /// Gets the value of the "ProductGroupsProductCategoriesViewModel" property"
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The selector writes and reads the group and product through these delegates,
                    // so its choices go straight into this view model and the entity. A missing
                    // group is read as 0 and a missing product is stored as 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId.GetValueOrDefault(),
                        null,
                        null,
                        value => ProductId = value.GetValueOrDefault(),
                        () => ProductId);

                    // Both the group list and the product list are limited to the product type set
                    // in the app settings for pallets, so only pallet products can be linked to a
                    // rule.
                    var palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == palletProductTypeId);
                    // New products cannot be created from this selector.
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
        /// <param name="entityModel">Model of the entity</param>
        public PalletMovementCustomRuleAddViewModel(BaseInnerEditableListViewModel<PalletMovementCustomRuleModel, Database.PalletMovementCustomRule> innerEditableListViewModel, PalletMovementCustomRuleModel entityModel)
            : base(innerEditableListViewModel, entityModel)
        {

        }

        #endregion
        #region Methods and functions

        /// <summary>
        /// Refreshes the product group and product view model
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
        }

        /// <summary>
        /// Saves the current model
        /// </summary>
        /// <returns>True if the model was saved successfully, otherwise, False</returns>
        public async override Task<bool> SaveAsync()
        {
            // Saving only adds the entity to the customer's in-memory rule list; nothing is
            // written to the database here. The Contains check stops a second save from adding the
            // same rule twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #endregion
        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, on every call; the guard below only covers this
            // class's own fields.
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
