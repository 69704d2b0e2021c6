/*
 * Code-behind whose only constructor creates its SystemStatusEditableListViewModel, passing true,
 * before loading the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SystemStatus
{
    public partial class SystemStatusEditableList : UserControl, DynaUserControl
    {
        public SystemStatusEditableList()
        {
            DataContext = new SystemStatusEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
