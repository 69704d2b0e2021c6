/*
 * Color recipe ink maker view that is also a DynaUserControl. It sets a new ink maker view model
 * as DataContext before loading its markup.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.ColorRecipes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductColorRecipes
{
    public partial class ColorRecipeInkMaker : UserControl, DynaUserControl
    {
        public ColorRecipeInkMaker()
        {
            DataContext = new ColorRecipeInkMakerViewModel();

            InitializeComponent();
        }
    }
}
