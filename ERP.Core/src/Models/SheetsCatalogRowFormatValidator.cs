/*
 * Declares FluentValidation rules for the entity inside a row-format model. Sheet length and width
 * must be present, and price, net price and discount must be present and fit a fixed decimal
 * shape. Each display name is read from localized resources once, when the validator is built.
 */
using FluentValidation;
using FluentValidation.Validators;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models;

public class SheetsCatalogRowFormatValidator : AbstractValidator<BaseModel<SheetsCatalogRowFormat, IGenericTable<ITableField>>>
{
    public SheetsCatalogRowFormatValidator()
    {
        // Length and width share one sheet-size label, so a failure on either is reported under
        // the same name.
        _ = RuleFor(sheetsCatalogRowFormatModel => sheetsCatalogRowFormatModel.Entity.SheetLength).NotNull().WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.SheetSize.Label"));
        _ = RuleFor(sheetsCatalogRowFormatModel => sheetsCatalogRowFormatModel.Entity.SheetWidth).NotNull().WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.SheetSize.Label"));
        // ScalePrecision(7, 17) allows at most 17 digits, with at most 7 after the point, leaving
        // 10 before it. For example, 1234567890.1234567 passes, while 12345678901 fails.
        _ = RuleFor(sheetsCatalogRowFormatModel => sheetsCatalogRowFormatModel.Entity.Price).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Price.Label"));
        _ = RuleFor(sheetsCatalogRowFormatModel => sheetsCatalogRowFormatModel.Entity.NetPrice).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.NetPrice.Label"));
        _ = RuleFor(sheetsCatalogRowFormatModel => sheetsCatalogRowFormatModel.Entity.Discount).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.SheetsCatalogRow.Properties.Discount.Label"));
    }
}
