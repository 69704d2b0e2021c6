/*
 * Code-behind for an editable list control bound to a new list view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SensibleUserMenuItems;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    public partial class SensibleUserMenuItemsEditableList : UserControl, DynaUserControl
    {
        public SensibleUserMenuItemsEditableList()
        {
            // Each instance gets its own list view model, so list state is not shared between
            // instances.
            DataContext = new SensibleUserMenuItemsViewListViewModel();
            InitializeComponent();
        }
    }
}
