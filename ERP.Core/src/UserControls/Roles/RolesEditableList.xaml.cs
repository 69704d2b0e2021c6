/*
 * Code-behind for the roles list, which supplies its own list view model before the XAML is
 * loaded.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Roles
{
    /// <summary>
    /// Logica di interazione per RolesEditableList.xaml
    /// </summary>
    public partial class RolesEditableList : UserControl, DynaUserControl
    {
        public RolesEditableList()
        {
            // The list view model is always created with isDynamicList set to true.
            DataContext = new RolesEditableListViewModel(isDynamicList: true);

            InitializeComponent();
        }
    }
}
