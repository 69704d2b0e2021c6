/*
 * Shows the product groups as an editable list, with a view model built with true as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductGroups
{
    public partial class ProductGroupsEditableList : UserControl, DynaUserControl
    {
        public ProductGroupsEditableList()
        {
            DataContext = new ProductGroupsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
