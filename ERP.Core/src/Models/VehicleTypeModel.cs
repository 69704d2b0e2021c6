/*
 * Model for vehicle types: it reads and writes VehicleType rows and checks them with
 * FluentValidation. Table metadata for the "VehicleType" entity is loaded once per instance and
 * cached. Save and Delete work on a context the caller passes in; Delete can also open and dispose
 * its own. Validate attaches VehicleTypeValidator on first use before running the base validation.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class VehicleTypeModel : BaseModel<VehicleType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for Table; it stays null until the first read.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the returned table outlives this context,
                        // and a lazy load would go through a disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has EntityName "VehicleType".
                        _table = dbContext.Tables.Where(x => x.EntityName == "VehicleType").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // Builds a new TableModel on every read. The as cast passes null if the cached
                // table is not a Table.
                return new TableModel(Table as Table);
            }
        }

        public VehicleTypeModel()
        {
        }

        public VehicleTypeModel(int vehicleTypeId, ErpDatabaseContainer dbContext) : base(vehicleTypeId, dbContext)
        {
        }

        public VehicleTypeModel(int vehicleTypeId, ErpDatabaseContainer dbContext, List<string> defaultIncludes)
            : base(vehicleTypeId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null entity is replaced by a new VehicleType, so Entity is never null after this
        /// constructor.
        /// </summary>
        public VehicleTypeModel(VehicleType entity = null)
            : base(entity ?? new VehicleType())
        {
        }

        /// <summary>
        /// Adds each include path and returns the row untracked, or null when no row has this id.
        /// </summary>
        public override VehicleType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<VehicleType> query = dbContext.VehicleTypes;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<VehicleType> GetEntities(Expression<Func<VehicleType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<VehicleType> query = dbContext.VehicleTypes;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed at the end of the using
                // block.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// The caller owns dbContext and its lifetime. A detached entity is added and so inserted,
        /// while an attached one is saved with whatever state the context tracks for it.
        /// </summary>
        public override VehicleType Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry<VehicleType>(Entity).State == EntityState.Detached)
            {
                dbContext.VehicleTypes.Add(Entity);
            }

            // Returns null when nothing was written, for example when a tracked entity had no
            // changes.
            var affectedRows = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            if (affectedRows < 1)
            {
                return null;
            }

            return Entity;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's Id on the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether the context was created here, so only a context this method made
            // gets disposed.
            bool isNewContext = false;

            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNewContext = true;
            }

            // Loading VehicleTypeFluteCapacities with the parent makes the context track those
            // child rows when the parent is removed. First throws if no vehicle type has this id.
            var pickingEntity = dbContext.VehicleTypes.Include("VehicleTypeFluteCapacities").Where(x => x.Id == id).First();
            dbContext.VehicleTypes.Remove(pickingEntity);

            var affectedRows = dbContext.SaveChanges();
            if (isNewContext)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (affectedRows > 0)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator is null)
            {
                Validator = new VehicleTypeValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Rules: Code must be non-empty and at most 5 characters, Description non-empty and at most
    /// 40, and AvailableM3 must not be null. Each error uses a display name looked up from
    /// App.Resources. The rules are typed against the base model, so they read the wrapped Entity.
    /// </summary>
    public class VehicleTypeValidator : AbstractValidator<BaseModel<VehicleType, IGenericTable<ITableField>>>
    {
        public VehicleTypeValidator()
        {
            RuleFor(vehicleTypeModel => vehicleTypeModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(vehicleTypeModel => vehicleTypeModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(vehicleTypeModel => vehicleTypeModel.Entity.AvailableM3)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.VehicleTpe.Properties.AvailableM3.Label"));
        }
    }
}
