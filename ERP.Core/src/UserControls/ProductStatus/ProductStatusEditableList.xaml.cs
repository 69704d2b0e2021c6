/*
 * Backs the editable list of product statuses; each instance builds its own list view model and
 * sets it as DataContext before loading the markup.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductStatus
{
    /// <summary>
    /// Logica di interazione per ProductStatusEditableList.xaml
    /// </summary>
    public partial class ProductStatusEditableList : UserControl, DynaUserControl
    {
        public ProductStatusEditableList()
        {
            DataContext = new ProductStatusEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
