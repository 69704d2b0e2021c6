/*
 * Declares the validator for final detail models that FinalDetailModel.Validate installs; it
 * defines no rules of its own.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.Models
{
    public class FinalDetailValidator : AbstractValidator<BaseModel<FinalDetail, IGenericTable<ITableField>>>
    {
        public FinalDetailValidator()
        {

        }
    }
}
