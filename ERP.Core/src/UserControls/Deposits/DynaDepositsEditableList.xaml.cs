/*
 * Shows the deposits list as a user control, and each instance creates its own list view model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deposits
{
    /// <summary>
    /// Interaction logic for DynaDepositsEditableList.xaml
    /// </summary>
    public partial class DynaDepositsEditableList : UserControl, DynaUserControl
    {
        public DynaDepositsEditableList()
        {
            // Assigned ahead of InitializeComponent so the initial bindings find this context.
            DataContext = new DynaDepositsEditableListViewModel();
            InitializeComponent();
        }
    }
}
