/*
 * Row of a color recipe list whose product search is created on first use and narrowed to color
 * and paint product types.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.ComboBoxItems;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.ColorRecipes
{
    public class ColorRecipeCollectionItemViewModel : BaseCollectionItemViewModel<ColorRecipeModel, ColorRecipe>
    {
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel 
        { 
            get
            {
                // Built once and cached, so the BaseProductId read from Model.Entity at this
                // moment stays fixed for every later read.
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.BaseProductId, Window, true);

                    int colorId = ProductGroupProductTypes.Color;
                    int paintId = ProductGroupProductTypes.Paint;
                    // Added only when the list is created, so the filter is never repeated; a
                    // product passes when its type equals either id.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == colorId || x.ProductTypeId == paintId);
                }
                return _productsDynaSearchListViewModel;
            }
        }
        

        /// <summary>
        /// Only forwards to the base item; the lazily built product search is the sole thing this
        /// type adds.
        /// </summary>
        public ColorRecipeCollectionItemViewModel(ColorRecipeModel model, DynaWindow window, ErpDatabaseContainer dbContext, ColorRecipesInnerEditableListViewModel colorRecipesInnerEditableListViewModel) : base(model ,window, dbContext, colorRecipesInnerEditableListViewModel)
        {

        }
    }
}
