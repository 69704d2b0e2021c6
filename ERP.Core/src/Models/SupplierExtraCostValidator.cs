/*
 * Requires a product id and a price on SupplierExtraCost models; the field names in error messages
 * come from application resource keys, looked up once when the validator is constructed.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;

    public class SupplierExtraCostValidator : AbstractValidator<BaseModel<SupplierExtraCost, IGenericTable<ITableField>>>
    {
        public SupplierExtraCostValidator()
        {
            this.RuleFor(supplierExtraCostModel => supplierExtraCostModel.Entity.ProductId).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));
            this.RuleFor(supplierExtraCostModel => supplierExtraCostModel.Entity.Price).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));
        }
    }
}
