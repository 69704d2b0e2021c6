namespace ERP.Database
{
    /// <summary>
    /// Period a purchase limit applies to (GetUserCurrentSituation_Result.Type).
    /// </summary>
    public enum PurchaseLimitType
    {
        Daily,
        Monthly,
        Yearly
    }
}
