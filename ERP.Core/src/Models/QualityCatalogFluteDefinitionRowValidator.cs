/*
 * Declares FluentValidation rules for a flute definition row held in a base model, labelling each
 * failure with a localized field name.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

// ReSharper disable once CheckNamespace
namespace ERP.Core.Models
{
    public class QualityCatalogFluteDefinitionRowValidator : AbstractValidator<BaseModel<QualityCatalogFluteDefinitionRow, IGenericTable<ITableField>>>
    {
        public QualityCatalogFluteDefinitionRowValidator()
        {
            // A null or zero id counts as no flute definition chosen.
            RuleFor(customerModel => customerModel.Entity.FluteDefinitionId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"));
            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in all, so
            // 1.23456 fails.
            RuleFor(customerModel => customerModel.Entity.TakeUpFactor).NotNull().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteCoefficient.Label"));
            RuleFor(customerModel => customerModel.Entity.Price).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));
            RuleFor(customerModel => customerModel.Entity.Discount).NotNull().ScalePrecision(7, 17).WithName(Properties.Resources.Entities_SheetsCatalogRow_Properties_Discount_Label);
        }
    }
}
