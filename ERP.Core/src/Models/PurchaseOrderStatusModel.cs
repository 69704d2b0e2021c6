/*
 * Loads, saves, deletes and validates purchase order statuses, opening a short-lived
 * ErpDatabaseContainer for each read and using the caller's context for Save and for Delete when
 * one is passed. Read methods return detached entities that stay usable after their context is
 * disposed. Validate attaches PurchaseOrderStatusValidator on first use. That validator checks
 * field lengths and runs its own database query so that at most one non-deleted status is flagged
 * default. Delete removes the row itself rather than flagging it.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;


namespace ERP.Core.Models
{
    public class PurchaseOrderStatusModel : BaseModel<PurchaseOrderStatus, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity, filled on the first read of Table and reused for
        /// the life of this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries the Tables set by EntityName; later accesses
                // return the cached value. First throws when no row matches, so a missing metadata
                // entry surfaces here as an exception.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off, so the returned row does not try to load navigation
                        // properties through this context after the using block disposes it.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "PurchaseOrderStatus").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every access, and the as-cast passes null when
                // Table is not a Table instance.
                return new TableModel(Table as Table);
            }
        }

        /// <summary>
        /// Static and fixed, so every caller gets the same string without a database lookup.
        /// </summary>
        public static string DefaultColor { get { return "#FF3373F2"; } }

        public PurchaseOrderStatusModel() { }

        public PurchaseOrderStatusModel(int PurchaseOrderStatusId, ErpDatabaseContainer dbContext) : base(PurchaseOrderStatusId, dbContext) { }

        public PurchaseOrderStatusModel(int PurchaseOrderStatusId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(PurchaseOrderStatusId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null argument is replaced by a new empty entity, so the base constructor always
        /// receives a non-null entity.
        /// </summary>
        public PurchaseOrderStatusModel(PurchaseOrderStatus entity = null) : base(entity ?? new PurchaseOrderStatus()) { }

        /// <summary>
        /// Gets the default, not deleted status.
        /// </summary>
        /// <returns>Returns the default status, or null if none is set</returns>
		public static PurchaseOrderStatus GetDefaultStatus()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Opens a context only for this single query and disposes it on return.
                return GetDefaultStatus(dbContext);
            }
        }

        public static PurchaseOrderStatus GetDefaultStatus(ErpDatabaseContainer dbContext)
        {
            // No ordering is applied, so if several non-deleted rows were flagged default, the
            // database decides which one comes back. The validator's custom rule reports a failure
            // for a second default. Returns null when no row is flagged.
            return dbContext.PurchaseOrderStatuses.FirstOrDefault(x => !x.IsDeleted && x.IsDefault);
        }

        public override PurchaseOrderStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseOrderStatus> query = dbContext.PurchaseOrderStatuses;

                // Each include string is a navigation path that is eagerly loaded with the row. A
                // null list loads nothing extra.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity that outlives the disposed context.
                // FirstOrDefault gives null when no row has that id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PurchaseOrderStatus> GetEntities(Expression<Func<PurchaseOrderStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseOrderStatus> query = dbContext.PurchaseOrderStatuses;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open. A deferred query returned
                // from here would fail once the using block disposes the context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override PurchaseOrderStatus Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, so the save inserts it. An entity already tracked by
            // this context is written with whatever changes it holds.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PurchaseOrderStatuses.Add(Entity);
            }

            int addedRows = dbContext.SaveChanges();

            // Success means exactly one row was written. With no changes, SaveChanges returns 0
            // and this returns null. Other pending changes in a shared context raise the count
            // above one, which also returns null.
            if (addedRows == 1)
            {
                return Entity;
            }

            return null;
        }

        /// <summary>
        /// Performs complete delete operation on the current entity's table row
        /// </summary>
        /// <param name="dbContext">Context to use for the operation</param>
        /// <returns>Returns true/false for success/failure</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Performs complete delete operation on table row
        /// </summary>
        /// <param name="id">Element Id</param>
        /// <returns>Returns true/false for success/failure</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so that it disposes only its own
            // and never the caller's.
            bool localContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localContext = true;
            }

            // First throws when no row has the id, so a missing id raises an exception rather than
            // returning false. Remove deletes the row physically instead of setting IsDeleted.
            PurchaseOrderStatus itemToRemove = dbContext.PurchaseOrderStatuses.Where(x => x.Id == id).First();
            dbContext.PurchaseOrderStatuses.Remove(itemToRemove);

            int addedRows = dbContext.SaveChanges();

            if (localContext)
            {
                dbContext.Dispose();
            }

            // Returns true only when SaveChanges reports exactly one affected row. Other pending
            // changes in a caller's context alter that count.
            if (addedRows == 1)
            {
                return true;
            }

            return false;
        }


        public override PurchaseOrderStatus Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PurchaseOrderStatus Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PurchaseOrderStatus Duplicate(PurchaseOrderStatus entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on the first validation and then kept, and a validator
            // assigned beforehand is left in place.
            if (Validator == null)
            {
				Validator = new PurchaseOrderStatusValidator();
            }

            return base.Validate();
        }
    }

    public class PurchaseOrderStatusValidator : AbstractValidator<BaseModel<PurchaseOrderStatus, IGenericTable<ITableField>>>
    {
        public PurchaseOrderStatusValidator()
        {
            // Code, Description and Color must each be non-empty and at most 20 characters. The
            // field names shown in messages are read from resources.
            RuleFor(PurchaseOrderStatusModel => PurchaseOrderStatusModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(PurchaseOrderStatusModel => PurchaseOrderStatusModel.Entity.Description).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(PurchaseOrderStatusModel => PurchaseOrderStatusModel.Entity.Color).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("ComboBoxes.BomRoutingMaterialMaterialTypes.Items.Color"));

			RuleFor(PurchaseOrderStatusModel => PurchaseOrderStatusModel).Custom((PurchaseOrderStatusModel, context) =>
            {
				// The default check runs only for entities flagged default. It opens its own
				// context, so it sees saved rows, not the caller's unsaved changes.
				if (PurchaseOrderStatusModel.Entity.IsDefault)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        //-Check whether another PurchaseOrderStatus is already marked as default
						if (dbContext.PurchaseOrderStatuses.Any(x => !x.IsDeleted && x.IsDefault && x.Id != PurchaseOrderStatusModel.Entity.Id))
                        {
                            // Rows with the entity's own Id are excluded, so an existing default
                            // can be saved again. Example: editing status 5 when only 5 is flagged
                            // passes, while status 5 with a non-deleted default 3 fails.
                            context.AddFailure(Resources.Validator_ValidationRules_Custom_QuoteStatuses_DefaultAlreadyExists);
                        }
                    }
                }
            });
        }
    }
}
