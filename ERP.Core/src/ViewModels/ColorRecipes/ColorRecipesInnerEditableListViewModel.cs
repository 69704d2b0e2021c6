/*
 * Manages a product's color recipes as an inline editable list. Add and Delete update the parent
 * entity collection and the item view model collection together, and Delete also updates the
 * database context. Edit does nothing. The item view models are built lazily from ModelsList on
 * first read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.ColorRecipes
{
    public class ColorRecipesInnerEditableListViewModel : BaseInnerEditableListViewModel<ColorRecipeModel, ColorRecipe>
    {
        #region Class Variables

        private ProductModel _productModel;
        private ObservableCollection<ColorRecipeCollectionItemViewModel> _productColorRecipesCollectionItemViewModels;

        #endregion Class Variables


        #region Class Properties

        public ProductModel ProductModel
        {
            get => _productModel;
            set
            {
                _productModel = value;
                NotifyPropertyChanged("ProductModel");
            }
        }
        public ObservableCollection<ColorRecipeCollectionItemViewModel> ProductColorRecipesCollectionItemViewModels
        {
            get
            {
                if (_productColorRecipesCollectionItemViewModels == null)
                {
                    // Each item view model receives this list, the window and the shared context.
                    // The collection is built from ModelsList only once, and after that it changes
                    // only through Add and Delete.
                    _productColorRecipesCollectionItemViewModels = new ObservableCollection<ColorRecipeCollectionItemViewModel>(
                        ModelsList.Select(x => new ColorRecipeCollectionItemViewModel(x, Window, DbContext, this)));
                }
                return _productColorRecipesCollectionItemViewModels;
            }
        }

        #endregion Class Properties


        #region Class Constructors

        public ColorRecipesInnerEditableListViewModel(ProductModel productModel, ObservableCollection<ColorRecipe> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            ProductModel = productModel;
        }

        #endregion Class Constructors


        #region Class Methods

        public override void Add(object param)
        {
            var entity = new ColorRecipe();
            var model = new ColorRecipeModel(entity);
            FatherCollection.Add(entity);
            // A new item is appended only when the collection already exists. Otherwise the
            // collection is built from ModelsList on its first read.
            if (_productColorRecipesCollectionItemViewModels != null)
            {
                ProductColorRecipesCollectionItemViewModels.Add(new ColorRecipeCollectionItemViewModel(model, Window, DbContext, this));
            }

            // Raises a change for ModelsList so that bindings on it refresh.
            NotifyPropertyChanged("ModelsList");
        }
        public override void Delete(ColorRecipeModel model)
        {
            FatherCollection.Remove(model.Entity);

            // An entity the context has not yet detected is detached, so removing it from the
            // parent collection is enough; tracked ones, added ones included, are also removed
            // from the context.
            if(DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                DbContext.ColorRecipes.Remove(model.Entity);

            // Reading the property builds the collection if it does not exist yet. First throws if
            // no item view model wraps this model.
            ProductColorRecipesCollectionItemViewModels.Remove(
                ProductColorRecipesCollectionItemViewModels.First(x => x.Model == model));
            NotifyPropertyChanged("ModelsList");
        }
        public override void Edit(ColorRecipeModel model) { }
        /// <summary>
        /// Wraps each entity in a new ColorRecipeModel.
        /// </summary>
        public override ColorRecipeModel ModelBuilder(ColorRecipe entity) => new ColorRecipeModel(entity);

        #endregion Class Methods
    }
}
