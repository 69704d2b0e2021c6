/*
 * Model for ToolDetail rows, built on the same BaseModel pattern. Reads use their own disposed
 * contexts and return untracked entities, and Save writes through the caller's context. Delete is
 * a soft delete: it sets IsDeleted instead of removing the row. Because GetEntity and GetEntities
 * do not filter on IsDeleted, soft-deleted rows are still returned unless the caller's predicate
 * excludes them. Table metadata is cached per instance and also exposed as a TableModel, and
 * validation goes through a validator that declares no rules.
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
    public class ToolDetailModel : BaseModel<ToolDetail, IGenericTable<ITableField>>
    {
        #region Private Members

        /// <summary>
        /// Cache for this entity's metadata row. It is filled on the first read of Table.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        #endregion

        #region Implementation of IModel

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database. First throws when no Tables row is
                // named ToolDetail.
                if (_table == null)
                {

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables
                                    .Where(x => x.EntityName == "ToolDetail")
                                    .First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            // A fresh TableModel is created on every read. The as cast gives null if Table is not
            // a Table.
            get { return new TableModel(Table as Table); }
        }

        public ToolDetailModel()
        {

        }
        public ToolDetailModel(int toolDetailId, ErpDatabaseContainer dbContext)
                                : base(toolDetailId, dbContext)
        {

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="toolDetailId">Id to create model with.</param>
        /// <param name="dbContext">Db context to create instance with.</param>
        /// <param name="defaultIncludes">Entities to include initialy.</param>
        public ToolDetailModel(int toolDetailId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(toolDetailId, dbContext, defaultIncludes) { }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entity"></param>
        public ToolDetailModel(ToolDetail entity = null) : base(entity ?? new ToolDetail()) { }

        #endregion

        #region Overrides of BaseModel<ToolDetail, ErpDatabaseContainer>

        public override ToolDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolDetail> query = dbContext.ToolDetails;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Include paths are applied in order; a null list skips them.
                        query = query.Include(include);
                    }
                }

                // Soft-deleted rows match as well. The result is null only when no row has the id.
                return query.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }


        public override IEnumerable<ToolDetail> GetEntities(Expression<Func<ToolDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolDetail> query = dbContext.ToolDetails;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open.
                return query.Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        public override ToolDetail Save(ErpDatabaseContainer dbContext)
        {
            // A detached Entity is added and so inserted. A tracked one keeps its tracked state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ToolDetails.Add(Entity);
            }

            int result = dbContext.SaveChanges();
            // Any count other than exactly one row, including changes to other entities pending in
            // dbContext, returns null.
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

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool created = false;

            // A context is created only when none is given, and only that one is disposed
            // afterwards.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                created = true;
            }

            // First throws when the id is absent. The row is loaded tracked, so SaveChanges
            // detects the flag change below.
            var loadedEntity = dbContext.ToolDetails.Where(x => x.Id == id).First();
            // This is a soft delete: the row stays in the table and only IsDeleted changes.
            loadedEntity.IsDeleted = true;

            int result = dbContext.SaveChanges();

            if (created)
            {
                dbContext.Dispose();
            }

            // Returns true only when SaveChanges wrote exactly one row.
            if (result == 1)
            {
                return true;
            }

            return false;
        }
        public override bool Validate()
        {
            if (Validator == null)
            {
                // The validator is created on the first call and reused afterwards.
                Validator = new ToolDetailValidator();
            }

            return base.Validate();
        }
        #endregion

    }

    public class ToolDetailValidator : AbstractValidator<BaseModel<ToolDetail, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// No rules are declared, so this validator adds no checks of its own.
        /// </summary>
        public ToolDetailValidator()
        {
        }
    }
}
