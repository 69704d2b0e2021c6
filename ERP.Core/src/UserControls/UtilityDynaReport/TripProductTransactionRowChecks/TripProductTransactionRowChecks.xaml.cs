/*
 * Shows the trip product transaction row checks report, with a new
 * TripProductTransactionRowChecksViewModel assigned as DataContext before InitializeComponent so
 * XAML bindings resolve against it.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.TripProductTransactionRowChecks
{
    public partial class TripProductTransactionRowChecks : UserControl
    {
        public TripProductTransactionRowChecks()
        {
            DataContext = new TripProductTransactionRowChecksViewModel();
            InitializeComponent();
        }
    }
}
