using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Deposits
{
    /// <summary>
    /// Interaction logic for DynaDepositsEditableList.xaml
    /// </summary>
    public partial class DynaDepositsEditableList : UserControl, System.Windows.Controls.DynaUserControl
    {
        public DynaDepositsEditableList()
        {
            // Setting isGridInEditMode to true makes the deposits grid editable from the start.
            DataContext = new DynaDepositsEditableListViewModel(isGridInEditMode: true);
            InitializeComponent();
        }
    }
}
