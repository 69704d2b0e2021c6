/*
 * Hosts the edit form for a flute recipe; unlike the add form, it passes the view model a recipe
 * id, not a model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipes
{
    public partial class FluteRecipeEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so bindings use whatever the parent supplies.
        /// </summary>
        public FluteRecipeEdit()
        {
            InitializeComponent();
        }

        public FluteRecipeEdit(FluteRecipesEditableListViewModel editableListViewModel, int fluteRecipeId)
        {
            // Only the id is passed on; the view model works from it.
            this.DataContext = new FluteRecipeEditViewModel(editableListViewModel, fluteRecipeId);
            this.InitializeComponent();
        }
    }
}
