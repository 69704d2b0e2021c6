/*
 * Code-behind that only loads the XAML for the containers list's selectable actions.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContainersView
{
    /// <summary>
    /// Interaction logic for ContainersEditableListSelectableActions.xaml
    /// </summary>
    public partial class ContainersEditableListSelectableActions : UserControl
    {
        public ContainersEditableListSelectableActions()
        {
            InitializeComponent();
        }
    }
}
