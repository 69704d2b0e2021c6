/*
 * Code-behind for the rebate recalculation control. The caller's database context goes straight
 * into the view model, so this control opens no context of its own.
 */
using ERP.Core.ViewModels.Rebates;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Rebates
{
    /// <summary>
    ///     Interaction logic for RebatesRecalculator.xaml
    /// </summary>
    public partial class RebatesRecalculator : UserControl
    {

        public RebatesRecalculator(ErpDatabaseContainer dbContext)
        {
            DataContext = new RebatesRecalculatorViewModel(dbContext);
            InitializeComponent();
        }
    }
}
