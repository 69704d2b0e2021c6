namespace ERP.Core.Models
{
    using Database;
    using Domain;
    using FluentValidation;

    /// <summary>
    /// Represents potential illegalities, which can be found in instances of the <see cref="PurchaseCatalogRow"/>
    /// entity.
    /// </summary>
    public class PurchaseCatalogRowValidator : AbstractValidator<BaseModel<PurchaseCatalogRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseCatalogRowValidator"/> class.
        /// </summary>
        public PurchaseCatalogRowValidator()
        {
            // A missing quantity fails NotNull and a zero fails NotEqual. The localised label from
            // WithName stands in for the property name in the messages.
            RuleFor(purchaseCatalogRowModel => purchaseCatalogRowModel.Entity.Quantity)
                .NotNull()
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Quantity.Label"));

            // ScalePrecision(7, 17) allows at most 7 decimal places and 17 digits in all, so 10
            // before the point: 1234567890.1234567 passes, 12345678901.5 fails.
            RuleFor(purchaseCatalogRowModel => purchaseCatalogRowModel.Entity.ValuePerUnit)
                .NotNull()
                .NotEqual(default(decimal)).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.ValuePerUnit.Label"));
        }
    }
}
