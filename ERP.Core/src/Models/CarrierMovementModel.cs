/*
 * Wraps a CarrierMovement entity with bindable properties that write through to the entity and
 * raise change notifications, plus the same per-call context pattern for load, save and delete as
 * the other models. The CarrierLocation and Trip getters query the database on each read by the
 * stored foreign key rather than using in-memory navigation properties. DateTime is exposed again
 * as separate date and time views whose setters both go through the DateTime setter, which
 * notifies all three. Validation requires carrier, location and date, and also a trip whenever the
 * selected location has MustApplySeal set.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CarrierMovementModel : BaseModel<CarrierMovement, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, loaded on the first read of Table; First throws if no row is named
        /// CarrierMovement.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "CarrierMovement").First();
                    }
                }
                return _table;
            }
        }
        public CarrierLocation CarrierLocation
        {
            get
            {
                CarrierLocation _CarrierLocation;
                // A location id of 0 means none is selected, so null is returned without opening a
                // context.
                if (!MathExtensions.IsNullOrZero(CarrierLocationId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Each read opens a new context and queries by id, so repeated reads cost
                        // one query each; FirstOrDefault yields null when the id matches no row.
                        _CarrierLocation = dbContext.CarrierLocations.Where(x => x.Id == Entity.CarrierLocationId).FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
                
                return _CarrierLocation;
            }
        }
        public int CarrierLocationId
        {
            get => Entity.CarrierLocationId;
            set
            {
                Entity.CarrierLocationId = value;
                // CarrierLocation is derived from this id, so bindings to it are told to refresh
                // as well.
                NotifyPropertyChanged("CarrierLocationId");
                NotifyPropertyChanged("CarrierLocation");
            }
        }
        public DateTime DateTime
        {
            get => Entity.DateTime;
            set
            {
                // Assigning an equal value raises no notifications.
                if (Entity.DateTime != value)
                {
                    Entity.DateTime = value;

                    NotifyPropertyChanged("DateTime");
                    NotifyPropertyChanged("DateTimeDatePart");
                    // The date and time views are computed from DateTime, so they are refreshed
                    // together with it.
                    NotifyPropertyChanged("DateTimeTimePart");
                }
            }
        }
        public DateTime DateTimeDatePart
        {
            // Returns the full value; only the setter limits itself to the date.
            get => DateTime;
            set
            {
                if (DateTime.Date != value.Date)
                {
                    // Takes year, month and day from the new value and keeps the current hour,
                    // minute and second, so picking another day for a movement at 14:30:05 gives
                    // that day at 14:30:05; milliseconds are dropped.
                    DateTime = new DateTime(value.Year, value.Month, value.Day, DateTime.Hour, DateTime.Minute, DateTime.Second);
                }
            }
        }
        public DateTime DateTimeTimePart
        {
            get => DateTime;
            set
            {
                // Compares full time of day, so a value differing only in milliseconds still
                // triggers a rebuild.
                if (DateTime.TimeOfDay != value.TimeOfDay)
                {
                    // Keeps the current date and takes hour, minute and second from the new value,
                    // e.g. 09:15:00 on the same day replaces 14:30:05; milliseconds are dropped.
                    DateTime = new DateTime(DateTime.Year, DateTime.Month, DateTime.Day, value.Hour, value.Minute, value.Second);
                }
            }
        }
        public Trip Trip
        {
            get
            {
                Trip _Trip;
                // TripId is nullable here; null and 0 both count as having no trip, and null is
                // returned without a query.
                if (!MathExtensions.IsNullOrZero(Entity.TripId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _Trip = dbContext.Trips.Where(x => x.Id == Entity.TripId).FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }

                return _Trip;
            }
            set
            {
                // Sets both the navigation property and the key; assigning null clears TripId to
                // null rather than 0.
                Entity.Trip = value;
                Entity.TripId = value?.Id;
                NotifyPropertyChanged("Trip");
            }
        }

        public CarrierMovementModel() : base() { }
        public CarrierMovementModel(int carrierMovementId, ErpDatabaseContainer dbContext) : base(carrierMovementId, dbContext) { }
        public CarrierMovementModel(int carrierMovementId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(carrierMovementId, dbContext, defaultIncludes) { }
        public CarrierMovementModel(CarrierMovement entity = null) : base(entity ?? new CarrierMovement()) { }

        public override CarrierMovement Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context does not track is added as new; a tracked one is saved
            // through change tracking.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.CarrierMovements.Add(Entity);
            }

            var nChanges = dbContext.SaveChanges();
            if (nChanges == 1)
            {
                // Returned only when exactly one row was written; any other count yields null.
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks a context created here so that only that one is disposed, leaving a caller's
            // context open.
            bool createdContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }

            // First throws when no movement has this id.
            var carrierMovement = dbContext.CarrierMovements.Where(x => x.Id == id).First();

            dbContext.CarrierMovements.Remove(carrierMovement);
            var nChanges = dbContext.SaveChanges();

            if (createdContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed.
            if (nChanges == 1)
            {
                return true;
            }
            return false;
        }

        public override CarrierMovement GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarrierMovement> list = dbContext.CarrierMovements;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Include paths are applied as strings; a null list loads no related data.
                        list = list.Include(include);
                    }
                }
                // Returns a detached copy, or null when the id matches no row.
                return list.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<CarrierMovement> GetEntities(Expression<Func<CarrierMovement, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarrierMovement> list = dbContext.CarrierMovements;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        list = list.Include(include);
                    }
                }
                // The query is run by ToList while the context is still open, so the returned
                // sequence does not depend on it.
                return list.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public void _writeSealIdentifierOnLastCarrierTrip(bool isFromaAdd)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (isFromaAdd)
                {
                    //viaggi del corriere in questione in cui lo stato è chiuso 
                    var closedTripStatus = dbContext.ComboBoxItems.Where(x => x.Name == "Chiuso" && x.ComboBox.Description == "TripStatus")
                                                        .Select(x => x.Id).FirstOrDefault();
                    var trip = dbContext.Trips.Where(x => x.StatusId == closedTripStatus && x.CarrierId == Entity.CarrierId && !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault();
                    if (trip != null)
                    {
                    }

                }
                else
                {
                    var carrierMovement = dbContext.CarrierMovements.Where(x => x.Id == Entity.Id).FirstOrDefault();
                }
                dbContext.SaveChanges();
            }



        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // Created once and reused by later Validate calls on this model.
                Validator = new CarrierMovementValidator();
            }
            return base.Validate();
        }
        public class CarrierMovementValidator : AbstractValidator<BaseModel<CarrierMovement, IGenericTable<ITableField>>>
        {
            public CarrierMovementValidator()
            {
                // NotEmpty rejects the default value, so a CarrierId or CarrierLocationId of 0 and
                // a default DateTime all fail.
                RuleFor(carrierMovementModel => carrierMovementModel.Entity.CarrierId)
                    .NotEmpty().WithName(App.Resources.GetByKey("ComboBoxes.SubjectTypes.Items.Carrier"));
                RuleFor(carrierMovementModel => carrierMovementModel.Entity.CarrierLocationId)
                    .NotEmpty().WithName(App.Resources.GetByKey("Entities.CarrierLocation.Label"));
                RuleFor(carrierMovementModel => carrierMovementModel.Entity.DateTime)
                     .NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"));

                // The cast reaches the CarrierLocation property, which the base model type does
                // not have.
                RuleFor(carrierMovementModel => carrierMovementModel as CarrierMovementModel)
                    .Custom((carrierMovementModel, context) =>
                    {
                        // Each read of CarrierLocation runs its own query, so this condition can
                        // hit the database twice; a location with MustApplySeal set and a TripId
                        // of null or 0 produces one failure naming the trip field.
                        if (carrierMovementModel.CarrierLocation != null && carrierMovementModel.CarrierLocation.MustApplySeal
                        && MathExtensions.IsNullOrZero(carrierMovementModel.Entity.TripId))
                        {
                            context.AddFailure(string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.NotEmpty.Text"),
                                App.Resources.GetByKey("Entities.Delivery.Properties.Trip.Label")));
                        }
                    });
            }
        }
    }
}
