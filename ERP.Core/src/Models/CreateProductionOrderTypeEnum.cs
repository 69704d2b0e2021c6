using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="CreateProductionOrderTypeEnum" />.
    /// </summary>
    public enum CreateProductionOrderTypeEnum
    {
        /// <summary>
        /// Defines the BomCustomer.
        /// </summary>
        BomCustomer,
        /// <summary>
        /// Defines the OrderCustomer.
        /// </summary>
        OrderCustomer,
        /// <summary>
        /// Defines the GenericCustomer.
        /// </summary>
        GenericCustomer,
        /// <summary>
        /// The BomCustomer mode as the production order rows' builder names it.
        /// </summary>
        ByBom = BomCustomer,
        /// <summary>
        /// The OrderCustomer mode as the production order rows' builder names it.
        /// </summary>
        ProductCustomer = OrderCustomer
    }
}
