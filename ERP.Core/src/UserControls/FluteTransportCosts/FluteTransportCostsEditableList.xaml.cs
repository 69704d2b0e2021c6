using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.FluteTransportCosts
{
    public partial class FluteTransportCostsEditableList : UserControl, DynaUserControl
    {
        public FluteTransportCostsEditableList()
        {
            // The list view model owns and creates the add and
            // edit screens.
            this.DataContext = new FluteTransportCostsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
