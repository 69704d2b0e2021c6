/*
 * Validator for score-type models that defines no rules, so every model passes it.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Core.Models
{
  public class ProductSheetDetailScoreTypeValidator : AbstractValidator<BaseModel<ProductSheetDetailScoreType, IGenericTable<ITableField>>>
  {
    public ProductSheetDetailScoreTypeValidator()
    {
    }
  }
}
