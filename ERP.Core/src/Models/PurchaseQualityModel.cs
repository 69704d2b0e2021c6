/*
 * Wraps a PurchaseQuality entity so it can be loaded, saved, deleted and validated, and holds four
 * difference values that raise change notification. The read methods open and dispose their own
 * context and return untracked entities. Save needs a caller's context, and Delete uses the
 * caller's context or creates one of its own. CalculateDiscrepancy fills the three difference
 * properties by comparing the entity with a production quality loaded through the given context.
 * The table metadata row is fetched once and cached for later TableModel reads.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PurchaseQualityModel : BaseModel<PurchaseQuality, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row; it stays null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private decimal _discrepancy;
        private decimal _differenceGrammage;
        private decimal _differenceEct;
        private decimal _differenceThickness;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Once the row is loaded it is reused, so only the first read queries the
                // database.
                if (_table != null) return _table;
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Turned off so the cached row does not try to load related data after the
                    // context below is disposed.
                    context.Configuration.LazyLoadingEnabled = false;
                    // First throws if no metadata row has this entity name.
                    _table = context.Tables.Where(x => x.EntityName == nameof(PurchaseQuality)).First();
                }
                return _table;
            }
        }

        public string FullName
        {
            get
            {
                // For example, Code "A1" and Description "Kraft" give "A1 - Kraft", while a null
                // or empty description gives just "A1".
                if (!string.IsNullOrEmpty(Entity.Description))
                {
                    return Entity.Code + " - " + Entity.Description;
                }
                else
                {
                    return Entity.Code;
                }
            }
        }

        /// <summary>
        /// This setter and the three below raise the change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public decimal Discrepancy
        {
            get { return _discrepancy; }
            set
            {
                _discrepancy = value;
                NotifyPropertyChanged(nameof(Discrepancy));
            }
        }

        public decimal DifferenceGrammage
        {
            get { return _differenceGrammage; }
            set
            {
                _differenceGrammage = value;
                NotifyPropertyChanged(nameof(DifferenceGrammage));
            }
        }

        public decimal DifferenceEct
        {
            get { return _differenceEct; }
            set
            {
                _differenceEct = value;
                NotifyPropertyChanged(nameof(DifferenceEct));
            }
        }

        public decimal DifferenceThickness
        {
            get { return _differenceThickness; }
            set
            {
                _differenceThickness = value;
                NotifyPropertyChanged(nameof(DifferenceThickness));
            }
        }

        public void CalculateDiscrepancy(int requestQualityId, int productionQualityId, ErpDatabaseContainer dbContext)
        {
            // Include loads the FluteDefinition navigation eagerly, so its Thickness is available
            // for the subtraction below.
            Quality productionQuality = dbContext.Qualities.Include(nameof(FluteDefinition)).Where(x => x.Id == productionQualityId && !x.IsDeleted).FirstOrDefault();

            DifferenceGrammage = Entity.Grammage - QualityModel.GetGrammage(productionQualityId, null);
            // Nullable arithmetic gives null when either side is null, and GetValueOrDefault turns
            // that into 0. For example, an Ect of 12 against no value gives 0. The thickness line
            // below works the same way.
            DifferenceEct = ((Entity.Ect) - QualityModel.GetEtc(productionQualityId)).GetValueOrDefault();
            DifferenceThickness = (Entity.Thickness - productionQuality.FluteDefinition.Thickness).GetValueOrDefault();
        }

        public TableModel TableModel
        {
            // Builds a new TableModel on each read; the as cast passes null when the cached row is
            // not a Table.
            get { return new TableModel(Table as Table); }
        }

        public PurchaseQualityModel(int purchaseQualityId, ErpDatabaseContainer dbContext) : base(purchaseQualityId, dbContext) { }
        /// <summary>
        /// A null argument is replaced with a new, empty PurchaseQuality.
        /// </summary>
        public PurchaseQualityModel(PurchaseQuality entity = null) : base(entity ?? new PurchaseQuality())
        {

        }

        public override PurchaseQuality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseQuality> purchaseQualities = context.PurchaseQualities;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        purchaseQualities = purchaseQualities.Include(defaultInclude);
                    }
                }
                // AsNoTracking returns an entity that the soon-disposed context does not track;
                // FirstOrDefault gives null when the id is not found.
                return purchaseQualities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PurchaseQuality> GetEntities(System.Linq.Expressions.Expression<Func<PurchaseQuality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseQuality> purchaseQualities = context.PurchaseQualities;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        purchaseQualities = purchaseQualities.Include(defaultInclude);
                    }
                }
                // ToList runs the query while the context is still open; a deferred query would
                // fail once the context is disposed.
                return purchaseQualities.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override PurchaseQuality Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PurchaseQuality Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PurchaseQuality Duplicate(PurchaseQuality entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PurchaseQuality Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context does not track is added as a new row; a tracked one is saved
            // with whatever changes the context holds.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.PurchaseQualities.Add(Entity);
            }
            // Only exactly one affected row counts as success; 0 or several rows give null.
            int resultInt = dbContext.SaveChanges();
            if (resultInt == 1)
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
        /// Uses the given context, or creates one and disposes it afterwards. First throws if no
        /// row has the id, and the result is true only when exactly one row was removed.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool ownDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ownDbContext = true;
            }
            var delPurchaseQuality = dbContext.PurchaseQualities.Where(x => x.Id == id).First();
            dbContext.PurchaseQualities.Remove(delPurchaseQuality);
            int resultInt = dbContext.SaveChanges();
            if (ownDbContext)
            {
                dbContext.Dispose();
            }
            if (resultInt == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and kept for later calls.
            if (Validator == null)
            {

                Validator = new PurchaseQualityValidator();

            }
            return base.Validate();
        }
    }
}
