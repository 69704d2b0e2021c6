/*
 * Backs an editable list of the links between one product group and its product categories. The
 * collection, context, Predicate and Window come from the base class. Each link entity is wrapped
 * in a model, add and edit dialogs receive this view model, and delete detaches the link from the
 * collection and, for saved links, from the context.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductGroupsProductCategories;
using ERP.Database;
using System.Linq;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.Interfaces;

namespace ERP.Core.ViewModels
{
    public class ProductGroupsProductCategoriesInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductGroupProductCategoryModel, ProductGroupProductCategory>
    {
        #region Private Fields

        /// <summary>
        /// Category id to description map for the category combo box; null until first read.
        /// </summary>
        private Dictionary<int, string> _productCategoriesComboItems;
        private ObservableCollection<ProductGroupProductCategoryModel> _modelsList;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Loaded lazily on first read from categories not flagged deleted, then cached; later
        /// database changes show up only if the setter replaces the map.
        /// </summary>
        public Dictionary<int, string> ProductCategoriesComboItems
        {
            get
            {
                return _productCategoriesComboItems ?? (_productCategoriesComboItems = DbContext.ProductCategories
                           .Where(x => !x.IsDeleted)
                           .ToDictionary(x => x.Id, x => x.Description));
            }
            set
            {
                _productCategoriesComboItems = value;
                NotifyPropertyChanged(nameof(ProductCategoriesComboItems));
            }
        }

        /// <summary>
        /// Built once on first read from the father collection entries that pass Predicate, each
        /// wrapped by ModelBuilder; the cached collection is not rebuilt when the father collection
        /// changes afterwards.
        /// </summary>
        public ObservableCollection<ProductGroupProductCategoryModel> ModelsList
        {
            get
            {
                return _modelsList ?? (_modelsList = new ObservableCollection<ProductGroupProductCategoryModel>(
                           from child in FatherCollection.Where(Predicate)
                           select ModelBuilder(child)));
            }
        }

        /// <summary>
        /// Owning product group; its Id becomes the ProductGroupId of links created in Add.
        /// </summary>
        public ProductGroup FatherEntity { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public ProductGroupsProductCategoriesInnerEditableListViewModel(ObservableCollection<ProductGroupProductCategory> fatherCollection,
            ProductGroup fatherEntity,
            ERP.Database.ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
        }

        #endregion Public Constructors

        #region Public Methods

        public override ProductGroupProductCategoryModel ModelBuilder(ProductGroupProductCategory entity)
        {
            return new ProductGroupProductCategoryModel(entity);
        }

        public override void Add(object param)
        {
            // The new link is pre-bound to the owning group, so FatherEntity must be set before
            // Add runs; the dialog receives this view model along with the new model.
            WindowsManager.OpenWindowDialog(new AddWindow(
                new ProductGroupProductCategoryAdd(this, new ProductGroupProductCategoryModel(new ProductGroupProductCategory { ProductGroupId = FatherEntity.Id })), false), Window, "ProductCategories.ProductCategoryAdd.Title.Text");
        }

        public override void Edit(ProductGroupProductCategoryModel model)
        {
            // Edits the existing model through a dialog that also receives this view model.
            WindowsManager.OpenWindowDialog(new EditWindow(
                new ProductGroupProductCategoryEdit(this, model), false), Window, "ProductCategories.ProductCategoryEdit.Title.Text");
        }

        public override void Delete(ProductGroupProductCategoryModel model)
        {
            FatherCollection.Remove(model.Entity);

            // Only a saved link is removed from the context too.
            if (!model.Entity.IsNew)
                DbContext.Set<ProductGroupProductCategory>().Remove(model.Entity);
        }

        #endregion Public Methods

       
    }
}
