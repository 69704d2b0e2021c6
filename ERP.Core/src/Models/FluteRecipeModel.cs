/*
 * Loads, saves, deletes and validates flute recipes through Entity Framework, and defines the
 * validation rules for recipes and their rows. The read methods and the table lookup each open and
 * dispose their own context on the selected connection string. Save and Delete instead work on a
 * context the caller may pass in, so they can join the caller's unit of work. Validate installs
 * the recipe validator on first use and then hands off to the base model.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Rules for a single recipe row: a product must be chosen, and QuantityPerM2 must be set with
    /// at most 4 decimals and 15 digits in total. For example, 1.23456 fails because it has five
    /// decimals.
    /// </summary>
    internal class FluteRecipeRowValidator : AbstractValidator<BaseModel<FluteRecipeRow, IGenericTable<ITableField>>>
    {
        public FluteRecipeRowValidator()
        {
            this.RuleFor(model => model.Entity.ProductId).NotNull()
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));

            this.RuleFor(model => model.Entity.QuantityPerM2).NotNull()
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FluteRecipeRow.Properties.QuantityPerM2.Label"));
        }
    }
    
    
    public class FluteRecipeModel : BaseModel<FluteRecipe, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the table metadata once it has been loaded, so later reads of Table skip the
        /// database.
        /// </summary>
        private IGenericTable<ITableField> _table;
        
        public string FluteDefinitionCode => this.Entity.FluteDefinition != null ? this.Entity.FluteDefinition.Code : "";

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per model instance. First() throws if no table row is named
                // "FluteRecipe".
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed right after
                        // the query, so no navigation property could be loaded later anyway.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        this._table = dbContext.Tables.Where(x => x.EntityName == "FluteRecipe").First();
                    }
                }

                return this._table;
            }
        }

        /// <summary>
        /// A new TableModel is built on each read. The cast yields null if Table is not a concrete
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);
        
        public FluteRecipeModel() {}
        public FluteRecipeModel(int fluteRecipeId, ErpDatabaseContainer dbContext) : base(fluteRecipeId, dbContext) { }
        public FluteRecipeModel(int fluteRecipeId, ErpDatabaseContainer dbContext, List<string> includes) : base(fluteRecipeId, dbContext, includes) { }
        public FluteRecipeModel(FluteRecipe entity = null) : base(entity != null ? entity :  new FluteRecipe()) { }

        /// <summary>
        /// Each include path is chained onto the query. AsNoTracking returns a detached entity, so
        /// any navigation data needed after the context closes must be named in defaultIncludes.
        /// The method returns null when no recipe has the id.
        /// </summary>
        public override FluteRecipe GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteRecipe> entities = dbContext.FluteRecipes;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        /// <summary>
        /// This works like GetEntity, but ToList runs the query before the context is disposed. A
        /// lazy sequence could not be enumerated afterwards.
        /// </summary>
        public override IEnumerable<FluteRecipe> GetEntities(System.Linq.Expressions.Expression<Func<FluteRecipe, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteRecipe> entities = dbContext.FluteRecipes;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                return entities.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override FluteRecipe Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity, such as a new one or one read with AsNoTracking, is added so
            // SaveChanges writes it. An entity the context already tracks is saved according to
            // its tracked state.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.FluteRecipes.Add(this.Entity);
            }
            
            var result = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            return result > 0 ? this.Entity : null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext) { return this.Delete(this.Entity.Id, dbContext); }
        /// <summary>
        /// When no context is passed in, the method creates one and disposes it after saving. A
        /// context passed by the caller is left open. First() throws if the id does not exist.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var autoDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                autoDispose = true;
            }

            // The rows are included so that the context tracks them when the recipe is removed.
            var entity = dbContext.FluteRecipes.Include("FluteRecipeRows").Where(x => x.Id == id).First();
            
            dbContext.FluteRecipes.Remove(entity);
            
            var result = dbContext.SaveChanges();

            if (autoDispose)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0 ? true : false;
        }

        /// <summary>
        /// The recipe validator is created only when none has been set, so a validator assigned
        /// earlier is kept.
        /// </summary>
        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new FluteRecipeValidator();
            }

            return base.Validate();
        }
    }
    internal class FluteRecipeValidator : AbstractValidator<BaseModel<FluteRecipe, IGenericTable<ITableField>>>
    {
        public FluteRecipeValidator()
        {
            // FluteId 0 is the unset value, so NotEqual(0) is the rule that forces a flute to be
            // chosen. The message puts the property name before the localized text.
            this.RuleFor(model => model.Entity.FluteId).NotNull()
                .NotEqual(0)
                .WithMessage("{PropertyName} " + App.Resources.GetByKey("Messages.InvalidValueFrom") + " " +
                             App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
        }
    }
}
