/*
 * Manages one Series record through Entity Framework, following the same read, save, delete and
 * validate pattern as the other entity models. Reads open their own context on the selected
 * connection string and return untracked entities, while Save writes through the caller's context
 * and Delete through the caller's or a temporary one. Validation rules live in a nested validator
 * that Validate creates on first use.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SeriesModel : BaseModel<Series, IGenericTable<ITableField>>
    {
        #region Constructor

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor,
        /// so no new Series is supplied and Entity is left as the base parameterless constructor
        /// sets it.
        /// </summary>
        public SeriesModel()
        {
            
        }

        public SeriesModel(int SeriesId, ErpDatabaseContainer dbContext) : base(SeriesId, dbContext) { }

        /// <summary>
        /// Reached only with an explicit argument; passing null substitutes a new, empty Series.
        /// </summary>
        public SeriesModel(Series entity = null) : base(entity ?? new Series())
        {
        }

        #endregion Constructor
        
        #region ModelManagementMethods

        public override Series Save(ErpDatabaseContainer dbContext)
        {
            // An untracked entity, including one returned by GetEntity, is added and therefore
            // inserted; a tracked one is updated.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Series.Add(Entity);
            int recordsAffected = dbContext.SaveChanges();

            // Success means exactly one affected record; any other count returns null after the
            // changes are already saved.
            if (recordsAffected == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useTempContext = false;
            // Without a caller context a temporary one is created and disposed after saving.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useTempContext = true;
            }
            
            // First throws InvalidOperationException when the id does not exist.
            var deleteEntity = dbContext.Series.Where(x => x.Id == id).First();
            dbContext.Series.Remove(deleteEntity);

            int recordsAffected = dbContext.SaveChanges();
            if (useTempContext)
                dbContext.Dispose();

            // True only for exactly one affected record.
            if (recordsAffected == 1)
                return true;
            else
                return false;
        }

        public override Series Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override Series Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Series Duplicate(Series entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Series GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = db.Set<Series>() as IQueryable<Series>;
                // Include paths are applied in the given order; null loads no related data.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // Returns null when no Series has the id; the result is detached from any context.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Series> GetEntities(System.Linq.Expressions.Expression<Func<Series, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = db.Set<Series>() as IQueryable<Series>;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList materializes the results before the context is disposed at the end of the
                // using block.
                var entities = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return entities;
            }
        }

        #endregion ModelManagementMethods

        #region Validation

        /// <summary>
        /// Validate current model
        /// </summary>
        public override bool Validate()
        {
            // The nested validator is created only when none is set, then the base check runs it.
            if (Validator == null) Validator = new SeriesValidator();
            return base.Validate();
        }

        /// <summary>
        /// Code, ExternalCode and Description must each be non-empty and at most 40 characters;
        /// display names are read from the compiled resource strings.
        /// </summary>
        public class SeriesValidator : AbstractValidator<BaseModel<Series, IGenericTable<ITableField>>>
        {
            public SeriesValidator()
            {
                RuleFor(SeriesModel => SeriesModel.Entity.Code).MaximumLength(40).NotEmpty().NotNull()
                    .WithName(Core.Properties.Resources.Entities_Default_Properties_Code_Label);
                RuleFor(SeriesModel => SeriesModel.Entity.ExternalCode).MaximumLength(40).NotEmpty().NotNull()
                    .WithName(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label);
                RuleFor(SeriesModel => SeriesModel.Entity.Description).MaximumLength(40).NotEmpty().NotNull()
                    .WithName(Core.Properties.Resources.Entities_Default_Properties_Description_Label);
            }
        }
        #endregion Validation


    }
}
