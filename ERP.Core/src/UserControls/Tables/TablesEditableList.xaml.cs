using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tables
{
    public partial class TablesEditableList : UserControl, DynaUserControl
    {
        public TablesEditableList()
        {
            // Each list opens its own view model, set before the XAML so bindings resolve on load.
            DataContext = new TablesEditableListViewModel();
            InitializeComponent();
        }
    }
}
