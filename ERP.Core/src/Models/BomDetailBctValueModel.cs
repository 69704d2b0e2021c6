/*
 * Loads, saves, soft-deletes and validates BomDetailBctValue records in the same way as the other
 * BaseModel-derived models: reads use a private context and return untracked entities, while Save
 * and Delete use a caller's context or, for Delete, one of their own. The table metadata row is
 * cached per instance after the first lookup. A static helper, which does no database work,
 * assembles warning text for inputs missing from a calculation. The validator installed by
 * Validate declares no rules.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents the BomDetailBctValueModel class.
    /// </summary>
    public class BomDetailBctValueModel : BaseModel<BomDetailBctValue, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the metadata row once it has been loaded, for the life of this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Queries the Tables row named BomDetailBctValue only while the cache is empty. First
        /// throws InvalidOperationException if that row does not exist.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed before the
                        // cached row is used.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "BomDetailBctValue").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Each access wraps Table in a new TableModel; the as cast yields null for any other table
        /// type.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

        /// <summary>
        /// Constructor used in views in the form of new BomDetailBctValueModel()
        /// </summary>
        public BomDetailBctValueModel() { }

        public BomDetailBctValueModel(int BomDetailBctValueId, ErpDatabaseContainer dbContext) : base(BomDetailBctValueId, dbContext) { }
        public BomDetailBctValueModel(int BomDetailBctValueId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(BomDetailBctValueId, dbContext, defaultIncludes) { }

        /// <summary>
        /// Constructor, if the entity is null a new one is created.
        /// </summary>
        public BomDetailBctValueModel(BomDetailBctValue entity = null) : base(entity ?? new BomDetailBctValue()) { }

        #region Functions

        /// <summary>
        /// Each check that fails appends its resource message followed by " \n", always in the
        /// order weight, stacks, BCT values. For example, weight 0, 1 stack and values present
        /// return two messages. An empty string means nothing is missing.
        /// </summary>
        public static string CheckMissingBctCalcValues(decimal contentWeightKg, int bctStacksPerPallet, bool hasBomDetailBctValues)
        {
            string missingBctCalcValues = String.Empty;

            // Only an exact zero counts as missing; any other weight, negative values included,
            // passes.
            if (contentWeightKg == 0)
            {
                missingBctCalcValues += Resources.BctParamWarning_MissingContentWeightKg_Text + " \n";
            }

            // Fewer than two stacks per pallet is flagged, so 0, 1 and negative counts all add
            // this warning.
            if (bctStacksPerPallet < 2)
            {
                missingBctCalcValues += Resources.BctParamWarning_MissingLayersPerPalletOrTooLow_Text + " \n";
            }

            if (!hasBomDetailBctValues)
            {
                missingBctCalcValues += Resources.BctParamWarning_MissingBomDetailBctValues_Text + " \n";
            }

            return missingBctCalcValues;
        }

        /// <summary>
        /// Returns an untracked entity with the given include paths, or null when no row has this
        /// id. Rows flagged IsDeleted are returned as well.
        /// </summary>
        public override BomDetailBctValue GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bomDetailBctValues = dbContext.BomDetailBctValues
                                      as IQueryable<BomDetailBctValue>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bomDetailBctValues = bomDetailBctValues.Include(defaultInclude);
                    }
                }

                return bomDetailBctValues.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The list is built inside the using block, so the returned sequence is already in memory
        /// when the context is disposed.
        /// </summary>
        public override IEnumerable<BomDetailBctValue> GetEntities(
            System.Linq.Expressions.Expression<Func<BomDetailBctValue, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bomDetailBctValues = dbContext.BomDetailBctValues
                                      as IQueryable<BomDetailBctValue>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bomDetailBctValues = bomDetailBctValues.Include(defaultInclude);
                    }
                }

                return bomDetailBctValues.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Adds the entity only when no context is tracking it. The entity is returned only when
        /// SaveChanges reports exactly one affected row; zero rows, or extra rows written by the
        /// same call, give null.
        /// </summary>
        public override BomDetailBctValue Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.BomDetailBctValues.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            if (result == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Flags the row IsDeleted instead of removing it. A context created here is disposed after
        /// the save, and a supplied one is left to the caller. First throws when the id matches no
        /// row.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool localDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localDbContext = true;
            }
            BomDetailBctValue bomDetailBctValue = dbContext.BomDetailBctValues.Where(x => x.Id == id).First();
            bomDetailBctValue.IsDeleted = true;
            // Other changes pending in a supplied context are saved and counted in the same call,
            // so the result is true only for a total of exactly one row.
            int result = dbContext.SaveChanges();

            if (localDbContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Installs the rule-less BomDetailBctValueValidator on the first call, then defers to the
        /// base validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new BomDetailBctValueValidator();
            }

            return base.Validate();
        }
        #endregion
    }

    /// <summary>
    /// Represents the validator for the BomDetailBctValueModel class.
    /// </summary>
    public class BomDetailBctValueValidator : AbstractValidator<BaseModel<BomDetailBctValue, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// With no rules declared, FluentValidation finds no failures for any model checked with
        /// this validator.
        /// </summary>
        public BomDetailBctValueValidator()
        {
        }
    }
}
