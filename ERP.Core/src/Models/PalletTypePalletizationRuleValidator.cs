/*
 * Validator that PalletTypePalletizationRuleModel.Validate assigns when none is set; its
 * constructor defines no rules.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PalletTypePalletizationRuleValidator : AbstractValidator<BaseModel<PalletTypePalletizationRule, IGenericTable<ITableField>>>
    {
        public PalletTypePalletizationRuleValidator()
        {
            
        }
    }
}
