namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions
{
    public static class ScanExtensions
    {
        /// <summary>
        /// Only PerfectMatch and Match count as valid; every other scan result is rejected.
        /// </summary>
        public static bool IsScanValid(this ScanResult scanResult)
        {
            return scanResult == ScanResult.PerfectMatch || scanResult == ScanResult.Match;
        }
    }
}
