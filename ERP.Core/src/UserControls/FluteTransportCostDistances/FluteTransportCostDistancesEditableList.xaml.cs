/*
 * Only loads its XAML layout; the code creates no view model, so bindings rely on a DataContext
 * inherited from the parent element.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteTransportCostDistances
{
    /// <summary>
    /// Interaction logic for FluteTransportCostDistancesEditableList.xaml
    /// </summary>
    public partial class FluteTransportCostDistancesEditableList : UserControl, DynaUserControl
    {
        public FluteTransportCostDistancesEditableList()
        {
            InitializeComponent();
        }
    }
}
