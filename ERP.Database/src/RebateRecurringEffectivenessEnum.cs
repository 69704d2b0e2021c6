namespace ERP.Database
{
    /// <summary>
    /// The period a recurring rebate starts over, as stored in Rebate.RebateRecurringEffectivenessType
    /// (none when the rebate does not recur).
    /// </summary>
    public enum RebateRecurringEffectivenessEnum
    {
        Weekly = 0,
        Monthly = 1,
        Yearly = 2
    }
}
