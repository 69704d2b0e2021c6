/*
 * Wraps a QualityCatalogFluteDefinitionRow entity with loading, saving, deleting and validation
 * against the ERP database. It also looks up the entity's table metadata and its linked flute
 * definition. Reads open their own short-lived context and return untracked entities, so results
 * stay usable after that context is disposed. Save works on a context the caller supplies, while
 * Delete uses a supplied context or creates and disposes its own. Validation goes through the base
 * model, with a QualityCatalogFluteDefinitionRowValidator set on first use.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace ERP.Core.Models
{
    public class QualityCatalogFluteDefinitionRowModel : BaseModel<QualityCatalogFluteDefinitionRow, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Cache for the table metadata row; it is filled on the first read of Table and then
        /// reused for the life of this model.
        /// </summary>
        private IGenericTable<ITableField> m_Table;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database; First throws if no table carries this
                // entity name.
                if (m_Table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Turned off so the cached row does not try to load related data through
                        // this context after the context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        m_Table = dbContext.Tables.Where(x => x.EntityName == "QualityCatalogFluteDefinitionRow").First();
                    }

                return m_Table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        public FluteDefinition FluteDefinition
        {
            get
            {
                // An id that is null or zero means no flute definition is set, so null is returned
                // without a query; otherwise each read runs a fresh untracked query.
                if (!((int?)Entity.FluteDefinitionId).IsNullOrZero())
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var query = dbContext.FluteDefinitions.Where(x => x.Id == Entity.FluteDefinitionId).AsNoTracking().FirstOrDefault();
                        return query;
                    }
                return null;
            }
        }

        public string FluteDefinitionCode
        {
            // Each read goes through FluteDefinition and so runs its own database query.
            get => !((int?)Entity.FluteDefinitionId).IsNullOrZero() ? FluteDefinition.Code : string.Empty;
        }

        #endregion

        #region Constructors & Initializers

        public QualityCatalogFluteDefinitionRowModel() { }
        public QualityCatalogFluteDefinitionRowModel(int qualityCatalogFluteDefinitionRowId, ErpDatabaseContainer dbContext) : base(qualityCatalogFluteDefinitionRowId, dbContext) { }
        public QualityCatalogFluteDefinitionRowModel(int qualityCatalogFluteDefinitionRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(qualityCatalogFluteDefinitionRowId, dbContext, includes) { }
        /// <summary>
        /// A null argument is replaced with a new empty entity, so Entity is always set after this
        /// constructor.
        /// </summary>
        public QualityCatalogFluteDefinitionRowModel(QualityCatalogFluteDefinitionRow entity = null) : base(entity ?? new QualityCatalogFluteDefinitionRow()) { }

        #endregion

        #region Database

        public override QualityCatalogFluteDefinitionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogFluteDefinitionRow> query = dbContext.QualityCatalogFluteDefinitionRows;
                // Each include is a navigation path loaded together with the row; null loads only
                // the row itself.
                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // Returns null when no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<QualityCatalogFluteDefinitionRow> GetEntities(System.Linq.Expressions.Expression<Func<QualityCatalogFluteDefinitionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogFluteDefinitionRow> query = dbContext.QualityCatalogFluteDefinitionRows;
                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // ToList runs the query before the context is disposed; returning the bare query
                // would defer execution past the using block.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override QualityCatalogFluteDefinitionRow Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.QualityCatalogFluteDefinitionRows.Add(Entity);

            // Existing entities are not attached here, so their changes are written only if the
            // caller's context already tracks them.
            var result = dbContext.SaveChanges();
            // Exactly one affected row counts as success; if SaveChanges writes, say, two rows,
            // null is returned even though both were saved.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            // A context is created and disposed here only when the caller passes none; a passed
            // context is left open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this id, rather than letting the method return false.
            var entity = dbContext.QualityCatalogFluteDefinitionRows.Where(x => x.Id == id).First();
            dbContext.QualityCatalogFluteDefinitionRows.Remove(entity);

            var result = dbContext.SaveChanges();
            if (disposeContext)
                dbContext.Dispose();

            // True only when exactly one row was removed.
            return result == 1 ? true : false;
        }

        #endregion

        #region Validations

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards.
            if (Validator == null)
                Validator = new QualityCatalogFluteDefinitionRowValidator();

            return base.Validate();
        }

        #endregion
    }
}
