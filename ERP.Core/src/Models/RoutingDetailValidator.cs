/*
 * Validates a routing detail model with FluentValidation. Its entity's sequence must not be null,
 * and its machine id must be neither null nor zero. Failure messages name each field with a label
 * read from the localized resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class RoutingDetailValidator : AbstractValidator<BaseModel<RoutingDetail, IGenericTable<ITableField>>>
    {
        public RoutingDetailValidator()
        {
            RuleFor(routingDetailModel => routingDetailModel.Entity.Sequence)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"));

            RuleFor(routingDetailModel => routingDetailModel.Entity.MachineId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
        }
    }
}
