/*
 * Reads, saves, deletes and validates carriage type records through the ERP Entity Framework
 * context. The read methods open and dispose their own context and return untracked entities. Save
 * uses the caller's context, and Delete uses the caller's context or opens its own. The table
 * metadata row is fetched once per model and cached. Validate installs the nested validator on
 * first use, which checks the code and description lengths and allows at most one non-deleted
 * default carriage type.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CarriageTypeModel : BaseModel<CarriageType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the cached Table value; it stays null until the first get and then keeps that row
        /// for the life of this model instance.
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
                        // Lazy loading is off because the context is disposed before the row is
                        // used, so later navigation access must not load through it.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws when no Tables row has EntityName "CarriageType", so that
                        // metadata row must exist before Table is read.
                        _table = (from x in dbContext.Tables
                                  where x.EntityName == nameof(CarriageType)
                                  select x).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // Builds a new TableModel on every read; the as-cast yields null when Table is not a
            // Table instance.
            get { return new TableModel(Table as Table); }
        }

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor,
        /// so no new CarriageType is created on this path.
        /// </summary>
        public CarriageTypeModel()
        { }
        public CarriageTypeModel(int carriageTypeId, ErpDatabaseContainer dbContext) : base(carriageTypeId, dbContext)
        { }

        /// <summary>
        /// A null entity is replaced by a new CarriageType, so Entity is not null after this
        /// constructor.
        /// </summary>
        public CarriageTypeModel(CarriageType entity = null) : base(entity ?? new CarriageType())
        { }

        public override CarriageType Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added, so an entity already attached to this context is
            // saved as an update rather than inserted again.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.CarriageTypes.Add(Entity);

            var modified = dbContext.SaveChanges();
            // Success means exactly one affected row; if SaveChanges reports 0 or 2 rows, null is
            // returned even though any rows written stay written.
            return modified == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, one is opened here and disposed after saving; a passed
        /// context is left open for its owner.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no carriage type has this id, so a missing id raises an exception
            // instead of returning false.
            var cars = (from x in dbContext.CarriageTypes where x.Id == id select x).First();
            dbContext.CarriageTypes.Remove(cars);

            var modified = dbContext.SaveChanges();
            if (disposeContext) dbContext.Dispose();

            return modified == 1 ? true : false;
        }

        /// <summary>
        /// Applies each include path in order, then returns the matching row untracked, or null
        /// when the id is absent.
        /// </summary>
        public override CarriageType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarriageType> query = dbContext.CarriageTypes;

                if (defaultIncludes != null)
                {
                    foreach (var navigationPropertyPath in defaultIncludes)
                        query = query.Include(navigationPropertyPath);
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CarriageType> GetEntities(Expression<Func<CarriageType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarriageType> query = dbContext.CarriageTypes;

                if (defaultIncludes != null)
                {
                    foreach (var navigationPropertyPath in defaultIncludes)
                        query = query.Include(navigationPropertyPath);
                }

                // ToList runs the query while the context is still open, because a deferred query
                // would run after disposal.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created once and then reused by later calls.
            if (Validator == null)
                Validator = new CarriageTypeValidator();

            return base.Validate();
        }

        public class CarriageTypeValidator : AbstractValidator<BaseModel<CarriageType, IGenericTable<ITableField>>>
        {
            public CarriageTypeValidator()
            {
                // Code must be non-empty and at most 5 characters, and Description at most 40; the
                // resource labels name the properties in messages.
                RuleFor(carriageTypeModel => carriageTypeModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(carriageTypeModel => carriageTypeModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(carriageTypeModel => carriageTypeModel).Custom((carriageTypeModel, context) =>
                {
                    if (carriageTypeModel.Entity.IsDefault)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Any other non-deleted default conflicts, and the Id check excludes
                            // this record so re-saving the current default passes. For example,
                            // marking Id 3 as default while Id 7 is default adds a failure; an
                            // entity whose Id is 0 conflicts with any existing default.
                            var otherCarriageTypeDefaults = (from x in dbContext.CarriageTypes where x.IsDeleted == false && x.IsDefault == true && x.Id != carriageTypeModel.Entity.Id select x).FirstOrDefault();

                            if (otherCarriageTypeDefaults != null)
                                context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.CarriageTypes.DefaultCarriageTypeAlreadyExists"));
                        }
                    }
                });
            }
        }
    }
}
