/*
 * Code-behind for a system status add form. The two-argument constructor wraps the editable list
 * view model and the SystemStatusModel it receives in a SystemStatusAddViewModel and uses that as
 * the DataContext.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SystemStatus
{
    /// <summary>
    /// Logica di interazione per SystemStatusAdd.xaml
    /// </summary>
    public partial class SystemStatusAdd : UserControl, DynaUserControl
    {
        public SystemStatusAdd()
        {
            InitializeComponent();
        }

        public SystemStatusAdd(SystemStatusEditableListViewModel editableListViewModel, Models.SystemStatusModel model)
        {

            // The DataContext is assigned before InitializeComponent, so XAML bindings see this
            // view model from the start.
            DataContext = new SystemStatusAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
