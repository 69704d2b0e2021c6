/*
 * Loads and validates customer price adjustments from the ERP database chosen by the
 * connection-string manager. Each query opens its own short-lived context and returns untracked
 * entities, so the results stay usable after the context is disposed. The table metadata is
 * fetched once and cached per instance, while the product category is queried again on every read.
 * Validation builds its rule set on the first call and then hands off to the base model.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class CustomerPriceAdjustmentModel : BaseModel<CustomerPriceAdjustment, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, loaded on the first read of Table and reused by this instance
        /// afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so the cached table does not try to load navigation
                        // properties through this context after the using block disposes it. First
                        // throws when no table row has this entity name.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(CustomerPriceAdjustment)).First();
                    }

                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every read, and the cast yields null if the cached table is
        /// not a Table.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Table); } }

        private ProductCategory _productCategory;
        public ProductCategory ProductCategory
        {
            get
            {
                // Each read with a non-zero id queries again and skips soft-deleted categories, so
                // a deleted category gives null.
                if (!MathExtensions.IsNullOrZero(Entity.ProductCategoryId))
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _productCategory = context.ProductCategories.Where(x => !x.IsDeleted && x.Id == Entity.ProductCategoryId).FirstOrDefault();
                    }
                }
                return _productCategory;
            }
        }

        public CustomerPriceAdjustmentModel() : base() { }
        public CustomerPriceAdjustmentModel(int customerPriceAdjustmentId, ErpDatabaseContainer dbContext) : base(customerPriceAdjustmentId, dbContext) { }
        /// <summary>
        /// A null argument is replaced by a fresh entity; a call with no arguments binds to the
        /// parameterless constructor instead.
        /// </summary>
        public CustomerPriceAdjustmentModel(CustomerPriceAdjustment entity = null) : base(entity ?? new CustomerPriceAdjustment()) { }

        public override IEnumerable<CustomerPriceAdjustment> GetEntities(System.Linq.Expressions.Expression<Func<CustomerPriceAdjustment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Allows up to 120 seconds for the list query, while GetEntity keeps the default
                // timeout.
                context.Database.CommandTimeout = 120;

                IQueryable<CustomerPriceAdjustment> query = context.CustomerPriceAdjustments;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // ToList runs the query while the context is still open, and AsNoTracking leaves
                // the results detached.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override CustomerPriceAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerPriceAdjustment> query = context.CustomerPriceAdjustments;

                if (defaultIncludes != null)
                    foreach (string defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // Returns null when no row has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        #region Validation

        public override bool Validate()
        {
            // The validator is created only once, on the first validation.
            if (Validator == null)
                Validator = new CustomerPriceAdjustmentValidator();

            return base.Validate();
        }

        #endregion
    }

    class CustomerPriceAdjustmentValidator : AbstractValidator<BaseModel<CustomerPriceAdjustment, IGenericTable<ITableField>>>
    {
        public CustomerPriceAdjustmentValidator()
        {
            // Rejects a missing category and the values 0 and -1; WithName takes the field label
            // from resources for the message.
            RuleFor(customerPriceAdjustmentModel => customerPriceAdjustmentModel.Entity.ProductCategoryId).NotNull().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"));

            RuleFor<decimal>(customerPriceAdjustmentModel => customerPriceAdjustmentModel.Entity.AdjustmentPercentage).NotNull().WithName(App.Resources.GetByKey("Customers.Properties.PercentageAdjustment.Label"));
        }
    }
}
