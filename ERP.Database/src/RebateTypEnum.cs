namespace ERP.Database
{
    /// <summary>
    /// How a rebate's thresholds apply, as stored in Rebate.Type: by lots 0, progressive lots 1,
    /// best lots 2.
    /// </summary>
    public enum RebateTypEnum
    {
        Lots = 0,
        ProgressiveLots = 1,
        BestLots = 2
    }
}
