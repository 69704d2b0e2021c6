/*
 * Model and validator for AvailableHeight entities, stored in the ERP database named by the
 * selected connection string in DatabaseContextManager's connection strings manager. The model
 * caches the Tables metadata row named "AvailableHeight" on first access and wraps it in a fresh
 * TableModel on each request. Reads use short-lived no-tracking contexts, and Save uses the
 * caller's context. Delete takes the caller's context or opens and disposes one of its own.
 * Validate attaches AvailableHeightValidator lazily, and that validator requires CombinationHeight
 * to be non-null, labelling the error with a localized resource string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.Models
{
    public class AvailableHeightModel : BaseModel<AvailableHeight, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Filled once per instance and never reset, so the metadata stays from the connection that
        /// was selected at first access.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the cached entity outlives this context; its
                        // navigation properties remain unloaded.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when the database has no "AvailableHeight" table entry.
                        _table = dbContext.Tables
                            .Where(x => x.EntityName == "AvailableHeight")
                            .First();
                    }
                return _table;
            }
        }
        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on each read; the as cast yields null if Table is not
                // an ERP.Database.Table.
                return new TableModel(Table as ERP.Database.Table);
            }
        }
        #endregion

        #region Constructors

        public AvailableHeightModel()
        {

        }
        public AvailableHeightModel(int availableHeightId,
            ErpDatabaseContainer dbContext) : base(availableHeightId, dbContext)
        {

        }

        /// <summary>
        /// A null argument is replaced by a new AvailableHeight, so the base always holds an
        /// entity.
        /// </summary>
        public AvailableHeightModel(AvailableHeight entity = null) : base(entity ??
            new AvailableHeight())
        {
        }

        #endregion

        #region Methods

        #region Get

        /// <summary>
        /// Returns a detached entity, or null when the id is absent.
        /// </summary>
        public override AvailableHeight GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AvailableHeight> query = dbContext.AvailableHeights;
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                return query
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }
        public override IEnumerable<AvailableHeight> GetEntities(System.Linq.Expressions.Expression<System.Func<AvailableHeight, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AvailableHeight> query = dbContext.AvailableHeights;
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                // ToList runs the query before the using block disposes the context.
                return query
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable<AvailableHeight>();
            }
        }
        #endregion

        #region Save, Delete

        /// <summary>
        /// Saves the current instance of the entity
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns>Entity</returns>
        public override AvailableHeight Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added and thus inserted on save; an attached one only has its
            // tracked changes written.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.AvailableHeights.Add(Entity);
            }

            var result = dbContext.SaveChanges();

            // Returns the entity only when exactly one row changed, otherwise null; for example,
            // an attached entity with no edits saves 0 rows and yields null.
            if (result == 1)
            {
                return base.Entity;
            }

            return null;            
        }

        /// <summary>
        /// Deletes the current instance of the entity
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Passes the caller's context on, so the delete runs within it and the context is not
            // disposed.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the entity with the specified id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this call created the context, so that only a context opened here is
            // disposed and a caller's context stays open.
            bool isCallOrigin = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isCallOrigin = true;
            }

            // First throws when no row has the id.
            var entity = dbContext.AvailableHeights
                .Where(x => x.Id == id).First();
            dbContext.AvailableHeights.Remove(entity);

            var result = dbContext.SaveChanges();

            if (isCallOrigin)
            {
                dbContext.Dispose();
            }

            // True only when SaveChanges reports exactly one affected row.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Validation

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new AvailableHeightValidator();

            return base.Validate();
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Rules for AvailableHeight models; Validate in the model attaches it when no validator is
    /// set.
    /// </summary>
    internal class AvailableHeightValidator :
        AbstractValidator<BaseModel<AvailableHeight, IGenericTable<ITableField>>>
    {
        #region Constructors

        public AvailableHeightValidator()
        {
            // The error label comes from the application's resources under this key rather than
            // from the property name.
            RuleFor(model => model.Entity.CombinationHeight).NotNull()
                .WithName(App.Resources.GetByKey("Entities.AvailableHeight.Properties.CombinationHeight.Label"));
        }

        #endregion            
    }
}
