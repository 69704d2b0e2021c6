/*
 * Defines the blocking rules for a sales catalog row model. A product must be chosen, a customer
 * and both dates must be set, and the descriptions are checked only while the model reports them
 * unlocked. Each failure names its field with a label read from the application's resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SalesCatalogRowValidator : AbstractValidator<BaseModel<SalesCatalogRow, IGenericTable<ITableField>>>
    {
        public SalesCatalogRowValidator()
        {
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.ProductId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // With AreDescriptionsLocked true, none of the three description rules run, so an
            // empty Description1 passes.
            When(salesCatalogRowModel=> !(salesCatalogRowModel as SalesCatalogRowModel).AreDescriptionsLocked, () =>
            {
                // Only Description1 is required; Description2 shares its 50-character limit and
                // Description3 allows 100.
                RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));
                RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.Description2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));
                RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.Description3).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));
            });
            // NotEmpty fails on null or on the type's default value, so an unset customer or date
            // is rejected.
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.CustomerId).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.EffectiveDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.SalesCatalog.Properties.EffectiveDate.Label"));
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity.ExpirationDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.SalesCatalog.Properties.ExpirationDate.Label"));
        }
    }
}
