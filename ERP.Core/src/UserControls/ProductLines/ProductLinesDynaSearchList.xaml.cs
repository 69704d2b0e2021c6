/*
 * Code-behind for the product-line search list; it only loads the XAML and sets no DataContext
 * itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductLines
{
    /// <summary>
    /// Interaction logic for ProductLinesDynaSearchList.xaml
    /// </summary>
    public partial class ProductLinesDynaSearchList : UserControl
    {
        public ProductLinesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
