/*
 * Wraps a SubcontractorWorkMachine entity for loading, saving, deleting and validating it through
 * ErpDatabaseContainer contexts built from the selected connection string. GetEntity and
 * GetEntities open and dispose their own context and return untracked entities. Save works on a
 * context the caller supplies, and Delete creates one when none is given. MachineDescription and
 * Table query the database when read, and Table caches its row in _table. Validate attaches
 * SubcontractorWorkMachineValidator on first use and then runs the base validation.
 */
using Infralution.Localization.Wpf;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using static ERP.Domain.DatabaseContextManager;
using FluentValidation;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Contains all the business logic related to <see cref="Database.SubcontractorWorkMachine"/>.
    /// </summary>
    public class SubcontractorWorkMachineModel : BaseModel<SubcontractorWorkMachine, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for the Table getter; it stays null until the first read, and every later read
        /// returns the same object.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #region Properties

        /// <summary>
        /// Returns machine description if Machine Id is valid, else empty string.
        /// </summary>
        public string MachineDescription
        {
            get
            {
                // When MachineId is zero or unset, the description is empty and no query runs.
                // Otherwise a fresh context loads the machine untracked, and the description is
                // read before that context is disposed.
                if (Entity.MachineId.IsNullOrZero() == false)
                {
                    Database.Machine machine;
                    string res;
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        machine = dbContext.Machines.Where(x => x.Id == Entity.MachineId).AsNoTracking().FirstOrDefault();
                        res = machine.Description;
                    }
                    return res;
                }
                return string.Empty;
            }
        }

        #region Model Properties

        public int MachineId
        {
            get
            {
                return Entity.MachineId;
            }
            set
            {
                Entity.MachineId = value;
                // Raised after the entity is updated so that bound views read the new value.
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        #endregion

        /// <inheritdoc cref="BaseEntity.Table"/>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database. The row whose EntityName is
                // "SubcontractorWorkMachine" is stored in _table, and First throws when no such
                // row exists.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is disabled here to avoid an ObjectDisposedException raised by this query.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "SubcontractorWorkMachine").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            // Each read builds a new TableModel around the cached Table, cast to Database.Table.
            get => new TableModel(Table as Database.Table);
        }

        #endregion

        #region Constructors

        /// <inheritdoc cref="BaseModel{T}(T)"/>
        public SubcontractorWorkMachineModel() : base() { }

        /// <inheritdoc cref="BaseModel{T}(int)"/>
        public SubcontractorWorkMachineModel(int subcontractorWorkMachineId, ErpDatabaseContainer dbContext) : base(subcontractorWorkMachineId, dbContext) { }

        /// <inheritdoc cref="BaseModel{T}(int, ErpDatabaseContainer, List{string})"/>
        public SubcontractorWorkMachineModel(int subcontractorWorkMachineId, ErpDatabaseContainer dbContext, List<string> includes) : base(subcontractorWorkMachineId, dbContext, includes) { }

        /// <inheritdoc cref="BaseModel{T}(T)"/>
        public SubcontractorWorkMachineModel(SubcontractorWorkMachine entity = null) : base(entity ?? new Database.SubcontractorWorkMachine()) { }

        #endregion

        #region Methods

        /// <inheritdoc cref="BaseModel{T}.GetEntity(int, System.Collections.Generic.IEnumerable{string})"/>
        public override SubcontractorWorkMachine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SubcontractorWorkMachine> dbQuery = dbContext.SubcontractorWorkMachines;

                // Include paths are applied in the order given; a null list loads the entity
                // without related data.
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                // Returns null when no row has the id. The entity is loaded untracked, so later
                // changes to it are not followed by any context.
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <inheritdoc cref="BasePresentModel{T}.GetEntities(System.Linq.Expressions.Expression{System.Func{T, bool}}, System.Collections.Generic.IEnumerable{string})"/>
        public override IEnumerable<SubcontractorWorkMachine> GetEntities(System.Linq.Expressions.Expression<Func<SubcontractorWorkMachine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SubcontractorWorkMachine> dbQuery = dbContext.SubcontractorWorkMachines;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                // ToList runs the query while the context is still open. A deferred query
                // enumerated after the using block ends would fail on the disposed context.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <inheritdoc cref="BaseModel{T}.Save(ErpDatabaseContainer)"/>
        public override SubcontractorWorkMachine Save(ErpDatabaseContainer dbContext)
        {
            // Insert.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                // A detached Entity is treated as new and added for insert. An entity already
                // tracked by dbContext is saved with whatever changes that context has recorded.
                dbContext.SubcontractorWorkMachines.Add(Entity);
            }
            int savedChanges = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written. For example, an
            // unchanged tracked entity gives 0 saved changes and returns null, and so does a save
            // that also writes other pending changes in the same context.
            if (savedChanges == 1)
            {
                return Entity;
            }
            return null;
        }

        /// <inheritdoc cref="BasePresentModel{T}.Delete(ErpDatabaseContainer)"/>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <inheritdoc cref="BaseModel{T}.Delete(int, ErpDatabaseContainer)"/>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Flag to manage whether a dbContext passed by argument is saved or not.
            var isNewDbContext = false;
            // When no context is passed, one is created here and marked for disposal. A caller's
            // context is saved but left open for the caller to dispose.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                isNewDbContext = true;
            }
            // First throws when no row has the id, so a missing entity raises an exception rather
            // than returning false.
            var entity = dbContext.SubcontractorWorkMachines.Where(x => x.Id == id).First();
            dbContext.SubcontractorWorkMachines.Remove(entity);
            int savedChanges = dbContext.SaveChanges();

            // If a dbContext is instantiated in this function, we need to save and dispose it.
            if (isNewDbContext)
            {
                dbContext.Dispose();
            }

            if (savedChanges == 1)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc cref="BaseModel{T}.Validate"/>
        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards; base.Validate then
            // runs it.
            if (Validator == null)
            {
                Validator = new SubcontractorWorkMachineValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
