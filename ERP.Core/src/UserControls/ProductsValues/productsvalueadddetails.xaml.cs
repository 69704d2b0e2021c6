/*
 * Details view in which the given ProductValueReportItem is itself the data context, so the markup
 * binds straight to that item's members.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsValues
{
    /// <summary>
    /// Interaction logic for ProductsValueAddDetails.xaml
    /// </summary>
    public partial class ProductsValueAddDetails : UserControl, DynaUserControl
    {
        public ProductsValueAddDetails(ProductValueReportItem item)
        {
            DataContext = item;
            InitializeComponent();
        }
    }
}
