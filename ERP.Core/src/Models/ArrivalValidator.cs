/*
 * Declares FluentValidation rules for an arrival wrapped in a base model; each rule reads a
 * property of the model's Entity and reports failures under a localized display name fetched
 * through Resources.GetByKey.
 */
using static ERP.Core.App;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models {
    public class ArrivalValidator : AbstractValidator<BaseModel<Arrival, IGenericTable<ITableField>>> {
        public ArrivalValidator() {
            #region Sequence

            RuleFor(arrivalModel => arrivalModel.Entity.Sequence)
                .NotNull()
                .WithName(Resources.GetByKey(Strings.Entities.Default.Properties.Code.Label));

            #endregion

            #region DeliveryModeId

            // Both checks are needed: NotNull rejects a missing id and NotEqual(0) rejects zero,
            // so an id of 0 fails even when set.
            RuleFor(arrivalModel => arrivalModel.Entity.DeliveryModeId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.GetByKey(Strings.Entities.Default.Properties.ExternalCode.Label));

            #endregion

            #region ShippingQuantity

            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits overall, so
            // 12345678901.1234 passes while 1.12345 fails.
            RuleFor(arrivalModel => arrivalModel.Entity.ShippingQuantity).ScalePrecision(4, 15)
                .WithName(Resources.GetByKey(Strings.Entities.Default.Properties.ExternalCode.Label));

            #endregion

            #region ShippingDate

            // NotEmpty rejects null and the type's default value, so an unset date fails.
            RuleFor(arrivalModel => arrivalModel.Entity.ShippingDate)
                .NotEmpty()
                .WithName(Resources.GetByKey(Strings.Entities.Default.Properties.ExternalCode.Label));

            #endregion

            #region OriginalDate

            RuleFor(arrivalModel => arrivalModel.Entity.OriginalDate)
                .NotEmpty()
                .WithName(Resources.GetByKey(Strings.Entities.Default.Properties.ExternalCode.Label));

            #endregion
        }
    }
}
