/*
 * Model for ToolComponent rows, following the same load, save and delete pattern as the other
 * BaseModel classes. Lookups open and dispose their own context and return untracked entities;
 * Save writes through the caller's context; Delete physically removes the row. Product code and
 * description come from the Products set via Entity.ProductId and are kept in per-instance fields
 * once a non-null value is found. Initialize stamps both timestamps with today's date and must be
 * called explicitly, because none of the constructors here calls it. Validate lazily installs a
 * validator that requires a non-zero product id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using MahApps.Metro.Controls;

namespace ERP.Core.Models
{
    /// <summary>
    /// Class to interact with table ToolComponent 
    /// </summary>
    public class ToolComponentModel : BaseModel<ToolComponent, IGenericTable<ITableField>>
    {
        #region Private Members

        /// <summary>
        /// Cache for this entity's metadata row. It is null until Table is first read and then kept
        /// for the life of the instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;

        #endregion

        #region Implementation of IModel

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The first read loads the metadata row named ToolComponent. First throws if that
                // row is absent, and nothing is cached in that case.
                if (_table == null)
                {

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the cached row is used after this context is
                        // disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "ToolComponent").First();
                    }
                }
                return _table;
            }
        }

        public ToolComponentModel() { }
       
        public ToolComponentModel(int toolComponentId, ErpDatabaseContainer dbContext) : base(toolComponentId, dbContext) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toolComponentId"></param>
        /// <param name="dbContext"></param>
        /// <param name="includes"></param>
        public ToolComponentModel(int toolComponentId, ErpDatabaseContainer dbContext, List<string> includes) : base(toolComponentId, dbContext, includes) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entity"></param>
        public ToolComponentModel(ToolComponent entity) : base(entity)
        {
            // The null check protects the IsNew read, because this constructor passes its argument
            // to the base without substituting a new ToolComponent.
            if ((Entity != null) && (Entity.IsNew))
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Entity = entity;
                }
            }
        }
        
        #endregion

        #region Model Fields


        /// <summary>
        /// Cache for ProductCode. Only a non-null result is kept, so a missing product is queried
        /// again on every read. A value once found is kept even if Entity.ProductId changes later.
        /// </summary>
        private string _productCode;
        public string ProductCode {
            get
            {
                // A context is opened on every read, even when the cached value is returned
                // without a query.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    if (_productCode == null)
                    {
                        _productCode = dbContext.Products.Where(x => x.Id == Entity.ProductId)
                            .Select(x => x.Code).FirstOrDefault();
                    }

                    return _productCode;
                }
            }

        }

        /// <summary>
        /// Cache for ProductDescription, following the same rules as _productCode.
        /// </summary>
        private string _productDescription;
        public string ProductDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    if (_productDescription == null)
                    {
                        // The description is taken from the product's Description1 column.
                        _productDescription = dbContext.Products.Where(x => x.Id == Entity.ProductId)
                            .Select(x => x.Description1).FirstOrDefault();
                    }

                    return _productDescription;
                }
            }

        }

        #endregion

        #region Overrides of BaseModel<ToolComponent, ErpDatabaseContainer>

        public override ToolComponent GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each include path is applied in order. A null list loads the entity without
                // related data.
                IQueryable<ToolComponent> query = dbContext.ToolComponents;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // The result is untracked, and null when no row has the id.
                return query.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }


        }

        /// <summary>
        /// Unlike GetEntity, defaultIncludes has no default value here, so callers must pass it
        /// explicitly; pass null to load without related data.
        /// </summary>
        public override IEnumerable<ToolComponent> GetEntities(Expression<Func<ToolComponent, bool>> predicate, IEnumerable<string> defaultIncludes)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolComponent> query = dbContext.ToolComponents;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList materialises the rows before the context is disposed at the end of the
                // using block.
                return query.Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // The validator is created on the first call and reused afterwards.
                Validator = new ToolComponentValidator();
            }

            return base.Validate();
        }

        public override ToolComponent Save(ErpDatabaseContainer dbContext)
        {
            // A detached Entity is added, which marks it for insert. A tracked one is saved in its
            // current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ToolComponents.Add(Entity);
            }

            int result = dbContext.SaveChanges();
            // Success requires exactly one written row. Two rows, caused by another pending change
            // in dbContext, or zero rows both return null.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Only a context created here is disposed; a caller's context stays open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool created = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                created = true;
            }

            // First throws if the id is absent. The row is then removed from the table, not
            // flagged.
            var loadedEntity = dbContext.ToolComponents.Where(x => x.Id == id).First();

            dbContext.ToolComponents.Remove(loadedEntity);

            int result = dbContext.SaveChanges();

            if (created)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }


        #endregion
        
        public void Initialize()
        {
            // DateTime.Today is the local date at midnight, so both stamps carry no time of day
            // and UpdatedAt equals CreatedAt.
            Entity.CreatedAt = DateTime.Today;
            Entity.UpdatedAt = DateTime.Today;
        }
    }
    public class ToolComponentValidator : AbstractValidator<BaseModel<ToolComponent, IGenericTable<ITableField>>>
    {
        public ToolComponentValidator()
        {
            // The rule fails when ProductId is null or 0. The field name in messages is read from
            // a resource key.
            RuleFor(incidentModel => incidentModel.Entity.ProductId)
                .NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Product.Order.ChooseProduct.Label"));
        }
    }
}
