/*
 * FluentValidation rules for tray assembly cost models, with field names from localized resource
 * keys. Field rules require a supplier that is set and non-zero, a non-zero product, a cost within
 * scale and precision limits, and both dates. A last rule queries the database for a clashing
 * record.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
  public class TrayAssemblyCostValidator : AbstractValidator<BaseModel<TrayAssemblyCost, IGenericTable<ITableField>>>
  {
    public TrayAssemblyCostValidator()
    {
      RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity.SupplierId)
        .NotNull()
        .NotEqual(0)
        .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

      RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity.ProductId)
        .NotEqual(0)
        .WithName(App.Resources.GetByKey("Entities.SalesOrderRow.Properties.ProductFullName.Label"));

      // At most 17 digits in total with up to 7 after the point, leaving 10 before it:
      // 1234567890.1234567 passes, 12345678901 fails.
      RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity.AssemblyCost)
        .ScalePrecision(7, 17)
        .NotNull()
        .WithName(App.Resources.GetByKey("Entities.ProductValues.Properties.Cost.Label"));
      
      RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity.EffectiveDate)
        .NotNull()
        .NotEmpty()
        .WithName(App.Resources.GetByKey("Entities.Rebate.Properties.EffectiveDate.Label"));
      
      RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity.ExpirationDate)
        .NotNull()
        .NotEmpty()
        .WithName(App.Resources.GetByKey("Entities.Rebate.Properties.ExpirationDate.Label"));
        
        RuleFor(trayAssemblyCostModel => trayAssemblyCostModel.Entity)
          .Custom((entity, context) =>
          {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
              // Another non-deleted record with the same supplier, customer and product is a
              // duplicate; excluding the entity's own Id lets a saved record validate without
              // matching itself. Dates are not compared, so records with separate date ranges
              // still clash. Each validation opens its own context and runs this query.
              var exists = dbContext.TrayAssemblyCosts.Any(x =>
                !x.IsDeleted &&
                x.Id != entity.Id &&
                x.SupplierId == entity.SupplierId &&
                x.CustomerId == entity.CustomerId &&
                x.ProductId == entity.ProductId
              );

              if (exists)
              {
                context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.TrayAssemblyCost.DuplicateSupplierCustomerProduct"));
              }
            }
          });
      }
  }
}
