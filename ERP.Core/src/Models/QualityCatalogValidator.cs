/*
 * Validates a quality catalog model with FluentValidation before it is saved. Each rule casts the
 * validated object to QualityCatalogModel, so the validated instance must be that type. Whether
 * the code is required depends on ExistQualityCatalogCounterModel. Several rules query the
 * database through a new ErpDatabaseContainer built from the selected connection string. The rules
 * check the code for uniqueness, validate each non-deleted minimum-quantity row and report those
 * errors under a row number, and reject repeated flute definitions.
 */
#region Using

using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
#endregion

namespace ERP.Core.Models
{
    public class QualityCatalogValidator : AbstractValidator<BaseModel<QualityCatalog, IGenericTable<ITableField>>>
    {
        public QualityCatalogValidator()
        {
            // When a counter model exists, the code may be left empty, and only its length is
            // limited to 10.
            When(qualityCatalogModel => (qualityCatalogModel as QualityCatalogModel).ExistQualityCatalogCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)), () =>
             {
                  RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.Code).MaximumLength(10).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
             });

            // This runs the same check negated, so for a consistent result exactly one of the two
            // code rules applies, and here the code is required.
            When(qualityCatalogModel => (!(qualityCatalogModel as QualityCatalogModel).ExistQualityCatalogCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))), () =>
            {
                RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.Code).NotEmpty().MaximumLength(10).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            });

            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.QualityCatalogMinimumQuantities).Custom((qualityCatalogMinimumQuantities, context) =>
            {
                // Deleted rows are dropped before wrapping. Select is lazy, so every enumeration
                // would build new model instances, and the sequence is enumerated only once below.
                var qualityCatalogMinimumQuantityModels = qualityCatalogMinimumQuantities.Where(x => x.IsDeleted == false).ToList().Select(x => new QualityCatalogMinimumQuantityModel(x));
                // The row number counts only non-deleted rows from 1. For example, if the second
                // of three rows is deleted, the third row is reported as row 2.
                int index = 1;

                foreach (var qualityCatalogMinimumQuantityModel in qualityCatalogMinimumQuantityModels)
                {
                    var validationResult = qualityCatalogMinimumQuantityModel.Validate();
                    if (!validationResult)
                    {
                        // A header failure naming the row comes first, and then each child error
                        // is added as its own failure, so the messages group under their row.
                        context.AddFailure($"{Resources.Entities_Default_Properties_Row_Label} {index}:");
                        foreach (var error in qualityCatalogMinimumQuantityModel.Errors)
                        {
                            context.AddFailure(error.ErrorMessage ?? "");
                        }
                    }

                    // Each wrapper is disposed once its errors have been read, including wrappers
                    // that passed validation.
                    qualityCatalogMinimumQuantityModel.Dispose();
                    index++;
                }

                qualityCatalogMinimumQuantityModels = null;
            });

            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity).Custom((Entity, context) =>
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The code clashes only with another record (different Id) that is not deleted.
                // The entity itself is excluded, and codes of deleted records can be reused.
                bool nameAlreadyUsed = dbContext.QualityCatalogs.Where(x => x.Code == Entity.Code && x.Id != Entity.Id && !x.IsDeleted).Any();

                if (nameAlreadyUsed)
                {
                    context.AddFailure(Domain.Properties.Resources.Entities_Default_Properties_CodeAlreadyUsed_Label);
                }
            });

            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.Description).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // An Id of 0 counts as no selection, so a customer and a supplier must both be chosen.
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.CustomerId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.SupplierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.EffectiveDate).NotNull().WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.EffectiveDate.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.ExpirationDate).NotNull().WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.TrimPercent).NotNull().WithName(App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TrimPercent.Label"));
            
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.MinLm).NotNull().WithName(App.Resources.GetByKey("Entities.QualityCatalog.Properties.MinLm.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.MinM2).NotNull().WithName(App.Resources.GetByKey("Entities.QualityCatalog.Properties.MinM2.Label"));
            RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.MeasureUnitId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("EntityTypes.MeasureUnit.Label"));

            // Decimals are required only when a measure unit is loaded and does not match the
            // quality type. A bobbin must use a linear unit and any other type a surface unit, so
            // a bobbin with a surface unit must state its decimals. A null MeasureUnit skips this
            // rule.
            When(qualityCatalogModel => ((qualityCatalogModel as QualityCatalogModel).MeasureUnit is not null && ((qualityCatalogModel.Entity.Type != QualityType.Bobbin && (qualityCatalogModel as QualityCatalogModel).MeasureUnit.Type != (int)Domain.Enums.MeasureUnitType.Surface)
            || (qualityCatalogModel.Entity.Type == QualityType.Bobbin && !((qualityCatalogModel as QualityCatalogModel).MeasureUnit.Type == (int)Domain.Enums.MeasureUnitType.Linear)))), () =>
            {
                RuleFor(qualityCatalogModel => qualityCatalogModel.Entity.DecimalsNumber).NotNull().WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.DecimalsNumber.Label"));
            });

            RuleFor(qualityCatalogModel => qualityCatalogModel as QualityCatalogModel).Custom((qualityCatalogModel, context) =>
            {
                if (qualityCatalogModel.Entity.QualityCatalogMinimumQuantities.Any(x => x.IsDeleted == false))
                {
                    // Distinct flute definitions are compared with the row count among non-deleted
                    // rows. For example, flutes 3, 3 and 5 give 2 groups against 3 rows, which
                    // fails.
                    if (qualityCatalogModel.Entity.QualityCatalogMinimumQuantities.Where(x => x.IsDeleted == false).GroupBy(x => x.FluteDefinitionId).Count() != qualityCatalogModel.Entity.QualityCatalogMinimumQuantities.Where(x => x.IsDeleted == false).Count())
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_QualityCatalogMinimumQuantities_CannotAddDuplicateFlutes_Text);
                    }
                }
            });
        }
    }
}
