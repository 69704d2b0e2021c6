/*
 * Validates a purchase catalog's header fields with FluentValidation, then validates each
 * non-deleted row through PurchaseCatalogRowModel. A row that fails adds a numbered heading
 * failure followed by that row's own error messages.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
  public class PurchaseCatalogValidator : AbstractValidator<BaseModel<PurchaseCatalog, IGenericTable<ITableField>>>
  {
    public PurchaseCatalogValidator()
    {
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.SupplierId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
      // Only the value 0 is rejected here, with no NotNull rule as SupplierId has.
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.ProductId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.SubcontractorWorkId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.PurchaseCatalog.Properties.Machine.Label"));
      // NotEmpty also rejects the type's default value, not just null.
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.EffectiveDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.EffectiveDate.Label"));
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.ExpirationDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.PaperTypeCatalog.Properties.ExpirationDate.Label"));
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.CurrencyId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
      RuleFor(purchaseCatalogModel => purchaseCatalogModel.Entity.PurchaseCatalogRows).Custom((purchaseCatalogRows, context) =>
      {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          int rowsResult = 0;
          // Deleted rows are skipped, and row models are created lazily as the loop enumerates.
          var validators = purchaseCatalogRows.Where(x => !x.IsDeleted).Select(x => new PurchaseCatalogRowModel(x));

          foreach (var validator in validators)
          {
            // Incremented before validating, so numbering starts at 1 and counts only non-deleted
            // rows. The "00" format pads 3 to "03" and leaves 12 as "12".
            rowsResult++;
            if (!validator.Validate())
            {
              context.AddFailure($"{App.Resources.GetByKey("Entities.PurchaseCatalog.Properties.PurchaseCatalogRow.Label")} n. {rowsResult.ToString("00")}:");
              foreach (var error2 in validator.Errors)
              {
                // A null message is added as an empty string.
                context.AddFailure(error2.ErrorMessage ?? "");
              }
            }
          }
        }
      });
    }
  }
}
