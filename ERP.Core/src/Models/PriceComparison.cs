namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="PriceComparison" />.
    /// </summary>
    public enum PriceComparison
    {
        /// <summary>
        /// Members take implicit values 0, 1, 2 in declaration order.
        /// </summary>
        Format,
        Row,
        None
    }
}
