namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using FluentValidation;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Business model for a waste-collection document header. It assigns the document number on
    /// first save and soft-deletes records instead of removing them.
    /// </summary>
    public class GarbageCollectionModel : BaseModel<GarbageCollection, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Gets the GarbageCollections table to whom the model belongs to.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Cached per instance. First() throws if no Tables record has EntityName
        /// "GarbageCollection".
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table =
                            dbContext
                            .Tables
                            .Where(x => x.EntityName == "GarbageCollection")
                            .First();
                    }
                }

                return _table;
            }
        }


        /// <summary>
        /// (Static, saves resources) Gets the List of DefaultIncludes.
        /// </summary>
        public static List<string> DefaultIncludes { get => new List<string>() { nameof(Customer), nameof(Supplier), nameof(Plant) + "." + nameof(City), nameof(Plant), nameof(Destination), nameof(Destination) + "." + nameof(City), nameof(TransportType), nameof(Carrier) }; }

        /// <summary>
        /// Gets the GarbageCollection status as a human readable string.
        /// </summary>
        public string StatusString
        {
            get
            {
                // Status codes: 0 planned, 1 underway, 2 closed. Any other value shows as an empty
                // string, not an error.
                switch (this.Entity.Status)
                {
                    case 0:
                        return App.Resources.GetByKey("ComboBoxes.States.Items.Planned");
                    case 1:
                        return App.Resources.GetByKey("ComboBoxes.ActivityStatusTypes.Items.Underway");
                    case 2:
                        return App.Resources.GetByKey("ComboBoxes.ActivityStatusTypes.Items.Closed");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// (Easy Entity Access) Gets/Sets the GarbageCollection date.
        /// </summary>
        public DateTime EffectiveDate
        {
            get
            {
                // Falls back to the current time when no entity is set, so a view can bind before
                // the entity is loaded.
                return this.Entity?.EffectiveDate ?? DateTime.Now;
            }

            set
            {
                if (this.Entity.EffectiveDate != value)
                {
                    this.Entity.EffectiveDate = value;
                    // The date-part and time-part views read the same value, so all three bindings
                    // are notified together.
                    NotifyPropertyChanged(nameof(EffectiveDate));
                    NotifyPropertyChanged(nameof(EffectiveDateDatePart));
                    NotifyPropertyChanged(nameof(EffectiveDateTimePart));
                }
            }
        }
        /// <summary>
        /// (Easy Entity Access) Gets/Sets the GarbageCollection date.
        /// </summary>
        public DateTime EffectiveDateDatePart
        {
            get
            {
                return this.EffectiveDate;
            }

            set
            {
                // Takes only the date from the picker and keeps the stored time. Milliseconds are
                // dropped.
                this.EffectiveDate = new DateTime(value.Year, value.Month, value.Day, this.EffectiveDate.Hour, this.EffectiveDate.Minute, this.EffectiveDate.Second);
            }
        }
        /// <summary>
        /// (Easy Entity Access) Gets/Sets the GarbageCollection date.
        /// </summary>
        public DateTime EffectiveDateTimePart
        {
            get
            {
                return this.EffectiveDate;
            }

            set
            {
                // Takes only the time from the picker and keeps the stored date. Seconds are kept,
                // milliseconds dropped.
                this.EffectiveDate = new DateTime(this.EffectiveDate.Year, this.EffectiveDate.Month, this.EffectiveDate.Day, value.Hour, value.Minute, value.Second);
            }
        }


        /// <summary>
        /// Gets the GarbageCollection Rows.
        /// </summary>
        public List<GarbageCollectionRowModel> GarbageCollectionRowModels
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The first ToList runs the query before the context is disposed. Rows marked
                    // IsDeleted are left out, and each read queries the database again.
                    return
                        dbContext
                        .GarbageCollectionRows
                        .Include(nameof(Product))
                        .Include(nameof(Product) + "." + nameof(ProductGroup))
                        .Where(x => !x.IsDeleted && x.GarbageCollectionId == this.Entity.Id)
                        .ToList()
                        .Select(x => new GarbageCollectionRowModel(x))
                        .ToList();
                }
            }
        }

        /// <summary>
        /// Gets if the inbound document for this GarbageCollection has been created.
        /// </summary>
        public bool HasInboundDocumentBeenCreated
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The inbound treatment id comes from settings, so every ProductTransaction
                    // whose type points to that treatment counts as a receipt of goods.
                    int _inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");

                    // True once any non-deleted inbound transaction refers to this collection.
                    // Deleting that transaction turns this back to false.
                    return
                        dbContext
                        .ProductTransactions
                        .Any(
                        x =>
                        x.TransactionType.TreatmentId == _inboundId
                        && x.GarbageCollectionId == this.Entity.Id
                        && !x.IsDeleted
                        );
                }
            }
        }




        public GarbageCollectionModel() : base()
        {
        }

        public GarbageCollectionModel(int GarbageCollectionId, ErpDatabaseContainer dbContext) : base(GarbageCollectionId, dbContext)
        {
        }

        public GarbageCollectionModel(int GarbageCollectionId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(GarbageCollectionId, dbContext, defaultIncludes)
        {
        }

        public GarbageCollectionModel(GarbageCollection entity = null) : base(entity ?? new GarbageCollection())
        {
            if (this.Entity != null && this.Entity.IsNew)
            {
                // The "#######" value marks a number not yet assigned. Save looks for this exact
                // string to draw a code from the counter, so both places must use the same value.
                this.Entity.DocumentNumber = "#######";
                this.Entity.DocumentDate = DateTime.Today;
                this.Entity.EffectiveDate = DateTime.Today;
                this.Entity.Status = 0;
            }
        }

        
        /// <summary>
        /// Gets a GarbageCollection by its ID (overload).
        /// </summary>
        /// <param name="defaultIncludes">If null, then NO lazy loading by default.</param>
        public override GarbageCollection GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.GarbageCollections.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var p in defaultIncludes)
                    {
                        queryable = queryable.Include(p);
                    }
                }

                // The entity comes back detached. Edits to it are not saved unless it is attached
                // to a context again.
                return
                    queryable
                    .AsNoTracking()
                    .Where(x => x.Id == id)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the GarbageCollections that match the predicate.
        /// </summary>
        /// <param name="defaultIncludes">If null, then NO lazy loading by default.</param>
        public override IEnumerable<GarbageCollection> GetEntities(Expression<Func<GarbageCollection, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.GarbageCollections.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var p in defaultIncludes)
                    {
                        queryable = queryable.Include(p);
                    }
                }

                // Materialised inside the using block. Deleted records are not excluded unless the
                // predicate does it.
                return
                    queryable
                    .AsNoTracking()
                    .Where(predicate)
                    .ToList()
                    .AsEnumerable();
            }
        }


        /// <summary>
        /// Duplicates a GarbageCollection and its Rows.
        /// </summary>
        /// <param name="dbContext">If not specified, a new one is created.</param>
        public override GarbageCollection Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates a GarbageCollection and its Rows.
        /// </summary>
        /// <param name="dbContext">If not specified, a new one is created.</param>
        public override GarbageCollection Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates a GarbageCollection and its Rows.
        /// </summary>
        /// <param name="dbContext">If not specified, a new one is created.</param>
        public override GarbageCollection Duplicate(GarbageCollection entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Save the GarbageCollection in database (Database INSERT or UPDATE).
        /// </summary>
        /// <param name="dbContext">Pass the database context if you intend to use the method within a transactional scope.</param>
        override public GarbageCollection Save(ErpDatabaseContainer dbContext)
        {
            // If it should be created a new Code for this GarbageCollection.
            if (this.Entity.DocumentNumber == "#######")
            {
                // Runs before the insert, so the number is taken in the caller's context and
                // belongs to the same unit of work. If no counter exists, the placeholder is saved
                // as it is.
                this.SetGarbageCollectionCode(dbContext);
            }

            // In case of a new EF model ('EntityState.Detached'):
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                // DBTransaction insert.
                dbContext.GarbageCollections.Add(this.Entity);
            }

            // Save ('EntityState.Added' or 'EntityState.Modified').
            int affected = dbContext.SaveChanges();

            // The Save() went well...
            if (affected >= 1)
            {
                // Any affected row counts as success; the rows and the counter step may write to
                // this context too.
                return this.Entity;
            }

            // The Save() failed.
            return null;
        }


        /// <summary>
        /// Sets the GarbageCollection code for this model, using the Counter table.
        /// </summary>
        public void SetGarbageCollectionCode(ErpDatabaseContainer dbContext)
        {
            if (this.ExistGarbageCollectionCounterModel(dbContext))
            {
                // The out count is not used; only the returned code is kept as the document
                // number.
                this.Entity.DocumentNumber = this.GetGarbageCollectionCounterModel(dbContext).GetNextAvailableCodeAndId(out int GarbageCollectionCount);
            }
        }

        /// <summary>
        /// Gets if the counter for the GarbageCollection Code already exists on DB (Table).
        /// </summary>
        /// <returns>If the counter exists, returns true, otherwise returns false.</returns>
        public bool ExistGarbageCollectionCounterModel(ErpDatabaseContainer dbContext)
        {
            if (this.GetGarbageCollectionCounterModel(dbContext) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the GarbageCollection Counter for this Model.
        /// </summary>
        public CounterModel GetGarbageCollectionCounterModel(ErpDatabaseContainer dbContext)
        {
            // Finds the table by the DbSet name "GarbageCollections", not by the EntityName used
            // in Table. First() throws when no such record exists.
            var tableId = dbContext.Tables.Where(x => x.Name == nameof(dbContext.GarbageCollections)).First().Id;

            var GarbageCollectionCounter = Core.ViewModels.CountersViewModel.GetCounter(tableId, dbContext);

            if (GarbageCollectionCounter != null)
            {
                // Counter exists.
                return GarbageCollectionCounter;
            }

            return null;
        }


        /// <summary>
        /// Do a logic deletion on database.
        /// </summary>
        /// <param name="dbContext">Pass the database context if you intend to use the method within a transactional scope (recommended.</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// <para>Do a logic deletion on database, by Id.</para>
        /// </summary>
        /// <param name="dbContext">Pass the database context if you intend to use the method within a transactional scope (recommended).</param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var dbContextIsNull = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextIsNull = true;
            }

            // DBTransaction delete.
            var _entity = dbContext.GarbageCollections.Where(x => x.Id == id).First();
            // Soft delete: the record stays, and any rows under it are not marked deleted here.
            _entity.IsDeleted = true;
            var affected = dbContext.SaveChanges();

            // Disposes only a context this method created itself.
            if (dbContextIsNull)
                dbContext.Dispose();

            if (affected == 1) return true;

            return false;
        }

        /// <summary>
        /// Validates the model, using both the current and its internal validator, if any.
        /// </summary>
        public override bool Validate()
        {
            // Set the validator if not already set.
            if (this.Validator == null)
            {
                this.Validator = new GarbageCollectionValidator();
            }

            // Run the validation.
            return base.Validate();
        }
    }
}
