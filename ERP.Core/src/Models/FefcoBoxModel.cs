using ERP.Database;

using ERP.Domain;
using ERP.Domain.Utilities.Images;

using FluentValidation;

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Media.Imaging;

namespace ERP.Core.Models
{
    // Here starts FefcoBoxModel

    public class FefcoBoxModel : BaseModel<FefcoBox, IGenericTable<ITableField>>
    {
        #region Public Properties

        /// <summary>
        /// Cached table metadata for FefcoBox, read once per model instance on first access and
        /// reused after that.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the table is
                        // used, and a lazy navigation would then fail.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws when no table row has EntityName "FefcoBox", so that
                        // metadata row must exist.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(FefcoBox)).First();
                    }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read. If Table is not a Table instance, the cast
        /// passes null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        private BitmapImage _fefcoImage;

        /// <summary>
        ///     Gets or sets the box image.
        /// </summary>
        /// <value> The fefco box image. </value>
        public BitmapImage FEFCOImage
        {
            get
            {
                // Base64 takes precedence. Whenever it is set, each get decodes it again and
                // overwrites any image assigned through the setter.
                if (Base64 != null)
                    _fefcoImage = Images.ConvertFromBase64(Base64);

                return _fefcoImage;
            }
            set
            {
                _fefcoImage = value;
                NotifyPropertyChanged(nameof(FEFCOImage));
            }
        }

        private string _path;
        /// <summary>
        ///     Gets or sets the path to the photo file.
        /// </summary>
        /// <value> The path. </value>
        public string Path
        {
            get { return _path; }
            set
            {
                // Empty strings are ignored, so clearing the path leaves the previous picture and
                // Base64 in place. Null still passes this check and reaches the converter.
                if (value != "")
                {
                    _path = value;
                    Base64 = Images.ConvertToBase64(value);
                    // The entity copy is kept in step here so that saving stores the new picture
                    // and the validator's Base64 rule sees it.
                    Entity.Base64 = Base64;

                    /// Update Preview
                    var pic = Images.ConvertFromBase64(Base64);

                    NotifyPropertyChanged(nameof(Path));
                    // No field is set here. The getter rebuilds the preview from Base64 when the
                    // binding reads it again.
                    NotifyPropertyChanged(nameof(FEFCOImage));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the base 64.
        /// </summary>
        /// <value> The base 64. </value>
        public string Base64 { get; set; }
        #endregion
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="FefcoBoxModel" /> class.
        /// </summary>
        public FefcoBoxModel()
        { }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FefcoBoxModel" /> class.
        /// </summary>
        /// <param name="fefcoBoxId"> The fefco box identifier. </param>
        /// <param name="dbContext">  The database context. </param>
        public FefcoBoxModel(int fefcoBoxId, ErpDatabaseContainer dbContext)
            : base(fefcoBoxId, dbContext)
        {
            // Seeds the model's Base64 from the loaded entity so the picture shows without picking
            // a file.
            Base64 = Entity.Base64;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FefcoBoxModel" /> class.
        /// </summary>
        /// <param name="fefcoBoxId"> The fefco box identifier. </param>
        /// <param name="dbContext">  The database context. </param>
        /// <param name="includes">   The includes. </param>
        public FefcoBoxModel(int fefcoBoxId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(fefcoBoxId, dbContext, includes)
        {
            Base64 = Entity.Base64;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FefcoBoxModel" /> class.
        /// </summary>
        /// <param name="entity"> The entity. </param>
        public FefcoBoxModel(FefcoBox entity = null)
            : base(entity ?? new FefcoBox())
        {
            Base64 = Entity.Base64;
        }
        #endregion
        #region Methods

        public override FefcoBox GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FefcoBox> query = dbContext.FefcoBoxes;
                if(defaultIncludes != null)
                    foreach(var include in defaultIncludes)
                        query = query.Include(include);

                // Returns null for an unknown id. The result is untracked, so edits to it need
                // attaching before they are saved.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FefcoBox> GetEntities(System.Linq.Expressions.Expression<Func<FefcoBox, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FefcoBox> query = dbContext.FefcoBoxes;
                if(defaultIncludes != null)
                    foreach(var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query before the context is disposed. Without it, enumerating
                // later would hit a disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override FefcoBox Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and inserted. Tracked entities are saved with
            // whatever changes the context already records.
            if(dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.FefcoBoxes.Add(Entity);

            var result = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            return result > 0
                       ? Entity
                       : null;
        }

        /// <summary>
        ///     Deletes the specified entity.
        /// </summary>
        /// <param name="dbContext"> The database context. </param>
        /// <returns> </returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var changeContext = false;
            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                changeContext = true;
            }

            // Child rows are loaded so the context can remove them together with the box. First
            // throws if the id does not exist.
            var deleteEntity = dbContext.FefcoBoxes.Include(@"FefcoBoxExpressions").Include(@"FefcoBoxFluteDefinitionAdjustments").Where(x => x.Id == id).First();
            dbContext.FefcoBoxes.Remove(deleteEntity);
            var result = dbContext.SaveChanges();
            // Only a context created here is disposed. A passed-in context stays owned by the
            // caller.
            if(changeContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0;
        }

        public override FefcoBox Duplicate(ErpDatabaseContainer dbContext)
        {
            return this.Duplicate(Entity.Id, dbContext);
        }

        public override FefcoBox Duplicate(FefcoBox entity, ErpDatabaseContainer dbContext = null)
        {
            return this.Duplicate(entity.Id, dbContext);
        }

        public override FefcoBox Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            var changeContext = false;
            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                changeContext = true;
            }

            // AsNoTracking gives a graph that is not bound to any context, so it can be reset and
            // added as new rows.
            var entity = dbContext.FefcoBoxes.Include(@"FefcoBoxExpressions").Include(@"FefcoBoxFluteDefinitionAdjustments").Where(x => x.Id == id).AsNoTracking().First();
            // Disposing is fine here because the includes already loaded the children.
            if(changeContext)
                dbContext.Dispose();

            /// Reset Id
            entity.Id = 0;
            /// Assign new Code
            entity.Code = null;
            /// Assign new ExternalCode
            entity.ExternalCode = null;

            // Zeroed keys and foreign keys let the copied children be inserted as new rows linked
            // to the new box when it is saved.
            foreach(var fefcoBoxExpression in entity.FefcoBoxExpressions)
            {
                fefcoBoxExpression.Id = 0;
                fefcoBoxExpression.FefcoBoxId = 0;
            }

            foreach(var fefcoBoxFluteDefinitionAdjustment in entity.FefcoBoxFluteDefinitionAdjustments)
            {
                fefcoBoxFluteDefinitionAdjustment.Id = 0;
                fefcoBoxFluteDefinitionAdjustment.FefcoBoxId = 0;
            }

            // The copy is not saved. Code and ExternalCode are null, so validation fails until
            // both are entered.
            return entity;
        }

        public override bool Validate()
        {
            // The validator is created only on first use and kept for later calls.
            if(Validator == null)
                Validator = new FefcoBoxValidator();

            return base.Validate();
        }
        #endregion
    }
}
// Here ends FefcoBoxModel
