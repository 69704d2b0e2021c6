/*
 * Wraps one CarrierDriver row for loading, saving, deleting and validating against the database
 * picked by the selected connection string. Reads open and dispose their own context and return
 * detached entities. Save works in a context the caller supplies, and Delete uses the caller's
 * context or opens its own. The entity's Tables metadata row is fetched once per instance and
 * cached. Validate installs the nested driver-required validator before running the base check.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Configuration;
using System.Windows;
using TomsToolbox.Essentials;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Clase que se encarga de gestionar lo referente a un conductor de un camión.
    /// </summary>
    public class CarrierDriverModel : BaseModel<CarrierDriver, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row; null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once per instance; First throws if no Tables row has EntityName
                // "CarrierDriver". Lazy loading is off so the cached row does not reach back to
                // the context after it is disposed.
                if (_table == null)
                {
                    using (var dbContext =
                        new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                            .SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables
                            .Where(x => x.EntityName == nameof(CarrierDriver))
                            .First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on each read; the as cast gives null if the cached table is not
        /// a Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor,
        /// so this class creates no CarrierDriver for it.
        /// </summary>
        public CarrierDriverModel()
        {

        }

        public CarrierDriverModel(int carrierDriverId, ErpDatabaseContainer dbContext) :
            base(carrierDriverId, dbContext)
        {
        }
        
        public CarrierDriverModel(CarrierDriver entity = null) :
            base(entity ?? new CarrierDriver())
        {
        }

        public override CarrierDriver GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarrierDriver> query = db.CarriersDrivers;

                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // Each include path is applied before the filter; the result is detached, or null
                // when no row has the id.
                return query
                   .Where(x => x.Id == id)
                   .AsNoTracking()
                   .FirstOrDefault();
            }
        }

        public override IEnumerable<CarrierDriver> GetEntities(Expression<Func<CarrierDriver, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CarrierDriver> query = db.CarriersDrivers;

                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // ToList runs the query before the context is disposed; a deferred query would
                // fail when enumerated afterwards.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        
        /// <summary>
        /// The caller owns the context and its lifetime. Only an entity in the Added state, or a
        /// detached one with no id yet, is attached to the set here; any other state is saved as
        /// already tracked.
        /// </summary>
        public override CarrierDriver Save(ErpDatabaseContainer dbContext)
        {
            var state = dbContext.Entry(Entity).State;
            // Example: a detached entity with Id 0 is added and inserted, while one with Id 7 is
            // not added, so SaveChanges writes only what this context already tracks.
            if (state == EntityState.Added || (state == EntityState.Detached && Entity.Id == 0))
                dbContext.CarriersDrivers.Add(Entity);

            var affectedRows = dbContext.SaveChanges();

            // Any other count, such as zero when nothing was written, yields null.
            if (affectedRows == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method opened the context, so only a context created here is
            // disposed.
            var needCloseDb = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needCloseDb = true;
            }

            // First throws when no row has the id, before anything is removed.
            CarrierDriver entity = dbContext.CarriersDrivers.Where(x => x.Id == id).First();
            dbContext.CarriersDrivers.Remove(entity);

            var affectedRows = dbContext.SaveChanges();

            if (needCloseDb)
                dbContext.Dispose();

            if (affectedRows == 1)
                return true;
            return false;
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new CarrierDriverValidator();

            return base.Validate();
        }

        /// <summary>
        /// A carrier's driver line must name a driver.
        /// </summary>
        public class CarrierDriverValidator : AbstractValidator<BaseModel<CarrierDriver, IGenericTable<ITableField>>>
        {
            public CarrierDriverValidator()
            {
                // NotEmpty rejects null or the type's default value such as 0; the error message
                // names the field with the localized driver label.
                RuleFor(carrierDriverModel => carrierDriverModel.Entity.DriverId)
                    .NotEmpty().WithName(App.Resources.GetByKey("Entities.CarriersDrivers.Driver.Label"));
            }
        }
    }
}
