namespace ERP.Core.Enums
{
    /// <summary>
    /// Kind of a waste reason (WasteReason.Type): where the waste is made. Subcontractor waste (5)
    /// is what the subcontracted purchase order rows' waste screen proposes.
    /// </summary>
    public enum WasteReasonType
    {
        Unknown = 0,
        CorrugatorWaste = 1,
        ProductionWaste = 2,
        SetupWaste = 3,
        WasteBefore = 4,
        SubContractor = 5
    }
}
