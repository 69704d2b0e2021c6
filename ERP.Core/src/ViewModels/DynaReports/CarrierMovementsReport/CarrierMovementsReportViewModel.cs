namespace ERP.Core.ViewModels.DynaReports.CarrierMovementsReport
{
    /// <summary>
    /// Carrier movements report: its template's query runs as it is, with no filter.
    /// </summary>
    public class CarrierMovementsReportViewModel : BaseDynaReportViewModel
    {
        public CarrierMovementsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        public override bool ValidateFilter() => true;
    }
}
