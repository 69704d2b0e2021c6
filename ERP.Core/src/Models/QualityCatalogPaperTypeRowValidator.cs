/*
 * Declares FluentValidation rules for a paper type row in a base model, requiring a paper type, a
 * flute definition and a price.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

// ReSharper disable once CheckNamespace
namespace ERP.Core.Models
{
    public class QualityCatalogPaperTypeRowValidator : AbstractValidator<BaseModel<QualityCatalogPaperTypeRow, IGenericTable<ITableField>>>
    {
        public QualityCatalogPaperTypeRowValidator()
        {
            RuleFor(customerModel => customerModel.Entity.PaperTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("PaperTypes.PaperType.Title.Label"));
            // NotEmpty also rejects a price of 0, unlike the NotNull check on the flute row's
            // price.
            RuleFor(customerModel => customerModel.Entity.Price).NotEmpty().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));
            RuleFor(customerModel => customerModel.Entity.FluteDefinitionId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"));
        }
    }
}
