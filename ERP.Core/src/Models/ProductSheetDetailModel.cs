/*
 * Wraps one ProductSheetDetail entity so it can be edited, loaded, saved, deleted and validated,
 * and builds display text for it from the database. Each lookup method opens its own short-lived
 * ErpDatabaseContainer on the selected connection string and reads without tracking. Save and the
 * context-taking Delete instead work on a context the caller passes in. Setting QualityId,
 * SheetLength or SheetWidth writes through to the entity and runs the SetCode and SetDescription1
 * callbacks, so whoever assigned them can refresh derived text. ScoresTotal feeds the score check
 * in ProductSheetDetailValidator, which Validate installs when none is set.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ZetaLongPaths;

namespace ERP.Core.Models
{
    public class ProductSheetDetailModel : BaseModel<ProductSheetDetail, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Cached metadata row for the ProductSheetDetail table, filled on the first read of Table
        /// and reused for the life of this model.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion Fields

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // Lazy loading is switched off so that later access to the cached row's
                    // navigation properties does not reach for this disposed context.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has this entity name, so that metadata row
                        // must exist.
                        _table = dbContext.Tables.Where(x => x.EntityName == "ProductSheetDetail").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Callbacks are supplied by the model's owner and are optional; each is invoked with ?. so
        /// an unset one is skipped.
        /// </summary>
        public Action SetCode { get; set; }

        public Action SetDescription1 { get; set; }

        public Action SetDescription2 { get; set; }

        public int QualityId
        {
            get
            {
                return Entity.QualityId;
            }
            set
            {
                Entity.QualityId = value;
                // Quality affects both the description and the code, so both callbacks run,
                // description first, before the change is announced.
                SetDescription1?.Invoke();
                SetCode?.Invoke();
                NotifyPropertyChanged();
            }
        }

        public int SheetLength
        {
            get
            {
                return Entity.SheetLength;
            }
            set
            {
                Entity.SheetLength = value;
                // Dimensions feed only the description, so the code callback is not run here;
                // unlike QualityId, listeners are notified before the description is rebuilt.
                NotifyPropertyChanged();
                SetDescription1?.Invoke();
            }
        }

        public int SheetWidth
        {
            get
            {
                return Entity.SheetWidth;
            }
            set
            {
                Entity.SheetWidth = value;
                NotifyPropertyChanged();
                SetDescription1?.Invoke();
            }
        }
       
        /// <summary>
        /// Sums only score rows not marked deleted; with none the total is 0, which the validator
        /// treats as no scores given.
        /// </summary>
        public decimal ScoresTotal
        {
            get
            {
                return Entity.ProductSheetDetailScoreTypes.Where(x => !x.IsDeleted).Sum(x => x.Value);
            }
        }
       

        #endregion Properties

        #region Constructors

        /// <summary>
        /// A call to new ProductSheetDetailModel() binds to this overload rather than the
        /// optional-entity one, because C# prefers the candidate that needs no default arguments.
        /// </summary>
        public ProductSheetDetailModel()
        {
        }

        public ProductSheetDetailModel(int ProductSheetDetailId, ErpDatabaseContainer dbContext) : base(ProductSheetDetailId, dbContext)
        {
        }

        /// <summary>
        /// Passing null explicitly wraps a fresh, empty ProductSheetDetail.
        /// </summary>
        public ProductSheetDetailModel(ProductSheetDetail entity = null) : base(entity ?? new ProductSheetDetail())
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Include paths are chained on before filtering; with AsNoTracking and the disposed
        /// context the entity comes back detached, or null when no row has the id.
        /// </summary>
        public override ProductSheetDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductSheetDetail> dbQuery = dbContext.ProductSheetDetails;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductSheetDetail> GetEntities(System.Linq.Expressions.Expression<Func<ProductSheetDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductSheetDetail> dbQuery = dbContext.ProductSheetDetails;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query returned
                // as is would fail once the using block disposed it.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductSheetDetail Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added in the Added state so SaveChanges inserts it; an entity
            // already tracked is saved through its recorded changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ProductSheetDetails.Add(Entity);
            }

            var rowCount = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (rowCount > 0)
                return Entity;

            // Null signals that SaveChanges wrote nothing.
            return null;
        }
        public string GetCode(Product product)
        {
            // Without a quality or product group, as judged by IsNullOrZero, no code can be built,
            // so a fixed placeholder is returned.
            if (((int?)Entity.QualityId).IsNullOrZero() || ((int?)product.ProductGroupId).IsNullOrZero())
            {
                return "######";
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var stringLength = 20;

                // First throws if the quality id has no row; FluteDefinition is included because
                // its Code heads the generated code.
                Quality quality = dbContext.Qualities.Include("FluteDefinition").Where(x => x.Id == Entity.QualityId).AsNoTracking().First();

                // The short code is preferred, with the full code used only when it is empty;
                // flute code B with short code K4 gives B-K4.
                var qualityCode = (quality.ShortCode.IsNullOrEmpty()) ? quality.Code : quality.ShortCode;
                var partialCode = $"{quality.FluteDefinition.Code}-{qualityCode}";

                // The suffix is one more than the count of products in the same group whose code
                // contains the partial code anywhere; three such products turn B-K4 into B-K4-4.
                int uniqueIdentity = dbContext.Products.Where(x => x.Code.Contains(partialCode) && (x.ProductGroupId == product.ProductGroupId)).Count() + 1;
                string code = $"{partialCode}-{uniqueIdentity}";
                // The result goes through Truncate with the 20-character limit set above.
                return code.Truncate(stringLength);
            }
        }

        public string GetQualityDescription()
        {
            // With no quality selected, an empty description is returned without querying.
            if (((int?)Entity.QualityId).IsNullOrZero())
            {
                return string.Empty;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Quality quality = dbContext.Qualities.Include("FluteDefinition").Where(x => x.Id == Entity.QualityId).AsNoTracking().First();

                return quality.Description;
            }
        }

        public string GetScoresString()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var stringLength = 50;
                string str = string.Empty;

                // Score rows not marked deleted are listed in collection order, with one database
                // query per row.
                foreach (var bomDetailScoreType in Entity.ProductSheetDetailScoreTypes.Where(x => !x.IsDeleted))
                {
                    // A default score type yields no code, so the value stands alone: 300 with
                    // code A, then 700 with a default type, gives 300A-700.
                    string scoreTypeCode = dbContext.ScoreTypes.Where(x => x.Id == bomDetailScoreType.ScoreTypeId && !x.IsDefault).Select(x => x.Code).FirstOrDefault();
                    str += $"{(string.IsNullOrEmpty(str) ? string.Empty : "-")}{bomDetailScoreType.Value}{scoreTypeCode}";
                }

                // Truncate gets the 50-character limit set above.
                str = str.Truncate(stringLength);

                return str;
            }
        }

        #region Delete

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Removes by the wrapped entity's id through the id-based overload, on the caller's
            // context.
            return this.Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context is created only when none is passed, and only that one is disposed here,
            // so a caller's context stays open.
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // Including the score types loads them into the context, so removing the parent can
            // also remove or change them; First throws if the id is missing.
            var toBeDeleted = dbContext.ProductSheetDetails.Include("ProductSheetDetailScoreTypes").Where(x => x.Id == id).First();

            dbContext.ProductSheetDetails.Remove(toBeDeleted);
            var rowCount = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (rowCount > 0)
                return true;

            return false;
        }

        #endregion Delete

        #region Validation

        public override bool Validate()
        {
            // Defaults are installed only when no validator is set, so a validator assigned
            // beforehand is kept.
            if (Validator == null)
            {
                Validator = new ProductSheetDetailValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new ProductSheetDetailWarningValidator();
            }

            return base.Validate();
        }

        #endregion Validation

        #endregion Methods
    }
}
