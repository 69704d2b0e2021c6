/*
 * Rejects a cash register movement that has no description, no user or no timestamp, or that moves
 * no cash in either direction.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq.Expressions;
using ValidationRules = ERP.Core.Properties.Resources;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class CashRegisterMovementValidator : AbstractValidator<BaseModel<CashRegisterMovement, IGenericTable<ITableField>>>
    {
        public CashRegisterMovementValidator()
        {
            RuleFor(CashRegisterMovementModel => CashRegisterMovementModel.Entity.Description).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // NotEmpty also rejects default values, so a UserId of 0 or an unset TimeStamp fails.
            RuleFor(CashRegisterMovementModel => CashRegisterMovementModel.Entity.UserId).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.User.Label"));
            RuleFor(CashRegisterMovementModel => CashRegisterMovementModel.Entity.TimeStamp).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductsReport.Properties.TransactionDate.Label"));
            // The cast reaches InboundCash and OutboundCash, which only CashRegisterMovementModel
            // has, so the validated instance must be that type. The failure is added only when
            // both amounts are null or zero, so inbound 0 and outbound 5 passes.
            RuleFor(cashRegisterMovementModel => cashRegisterMovementModel as CashRegisterMovementModel)
                .Custom((cashRegisterMovementModel, context) =>
                {
                    if (((decimal?)cashRegisterMovementModel.InboundCash).IsNullOrZero() && ((decimal?)cashRegisterMovementModel.OutboundCash).IsNullOrZero())
                    {
                        context.AddFailure(ValidationRules.Validation_ValidationRules_Custom_CashRegisterMovement_CashMustBeNotZero_Label);
                    }

                });
        }
    }
}
