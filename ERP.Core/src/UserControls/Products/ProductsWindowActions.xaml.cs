/*
 * Loads its XAML layout and adds no code-behind behaviour.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductsWindowActions : UserControl
    {
        public ProductsWindowActions()
        {
            InitializeComponent();
        }
    }
}
