namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Production order rows routing status report: its template's query runs as it is, with no
    /// filter.
    /// </summary>
    public class ProductionOrderRowRoutingStatusReportViewModel : BaseDynaReportViewModel
    {
        public ProductionOrderRowRoutingStatusReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        public override bool ValidateFilter() => true;
    }
}
