/*
 * Validates a sheets catalog row model with FluentValidation. The rules check that a quality is
 * chosen, that every cost, price and quantity field is set and fits its digit limits, and that
 * both dates are real values. A final custom rule rejects the row when another live row in the
 * same catalog has the same quality, quantity and date pair. Each field name shown in a message
 * comes from an App.Resources lookup.
 */
using System;
using System.Linq;

using FluentValidation;

using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class SheetsCatalogRowValidator : AbstractValidator<BaseModel<SheetsCatalogRow, IGenericTable<ITableField>>>
    {
        public SheetsCatalogRowValidator()
        {
            // QualityId exists only on the derived SheetsCatalogRowModel, so the rule casts to
            // reach it. A value of 0 counts as no quality chosen.
            RuleFor(sheetsCatalogRowModel => (sheetsCatalogRowModel as SheetsCatalogRowModel).QualityId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.Quality"));
            
            // ScalePrecision(7, 17) allows at most 17 digits in all, with up to 7 after the point,
            // which leaves at most 10 before it. So 1234567890.1234567 passes and 12345678901
            // fails. The four rules below use the same limits.
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.PaperCost)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.PaperCost.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.OtherPaperCost)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.OtherPaperCost.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.TransformationCost)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.TransformationCost.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.TransportCost)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.TransportCost.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.Price)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Price.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.Discount)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Discount.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.NetPrice)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.NetPrice.Label"));
            
            // Quantity is held to 15 digits with up to 4 decimals, so at most 11 integer digits:
            // 99999999999.9999 passes.
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.Quantity)
                .NotNull()
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
            
            // An unset DateTime equals DateTime.MinValue, so a date never filled in fails here.
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.EffectiveDate)
                .NotEqual(DateTime.MinValue)
                .NotEqual(DateTime.MaxValue)
                .WithName(App.Resources.GetByKey("Entities.Rebate.Properties.EffectiveDate.Label"));
            
            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel.Entity.ExpirationDate)
                .NotEqual(DateTime.MinValue)
                .NotEqual(DateTime.MaxValue)
                .WithName(App.Resources.GetByKey("Entities.Rebate.Properties.ExpirationDate.Label"));

            RuleFor(sheetsCatalogRowModel => sheetsCatalogRowModel as SheetsCatalogRowModel)
                .Custom((sheetsCatalogRowModel, context) =>
                {
                    // Only rows not marked deleted take part. A new row is kept out of the set by
                    // reference.
                    var validationSet = sheetsCatalogRowModel.Entity.SheetsCatalog.SheetsCatalogRows.Where(x => !x.IsDeleted && x != sheetsCatalogRowModel.Entity);

                    // A saved row is kept out by Id instead, so another instance with the same Id
                    // is also skipped.
                    if (!sheetsCatalogRowModel.Entity.IsNew)
                    {
                        validationSet = sheetsCatalogRowModel.Entity.SheetsCatalog.SheetsCatalogRows.Where(x => !x.IsDeleted && x.Id != sheetsCatalogRowModel.Entity.Id);
                    }

                    foreach (var sheetsCatalogRow in validationSet)
                    {
                        if (sheetsCatalogRow.QualityId == sheetsCatalogRowModel.Entity.QualityId
                           && sheetsCatalogRow.Quantity == sheetsCatalogRowModel.Entity.Quantity
                           && sheetsCatalogRow.EffectiveDate == sheetsCatalogRowModel.Entity.EffectiveDate
                           && sheetsCatalogRow.ExpirationDate == sheetsCatalogRowModel.Entity.ExpirationDate)
                        {
                            // A failure is added for each matching row. Two duplicates therefore
                            // give the same message twice.
                            context.AddFailure(App.Resources.GetByKey("Entities.SheetsCatalogRows.DuplicatedQualityAndQuantityFailure.Title.Label"));
                        }
                    }
                });
        }
    }
}
