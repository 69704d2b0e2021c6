/*
 * Wraps a Driver entity with database access and validation. Each query member opens its own
 * ErpDatabaseContainer on the selected connection string and disposes it before returning. As a
 * result, the carrier and supplier properties query the database again on every read, and loaded
 * entities come back untracked. Save and the context-taking Delete work on a context passed in by
 * the caller, while Delete by id creates and disposes one when none is given. Validate attaches a
 * DriverValidator on first use, which checks field lengths and required values on the wrapped
 * entity.
 */
using FluentValidation;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using System;
using System.Data.Entity;
using ERP.Domain;
using ERP.Core.Components;

namespace ERP.Core.Models
{
    public class DriverModel : BaseModel<Driver, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for the driver table, filled on the first read of Table and kept for
        /// the life of this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database; First throws if no row has EntityName
                // "Driver".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, so the cached row does not try to load related data through a
                        // disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "Driver").First();
                    }
                }

                return _table;
            }
        } 

        public string FullName
        {
            get
            {
                // Each part is trimmed, and null or empty parts are dropped before joining with "
                // - ". For example, Name1 "Rossi ", PhoneNumber "555", VatNumber null and
                // FiscalCode "" give "Rossi - 📞 555".
                var components = new[]
                {
                    Entity.Name1?.Trim(),
                    !string.IsNullOrEmpty(Entity.PhoneNumber) ? "📞 " + Entity.PhoneNumber.Trim() : null,
                    Entity.VatNumber?.Trim(),
                    Entity.FiscalCode?.Trim()
                };

                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        public string FirstCarrierDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // No ordering is applied, so for a driver linked to several carriers, the
                    // database decides which link comes first.
                    var carrierId = dbContext.CarriersDrivers.Where(x => x.DriverId == Entity.Id).Select(x => x.CarrierId).FirstOrDefault();
                    // Projects only Description, which is null when no carrier matches the id.
                    var carrierDescription = dbContext.Carriers.Where(x => x.Id == carrierId).Select(x => x.Description).FirstOrDefault();

                    return carrierDescription;
                }
            }
        }

        public Carrier FirstCarrier
        { 
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Uses the same link lookup as FirstCarrierDescription but loads the whole
                    // Carrier, which is returned after its context is disposed and so belongs to
                    // no context.
                    var carrierId = dbContext.CarriersDrivers.Where(x => x.DriverId == Entity.Id).Select(x => x.CarrierId).FirstOrDefault();

                    return dbContext.Carriers.Where(x => x.Id == carrierId).FirstOrDefault();
                }
            }
        }

        public Supplier FirstCarrierSupplier
        {
            get
            {
                // FirstCarrier is read here and again inside the query for SupplierId, and each
                // read opens a context and runs the carrier lookup again.
                if (FirstCarrier == null)
                    return null;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Suppliers.Where(x => x.Id == FirstCarrier.SupplierId).FirstOrDefault();
                }
            }
        }


        /// <summary>
        /// Returns Name1 alone, unlike FullName, which also adds the phone and tax identifiers.
        /// </summary>
        public override string ToString() => Entity.Name1;

        /// <summary>
        /// A new TableModel is built on every read; the as cast gives null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public DriverModel()
            : base()
        {
        }

        public DriverModel(int driverId, ErpDatabaseContainer dbContext)
            : base(driverId, dbContext)
        {
        }

        public DriverModel(int driverId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(driverId, dbContext, includes)
        {
        }

        public DriverModel(Driver entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Each string is an Include path for related data, and null skips includes. Returns null
        /// when no driver has the id.
        /// </summary>
        public override Driver GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Driver> drivers = dbContext.Drivers;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        drivers = drivers.Include(include);

                // AsNoTracking returns a detached entity, which Save later attaches through the
                // Detached check.
                return drivers.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Driver> GetEntities(System.Linq.Expressions.Expression<Func<Driver, bool>> predicate, IEnumerable<string> defaultIncludes)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Driver> carriers = dbContext.Drivers;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        carriers = carriers.Include(include);

                // ToList runs the query before the using block disposes the context; a deferred
                // query would otherwise execute against a disposed context.
                return carriers.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override Driver Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity without an id is added as new, one with an id is attached as
            // modified; an already attached one is saved with whatever changes the context tracks.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                // An id of 0 marks a driver that has not been stored yet.
                if (Entity.Id == 0)
                    dbContext.Drivers.Add(Entity);
                else
                    dbContext.Entry(Entity).State = EntityState.Modified;
            }

            var result = dbContext.SaveChanges();

            // Entity is returned only when SaveChanges reports exactly one written row; zero or
            // several rows give null.
            if (result == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's id on the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method owns the context, so a context passed in by the caller
            // is left open.
            bool isNewContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                isNewContext = true;
            }

            // First throws when no driver has this id, before anything is removed.
            var carrier = dbContext.Drivers.Where(x => x.Id == id).First();
            // Only links with IsDeleted false are removed, and links already flagged as deleted
            // stay. These removals and the driver deletion are written by one SaveChanges call.
            var carrierDrivers = dbContext.CarriersDrivers.Where(x => x.DriverId == id && x.IsDeleted == false);

            if (carrierDrivers.Any())
                dbContext.CarriersDrivers.RemoveRange(carrierDrivers);

            dbContext.Drivers.Remove(carrier);

            var result = dbContext.SaveChanges();

            if (isNewContext)
                dbContext.Dispose();

            // Any written row counts as success; when links are removed as well, result is greater
            // than 1.
            if (result > 0)
                return true;
            else
                return false;
        }

        public override bool Validate()
        {
            // The validator is created once and reused by later calls.
            if (Validator == null)
                Validator = new DriverValidator();

            return base.Validate();
        }
    }

    /// <summary>
    /// Rules target the base model type and read every value through its Entity property, with
    /// display names taken from resource keys.
    /// </summary>
    public class DriverValidator : AbstractValidator<BaseModel<Driver, IGenericTable<ITableField>>>
    {
        public DriverValidator()
        {
            RuleFor(driverModel => driverModel.Entity.Code).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(driverModel => driverModel.Entity.Name1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Customer.Properties.BusinessName.Label"));
            RuleFor(driverModel => driverModel.Entity.Name2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"));
            RuleFor(driverModel => driverModel.Entity.Name3).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName2.Label"));

            RuleFor(driverModel => driverModel.Entity.Cap).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));
            RuleFor(driverModel => driverModel.Entity.Address).MaximumLength(300).WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            // A CityId of 0 is rejected, so a city must be set.
            RuleFor(driverModel => driverModel.Entity.CityId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));
            RuleFor(driverModel => driverModel.Entity.VatNumber).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"));
            RuleFor(driverModel => driverModel.Entity.FiscalCode).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"));
            RuleFor(driverModel => driverModel.Entity.PhoneNumber).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));
            RuleFor(driverModel => driverModel.Entity.DrivingLicense).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Drivers.Properties.DrivingLicense.Label"));

            // The condition ignores the model and is checked on each validation. It adds a
            // required Code and a nonzero DocumentTypeId only when the CustomizedCode check
            // returns true.
            When(driverModel => CustomizedCode.IsZaldaren(), AddCodeAndDocumentTypeRules);
        }
        private void AddCodeAndDocumentTypeRules()
        {
            RuleFor(driverModel => driverModel.Entity.Code).MaximumLength(20).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(driverModel => driverModel.Entity.DocumentTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey(Properties.Resources.Entities_Default_Properties_DocumentType_Label));
        }
    }
}
