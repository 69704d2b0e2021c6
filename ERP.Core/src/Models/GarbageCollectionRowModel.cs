namespace ERP.Core.Models
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Windows;
    using FluentValidation;
    using FluentValidation.Internal;
    using ERP.Database;
    using ERP.Domain;

    /// <summary>
    /// Business model for one product line of a waste-collection document. Reads open their own
    /// short-lived context; Save and Delete work on the context the caller passes, so a caller can
    /// keep several writes in one transaction.
    /// </summary>
    public class GarbageCollectionRowModel : BaseModel<GarbageCollectionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Gets the GarbageCollectionRow table to whom the model belongs to.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Looked up once per model instance and cached in _table. First() throws if no Tables
        /// record has EntityName "GarbageCollectionRow", so that record must exist before this
        /// property is read.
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
                            .Where(x => x.EntityName == "GarbageCollectionRow")
                            .First();
                    }
                }

                return _table;
            }
        }


        /// <summary>
        /// Get the Product by Id
        /// </summary>
        public Product Product
        {
            get
            {
                // Runs a fresh query on every read and disposes the context before returning, so
                // ProductGroup has to be included here; lazy loading would fail after disposal.
                // Returns null when ProductId matches no product.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return
                        dbContext
                        .Products
                        .Include(nameof(ProductGroup))
                        .Where(x => x.Id == this.Entity.ProductId)
                        .FirstOrDefault();
                }
            }
        }


        /// <summary>
        /// Returns the parsed price decimals number (to determine the format of the price in textboxes and datagrids)
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Decimal places of the default currency for this row's product, for example 2 to
                // show a price as 12.50. Each read calls CurrencyModel again, so bind it sparingly
                // in grids.
                return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, productId: this.Entity.ProductId);
            }
        }




        public GarbageCollectionRowModel() : base()
        {
        }

        public GarbageCollectionRowModel(int GarbageCollectionRowId, ErpDatabaseContainer dbContext) : base(GarbageCollectionRowId, dbContext)
        {
        }

        public GarbageCollectionRowModel(int GarbageCollectionRowId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(GarbageCollectionRowId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null argument gives a blank entity rather than a null one, so Entity can be
        /// dereferenced right after construction.
        /// </summary>
        public GarbageCollectionRowModel(GarbageCollectionRow entity = null) : base(entity ?? new GarbageCollectionRow()) { }

        
        /// <summary>
        /// Gets a GarbageCollection row by its ID (overload).
        /// </summary>
        /// <param name="defaultIncludes">If null, then NO lazy loading by default.</param>
        public override GarbageCollectionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.GarbageCollectionRows.AsQueryable();

                // Only the navigation paths named here are loaded. The context is disposed at
                // return, so any path left out stays unloaded on the detached result.
                if (defaultIncludes != null)
                {
                    foreach (var p in defaultIncludes)
                    {
                        queryable = queryable.Include(p);
                    }
                }

                // AsNoTracking returns a detached entity, so changing it does nothing until it is
                // attached to a context and saved. FirstOrDefault returns null for an unknown id.
                return
                    queryable
                    .AsNoTracking()
                    .Where(x => x.Id == id)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the GarbageCollection rows that match the predicate.
        /// </summary>
        /// <param name="defaultIncludes">If null, then NO lazy loading by default.</param>
        public override IEnumerable<GarbageCollectionRow> GetEntities(System.Linq.Expressions.Expression<Func<GarbageCollectionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.GarbageCollectionRows.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var p in defaultIncludes)
                    {
                        queryable = queryable.Include(p);
                    }
                }

                // ToList runs the query before the context is disposed; returning the bare
                // queryable would fail on enumeration. Rows marked IsDeleted are not filtered out
                // here, so the predicate has to exclude them if needed.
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
        public override GarbageCollectionRow Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates a GarbageCollection and its Rows.
        /// </summary>
        /// <param name="dbContext">If not specified, a new one is created.</param>
        public override GarbageCollectionRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates a GarbageCollection and its Rows.
        /// </summary>
        /// <param name="dbContext">If not specified, a new one is created.</param>
        public override GarbageCollectionRow Duplicate(GarbageCollectionRow entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Save the Rows in database (Database INSERT or UPDATE).
        /// </summary>
        /// <param name="dbContext">Pass the database context if you intend to use the method within a transactional scope.</param>
        override public GarbageCollectionRow Save(ErpDatabaseContainer dbContext)
        {
            // In case of a new EF model ('EntityState.Detached'):
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                // DBTransaction insert.
                dbContext.GarbageCollectionRows.Add(this.Entity);
            }

            // Save ('EntityState.Added' or 'EntityState.Modified').
            int affected = dbContext.SaveChanges();

            // The Save() went well...
            if (affected == 1)
            {
                // Success means exactly one affected row. Any other pending change on the same
                // context raises the count and makes this return null even though the save went
                // through.
                return this.Entity;
            }

            // The Save() failed.
            return null;
        }


        /// <summary>
        /// Do a logic deletion on database.
        /// </summary>
        /// <param name="dbContext">Pass the database context if you intend to use the method within a transactional scope (recommended.</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Uses Entity.Id; a model that was never saved has no stored row for that id, so the
            // First() in the overload throws.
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
                // Created here only when the caller gave none, and disposed below only in that
                // case, so a context passed in stays open for the caller.
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextIsNull = true;
            }

            // DBTransaction delete.
            var _entity = dbContext.GarbageCollectionRows.Where(x => x.Id == id).First();
            // Soft delete: the row stays in the table, and readers must filter on IsDeleted, as
            // GarbageCollectionModel.GarbageCollectionRowModels does.
            _entity.IsDeleted = true;
            var affected = dbContext.SaveChanges();

            if (dbContextIsNull)
                dbContext.Dispose();

            // As in Save, a count other than 1 reports failure even when other pending changes on
            // a shared context were written in the same call.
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
                // Created lazily so a validator already assigned by the caller is kept.
                this.Validator = new GarbageCollectionRowValidator();
            }

            // Run the validation.
            return base.Validate();
        }
    }




    /// <summary>
    /// Internal validator of 'GarbageCollectionRowModel'.
    /// </summary>
    public class GarbageCollectionRowValidator : AbstractValidator<BaseModel<GarbageCollectionRow, IGenericTable<ITableField>>>
    {
        public GarbageCollectionRowValidator()
        {
            // NotEqual(0) makes a missing product, stored as 0, fail validation. The label comes
            // from the resource table so the message uses the UI wording.
            RuleFor(GarbageCollectionRowModel => GarbageCollectionRowModel.Entity.ProductId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // A zero quantity is rejected, but negative values pass these rules.
            RuleFor(GarbageCollectionRowModel => GarbageCollectionRowModel.Entity.Quantity).NotEqual(0m).NotNull().WithName(App.Resources.GetByKey("Entities.Rebate.Properties.KGQuantity.Label"));
            // A zero unit price is rejected, but negative values pass.
            RuleFor(GarbageCollectionRowModel => GarbageCollectionRowModel.Entity.ValuePerUnit).NotEqual(0m).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Price.Label"));
        }
    }
}
