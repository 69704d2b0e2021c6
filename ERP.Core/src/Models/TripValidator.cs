/*
 * Checks a trip model before it is saved. First come plain rules on the trip entity's fields. Then
 * three custom rules run. The trip-row rule validates each live row through its own row model and
 * flags any delivery that more than one live row refers to. The second rule reads the database to
 * block the status named "Operativo" when the carrier can't load a truck today. The last rule adds
 * vehicle-type errors only when an app setting turns it on. Each database check opens its own
 * short-lived context and disposes it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using FluentValidation;
using FluentValidation.Results;
using ERP.Database;
using ERP.Domain.Helpers;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Core.Properties;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
    public class TripValidator : AbstractValidator<BaseModel<Trip,IGenericTable<ITableField>>>
    {
        public TripValidator()
        {
            RuleFor(tripModel => tripModel.Entity.DocumentNumber)
                .MaximumLength(30).WithName(Resources.Entities_Order_Properties_DocumentNumber_Label);

            RuleFor(tripModel => tripModel.Entity.TransportDateTime)
                .NotNull()
                .NotEqual(DateTime.MinValue).WithName(Resources.Entities_ProductTransaction_Properties_TransportDate_Label);

            RuleFor(tripModel => tripModel.Entity.StatusId)
                .NotNull()
                .NotEqual(0).WithName(Resources.Entities_Default_Properties_Status_Label);

            // Only the value 0 is rejected here.
            RuleFor(tripModel => tripModel.Entity.CarrierId)
                .NotEqual(0).WithName(Resources.Entities_ProductTransaction_Properties_Carrier_Label);

            RuleFor(tripModel => tripModel.Entity.TransportCost)
                .NotNull().WithName(Resources.Entities_Trip_Properties_Cost_Label);

            RuleFor(tripModel => tripModel.Entity.ExtraCost)
                .NotNull().WithName(Resources.Entities_Trip_Properties_ExtraCost_Label);

            RuleFor(tripModel => tripModel.Entity.TripRows)
                .Custom((tripRows,context) => 
            {

                // Deleted rows are skipped. An invalid row whose DeliveryModel is null adds no
                // failure at all.
                List<TripRowModel> tripRowModels = tripRows.Where(x => !x.IsDeleted).Select(x => new TripRowModel(x)).ToList();
                foreach (TripRowModel tripRowModel in tripRowModels)
                {
                    bool isValid = tripRowModel.Validate();
                    if(!isValid && tripRowModel.DeliveryModel != null)
                    {
                        // A header failure labels the row, followed by one failure per row error.
                        // For example, order "A12" with zero-based RowNumber 0 gives "A12.01:",
                        // because "00" pads the number to two digits.
                        context.AddFailure($"{tripRowModel.DeliveryModel.OrderDocumentNumber}.{(tripRowModel.DeliveryModel.RowNumber + 1).ToString("00")}:");
                        foreach (ValidationFailure error in tripRowModel.Errors)
                            context.AddFailure(error.ErrorMessage ?? "");
                    }
                }

                // Rows with DeliveryId 0 are linked to no delivery, so they are left out of the
                // duplicate check.
                List<IGrouping<int , TripRow>> deliveriesGroup = tripRows.Where(x => !x.IsDeleted && x.DeliveryId != 0).GroupBy(x => x.DeliveryId).ToList();

                foreach (IGrouping<int, TripRow> group in deliveriesGroup)
                {
                    // If two live rows both point to delivery 7, their group has two entries, and
                    // one failure is reported for that delivery, not one per row.
                    if(group.ToList().Count > 1)
                    {
                        using (ErpDatabaseContainer databaseContext = new(ConnectionStringsManager.SelectedConnectionString))
                        {
                            int deliveryId = group.Select(x => x.DeliveryId).FirstOrDefault();
                            Delivery delivery = databaseContext.Deliveries.Where(x => x.Id == deliveryId).FirstOrDefault();
                            DeliveryModel deliveryModel = new DeliveryModel(delivery);
                            context.AddFailure($"{deliveryModel.OrderDocumentNumber}.{(deliveryModel.RowNumber + 1).ToString("00")}: " + App.Resources.GetByKey("Entities.Trip.Properties.DeliveriesAlreadyReferredAlert.Label"));
                        }
                    }
                }
            });
            RuleFor(tripModel => tripModel as TripModel)
                .Custom((tripModel, context) => 
            {
                using (ErpDatabaseContainer databaseContext = new(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The schedule block applies only when at least one non-deleted carrier
                    // location can load trucks. Otherwise any status is accepted.
                    bool thereAreCarriersLocationsThatCanLoadTrucks = databaseContext.CarrierLocations.Where(x => !x.IsDeleted && x.CanLoadTruck == true).Any();
                    if (thereAreCarriersLocationsThatCanLoadTrucks)
                    {
                        // TruncateTime drops the time part in the database query, so only
                        // movements dated today by the local clock count.
                        bool isCarrierOnCarrierLocationThatCanLoadTrucks = databaseContext.CarrierMovements.Where(x => !x.IsDeleted && x.CarrierId == tripModel.Entity.CarrierId && x.CarrierLocation.CanLoadTruck == true && DbFunctions.TruncateTime(x.DateTime) == DateTime.Today).Any();
                        
                        if (!isCarrierOnCarrierLocationThatCanLoadTrucks)
                        {
                            // If no matching combo item exists, FirstOrDefault returns 0. The
                            // failure then fires only for StatusId 0, which the status rule above
                            // already rejects.
                            int tripStateScheduleId = databaseContext.ComboBoxItems.Where(x => x.ComboBox.Description == "TripStatus" && x.Name == "Operativo").Select(x => x.Id).FirstOrDefault();

                            if (tripModel.Entity.StatusId == tripStateScheduleId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.TripPlannning.TripCantBeSetAsScheduled.Label"));
                            }
                        }
                    }
                }
            });
            RuleFor(tripModel => tripModel)
            .Custom((tripModel, context) =>
            {
                // When this setting is false, the rule returns before calling TripsHelper.
                bool blockShippingIfTypeOfVehicleIsDifferentFromDestination = AppSettings.GetValue<bool>("Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination");

                if (!blockShippingIfTypeOfVehicleIsDifferentFromDestination) return;

                List<string>? errors = TripsHelper.CarrierVehicleTypeCheckErrors(tripModel.Entity.Id, tripModel.Entity.CarrierId);

                // A null or empty list adds nothing. Otherwise each message becomes its own
                // failure.
                if (errors is not null && errors.Any())
                {
                    foreach (string error in errors)
                    {
                        context.AddFailure(error);
                    }
                }
            });
        }
    }
}
