/*
 * Code-behind that gives each editable product-line list its own
 * ProductLinesEditableListViewModel, constructed with true, as DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductLines
{
    /// <summary>
    /// Interaction logic for ProductLinesEditableList.xaml
    /// </summary>
    public partial class ProductLinesEditableList : DynaUserControl
    {
        public ProductLinesEditableList()
        {
            DataContext = new ProductLinesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
