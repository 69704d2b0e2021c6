using FluentValidation;


namespace ERP.Core.Models
{
  /// <summary>
  /// Validates the Entity carried by a BaseModel wrapper for a paper type catalog. Each WithName
  /// label is read from App.Resources when the constructor runs, so error messages keep the label
  /// that was current then.
  /// </summary>
  public class PaperTypeCatalogValidator :
    AbstractValidator<Domain.BaseModel<Database.PaperTypeCatalog, Database.IGenericTable<Database.ITableField>>>
  {
    public PaperTypeCatalogValidator()
    {
      // NotEmpty fails on a null or default date, so an unset effective date is reported as
      // missing.
      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.EffectiveDate)
        .NotEmpty()
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.EffectiveDate.Label"));

      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.ExpirationDate)
        .NotEmpty()
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"));

      // Zero is rejected along with null, so an id left at its default value counts as not chosen.
      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.PaperTypeId)
        .NotNull()
        .NotEqual(0)
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.PaperType.Label"));

      // ScalePrecision(7, 17) allows at most 17 digits in all, with up to 7 after the decimal
      // point, which leaves 10 before it: 1234567890.1234567 passes, 12345678901 fails.
      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.CostCatalogA)
        .ScalePrecision(7, 17)
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.CostCatalogA.Label"));

      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.CostCatalogB)
        .ScalePrecision(7, 17)
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.CostCatalogB.Label"));

      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.CostCatalogC)
        .ScalePrecision(7, 17)
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.CostCatalogC.Label"));

      // The four cost rules share the same digit limits, so a change to the stored decimal size
      // must be made in all of them.
      RuleFor(paperTypeCatalogModel => paperTypeCatalogModel.Entity.CostCatalogD)
        .ScalePrecision(7, 17)
        .WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.CostCatalogD.Label"));

    }
  }
}
