namespace ERP.Core.ViewModels.Containers
{
    /// <summary>
    /// Defines the <see cref="ContainerFileField" />.
    /// </summary>
    public enum ContainerFileField
    {
        /// <summary>
        /// Implicit values 0 to 3 in declaration order.
        /// </summary>
        SerialNumber,

        Sscc,

        MainQuantity,

        ProductCode
    }
}
