namespace ERP.Constants
{
    /// <summary>
    /// Implicit numbering from 0; inserting a member shifts every later value.
    /// </summary>
    public enum BillingRedemptionLoyaltyProgramStatusView
    {
        OrdersPendingPreInvoicing,
        OrdersPreInvoicing,
        OrdersInvoicing,
        OrdersPreInvoicingDisapproved,
        OrdersPreInvoicingSent
    }
}
