/*
 * Warning validator for product sheet details that registers no rules, so it reports no warnings.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ProductSheetDetailWarningValidator : AbstractValidator<BaseModel<ProductSheetDetail, IGenericTable<ITableField>>>
    {
        public ProductSheetDetailWarningValidator()
        {
        }
    }
}
