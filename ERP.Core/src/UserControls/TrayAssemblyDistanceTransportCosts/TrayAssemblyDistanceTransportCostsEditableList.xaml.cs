/*
 * Creates the tray assembly distance transport costs editable list control, assigning a new view
 * model built with true as its DataContext.
 */
using ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyDistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for TrayAssemblyDistanceTransportCostsEditableList.xaml
    /// </summary>
    public partial class TrayAssemblyDistanceTransportCostsEditableList : UserControl, DynaUserControl
    {
        public TrayAssemblyDistanceTransportCostsEditableList()
        {
            // Each instance constructs its own view model object rather than reusing one.
            DataContext = new TrayAssemblyDistanceTransportCostsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
