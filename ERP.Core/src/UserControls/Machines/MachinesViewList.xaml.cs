/*
 * Code-behind that gives the read-only machine list its own view model before loading the layout.
 */
using ERP.Core.ViewModels.Machines;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Machines
{
    /// <summary>
    /// Interaction logic for MachinesViewList.xaml
    /// </summary>
    public partial class MachinesViewList : UserControl
    {
        public MachinesViewList()
        {
            // Assigned before InitializeComponent so bindings have a source when the markup is
            // loaded.
            this.DataContext = new MachinesViewListViewModel();
            InitializeComponent();
        }
    }
}
