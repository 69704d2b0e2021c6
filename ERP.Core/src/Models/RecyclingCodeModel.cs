/*
 * Loads, saves, soft-deletes and validates RecyclingCode records, and exposes the entity's Base64
 * logo as an image. The read methods open their own short-lived context and return untracked
 * entities. Save needs a context from the caller, and the id-based Delete opens one only when none
 * is given. Table caches the matching table-metadata row after its first lookup, and Validate
 * creates a RecyclingCodeValidator on first use before running the base validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.Images;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Model wrapping the<see cref="RecyclingCode" /> entity
    /// </summary>
    public class RecyclingCodeModel : BaseModel<RecyclingCode, IGenericTable<ITableField>>
    {
        #region Private fields

        /// <summary>
        /// Cached metadata row: null until Table is first read, then reused.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region RecyclingCode model properties

        /// <summary>
        ///     Table of the model
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database, and First throws if no table row has
                // the entity name "RecyclingCode".
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed after this block,
                        // and the cached row must not try to load navigations through it later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "RecyclingCode").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        ///     Wrapper <see cref="TableModel" />
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Backing image; its own value is returned only while the entity has no Base64 logo.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _logoImage;

        /// <summary>
        ///     Source Logo as<see cref="System.Windows.Media.Imaging.BitmapImage" />
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage LogoImage
        {
            get
            {
                // While Base64Logo is set, every read decodes it again and overwrites _logoImage,
                // so a value given to the setter is replaced on the next read.
                if (Entity.Base64Logo != null)
                {
                    _logoImage = Images.ConvertFromBase64(Entity.Base64Logo);
                }

                return _logoImage;
            }
            set
            {
                _logoImage = value;
                // Raised so bound views refresh the image after it is assigned.
                NotifyPropertyChanged(nameof(LogoImage));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public RecyclingCodeModel()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public RecyclingCodeModel(int recyclingCodeId, ErpDatabaseContainer dbContext)
            : base(recyclingCodeId, dbContext)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public RecyclingCodeModel(int recyclingCodeId,
            ErpDatabaseContainer dbContext,
            List<string> defaultIncludes)
            : base(recyclingCodeId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public RecyclingCodeModel(RecyclingCode entity = null)
            : base(entity ?? new RecyclingCode())
        {
        }

        #endregion

        #region RecyclingCode model methods

        public override RecyclingCode GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RecyclingCode> records = dbContext.RecyclingCodes;
                // Each name in defaultIncludes is eager-loaded while the context is still open.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        records = records.Include(include);
                // The entity comes back untracked, and FirstOrDefault gives null for an unknown
                // id.
                return records.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<RecyclingCode> GetEntities(Expression<Func<RecyclingCode, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RecyclingCode> records = dbContext.RecyclingCodes;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        records = records.Include(include);
                // ToList runs the query before the context is disposed; a deferred query would
                // fail later.
                return records.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override RecyclingCode Save(ErpDatabaseContainer dbContext)
        {
            // A detached Entity is treated as new and added, and an attached one is saved through
            // the caller's change tracking.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.RecyclingCodes.Add(Entity);
            }

            var rowsAffected = dbContext.SaveChanges();

            // Any other pending changes in the caller's context also count, so the Entity is
            // returned only when exactly one row was written, and otherwise null.
            return rowsAffected == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Works only for a record already stored under the wrapped entity's Id.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext= null)
        {
            // Records whether this method owns the context, so it disposes only a context it
            // created.
            var disposeContext = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws for an unknown id. This is a soft delete: the row remains and only
            // IsDeleted is set.
            var recyclingCode = dbContext.RecyclingCodes.Where(x => x.Id == id).First();
            recyclingCode.IsDeleted = true;

            var rowsAffected = dbContext.SaveChanges();
            
            if (disposeContext)
            {
                dbContext.Dispose();
            }

            return rowsAffected == 1;
        }

        public override bool Validate()
        {
            if (Validator is null)
            {
                // Created on first use and kept for later calls.
                Validator = new RecyclingCodeValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
