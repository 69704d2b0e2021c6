/*
 * Validates a BomModel by passing its Entity and the FluentValidation context to
 * BomModel.ParseDimensions.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.ViewModels.Prototypes
{
  public class PrototypeBomWarningValidator : AbstractValidator<BomModel>
  {
    public PrototypeBomWarningValidator() => this.RuleFor<Bom>(bomModel => bomModel.Entity).Custom<BomModel, Bom>((bom, context) =>
    {
      // A new database container on the selected connection string is opened for each validation
      // and disposed as soon as ParseDimensions returns.
      using (ErpDatabaseContainer databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        BomModel.ParseDimensions(databaseContainer, context, bom, false, null);
    });
  }
}
