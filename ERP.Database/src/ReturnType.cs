namespace ERP.Database
{
    /// <summary>
    /// How a returned row came back (ProductTransactionRow.ReturnType): with no label, its old
    /// label or mixed labels, as a detailed or total return, by a later movement or an import.
    /// </summary>
    public enum ReturnType
    {
        NoneReturn,
        Return,
        NoLabel,
        WithOldLabel,
        WithMixedLabels,
        DetailedReturn,
        Total,
        LaterMovement,
        Import,
        IntelligentInventoryCountSn
    }
}
