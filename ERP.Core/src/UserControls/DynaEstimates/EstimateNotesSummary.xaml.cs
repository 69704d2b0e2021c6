/*
 * Notes summary control; given an estimate and a database context, it wraps both in a view model
 * that is assigned before the markup loads and binds.
 */
namespace ERP.Core.UserControls.DynaEstimates
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels.DynaEstimates;
    using ERP.Database;

    public partial class EstimateNotesSummary : UserControl
    {
        public EstimateNotesSummary()
        {
            InitializeComponent();
        }

        public EstimateNotesSummary(Estimate entity, ErpDatabaseContainer dbContext)
        {
            DataContext = new EstimateNotesSummaryViewModel(entity, dbContext);

            InitializeComponent();
        }
    }
}
