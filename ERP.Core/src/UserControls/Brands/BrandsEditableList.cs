/*
 * Creates its own BrandsEditableListViewModel, passing true, and makes it the data context before
 * loading the XAML, so bindings find it.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Brands
{
    /// <summary>
    /// Interaction logic for BrandsEditableList.xaml
    /// </summary>
    public partial class BrandsEditableList : UserControl, DynaUserControl
    {
        public BrandsEditableList()
        {
            this.DataContext = new ViewModels.BrandsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
