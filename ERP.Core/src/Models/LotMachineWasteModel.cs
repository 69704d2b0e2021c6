/*
 * Wraps a LotMachineWaste entity with data access over the Entity Framework context, and each call
 * opens its own context on the selected connection string unless one is passed in. Reads are
 * no-tracking, so returned entities are detached from any context. A static helper picks the waste
 * percent for a machine from its lot thresholds and falls back to the machine's own percentages.
 * Validate installs a LotMachineWasteValidator on first use before running the base validation.
 */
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
    public class LotMachineWasteModel : BaseModel<LotMachineWaste, IGenericTable<ITableField>>
    {
        #region fields

        private IGenericTable<ITableField> _table;

        #endregion fields
        #region constructors

        public LotMachineWasteModel() : base()
        {
        }

        public LotMachineWasteModel(int lotMachineWasteId, ErpDatabaseContainer dbContext) : base(lotMachineWasteId, dbContext)
        {
        }

        public LotMachineWasteModel(LotMachineWaste entity = null) : base(entity ?? new LotMachineWaste())
        {
        }

        #endregion constructors

        #region properties

        /// <summary>
        /// Loads the table metadata row named LotMachineWaste once per instance and caches it in
        /// _table, so later reads reuse it without touching the database. First throws when no such
        /// row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "LotMachineWaste").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read, from the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #endregion properties

        #region methods

        /// <summary>
        /// Renvoi le pourcentage de déchet suivant la quantité d'un lot à fabriquer
        /// </summary>
        /// <param name="machineId">Id de la machine</param>
        /// <param name="quantity">Quantité produite</param>
        /// <param name="forEstimate">True pour un devis, false pour une commande ou un ordre de fabrication</param>
        /// <returns></returns>
        public static decimal GetMachineWastePercent(int machineId, decimal quantity, bool forEstimate)
        {
            // The machine lookup uses First, so an unknown machineId throws instead of returning a
            // default percent.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Machine machine = dbContext.Machines.Where(x => x.Id == machineId).Include("LotMachineWastes").AsNoTracking().First();

                // Among the non-deleted lots, this takes the one with the smallest quantity
                // threshold that is at least the requested quantity. Example: with lots of 100 at
                // 5% and 500 at 3%, a quantity of 250 gives 3%, a quantity of 100 gives 5%, and
                // 600 matches no lot.
                LotMachineWaste lotMachineWaste = machine.LotMachineWastes.Where(x => !x.IsDeleted)
                        .OrderBy(x => x.Quantity)
                        .Where(x => x.Quantity >= quantity)
                        .FirstOrDefault();

                // A matching lot wins. When no lot covers the quantity, the machine-level percent
                // is used: the estimates one when forEstimate is true, and the requirements one
                // otherwise.
                if (lotMachineWaste != null)
                {
                    return lotMachineWaste.WastePercent;
                }
                else if (forEstimate)
                {
                    return machine.EstimatesWastePercent;
                }
                else
                {
                    return machine.RequirementsWastePercent;
                }
            }
        }

        public override LotMachineWaste GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<LotMachineWaste> dbSet = dbContext.LotMachineWastes;

                if (defaultIncludes != null)
                {
                    foreach (string includePath in defaultIncludes)
                    {
                        dbSet = dbSet.Include(includePath);
                    }
                }

                // Returns null when no row has this id. The includes are applied to the query, so
                // the related data comes with the detached entity.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<LotMachineWaste> GetEntities(System.Linq.Expressions.Expression<Func<LotMachineWaste, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<LotMachineWaste> dbSet = dbContext.LotMachineWastes;

                if (defaultIncludes != null)
                {
                    foreach (string includePath in defaultIncludes)
                    {
                        dbSet = dbSet.Include(includePath);
                    }
                }

                // ToList runs the query while the context is still open; returning the bare query
                // would defer its execution until after the context is disposed.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override LotMachineWaste Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new, while an entity already known to this context is
            // saved in whatever state it has.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.LotMachineWastes.Add(Entity);

            int count = dbContext.SaveChanges();

            // Success means exactly one row was written: zero changes, or extra rows written for
            // related entities, both give null.
            if (count == 1)
                return Entity;

            return null;
        }

        /// <summary>
        /// Supprime l'entité du contexte actuel dans la base de données
        /// </summary>        
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Supprime l'entité lié à l'id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dbContext"></param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // When no context is passed, one is created here and disposed after saving; a context
            // passed in is left open for the caller.
            bool closeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                closeContext = true;
            }

            // First throws when the id does not exist, so a missing row raises an exception
            // instead of returning false.
            LotMachineWaste lotMachineWasteToRemove = dbContext.LotMachineWastes.Where(x => x.Id == id).First();
            dbContext.LotMachineWastes.Remove(lotMachineWasteToRemove);
            var count = dbContext.SaveChanges();

            if (closeContext)
            {
                dbContext.Dispose();
            }

            if (count == 1)
                return true;
            else
                return false;
        }

        public override bool Validate()
        {
            // The validator is created lazily, so a validator set beforehand is kept rather than
            // replaced.
            if (Validator == null)
            {
                Validator = new LotMachineWasteValidator();
            }
            return base.Validate();
        }

        #endregion methods
    }
}
