/*
 * Checks a credit note reason model's entity: Code and Description must be non-empty and within 5
 * and 40 characters, with messages naming each field by a localized label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CreditNoteReasonValidator : AbstractValidator<BaseModel<CreditNoteReason, IGenericTable<ITableField>>>
    {
        public CreditNoteReasonValidator()
        {
            // A six-character code such as "ABCDEF" fails MaximumLength(5), and an empty or null
            // code fails NotEmpty.
            RuleFor(creditNoteReasonModel => creditNoteReasonModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(creditNoteReasonModel => creditNoteReasonModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
