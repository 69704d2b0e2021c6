/*
 * Wraps a FinalDetail entity for editing, persistence and validation, and adds four derived prices
 * that are kept only on the model. Price reads and writes the entity directly, while
 * InitializeEstimateDetailModel computes the percentage and the per-unit, per-m² and per-kg prices
 * from that price, a Bom and the quantities, so it must run after the entity's Price is set. The
 * CRUD overrides each open their own database context from the selected connection string, except
 * Save and Delete, which can use one supplied by the caller. Validate installs
 * FinalDetailValidator on first use.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class FinalDetailModel : BaseModel<FinalDetail, IGenericTable<ITableField>>
    {
        #region Fields
        /// <summary>
        /// Backing fields for the derived prices; they exist only on the model and are never
        /// written to the entity.
        /// </summary>
        decimal _pricePerUnit;
        decimal _pricePerM2Unit;
        decimal _pricePerKg;
        decimal _percentage;
        #endregion
        #region Properties
        /// <summary>
        /// Hides the base list with a fresh empty list on every read, so no navigation properties
        /// are included by default.
        /// </summary>
        public new static List<string> DefaultIncludes { get { return new List<String>
        {

        }; } }

        /// <summary>
        /// Passes straight through to the entity, so a change here is persisted by Save; the
        /// derived prices are not recomputed when it changes.
        /// </summary>
        public decimal Price
        {
            get
            {
                return Entity.Price;
            }
            set
            {
                Entity.Price = value;
                NotifyPropertyChanged();
            }
        }

        public decimal PricePerUnit
        {
            get
            {
                return _pricePerUnit;
            }
            set
            {
                _pricePerUnit = value;
                NotifyPropertyChanged();
            }
        }

        public decimal PricePerM2Unit
        {
            get
            {
                return _pricePerM2Unit;
            }
            set
            {
                _pricePerM2Unit = value;
                NotifyPropertyChanged();
            }
        }

        public decimal PricePerKg
        {
            get
            {
                return _pricePerKg;
            }
            set
            {
                _pricePerKg = value;
                NotifyPropertyChanged();
            }
        }

        public decimal Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                _percentage = value;
                NotifyPropertyChanged();
            }
        }


        #endregion
        #region Constructors

        /// <summary>
        /// new FinalDetailModel() binds here rather than to the optional-argument overload, because
        /// C# prefers the overload that needs no default arguments.
        /// </summary>
        public FinalDetailModel() : base() { }

        public FinalDetailModel(Int32 finalDetailId, ErpDatabaseContainer dbContext) : base(finalDetailId, dbContext) { }


        /// <summary>
        /// A null argument is replaced by a new, empty FinalDetail, so Entity is not null.
        /// </summary>
        public FinalDetailModel(FinalDetail entity = null) : base(entity ?? new FinalDetail()) { }

        /// <summary>
        /// Builds the model from an existing entity and fills the derived prices at once.
        /// </summary>
        public FinalDetailModel(FinalDetail entity, Bom bom, decimal quantity, decimal totalCost) : base(entity)
        {
            InitializeEstimateDetailModel(bom, quantity, totalCost);
        }
        #endregion
        #region Method
        /// <summary>
        /// Each ratio is guarded by IsNullOrZero on its divisor and falls back to 0 instead of
        /// dividing by zero. Example: Price 200, totalCost 1000 and quantity 50 give Percentage 20
        /// and PricePerUnit 4; with M2Unit 0.5 the area is 25, so PricePerM2Unit is 8; with
        /// ConaiWeight 2000 the divisor is 2000 / 1000 * 50 = 100, so PricePerKg is 2.
        /// </summary>
        public void InitializeEstimateDetailModel(Bom bom, decimal quantity, decimal totalCost)
        {
            Percentage = totalCost.IsNullOrZero() == false ? Entity.Price * 100 / totalCost : 0;
            PricePerUnit = quantity.IsNullOrZero() == false ? Entity.Price / quantity : 0;

            using (var bomModel = new BomModel(bom))
            {
                var squareMetersPerItem = bom.BomDetail.M2Unit;
                PricePerM2Unit = (quantity * squareMetersPerItem).IsNullOrZero() == false ? Entity.Price / (squareMetersPerItem * quantity) : 0;
            }
            // ConaiWeight is divided by 1000 before being multiplied by the quantity; the same
            // expression serves as both guard and divisor.
            PricePerKg = (bom.BomDetail.ConaiWeight / 1000 * quantity).IsNullOrZero() == false ? Entity.Price / (bom.BomDetail.ConaiWeight / 1000 * quantity) : 0;

        }

        #region ICrud
        /// <summary>
        /// Loads a single row with no change tracking, so the returned entity is detached from the
        /// disposed context; returns null when no row has the id.
        /// </summary>
        public override FinalDetail GetEntity(Int32 id, IEnumerable<String> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FinalDetail> entityQuery = dbContext.FinalDetails;

                if (defaultIncludes != null)
                {
                    foreach (String include in defaultIncludes)
                    {
                        entityQuery = entityQuery.Include(include);
                    }
                }

                // Filters by id before FirstOrDefault, so the query returns one row at most.
                return entityQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<FinalDetail> GetEntities(Expression<Func<FinalDetail, Boolean>> predicate, IEnumerable<String> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FinalDetail> entityQuery = dbContext.FinalDetails;

                if (defaultIncludes != null)
                {
                    foreach (String include in defaultIncludes)
                    {
                        entityQuery = entityQuery.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; deferred enumeration
                // afterwards would fail.
                return entityQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override FinalDetail Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and inserted; an attached one is saved with its
            // tracked changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.FinalDetails.Add(Entity);
            }

            var result = dbContext.SaveChanges();

            // SaveChanges returns the number of rows written, so the entity comes back only when
            // that count is exactly one, and any other count gives null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        public override Boolean Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id, which reloads the row through the given context rather
            // than removing the model's own instance.
            return Delete(Entity.Id, dbContext);
        }

        public override Boolean Delete(Int32 id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this method created the context, so it only disposes a context it
            // owns.
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }
            // First throws when no row has the id, instead of returning false.
            var firstOrDefault = dbContext.FinalDetails.Where(x => x.Id == id).First();
            dbContext.FinalDetails.Remove(firstOrDefault);

            var result = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        #endregion

        public override Boolean Validate()
        {
            if (Validator == null)
            {
                // Created lazily, so a validator assigned earlier is kept.
                Validator = new FinalDetailValidator();
            }
            return base.Validate();
        }

        #endregion
    }
}
