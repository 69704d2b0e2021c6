/*
 * Wraps one ProjectStatus entity, loading single rows and filtered lists through short-lived
 * ErpDatabaseContainer contexts that return untracked entities. Saving works in a caller's
 * context, and deleting uses the caller's context or one it creates. Table metadata is fetched
 * once and cached, and TableModel wraps it on each access. Save tells new rows from existing ones
 * by Id, so an entity loaded by GetEntity can be edited and saved back. Validation uses
 * ProjectStatusValidator, which is declared after the model class and installed on the first
 * Validate call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ProjectStatusModel : BaseModel<ProjectStatus, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Filled on the first read of Table and reused for the model's lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off, so the cached object holds only what this query
                        // loads and does not reach back into the disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // The cached table metadata is looked up by the entity name "ProjectStatus";
                        // First() throws if no such table row exists.
                        _table = dbContext.Tables.Where(x => x.EntityName == "ProjectStatus").First();
                    }
                }

                return _table;
            }
        }
        
        /// <summary>
        /// A new TableModel is built on every access. If Table is not a Table instance, the as cast
        /// passes null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        #endregion
        /// <summary>
        /// A call to new ProjectStatusModel() binds here rather than to the optional-parameter
        /// constructor, because C# prefers the overload that needs no default arguments.
        /// </summary>
        public ProjectStatusModel() { }

        public ProjectStatusModel(int projectStatusId, ErpDatabaseContainer dbContext)
            : base(projectStatusId, dbContext) { }

        public ProjectStatusModel(int projectStatusId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(projectStatusId, dbContext, includes) { }

        /// <summary>
        /// A null entity is replaced by a new ProjectStatus, so the base constructor always
        /// receives an entity.
        /// </summary>
        public ProjectStatusModel(ProjectStatus entity = null)
            : base(entity != null ? entity : new ProjectStatus()) { }

        public override ProjectStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProjectStatus> datamodel = dbContext.ProjectStatus;

                // Include paths are applied in order, and a null list loads no related data.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // The entity comes back detached, or null when no row matches, which is why Save
                // checks both its state and its Id.
                return datamodel.Where(x => x.Id == id)
                .AsNoTracking()
                .FirstOrDefault();
            }
        }

        public override IEnumerable<ProjectStatus> GetEntities(Expression<Func<ProjectStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProjectStatus> datamodel = dbContext.ProjectStatus;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // ToList materializes the rows before the using block disposes the context the
                // query depends on.
                return datamodel.Where(predicate)
                                .AsNoTracking()
                                .ToList()
                                .AsEnumerable();
            }
        }

        public override ProjectStatus Save(ErpDatabaseContainer dbContext)
        {
            // Detached entities without a key are added as new rows, detached ones with a key
            // (such as those loaded by GetEntity) are attached as modified; attached ones are saved as updates.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                // For example, a detached entity loaded by GetEntity with Id 7 is marked Modified
                // and updated, while one whose Id is still 0 is added.
                if (Entity.Id == 0)
                {
                    dbContext.ProjectStatus.Add(Entity);
                }
                else
                {
                    // Marking the whole entity Modified makes SaveChanges write all of its
                    // columns, not only the changed ones.
                    dbContext.Entry(Entity).State = EntityState.Modified;
                }
            }

            int rowsModified = dbContext.SaveChanges();
            // Entity is returned only for exactly one written row. Zero rows, or several when
            // other changes tracked in dbContext are saved too, give null.
            if (rowsModified == 1)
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
        /// A context created here because none was passed is disposed after SaveChanges, while a
        /// caller's context stays open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            // First throws if no ProjectStatus has this id.
            var customer = dbContext.ProjectStatus.Where(x => x.Id == id).First();
            dbContext.ProjectStatus.Remove(customer);

            int rowsModified = dbContext.SaveChanges();
            if (disposeDbContext)
            {
                dbContext.Dispose();
            }
            // The result is true only when exactly one row was affected.
            if (rowsModified == 1)
            {
                return true;
            }

            return false;
        }

        public override ProjectStatus Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
 
        }

        public override ProjectStatus Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ProjectStatus Duplicate(ProjectStatus entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }


        public override bool Validate()
        {

            // The validator is created once and reused on later calls.
            if (Validator == null)
            {
                Validator = new ProjectStatusValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Checks the model's entity: Code must be non-empty and at most 5 characters, and Description
    /// non-empty and at most 40. The labels are read from App.Resources when the validator is
    /// constructed.
    /// </summary>
    public class ProjectStatusValidator : AbstractValidator<BaseModel<ProjectStatus, IGenericTable<ITableField>>>
    {
        public ProjectStatusValidator()
        {
            RuleFor(projectStatusModel => projectStatusModel.Entity.Code).NotEmpty()
                                                                       .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
                                                                       .MaximumLength(5);

            RuleFor(projectStatusModel => projectStatusModel.Entity.Description).NotEmpty()
                                                                              .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                                                                              .MaximumLength(40);
        }
    }
}
