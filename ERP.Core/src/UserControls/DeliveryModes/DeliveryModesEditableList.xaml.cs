/*
 * Shows the delivery modes as an editable list, with a view model built with true as DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DeliveryModes
{
    public partial class DeliveryModesEditableList : UserControl, DynaUserControl
    {
        public DeliveryModesEditableList()
        {
            DataContext = new DeliveryModesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
