namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ElaborationTypeEnum" />.
    /// </summary>
    public enum ElaborationTypeEnum
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order.
        /// </summary>
        Product,
        PaperType,
        Supplier,
        FatherPaperType
    }
}
