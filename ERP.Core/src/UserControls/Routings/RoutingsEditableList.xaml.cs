/*
 * Code-behind for the routings list, which creates its own list view model.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Routings
{
    public partial class RoutingsEditableList : UserControl, DynaUserControl
    {
        public RoutingsEditableList()
        {
            // The positional true is the same flag RolesEditableList passes by name as
            // isDynamicList.
            DataContext = new RoutingsEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
