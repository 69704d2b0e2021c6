using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <seealso cref="ERP.Domain.BaseModel{ERP.Database.ColorRecipe, ERP.Database.IGenericTable{ERP.Database.ITableField}}" />
    public class ColorRecipeModel : BaseModel<Database.ColorRecipe,IGenericTable<Database.ITableField>>
    {
        private Database.Product _baseProduct;

        /// <summary>
        /// Gets the base product.
        /// </summary>
        /// <value>
        /// The base product.
        /// </value>
        public Database.Product BaseProduct
        {
            get
            {
                // Loaded on first access and cached. A missing product leaves the field null, so
                // every later access queries again. The product is never reloaded after
                // BaseProductId changes.
                if (_baseProduct == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        _baseProduct = dbContext.Products.FirstOrDefault(x =>
                            x.Id == Entity.BaseProductId);
                    }
                }

                return _baseProduct;
            }
        }

        private Database.Product _product;

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
        public Database.Product Product
        {
            get
            {
                // Cached after the first successful load, like BaseProduct; a later change to
                // ProductId is not reflected once a product is cached.
                if (_product == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        _product = dbContext.Products.FirstOrDefault(x =>
                            x.Id == Entity.ProductId);
                    }
                }

                return _product;
            }
        }

        private Database.IGenericTable<ITableField> _table;
        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>
        /// The table.
        /// </value>
        public override Database.IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the table is
                        // used; navigation properties not loaded here stay unloaded rather than
                        // failing on a closed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First() throws InvalidOperationException when no table row has
                        // EntityName "ColorRecipe"; the result is cached, so the query runs once
                        // per instance.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(ColorRecipe)).First();
                    }
                }

                return _table;
            }
            
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        /// <value>
        /// The table model.
        /// </value>
        public TableModel TableModel => new TableModel(Table as Database.Table);

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRecipeModel"/> class.
        /// </summary>
        public ColorRecipeModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRecipeModel"/> class.
        /// </summary>
        /// <param name="colorRecipeId">The color recipe identifier.</param>
        /// <param name="dbContext">The database context.</param>
        public ColorRecipeModel(int colorRecipeId, ErpDatabaseContainer dbContext)
            : base(colorRecipeId, dbContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorRecipeModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public ColorRecipeModel(Database.ColorRecipe entity = null)
            : base(entity ?? new Database.ColorRecipe())
        {

        }

        /// <summary>
        /// Saves the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public override ColorRecipe Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added; an entity already tracked by this context is saved
            // through its tracked state, so it is not added twice.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ColorRecipes.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Success means exactly one row written. Any other count, including zero or several
            // rows from related changes pending in the same context, returns null even though
            // SaveChanges has committed them.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by id, so it queries the row again in the given context rather than removing
            // Entity itself.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the specified database context.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="dbContext">The database context.</param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool contextCreated = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString);
                contextCreated = true;
            }

            // First() throws when no recipe has this id, before any delete happens.
            var entity = dbContext.ColorRecipes.Where(x => x.Id == id).First();

            dbContext.ColorRecipes.Remove(entity);

            int result = dbContext.SaveChanges();

            // A context passed in by the caller is left open; only one created here is disposed.
            // If SaveChanges throws, the created context is not disposed.
            if (contextCreated)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed; a cascade that removes dependent rows
            // makes the count larger and returns false.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        public override ColorRecipe GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext =
                new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ColorRecipe> dbSet = dbContext.ColorRecipes;

                if (defaultIncludes != null)
                {
                    // Each string is an Include path; an unknown path throws when the query runs.
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity; it needs to be attached or re-added to a
                // context before it can be changed and saved.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        public override IEnumerable<ColorRecipe> GetEntities(Expression<Func<ColorRecipe, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ColorRecipe> dbSet = dbContext.ColorRecipes;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the IQueryable
                // would fail on enumeration.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// validations for the object
        /// </summary>
        /// <returns>true if no validation errors</returns>
        public override bool Validate()
        {
            // The default validator is created on first use only, so a validator assigned earlier
            // is kept.
            if (Validator == null)
            {
                Validator = new ColorRecipeValidator();
            }

            return base.Validate();
        }
    }

    /// <seealso cref="FluentValidation.AbstractValidator{ERP.Domain.BaseModel{ERP.Database.ColorRecipe, ERP.Database.IGenericTable{ERP.Database.ITableField}}}" />
    public class ColorRecipeValidator : AbstractValidator<BaseModel<ColorRecipe, IGenericTable<ITableField>>>
    {

    }

}
