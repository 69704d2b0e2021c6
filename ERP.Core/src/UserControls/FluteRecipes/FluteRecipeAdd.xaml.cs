/*
 * Hosts the add form for a flute recipe, bound to a view model built from the recipe list view
 * model and the new recipe model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipes
{
    public partial class FluteRecipeAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent supplies.
        /// </summary>
        public FluteRecipeAdd()
        {
            InitializeComponent();
        }

        public FluteRecipeAdd(FluteRecipesEditableListViewModel editableListViewModel, FluteRecipeModel model)
        {
            // Set before InitializeComponent so bindings see the view model from the start.
            this.DataContext = new FluteRecipeAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
