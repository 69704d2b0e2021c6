using ERP.Core.ViewModels;
using System.Windows.Controls;
// ReSharper disable UnusedMember.Global

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Interaction logic for CustomersEditableList.xaml
    /// </summary>
    public partial class CustomersEditableList : UserControl, DynaUserControl
    {
        public CustomersEditableList()
        {
            // The view model is assigned before InitializeComponent so the grid binds to it on
            // load; the true flag is passed as the constructor requires.
            DataContext = new CustomersEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
