namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="RecipientType" />.
    /// </summary>
    public enum RecipientType
    {
        /// <summary>
        /// Implicit values run 0 to 4; inserting a member shifts later ones.
        /// </summary>
        Customer,
        Destination,
        Supplier,
        Deposit,
        Carrier
    }
}
