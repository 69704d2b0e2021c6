/*
 * Treats a scan result as valid only when it is a perfect match or a match.
 */
namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions
{
    public static class ScanExtensions
    {
        public static bool IsScanValid(this InnerEditableListScanResult scanResult)
        {
            return scanResult == InnerEditableListScanResult.PerfectMatch || scanResult == InnerEditableListScanResult.Match;
        }
    }
}
