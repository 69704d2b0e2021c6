/*
 * Validator for Prototype models that declares no rules, so every model passes it.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;

    public class PrototypeValidator : AbstractValidator<BaseModel<Prototype, IGenericTable<ITableField>>>
    {
        public PrototypeValidator()
        {
        }
    }
}
