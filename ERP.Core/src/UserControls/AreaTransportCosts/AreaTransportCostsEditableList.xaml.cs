/*
 * Hosts the editable area transport cost list, building its own view model with the argument true.
 */
namespace ERP.Core.UserControls.AreaTransportCosts
{
    using System.Windows.Controls;

    using ERP.Core.ViewModels.AreaTransportCosts;

    /// <summary>
    /// Interaction logic for AreaTransportCostsEditableList.xaml
    /// </summary>
    public partial class AreaTransportCostsEditableList : UserControl, SolmelioUserControl
    {
        public AreaTransportCostsEditableList()
        {
            // Assigned before InitializeComponent so the markup's bindings find this view model as
            // they are created.
            this.DataContext = new AreaTransportCostsEditableListViewModel(true);

            // Initialize component
            this.InitializeComponent();
        }
    }
}
