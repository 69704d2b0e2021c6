/*
 * Wraps a StereoDefinitionMachine entity in the BaseModel pattern. Reads use short-lived database
 * contexts that are disposed before returning, so loaded entities come back untracked. Save writes
 * through a context the caller supplies, and Delete uses the caller's context or one it creates
 * itself. Table metadata is looked up once per instance and cached, but the machine code and
 * description are queried again on every read. Validate installs the machine validator on first
 * use and then defers to the base class; that validator requires a non-zero machine id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using ERP.Core.Models;
using System.Data.Entity;

namespace ERP.Core.Models
{

    public class StereoDefinitionMachineModel : BaseModel<StereoDefinitionMachine, IGenericTable<ITableField>>
    {
        #region Private Members

        /// <summary>
        /// Cache for this entity's metadata row. It stays null until Table is first read and is
        /// then kept for the life of the instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;

        #endregion


        #region Implementation of IModel

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read reaches the database. First throws if no Tables row has the
                // entity name, and the cache then stays null, so the next read tries again.
                if (_table == null)
                {

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the returned row outlives this
                        // context, which is disposed at the end of the using block.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables
                                    .Where(x => x.EntityName == "StereoDefinitionMachine")
                                    .First();
                    }
                }

                return _table;
            }
        }

            public TableModel TableModel
            {
                // A new TableModel is built on every read. The as cast yields null if Table is not
                // a Table instance.
                get { return new TableModel(Table as Table); }
            }

        public string MachineCode
        {
            get
            {
                // The result is not cached: each read opens its own context and runs a query. It
                // returns null when no machine has Entity.MachineId.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines
                                .Where(x => x.Id == Entity.MachineId)
                                .AsNoTracking()
                                .Select(x => x.Code)
                                .FirstOrDefault();
                }
            }
        }

        public string MachineDescription
        {
            get
            {
                // This is the same uncached lookup as MachineCode, but it reads Description
                // instead of Code.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines
                                .Where(x => x.Id == Entity.MachineId)
                                .AsNoTracking()
                                .Select(x => x.Description)
                                .FirstOrDefault();
                }
            }
        }

        public StereoDefinitionMachineModel()
        {

        }

        public StereoDefinitionMachineModel(int stereoDefinitionMachineId, ErpDatabaseContainer dbContext)
                                : base(stereoDefinitionMachineId, dbContext)
        {

        }

        /// <summary>
        /// A null argument is replaced by a fresh StereoDefinitionMachine, so this constructor
        /// never hands null to the base.
        /// </summary>
        public StereoDefinitionMachineModel(StereoDefinitionMachine entity = null) : base(entity ?? new StereoDefinitionMachine())
        {
        }

        #endregion

        #region Overrides of BaseModel<StereoDefinitionMachine, ErpDatabaseContainer>

        public override StereoDefinitionMachine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionMachine> query = dbContext.StereoDefinitionsMachines;

                // Each include is an EF navigation path string, applied in order. A null list
                // loads the entity without related data.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking plus the disposed context mean the result is detached from any
                // context. The result is null when no row has the id.
                return query.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<StereoDefinitionMachine> GetEntities(Expression<Func<StereoDefinitionMachine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<StereoDefinitionMachine> query = dbContext.StereoDefinitionsMachines;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open. A deferred query returned
                // from here would fail when enumerated after the using block disposes the context.
                return query.Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        public override StereoDefinitionMachine Save(ErpDatabaseContainer dbContext)
        {
            // A detached Entity is added to the set, which EF marks for insert. An Entity already
            // tracked by dbContext is saved with whatever state the context holds for it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.StereoDefinitionsMachines.Add(Entity);
            }

            int result = dbContext.SaveChanges();
            // SaveChanges counts every row the context writes, so success means exactly one row.
            // If dbContext holds another pending change, the count is 2 and null is returned even
            // though both rows were written. With no changes the count is 0 and the result is also
            // null.
            if (result == 1)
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
        /// A caller's context is used as is and left open. Only a context created here is disposed.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool created = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                created = true;
            }

            // First throws when no row has the id, so a missing record raises an exception instead
            // of returning false.
            var loadedEntity = dbContext.StereoDefinitionsMachines.Where(x => x.Id == id).First();

            dbContext.StereoDefinitionsMachines.Remove(loadedEntity);

            int result = dbContext.SaveChanges();

            if (created)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The validator is created on the first call and reused by later calls on this instance.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new StereoDefinitionMachineValidator();
            }

            return base.Validate();
        }

        #endregion

    }

    public class StereoDefinitionMachineValidator : AbstractValidator<BaseModel<StereoDefinitionMachine, IGenericTable<ITableField>>>
    {


        public StereoDefinitionMachineValidator()
        {

            // The rule fails when MachineId is null or 0. The name shown in validation messages
            // comes from a resource key.
            RuleFor(stereoDefinitionMachineModel => stereoDefinitionMachineModel.Entity.MachineId)
                .NotNull().NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.TransactionTypeAccountTypes.Items.Machine"));
        }
    }
    }
