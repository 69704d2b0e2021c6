using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Describes the order expense entity
    /// </summary>
    public class OrderExpenseModel : BaseModel<OrderExpense, IGenericTable<ITableField>>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the order expense model
        /// </summary>
        public OrderExpenseModel() : base() { }

        /// <summary>
        /// Initializes a new instance of the order expense model
        /// </summary>
        /// <param name="entity">The order expense entity</param>
        public OrderExpenseModel(OrderExpense entity = null) : base(entity ?? new OrderExpense()) { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the entity using the id
        /// </summary>
        /// <param name="id">The entity id</param>
        /// <param name="defaultIncludes">The entity default includes</param>
        /// <returns></returns>
        public override OrderExpense GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens its own context on the selected connection string and disposes it
            // before returning, so the result is never tracked by a caller's context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var request = dbContext.OrderExpenses as IQueryable<OrderExpense>;
                if (defaultIncludes != null)
                {
                    // Include paths are applied in the given order; a path that names no
                    // navigation property makes Entity Framework throw when the query runs.
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }

                // AsNoTracking returns a detached entity, so saving changes to it needs it
                // attached or added to a context first. A missing id gives null, not an exception.
                return request
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets an enumerable of an unknown entity with some filters
        /// </summary>
        /// <param name="defaultIncludes">Some default includes</param>
        /// <param name="predicate">The predicate expression</param>
        /// <returns></returns>
        public override IEnumerable<OrderExpense> GetEntities(Expression<Func<OrderExpense, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<OrderExpense> request = dbContext.OrderExpenses;
                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }
                // ToList runs the query before the context is disposed; a lazy sequence returned
                // here would fail on enumeration once the context is gone.
                return request.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Deletes an entity
        /// </summary>
        /// <param name="dbContext">The database context</param>
        /// <returns></returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Removes the row that carries the current entity's id, not whatever instance the
            // caller holds.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes an entity using an id and a database context
        /// </summary>
        /// <param name="dbContext">The database context</param>
        /// <param name="id">The entity id</param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var internalContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalContext = true;
            }

            // First throws when no row has this id, so an unknown id ends in an exception rather
            // than a false result.
            var orderExpense = dbContext.OrderExpenses.Where(x => x.Id == id).First();

            // Order expenses are soft-deleted: the row stays in the table and only the flag
            // changes.
            orderExpense.IsDeleted = true;

            // SaveChanges counts every pending change in the context, so a shared context with
            // other edits gives a count other than 1 and the method reports false even though the
            // flag was saved.
            var result = dbContext.SaveChanges();

            // Only a context created here is disposed; a context passed in stays open and belongs
            // to the caller.
            if (internalContext)
                dbContext.Dispose();

            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Validates the entity
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The validator is created once, on first use, and then kept for later calls.
            if (Validator == null)
                Validator = new OrderExpenseValidator();

            return base.Validate();
        }

        #endregion
    }
}
