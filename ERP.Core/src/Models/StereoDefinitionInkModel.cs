/*
 * Wraps one StereoDefinitionInk entity, loading single rows or filtered lists through short-lived
 * ErpDatabaseContainer contexts that return untracked entities. TableModel wraps the Table the
 * base class supplies. SetCoverage and GetCoverage write and read the entity's nullable Coverage
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class StereoDefinitionInkModel : BaseModel<StereoDefinitionInk, IGenericTable<ITableField>>
    {
        #region Properties

        #region tabla
        /// <summary>
        /// A new TableModel is built on each access. The as cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// A call to new StereoDefinitionInkModel() binds here rather than to the
        /// optional-parameter constructor, because C# prefers the overload without default
        /// arguments.
        /// </summary>
        public StereoDefinitionInkModel() { }

        /// <summary>
        /// A null entity is replaced by a new StereoDefinitionInk, so the base constructor always
        /// receives one.
        /// </summary>
        public StereoDefinitionInkModel(StereoDefinitionInk entity = null)
            : base(entity != null ? entity : new StereoDefinitionInk()) { }

        #endregion

        public override StereoDefinitionInk GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionInk> datamodel = dbContext.StereoDefinitionInks;

                if (defaultIncludes != null)
                {
                    // Include paths are applied in the order given, and a null list loads no
                    // related data.
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // Returns a detached entity, or null when no row has the id.
                return datamodel.Where(x => x.Id == id)
                                .AsNoTracking()
                                .FirstOrDefault();
            }
        }

        public override IEnumerable<StereoDefinitionInk> GetEntities(Expression<Func<StereoDefinitionInk, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionInk> datamodel = dbContext.StereoDefinitionInks;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        datamodel = datamodel.Include(include);
                    }
                }

                // ToList runs the query while the context is still open, because the using block
                // disposes it on return.
                return datamodel.Where(predicate)
                                .AsNoTracking()
                                .ToList()
                                .AsEnumerable();
            }
        }

        public override StereoDefinitionInk Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override StereoDefinitionInk Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override StereoDefinitionInk Duplicate(StereoDefinitionInk entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Stores the value as given, so passing null clears the coverage.
        /// </summary>
        public void SetCoverage(decimal? value)
        {
            Entity.Coverage = value ?? null;
        }

        /// <summary>
        /// Returns the stored coverage unchanged, or null when none is set.
        /// </summary>
        public decimal? GetCoverage()
        {
            return Entity.Coverage == null ? null : Entity.Coverage;
        }
    }
}
