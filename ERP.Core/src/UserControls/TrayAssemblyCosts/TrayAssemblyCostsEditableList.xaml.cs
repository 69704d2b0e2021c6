/*
 * Code-behind for the editable tray assembly cost list; each instance creates its own
 * TrayAssemblyCostsEditableListViewModel as DataContext, so every opened list builds its own
 * query, paginator and filter.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyCosts
{
    /// <summary>
    /// Interaction logic for TrayAssemblyCostsEditableList.xaml
    /// </summary>
    public partial class TrayAssemblyCostsEditableList : UserControl, DynaUserControl
    {
        public TrayAssemblyCostsEditableList()
        {
            DataContext = new TrayAssemblyCostsEditableListViewModel();
            InitializeComponent();
        }
    }
}
