/*
 * Wraps a Carrier entity for the model layer: it loads, saves and deletes carriers, fills contact
 * fields from a linked supplier, builds display text and validates input. Most reads open a
 * short-lived ErpDatabaseContainer on ConnectionStringsManager.SelectedConnectionString and return
 * untracked entities. Save and Delete work on a context the caller passes in, and Delete creates
 * and disposes its own when given none. The PhoneNumber fallback uses the shared
 * App.DatabaseContext instead. Validate installs two FluentValidation validators: one holds the
 * field rules, the other warns when another carrier that is not deleted already uses the same
 * license plate.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
// ReSharper disable VirtualMemberCallInConstructor
// ReSharper disable UseObjectOrCollectionInitializer

namespace ERP.Core.Models
{
    /// <summary>
    /// Aggiunto il supporto per la regola relativa alla targa, così come previsto dalla nuova normativa europea
    /// </summary>
    public class CarrierModel : BaseModel<Carrier, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Never read or written in the shown code; SupplierId reads and writes Entity.SupplierId
        /// directly.
        /// </summary>
        private int? _supplierId;

        /// <summary>
        /// Cached result of the Table getter, filled on first access and kept for the life of this
        /// model.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Ottiene o imposta un valore che indica l'id del fornitore collegato al trasportatore
        /// </summary>
        public int? SupplierId
        {
            get => Entity.SupplierId;
            set
            {
                // The id is stored before the supplier lookup, so a lookup that throws still
                // leaves the new id on the entity.
                Entity.SupplierId = value;

                #region Compilazione dettagli del fornitore

                // Supplier details are copied only when IsNullOrZero reports false, so clearing
                // the supplier leaves the previously copied fields in place.
                if (!Entity.SupplierId.IsNullOrZero())
                {
                    using (var appErpDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no supplier has this id. AsNoTracking keeps the
                        // read-only supplier out of this throwaway context's change tracking.
                        var supplier = appErpDbContext.Suppliers.Where(x => x.Id == Entity.SupplierId.Value).AsNoTracking().First();
                        // These assignments overwrite any values already typed on the carrier,
                        // even when the supplier's value is null or empty.
                        Entity.VatNumber = supplier.VatNumber;
                        Entity.PhoneNumber = supplier.PhoneNumber;
                        Entity.Cap = supplier.Cap;
                        Entity.Address = supplier.Address;
                        // The city is copied only when the supplier has one, so an existing
                        // carrier city survives a supplier without a city.
                        if (!((int?)supplier.CityId).IsNullOrZero())
                        {
                            Entity.CityId = supplier.CityId;
                        }
                    }
                }

                #endregion

                // Raised after the copy, so listeners see the supplier fields already filled in.
                NotifyPropertyChanged();
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries the database; later calls return the cached row
                // even if the table definition changes.
                if (_table == null)
                {
                    using (var erpDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the returned object outlives this
                        // context; a lazy-loading proxy touched after disposal would fail.
                        erpDbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no Tables row has EntityName "Carrier".
                        _table = erpDbContext.Tables.Where(x => x.EntityName == nameof(Carrier)).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Ottiene un valore che indica il numero di telefono del trasportatore. 
        /// Se il numero di telefono non è disponibile, viene restituito il numero di telefono del fornitore associato.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                // An empty carrier number falls through to the supplier. For example, carrier ""
                // with supplier 5 returns supplier 5's number.
                if (!string.IsNullOrEmpty(Entity.PhoneNumber)) return Entity.PhoneNumber;
                if (Entity.SupplierId.IsNullOrZero()) return string.Empty;
                // The supplier is loaded once through the shared App.DatabaseContext and kept on
                // Entity.Supplier, so later reads skip the query.
                if (Entity.Supplier == null)
                    Entity.Supplier = App.DatabaseContext.Suppliers.Where(x => x.Id == Entity.SupplierId).First();
                return Entity.Supplier.PhoneNumber;
            }
        }

        /// <summary>
        /// Ottiene il nome completo del trasportatore.
        /// Restituisce la descrizione, la descrizione della tipologia di veicolo, la targa del veicolo e la targa del rimorchio, separate da ' - '. (E.g. 24007920 - Veicolo pesante - BB999XW - XX44444)
        /// </summary>
        public string FullName
        {
            get
            {
                using (var entityDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The carrier is read again from the database, so the name reflects saved
                    // data, not unsaved edits in Entity; a carrier not yet saved yields an empty name.
                    var carrierData = entityDbContext.Carriers.Include(x => x.VehicleType)
                                                     .Where(x => x.Id == Entity.Id).AsNoTracking()
                                                     .FirstOrDefault();
                    if (carrierData == null) return string.Empty;

                    // Description and the plates may be null, so they use ?.Trim().
                    // Whitespace-only parts become "" after trimming and are dropped by the filter
                    // below. For example, " 24007920 ", "Heavy", null and "" give "24007920 -
                    // Heavy".
                    var textComponents = new string[] { carrierData.Description?.Trim(), carrierData.VehicleType.Description.Trim(), carrierData.LicensePlate?.Trim(), carrierData.TrailerLicensePlate?.Trim() };
                    return string.Join(" - ", textComponents.Where(component => component != null && component != ""));
                }
            }
        }

        /// <summary>
        /// A new TableModel is built on every access. The as cast yields null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public CarrierModel() { }

        /// <summary>
        /// Both id constructors leave the loading to the base class, along with any default
        /// includes passed in.
        /// </summary>
        public CarrierModel(int carrierId, ErpDatabaseContainer dbContext) : base(carrierId, dbContext) { }

        public CarrierModel(int carrierId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(carrierId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null or omitted entity is replaced by a new Carrier. A call with no arguments binds to
        /// the parameterless constructor instead, because C# prefers the overload without optional
        /// parameters.
        /// </summary>
        public CarrierModel(Carrier entity = null) : base(entity ?? new Carrier()) { }

        public override Carrier Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and added, so it is inserted. An entity this
            // context already tracks is updated through its change tracking.
            if (dbContext.Entry(Entity).State == EntityState.Detached) { dbContext.Carriers.Add(Entity); }

            // SaveChanges returns the number of rows written; zero means nothing was persisted.
            var result = dbContext.SaveChanges();

            // Any affected row counts as success, including saves that also write related rows.
            return result > 0 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Only the id is used, so the carrier is reloaded with its related rows in the given
            // context rather than taken from Entity's graph.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContextAfterOperation = false;
            // A context created here is disposed after saving; a caller's context is left open for
            // the caller to manage.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                disposeContextAfterOperation = true;
            }

            //Recupero trasportatore corrente
            var carrierToDelete = dbContext.Carriers.Include("CarrierDrivers").Include("AddressBooks.AddressBookDetails")
                .Where(x => x.Id == id).First();

            //Recupero e rimozione righe da AddressBookDetail dell tavola rubrica
            var addressBookDetails = carrierToDelete.AddressBooks.SelectMany(x => x.AddressBookDetails).ToList();
            // Address book details and carrier-driver links are marked for removal before the
            // carrier, so one SaveChanges deletes the dependent rows together with it. The address
            // book rows themselves are not removed here.
            foreach (var detail in addressBookDetails)
            {
                dbContext.AddressBookDetails.Remove(detail);
            }

            //Recupero e rimozione righe da CarriersDrivers le linee di autisti correlati al trasportatore corrente
            var carriersDriversToDelete = carrierToDelete.CarrierDrivers.ToList();
            foreach (var carrierDriver in carriersDriversToDelete)
            {
                dbContext.CarriersDrivers.Remove(carrierDriver);
            }

            //Rimozione del trasportatore corrente

            dbContext.Carriers.Remove(carrierToDelete);

            // First, above, throws when no carrier has this id, so a missing carrier surfaces as
            // an exception rather than a false result.
            var result = dbContext.SaveChanges();

            if (disposeContextAfterOperation) { dbContext.Dispose(); }

            // True when any row was deleted, related rows included.
            return result > 0 ? true : false;
        }

        public override Carrier GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Carrier> query = dbContext.Carriers;

                // Each include is a navigation path string applied in turn; null means only the
                // carrier's own columns are loaded.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // Returns null when no carrier matches. The entity is untracked and its context is
                // disposed on return, so navigations not included stay unloaded.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Carrier> GetEntities(Expression<Func<Carrier, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Carrier> query = dbContext.Carriers;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the bare query
                // would defer execution until after disposal and fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Non gestita
        /// </summary>
        public override Carrier Duplicate(ErpDatabaseContainer dbContext) { throw new NotSupportedException(); }

        /// <summary>
        /// Non gestita
        /// </summary>
        public override Carrier Duplicate(int id, ErpDatabaseContainer dbContext = null) { throw new NotSupportedException(); }

        /// <summary>
        /// Non gestita
        /// </summary>
        public override Carrier Duplicate(Carrier entity, ErpDatabaseContainer dbContext = null) { throw new NotSupportedException(); }

        /// <summary>
        /// Validators are created only when none is assigned, so a validator set earlier by a
        /// caller is kept, and the shared validation runs in base.Validate.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CarrierValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new CarrierWarningValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Validationi di anagrafica trasportatore.
        /// Aggiornato il validatore aggiungendo la regola relativa alle targhe
        /// </summary>
        public class CarrierValidator : AbstractValidator<BaseModel<Carrier, IGenericTable<ITableField>>>
        {
            /// <summary>
            /// Description must be non-empty and at most 40 characters. NotEmpty rejects null,
            /// empty and whitespace-only text.
            /// </summary>
            public CarrierValidator()
            {
                //Descrizione
                RuleFor(carrierModel => carrierModel.Entity.Description)
                    .NotEmpty()
                    .MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                //Dati meccanici
                RuleFor(carrierModel => carrierModel.Entity.TrailerSize1)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerSize.Label"));

                // The three trailer sizes share one label, as do the three cab sizes below, so
                // their messages name the same field.
                RuleFor(carrierModel => carrierModel.Entity.TrailerSize2)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerSize.Label"));

                RuleFor(carrierModel => carrierModel.Entity.TrailerSize3)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerSize.Label"));

                RuleFor(carrierModel => carrierModel.Entity.CabSize1)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.CabSize.Label"));

                // NotEqual(0) lets a null supplier pass; only an explicit zero id fails. CityId
                // below works the same way with both 0 and -1.
                RuleFor(carrierModel => carrierModel.Entity.CabSize2)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.CabSize.Label"));

                RuleFor(carrierModel => carrierModel.Entity.CabSize3)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.CabSize.Label"));

                //SupplierId
                RuleFor(carrierModel => carrierModel.Entity.SupplierId)
                   .NotEqual(0)
                   .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

                //Lunghezza registro
                RuleFor(carrierModel => carrierModel.Entity.Register)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.Register.Label"));

                //Lunghezza targa trasportatore
                RuleFor(carrierModel => carrierModel.Entity.LicensePlate)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"));

                //Lunghezza telefono trasportatore
                RuleFor(carrierModel => carrierModel.Entity.PhoneNumber)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));

                //Nessun mezzo selezionato
                RuleFor(carrierModel => carrierModel.Entity.VehicleTypeId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.VehicleType.Label"));

                // Partita Iva
                RuleFor(carrierModel => carrierModel.Entity.VatNumber)
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"));

                // Indirizzo Sede Legale Trasportatore
                RuleFor(carrierModel => carrierModel.Entity.Address)
                    .MaximumLength(300)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));

                // Cap Sede Legale Trasportatore
                RuleFor(carrierModel => carrierModel.Entity.Cap)
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));

                // Comune Sede Legale Trasportatore
                RuleFor(carrierModel => carrierModel.Entity.CityId)
                    .NotEqual(0)
                    .NotEqual(-1)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

                // OwnerName Sede Legale Trasportatore
                RuleFor(carrierModel => carrierModel.Entity.OwnerName)
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.OwnerName.Label"));

                // Lunghezza targa
                RuleFor(carrierModel => carrierModel.Entity.TrailerLicensePlate)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerLicensePlate.Label"));

                // The condition is re-evaluated on every validation run, so the two plates are
                // mandatory only while the customization check returns true. Their 20-character
                // limits above still apply in every case.
                When(carrierModel => CustomizedCode.IsPapelera(), () =>
                {
                    RuleFor(carrierModel => carrierModel.Entity.LicensePlate)
                        .NotEmpty()
                        .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"));

                    RuleFor(carrierModel => carrierModel.Entity.TrailerLicensePlate)
                        .NotEmpty()
                        .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.TrailerLicensePlate.Label"));

                });

            }
        }

        /// <summary>
        /// Classe di validazione Warning anagrafica trasportatore
        /// </summary>
        public class CarrierWarningValidator : AbstractValidator<BaseModel<Carrier, IGenericTable<ITableField>>>
        {
            /// <summary>
            /// Collects warnings rather than field rules, and runs a database query on each
            /// validation when a license plate is set.
            /// </summary>
            public CarrierWarningValidator()
            {
                RuleFor(carrierModel => carrierModel as CarrierModel)
                    .Custom((carrierModel, context) =>
                    {
                        // An empty plate is never checked for duplicates.
                        if (!string.IsNullOrEmpty(carrierModel.Entity.LicensePlate))
                        {
                            using (var entityDbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // Matches other carriers that are not soft-deleted and have the
                                // same stored plate. The carrier's own id is excluded, so
                                // re-saving an existing carrier does not flag its own plate.
                                var anotherCarriersWithSameLicensePlate = entityDbContext.Carriers.Any(x => !x.IsDeleted && x.Id != carrierModel.Entity.Id && x.LicensePlate == carrierModel.Entity.LicensePlate);
                                if (anotherCarriersWithSameLicensePlate)
                                {
                                    // Falls back to an empty message if the resource string is
                                    // null.
                                    context.AddFailure(Core.Properties.Resources.WarningValidator_ValidationRules_Custom_LicensePlate_Text ?? "");
                                }
                            }
                        }
                    });
            }
        }

    }
}
