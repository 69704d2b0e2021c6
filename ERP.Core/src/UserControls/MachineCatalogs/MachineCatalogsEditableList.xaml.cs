/*
 * Builds its own catalog list view model, passing true, before loading the XAML, so the list needs
 * no DataContext from the host.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineCatalogs
{
    public partial class MachineCatalogsEditableList : UserControl, DynaUserControl
    {
        public MachineCatalogsEditableList() {
            DataContext = new MachineCatalogsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
