/*
 * Declares the FluentValidation rules for quality catalog row quantities. Quantity and price must
 * both be nonzero and fit their decimal limits, with labels taken from localized resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    //To define the validation rules for an entity
    public class QualityCatalogQualityRowQuantityValidator : AbstractValidator<BaseModel<QualityCatalogQualityRowQuantity, IGenericTable<ITableField>>>
    {
        public QualityCatalogQualityRowQuantityValidator() : base()
        {
            // NotEmpty rejects 0. At most 4 decimal places and 15 digits total, so 2.5 passes and
            // 2.12345 fails.
            RuleFor(qualityCatalogQualityRowQuantityModel => qualityCatalogQualityRowQuantityModel.Entity.QuantityM2).NotEmpty()
                .ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
            // Price allows up to 7 decimal places within 17 digits, so 1.1234567 passes and
            // 1.12345678 fails.
            RuleFor(qualityCatalogQualityRowQuantityModel => qualityCatalogQualityRowQuantityModel.Entity.Price).NotEmpty()
                .ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.Default.Properties.Price.Label"));
        }
    }
}
