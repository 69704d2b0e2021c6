/*
 * Builds a user control whose only logic is creating its own importer view model as data context.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.Orders;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class DynapackIOExpectantOrderRowsImporter : UserControl
    {
        public DynapackIOExpectantOrderRowsImporter()
        {
            // Set before InitializeComponent, so bindings created while the XAML loads already
            // find this view model.
            DataContext = new DynapackIOExpectantOrderRowsImporterViewModel();
           InitializeComponent();
        }
    }
}
