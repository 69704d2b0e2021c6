namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="MarkUpType" />.
    /// </summary>
    public enum MarkUpType
    {
        /// <summary>
        /// ProductCategory is 0, the default for an unset field.
        /// </summary>
        ProductCategory,
        Quantity
    }
}
