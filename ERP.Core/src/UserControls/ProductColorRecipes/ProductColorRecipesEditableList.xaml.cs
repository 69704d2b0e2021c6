/*
 * Code-behind that only loads the control's XAML layout; it sets no DataContext, so its bindings
 * use whatever context the control inherits from its parent.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductColorRecipes
{
	/// <summary>
	/// Interaction logic for ProductColorRecipesEditableList.xaml
	/// </summary>
	public partial class ProductColorRecipesEditableList : UserControl, DynaUserControl
	{
		public ProductColorRecipesEditableList()
		{
			InitializeComponent();
		}
	}
}
