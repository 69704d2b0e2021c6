using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteTransportCosts
{
    public partial class FluteTransportCostsEditableList : UserControl, DynaUserControl
    {
        public FluteTransportCostsEditableList()
        {
            // addEditToConditions is true here; the list view model owns and creates the add and
            // edit screens.
            this.DataContext = new FluteTransportCostsEditableListViewModel(addEditToConditions: true);
            this.InitializeComponent();
        }
    }
}
