/*
 * Code-behind that binds a view to a SystemStatusEditViewModel for the given status id. It sets
 * DataContext before InitializeComponent, so XAML bindings resolve against the view model from the
 * start.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SystemStatus
{
    public partial class SystemStatusEdit : UserControl, DynaUserControl
    {
        public SystemStatusEdit()
        {
            InitializeComponent();
        }

        public SystemStatusEdit(SystemStatusEditableListViewModel editableListViewModel, int systemStatusId)
        {
            DataContext = new SystemStatusEditViewModel(editableListViewModel, systemStatusId);
            InitializeComponent();
        }
    }
}
