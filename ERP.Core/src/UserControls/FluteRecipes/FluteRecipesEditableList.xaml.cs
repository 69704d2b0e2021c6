/*
 * Shows the flute recipe list and creates its own list view model as DataContext before
 * InitializeComponent, so bindings see it from the start.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteRecipes
{
    public partial class FluteRecipesEditableList : UserControl, DynaUserControl
    {
        public FluteRecipesEditableList()
        {
            this.DataContext = new FluteRecipesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
