/*
 * Collects warnings for a trip model as validation failures. One is raised when a carrier is set
 * and the trip's total volume is above the carrier's volume. The others come from the trip
 * helper's vehicle-type check, with one failure per message it returns, unless an app setting
 * turns that check off here.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class TripWarningValidator: AbstractValidator<BaseModel<Trip, IGenericTable<ITableField>>>
    {
        public TripWarningValidator()
        {
            // This runs only when CarrierId is neither null nor zero; a TotalM3 of 32.5 against a
            // CarrierM3 of 30 adds the failure.
            RuleFor(tripModel => tripModel as TripModel).Custom((trip, context) =>
            {
                if (!trip.Entity.CarrierId.IsNullOrZero() && trip.TotalM3 > (decimal)trip.CarrierM3)
                {                    
                    context.AddFailure(ERP.Core.Properties.Resources.Entities_Trip_Warning_M3MoreThanAvailable_Label ?? "");
                }
            });

            RuleFor(tripModel => tripModel).Custom((tripModel, context) =>
            {
                var block = ERP.Domain.Components.AppSettings.GetValue<bool>("Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination");
                // When the setting is true, this rule adds nothing, so vehicle-type mismatches
                // don't appear among these warnings.
                if (block)
                {
                    return;
                }

                var warnings = ERP.Domain.Helpers.TripsHelper.CarrierVehicleTypeCheckErrors(tripModel.Entity.Id, tripModel.Entity.CarrierId);
                // A null or empty result adds no failure.
                if (warnings != null && warnings.Any())
                {
                    foreach (var warning in warnings)
                    {
                        context.AddFailure(warning);
                    }
                }
            });
        }
    }
}
