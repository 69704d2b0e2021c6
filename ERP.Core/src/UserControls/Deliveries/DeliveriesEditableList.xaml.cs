/*
 * WPF user control that builds its own DeliveriesEditableListViewModel with the argument true and
 * assigns it as data context before InitializeComponent loads the XAML.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.Deliveries
{
    public partial class DeliveriesEditableList : UserControl, DynaUserControl
    {
        public DeliveriesEditableList() 
        {
            this.DataContext = new DeliveriesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
