/*
 * Validates a sales catalog row lot model with FluentValidation. Quantity and Price must be
 * non-empty and fit the given digit limits, and one extra Price rule applies only under a
 * customization check combined with the row's currency id being 6.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.Properties;
using ERP.Core.Models;

namespace ERP.Core.Models
{
    /// <summary>
    /// Targets the base model type, so the rules read values through Entity.
    /// </summary>
    public class SalesCatalogRowLotValidator : AbstractValidator<BaseModel<SalesCatalogRowLot, IGenericTable<ITableField>>>
    {
        public SalesCatalogRowLotValidator()
        {
            // ScalePrecision(4, 15) allows at most 4 decimal places in 15 digits; NotEmpty rejects
            // both null and zero.
            RuleFor(salesCatalogRowLotModel => salesCatalogRowLotModel.Entity.Quantity).NotEmpty().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
            // Price allows up to 7 decimal places within 17 digits.
            RuleFor(salesCatalogRowLotModel => salesCatalogRowLotModel.Entity.Price).NotEmpty().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.Default.Properties.Price.Label"));

            // Reads Entity.SalesCatalogRow, so the parent row must be attached to the entity when
            // this condition is evaluated.
            When(salesCatalogRowLotModel => { return CustomizedCode.IsDORDANIA() && salesCatalogRowLotModel.Entity.SalesCatalogRow.CurrencyId == 6; }, () =>
            {
                // Price must be at least 10 in that case, on top of the general rules.
                RuleFor(salesCatalogRowLotModel => salesCatalogRowLotModel.Entity.Price).NotNull().GreaterThanOrEqualTo(10).WithName(Resources.Entities_SalesOrderRow_Properties_Price_Label);
            });
        }
    }
}
