using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    /// <summary>
    /// The actions bar of the menu permissions list; its DataContext is the list's view model.
    /// </summary>
    public partial class SensibleUserMenuItemsEditableListActions : UserControl
    {
        public SensibleUserMenuItemsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
