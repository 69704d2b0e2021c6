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
    /// Provides the access to the AniloxType entity and encapsulates his business logic.
    /// AniloxType entity properties are mapped to UI.
    /// </summary>
    public class AniloxTypeModel : BaseModel<AniloxType, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Sets and gets NominalValue as micron in UI. NominalValue is stored in millimeter in database.
        /// </summary>
        public decimal NominalValue
        {
            // The entity holds millimetres and the UI shows microns, so reading multiplies by
            // 1000. For example, 0.004 mm in the database shows as 4 microns.
            get { return this.Entity.NominalValue * 1000; }
            set
            {
                // Writing divides by 1000 to store millimetres again, so entering 4 microns stores
                // 0.004 mm. Decimal arithmetic keeps the conversion exact in both directions.
                this.Entity.NominalValue = value / 1000;
                this.NotifyPropertyChanged("NominalValue");
            }
        }

        /// <summary>
        /// Sets and gets RealValue as micron in UI. RealValue is stored in millimeter in database.
        /// </summary>
        public decimal RealValue
        {
            // RealValue uses the same micron-to-millimetre mapping as NominalValue. For example,
            // 0.0035 mm shows as 3.5 microns.
            get { return this.Entity.RealValue * 1000; }
            set
            {
                this.Entity.RealValue = value / 1000;
                this.NotifyPropertyChanged("RealValue");
            }
        }

        /// <summary>
        /// The table.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table metadata is loaded once and cached. Later reads reuse it without
                // opening a new context.
                if (this._table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the cached table outlives this
                        // context. Navigation properties must not try to load through a disposed
                        // context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row has the entity name "AniloxType". The
                        // metadata row must exist before Table is read.
                        this._table = dbContext.Tables.Where(x => x.EntityName == "AniloxType").First();
                    }
                }

                return this._table;
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public AniloxTypeModel() : base() { }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="aniloxTypeId">The aniloxType's id.</param>
        /// <param name="dbContext">The database container.</param>
        public AniloxTypeModel(int aniloxTypeId, ErpDatabaseContainer dbContext) : base(aniloxTypeId, dbContext) { }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="aniloxTypeId">The aniloxType's id.</param>
        /// <param name="dbContext">The database container.</param>
        /// <param name="defaultIncludes">The default includes to retrieve entity.</param>
        public AniloxTypeModel(int aniloxTypeId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(aniloxTypeId, dbContext, defaultIncludes) { }

        /// <summary>
        /// The constructor.
        /// <param name="entity">The aniloxType entity.</param>
        /// </summary>
        public AniloxTypeModel(AniloxType entity = null) : base(entity ?? new AniloxType()) { }

        /// <summary>
        /// Gets AniloxType entity.
        /// </summary>
        /// <param name="id">The id of AniloxType entity.</param>
        /// <param name="defaultIncludes">Default include entities.</param>
        /// <returns>AniloxType entity.</returns>
        public override AniloxType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AniloxType> query = dbContext.AniloxTypes;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // The entity is read with AsNoTracking, so it is detached from this short-lived
                // context. FirstOrDefault returns null for an unknown id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets AniloxType entities.
        /// </summary>
        /// <param name="predicate">The search condition.</param>
        /// <param name="defaultIncludes">Default include entities.</param>
        /// <returns>AniloxTypes collection.</returns>
        public override IEnumerable<AniloxType> GetEntities(System.Linq.Expressions.Expression<Func<AniloxType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AniloxType> query = dbContext.AniloxTypes;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed. Deferred enumeration after
                // the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves an entity into database context.
        /// </summary>
        /// <param name="dbContext">The context database.</param>
        /// <returns>An AniloxType entity.</returns>
        public override AniloxType Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and added. An entity already tracked by this
            // context is saved as modified.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                dbContext.AniloxTypes.Add(this.Entity);
            }

            int res = dbContext.SaveChanges();
            // Success means exactly one row was written. Any other count returns null, even when
            // the save wrote several rows.
            if (res == 1)
            {
                return this.Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes an entity into database context.
        /// </summary>
        /// <param name="dbContext">The context database.</param>
        /// <returns>True if is OK, in other case, False.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes an entity into database context.
        /// </summary>
        /// <param name="id">The AniloxType's id.</param>
        /// <param name="dbContext">The context database.</param>
        /// <returns>True if is OK, in other case, False.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context is created here only when the caller passes none. Only a context created
            // here is disposed by this method.
            bool useLocalDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useLocalDbContext = true;
            }

            // This is a soft delete: rows are flagged and not removed. First throws when the id
            // does not exist.
            AniloxType entity = dbContext.AniloxTypes.Where(x => x.Id == id).First();
            entity.IsDeleted = true;

            // The machine assignments are flagged too, so no live assignment points at a deleted
            // type. AniloxTypeMachines is read through the tracked entity, so loading it depends
            // on the context settings.
            foreach (var item in entity.AniloxTypeMachines)
            {
                item.IsDeleted = true;
            }

            int res = dbContext.SaveChanges();
            if (useLocalDbContext)
            {
                dbContext.Dispose();
            }

            // One or more changed rows counts as success, because the type and its assignments are
            // saved together.
            if (res >= 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates this entity.
        /// </summary>
        /// <returns>True if this entity is valid, False in other case.</returns>
        public override bool Validate()
        {
            // The validator is created only on first use, so an already set validator is kept.
            if (this.Validator == null)
            {
                this.Validator = new AniloxTypeValidator();
            }

            return base.Validate();
        }
    }
}
