namespace ERP.Core.ViewModels.DynaReports.InventoryReport
{
    /// <summary>
    /// The stock an inventory report shows: the fiscal one or the management one.
    /// </summary>
    public enum InventoryReportType
    {
        Fiscal,
        Management
    }
}
