/*
 * Requires a reservation header to have a document number and a document date before saving. Each
 * rule's label comes from the localized resources.
 */
using FluentValidation;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ReservationValidator : AbstractValidator<BaseModel<Database.Reservation, Database.IGenericTable<Database.ITableField>>>
    {
        public ReservationValidator()
        {
            RuleFor(reservationModel => reservationModel.Entity.DocumentNumber).NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            RuleFor(reservationModel => reservationModel.Entity.DocumentDate).NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));
        }
    }
}
