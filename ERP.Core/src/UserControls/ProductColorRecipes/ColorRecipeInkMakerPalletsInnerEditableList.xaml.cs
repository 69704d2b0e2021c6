/*
 * DynaUserControl whose code-behind only loads the markup and sets no DataContext of its own.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.ColorRecipes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductColorRecipes
{
    public partial class ColorRecipeInkMakerPalletsInnerEditableList : UserControl, DynaUserControl
    {
        public ColorRecipeInkMakerPalletsInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
