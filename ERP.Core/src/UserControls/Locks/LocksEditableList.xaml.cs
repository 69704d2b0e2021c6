/*
 * Creates the locks editable list control with a new LocksEditableListViewModel, built with true,
 * as its DataContext before the markup is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Locks
{
    /// <summary>
    /// Interaction logic for LocksEditableList.xaml
    /// </summary>
    public partial class LocksEditableList : UserControl, DynaUserControl
    {
        public LocksEditableList()
        {
            DataContext = new LocksEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
