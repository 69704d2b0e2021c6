/*
 * Subcontractor deposits movements report control implementing DynaUserControl; the constructor
 * assigns a new view model, built with a code string, before loading markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.SubContractorDepositsMovementsRegisterReport
{
    public partial class SubContractorDepositsMovementsRegisterReport : UserControl, DynaUserControl
    {
        public SubContractorDepositsMovementsRegisterReport()
        {
            DataContext = new SubContractorDepositsMovementsRegisterReportViewModel("SRMM");
            InitializeComponent();
        }
    }
}
