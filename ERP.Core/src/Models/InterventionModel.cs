/*
 * Wraps an Intervention entity for editing and persistence through the ERP database context. Real,
 * expected and machine-stop times each keep a private TimeSpan that is loaded from the entity on
 * the first read of an hours or minutes part; edits go through the TimeSpan property, which copies
 * the value back to the entity. Save and Delete use the context the caller passes in. GetEntity,
 * GetEntities and PeopleInvolved open their own short-lived context on the selected connection
 * string. Validate installs the nested validator on first use, then defers to the base check.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using FluentValidation;

namespace ERP.Core.Models
{
    public class InterventionModel : BaseModel<Intervention, IGenericTable<ITableField>>
    {
        #region Properties        
        /// <summary>
        ///     Si la intervención tiene lineas, el numero de personas de la intervención es el numero de personas
        ///     con tipo producto de tiempo en los productos de las líneas, si no, es 0
        /// </summary>
        public int PeopleInvolved
        {
            get
            {
                // Queries the database on every read. A product is counted once even when several
                // live rows point to it: rows with products 5, 5 and 7, where both are of the time
                // type, give 2.
                int time = ProductGroupProductTypes.Time;
                // Deleted rows and rows without a product are left out. When nothing is left, the
                // early return below skips opening a context.
                List<int> productIds = Entity.InterventionRows.Where(x => !x.IsDeleted && x.ProductId != null).Select(x => x.ProductId.Value).ToList();

                if (!productIds.Any()) return 0;

                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    //Check if the product ids are in the interventions rows         
                    return context.Products.Count(x => productIds.Contains(x.Id) && x.ProductGroup.Material.ProductTypeId == time);
                }
            }
        }

        public DateTime Date
        {
            // A null entity date reads as default(DateTime), not as null.
            get => Entity.Date.GetValueOrDefault();
            set
            {
                // A null entity date never equals a DateTime, so the first assignment always
                // writes and raises the notifications. The two part properties are notified too
                // because they read the same value.
                if (Entity.Date != value)
                {
                    Entity.Date = value;
                    NotifyPropertyChanged("Date");
                    NotifyPropertyChanged("DateDatePart");
                    NotifyPropertyChanged("DateTimePart");
                }
            }
        }
        
        public DateTime DateDatePart
        {
            get => Date;
            // Takes the day from the picked value and keeps the current time of day. Milliseconds
            // are dropped, because the DateTime is rebuilt from whole seconds.
            set => Date = new DateTime(value.Year, value.Month, value.Day, Date.Hour, Date.Minute, Date.Second);
        }

        public DateTime DateTimePart
        {
            get => Date;
            // Keeps the current day and takes the time from the picked value. With Date at
            // 14:30:00 and a value at 09:15:45, the result is the same day at 09:15:45.
            set => Date = new DateTime(Date.Year, Date.Month, Date.Day, value.Hour, value.Minute, value.Second);
        }

        #region RealTime       

        /// <summary>
        /// Starts at zero and is filled from Entity.RealTime lazily by the part getters below.
        /// </summary>
        private TimeSpan _realTimeTimeSpan;

        public TimeSpan RealTimeTimeSpan
        {
            get => _realTimeTimeSpan;
            set
            {
                if (_realTimeTimeSpan != value)
                {
                    _realTimeTimeSpan = value;
                    // Writing through to the entity here is what makes the hour and minute editors
                    // change the persisted value.
                    Entity.RealTime = _realTimeTimeSpan;
                    NotifyPropertyChanged("RealTimeTimeSpan");
                    NotifyPropertyChanged("RealTimeHoursPart");
                    NotifyPropertyChanged("RealTimeMinutesPart");
                }
            }
        }

        public int RealTimeHoursPart
        {
            get
            {
                // Syncs from the entity only while the field is still zero and differs from it. If
                // Entity.RealTime loads as 2:45, the first read copies it and returns 2; minutes
                // then reads 45. A nonzero field is never overwritten from the entity.
                if (Entity.RealTime != RealTimeTimeSpan && RealTimeTimeSpan == TimeSpan.Parse("0")) RealTimeTimeSpan = Entity.RealTime;
                return RealTimeTimeSpan.Hours;
            }
                
            set
            {
                // Hours outside 0 to 23 reset to 0 and minutes are kept, so 25 becomes 0. Only the
                // Hours component is rebuilt, so any whole days in the span are dropped.
                if (value >= 0 && value < 24) RealTimeTimeSpan = new TimeSpan(value, RealTimeTimeSpan.Minutes, RealTimeTimeSpan.Seconds);
                else RealTimeTimeSpan = new TimeSpan(0, RealTimeTimeSpan.Minutes, RealTimeTimeSpan.Seconds);
                // Raised even when the value did not change, because the TimeSpan setter notifies
                // only on a real change.
                NotifyPropertyChanged("RealTimeTimeSpan");
                NotifyPropertyChanged("RealTimeHoursPart");
            }
        }

        public int RealTimeMinutesPart
        {
            get
            {
                if (Entity.RealTime != RealTimeTimeSpan && RealTimeTimeSpan == TimeSpan.Parse("0")) RealTimeTimeSpan = Entity.RealTime;
                return RealTimeTimeSpan.Minutes;
            }
                
            
            set
            {
                // Minutes outside 0 to 59 reset to 0, keeping hours and seconds, so 75 becomes 0
                // rather than rolling over into an hour.
                if (value >= 0 && value < 60) RealTimeTimeSpan = new TimeSpan(RealTimeTimeSpan.Hours, value, RealTimeTimeSpan.Seconds);
                else RealTimeTimeSpan = new TimeSpan(RealTimeTimeSpan.Hours, 0, RealTimeTimeSpan.Seconds);
                NotifyPropertyChanged("RealTimeTimeSpan");
                NotifyPropertyChanged("RealTimeMinutesPart");
            }
        }
        #endregion //RealTime

        #region ExpectedTime
        /// <summary>
        /// Mirrors Entity.ExpectedTime and follows the same lazy-load and write-through pattern as
        /// the real-time field.
        /// </summary>
        private TimeSpan _expectedTimeTimeSpan;

        public TimeSpan ExpectedTimeTimeSpan
        {
            get => _expectedTimeTimeSpan;
            set
            {
                if (_expectedTimeTimeSpan != value)
                {
                    _expectedTimeTimeSpan = value;
                    Entity.ExpectedTime = _expectedTimeTimeSpan;
                    NotifyPropertyChanged("ExpectedTimeTimeSpan");
                    NotifyPropertyChanged("ExpectedTimeHoursPart");
                    NotifyPropertyChanged("ExpectedTimeMinutesPart");
                }
            }
        }

        public int ExpectedTimeHoursPart
        {
            get
            {
                if (Entity.ExpectedTime != ExpectedTimeTimeSpan && ExpectedTimeTimeSpan == TimeSpan.Parse("0")) ExpectedTimeTimeSpan = Entity.ExpectedTime;
                return ExpectedTimeTimeSpan.Hours;
            }
                
            set
            {
                if (value >= 0 && value < 24) ExpectedTimeTimeSpan = new TimeSpan(value, ExpectedTimeTimeSpan.Minutes, ExpectedTimeTimeSpan.Seconds);
                else ExpectedTimeTimeSpan = new TimeSpan(0, ExpectedTimeTimeSpan.Minutes, ExpectedTimeTimeSpan.Seconds);
                NotifyPropertyChanged("ExpectedTimeTimeSpan");
                NotifyPropertyChanged("ExpectedTimeHoursPart");
            }
        }

        public int ExpectedTimeMinutesPart
        {
            get
            {
                // Assigns the backing field directly, unlike the hours getter. This sync therefore
                // raises no notifications and does not write to the entity.
                if (Entity.ExpectedTime != _expectedTimeTimeSpan && _expectedTimeTimeSpan == TimeSpan.Parse("0")) _expectedTimeTimeSpan = Entity.ExpectedTime;
                return ExpectedTimeTimeSpan.Minutes;
            }
                
            
            set
            {
                if (value >= 0 && value < 60) ExpectedTimeTimeSpan = new TimeSpan(ExpectedTimeTimeSpan.Hours, value, ExpectedTimeTimeSpan.Seconds);
                else ExpectedTimeTimeSpan = new TimeSpan(ExpectedTimeTimeSpan.Hours, 0, ExpectedTimeTimeSpan.Seconds);
                NotifyPropertyChanged("ExpectedTimeTimeSpan");
                NotifyPropertyChanged("ExpectedTimeMinutesPart");
            }
        }
        #endregion //ExpectedTime

        #region MachineStopTime
        /// <summary>
        /// Mirrors Entity.MachineStopTime with the same lazy load from the entity.
        /// </summary>
        private TimeSpan _machineStopTimeTimeSpan;

        public TimeSpan MachineStopTimeTimeSpan
        {
            get => _machineStopTimeTimeSpan;
            set
            {
                if (_machineStopTimeTimeSpan != value)
                {
                    _machineStopTimeTimeSpan = value;
                    Entity.MachineStopTime = _machineStopTimeTimeSpan;
                    NotifyPropertyChanged("MachineStopTimeTimeSpan");
                    NotifyPropertyChanged("MachineStopTimeHoursPart");
                    NotifyPropertyChanged("MachineStopTimeMinutesPart");
                }
            }
        }

        public int MachineStopTimeHoursPart
        {
            get
            {
                // As with real time, the copy from the entity happens only while the local span is
                // still zero.
                if (Entity.MachineStopTime != MachineStopTimeTimeSpan && MachineStopTimeTimeSpan == TimeSpan.Parse("0")) MachineStopTimeTimeSpan = Entity.MachineStopTime;
                return MachineStopTimeTimeSpan.Hours;
            }
                
            set
            {
                // Hours outside 0 to 23 become 0, keeping minutes and seconds.
                if (value >= 0 && value < 24) MachineStopTimeTimeSpan = new TimeSpan(value, MachineStopTimeTimeSpan.Minutes, MachineStopTimeTimeSpan.Seconds);
                else MachineStopTimeTimeSpan = new TimeSpan(0, MachineStopTimeTimeSpan.Minutes, MachineStopTimeTimeSpan.Seconds);
                NotifyPropertyChanged("MachineStopTimeTimeSpan");
                NotifyPropertyChanged("MachineStopTimeHoursPart");
            }
        }

        public int MachineStopTimeMinutesPart
        {
            get
            {
                if (Entity.MachineStopTime != MachineStopTimeTimeSpan && MachineStopTimeTimeSpan == TimeSpan.Parse("0")) MachineStopTimeTimeSpan = Entity.MachineStopTime;
                return MachineStopTimeTimeSpan.Minutes;
            }
                
            
            set
            {
                // Minutes outside 0 to 59 become 0, keeping hours and seconds.
                if (value >= 0 && value < 60) MachineStopTimeTimeSpan = new TimeSpan(MachineStopTimeTimeSpan.Hours, value, MachineStopTimeTimeSpan.Seconds);                    
                else MachineStopTimeTimeSpan = new TimeSpan(MachineStopTimeTimeSpan.Hours, 0, MachineStopTimeTimeSpan.Seconds);                    
                NotifyPropertyChanged("MachineStopTimeTimeSpan");
                NotifyPropertyChanged("MachineStopTimeMinutesPart");
            }
        }
        #endregion //MachineStopTime
        #endregion //Properties

        public InterventionModel()
        {
        }
        
        public InterventionModel(int interventionId, ErpDatabaseContainer dbContext) : base(interventionId, dbContext) { }
        
        public InterventionModel(int interventionId, ErpDatabaseContainer dbContext, List<string> includes) : base(interventionId, dbContext, includes) { }

        /// <summary>
        /// A call with no arguments resolves to the parameterless constructor above, so these
        /// defaults run only when an entity or an explicit null is passed.
        /// </summary>
        public InterventionModel(Intervention entity = null) : base(entity ?? new Intervention())
        {
            if (Entity.IsNew)
            {
                // Goes through the Date property, so the change notifications fire for a new
                // entity.
                Date = DateTime.Now;                
                Entity.UserId = SessionHandler.CurrentSession.UserId;         
                // A new intervention always carries its own check list; the type id comes from
                // application settings.
                Entity.InterventionCheckList = new InterventionCheckList()
                {
                    Description = " ",
                    TypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CheckListTypes:Control")
                };
            }
        }        

        #region Overrides

        public override Intervention Save(ErpDatabaseContainer dbContext)
        {
            // An entity created outside this context is still Detached, so it is added as new. An
            // entity that is already tracked is simply saved with its pending changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Interventions.Add(Entity);
            }

            int saveChangesResult = dbContext.SaveChanges();

            // Success is at least one written row; an intervention saved together with its check
            // list or rows writes more than one.
            if (saveChangesResult > 0)
            {
                return Entity;
            }

            // Zero written rows is reported as null rather than as an exception.
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // First throws when no intervention has this id, so a missing row surfaces as an
            // exception, not as false.
            Intervention entityToDelete = dbContext.Interventions.First(x => x.Id == id);
            dbContext.Interventions.Remove(entityToDelete);

            int saveChangesResult = dbContext.SaveChanges();

            // Only a result of -1 counts as failure; any other count, including zero, returns
            // true.
            if (saveChangesResult == -1)
            {
                return false;
            }

            return true;
        }

        public override Intervention GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // A fresh context per call keeps the result independent of the caller's context. With
            // AsNoTracking, the returned entity is not attached to any context.
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Intervention> dbSet = context.Interventions;

                // Each include is an EF navigation path string, applied before the filter; null
                // means no related data is loaded.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        dbSet = dbSet.Include(include);

                // Returns null when no intervention has the id.
                return (dbSet.Where(x => x.Id == id).AsNoTracking()).FirstOrDefault();
            }
        }

        public override IEnumerable<Intervention> GetEntities(System.Linq.Expressions.Expression<Func<Intervention, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Intervention> dbSet = context.Interventions;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        dbSet = dbSet.Include(include);

                // ToList runs the query before the context is disposed; a deferred enumerable
                // would fail once the using block exits.
                return (dbSet.Where(predicate).AsNoTracking()).ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Validates the base model type, so it applies through the base Validator property.
        /// Display names for the messages come from resource keys.
        /// </summary>
        public class InterventionValidator : AbstractValidator<BaseModel<Intervention, IGenericTable<ITableField>>>
        {
            public InterventionValidator()
            {
                RuleFor(solutionModel => solutionModel.Entity.Title).NotEmpty().MaximumLength(70).WithName(App.Resources.GetByKey("Entities.Default.Properties.Title.Label"));
                // NotNull rejects a missing entity date, and NotEmpty also rejects
                // default(DateTime).
                RuleFor(solutionModel => solutionModel.Entity.Date).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"));                
                RuleFor(productTransactionModel => productTransactionModel.Entity.UserId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));
                // Zero is treated as unset for both the user id and the state id, so a record must
                // have a real user and state to pass.
                RuleFor(productTransactionModel => productTransactionModel.Entity.StateId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));
            }
        }

        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            if (Validator == null) Validator = new InterventionValidator();
            return base.Validate();
        }

        #endregion //Overrides

    }
}
