/*
 * Wraps one quality catalog record for data binding and storage, with lookups of its customer,
 * supplier, measure unit and table metadata that each open a short-lived database context on every
 * read. New records get today's effective and expiration dates and, when a counter is set up for
 * the Code column, a marker code. Save later swaps that marker for the counter's next code and
 * copies the code into ExternalCode when that is empty. Delete and Duplicate load the catalog
 * together with its flute definition, paper type and quality rows. Duplicate zeroes every key to
 * return an insertable copy. Two commands copy one combo's enabled flag onto the other.
 */
using FluentValidation;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using ERP.Domain;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using DatabaseContextManager = ERP.Domain.DatabaseContextManager;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Quality Catalog Model
    /// </summary>
    public class QualityCatalogModel : BaseModel<QualityCatalog, IGenericTable<ITableField>>
    {
        #region Members

        /// <summary>
        /// Cached metadata row for this entity, filled on the first read of Table and reused for
        /// the life of the model.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Both combo flags start as true, so both combos are enabled until a command or binding
        /// sets them otherwise.
        /// </summary>
        private bool _isCustomersComboEnabled = true;
        private bool _isSuppliersComboEnabled = true;

        private bool _isInternal;
        private DelegateCommand _showHideCustomersComboCommmand;
        private DelegateCommand _showHideSuppliersComboCommmand;

        #endregion Members

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    // A private context is opened and disposed for this lookup only, and lazy
                    // loading is turned off so the cached row does not try to load navigation
                    // properties after disposal.
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws if no table row has the entity name QualityCatalog, so that
                        // metadata row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == "QualityCatalog").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Gets or set the IsInternal
        /// </summary>
        public bool IsInternal
        {
            get
            {
                return _isInternal;
            }
            set
            {
                _isInternal = value;
                NotifyPropertyChanged(nameof(IsInternal));
            }
        }

        /// <summary>
        /// Gets the Customer
        /// </summary>
        public Customer Customer
        {
            get
            {
                // A null or zero CustomerId means no customer, so no query is run; otherwise every
                // read of this property is a fresh database round trip returning a detached row,
                // or null when the id matches nothing.
                if (!base.Entity.CustomerId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Customers.Where(x => x.Id == Entity.CustomerId).AsNoTracking().FirstOrDefault();
                    }

                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the custumer name
        /// </summary>
        public string CustomerName
        {
            get
            {
                // Goes through the Customer property, so each read of the name runs its own query.
                if (!base.Entity.CustomerId.IsNullOrZero())
                {
                    return Customer.Name1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the CustomerId
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return base.Entity.CustomerId;
            }
            set
            {
                base.Entity.CustomerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Gets the Supplier
        /// </summary>
        public Supplier Supplier
        {
            get
            {
                // Same pattern as Customer: a null or zero SupplierId skips the query, any other
                // value runs a fresh no-tracking lookup on every read.
                if (!base.Entity.SupplierId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).AsNoTracking().FirstOrDefault();
                    }

                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the supplier name
        /// </summary>
        public string SupplierName
        {
            get
            {
                // Reads Supplier again, so each name read costs one query.
                if (!base.Entity.SupplierId.IsNullOrZero())
                {
                    return Supplier.Name1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SupplierId
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return base.Entity.SupplierId;
            }
            set
            {
                base.Entity.SupplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        /// <summary> Gets the Table's Data Model</summary> // ReSharper disable once InconsistentNaming
        public TableModel TableModel => new TableModel(Table as Database.Table);

        /// <summary>
        /// Gets or sets the IsCustomersComboEnabled
        /// </summary>
        public bool IsCustomersComboEnabled
        {
            get
            {
                return _isCustomersComboEnabled;
            }
            set
            {
                _isCustomersComboEnabled = value;
                NotifyPropertyChanged(nameof(IsCustomersComboEnabled));
            }
        }

        /// <summary>
        /// Gets the ShowHideCustomersComboCommmand
        /// </summary>
        public DelegateCommand ShowHideCustomersComboCommmand
        {
            get
            {
                if (_showHideCustomersComboCommmand == null)
                    _showHideCustomersComboCommmand = new DelegateCommand(param => showHideCustomersComboCommmandExecute(), param => true);

                return _showHideCustomersComboCommmand;
            }
        }

        /// <summary>
        /// Gets or sets the IsSuppliersComboEnabled
        /// </summary>
        public bool IsSuppliersComboEnabled
        {
            get
            {
                return _isSuppliersComboEnabled;
            }
            set
            {
                _isSuppliersComboEnabled = value;
                NotifyPropertyChanged(nameof(IsSuppliersComboEnabled));
            }
        }

        /// <summary>
        /// Gets the ShowHideSuppliersComboCommmand
        /// </summary>
        public DelegateCommand ShowHideSuppliersComboCommmand
        {
            get
            {
                if (_showHideSuppliersComboCommmand == null)
                    _showHideSuppliersComboCommmand = new DelegateCommand(param => showHideSuppliersComboCommmandExecute(), param => true);

                return _showHideSuppliersComboCommmand;
            }
        }

        /// <summary> Gets the Measure Unit</summary> // ReSharper disable once InconsistentNaming
        public MeasureUnit MeasureUnit
        {
            get
            {
                // Uses the static form of IsNullOrZero; a null or zero MeasureUnitId returns null
                // without opening a context.
                if (!MathExtensions.IsNullOrZero(Entity.MeasureUnitId))
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.MeasureUnits.Where(x => x.Id == Entity.MeasureUnitId).AsNoTracking().FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogModel"/> class.
        /// </summary>
        public QualityCatalogModel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogModel"/> class.
        /// </summary>
        /// <param name="qualityCatalogId">The QualityCatalogId</param>
        /// <param name="dbContext">The Database Context</param>
        public QualityCatalogModel(int qualityCatalogId, ErpDatabaseContainer dbContext)
            : base(qualityCatalogId, dbContext)
        {
            // Only new entities are initialised; a catalog loaded by id keeps its stored dates and
            // code.
            if (base.Entity.IsNew)
            {
                // Both dates are set to the same moment.
                Entity.EffectiveDate = DateTime.Now;
                Entity.ExpirationDate = DateTime.Now;

                // The marker code is set only when a counter exists for the Code column; without
                // one Code stays as the base constructor left it.
                if (ExistQualityCatalogCounterModel(dbContext))
                {
                    base.Entity.Code = "#######";
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogModel"/> class.
        /// </summary>
        /// <param name="qualityCatalogId">The QualityCatalogId</param>
        /// <param name="dbContext">The Database Context</param>
        /// <param name="includes">The Includes</param>
        public QualityCatalogModel(int qualityCatalogId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(qualityCatalogId, dbContext, includes)
        {
            // Same initialisation as the constructor above, with the extra include paths passed to
            // the base load.
            if (base.Entity.IsNew)
            {
                Entity.EffectiveDate = DateTime.Now;
                Entity.ExpirationDate = DateTime.Now;

                if (ExistQualityCatalogCounterModel(dbContext))
                {
                    base.Entity.Code = "#######";
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QualityCatalogModel"/> class.
        /// </summary>
        /// <param name="entity">The Entity, default value is null</param>
        /// <param name="shouldInitiate">Pass false when importing data so model entity can not be changed</param>
        /// <param name="isFromImportation">The IsFromImportation, default value is false</param>
        public QualityCatalogModel(QualityCatalog entity = null, bool shouldInitiate = true, bool isFromImportation = false)
            : base(entity ?? new QualityCatalog())
        {
            // When importing, dates are left untouched and only the marker code check runs,
            // whatever IsNew and shouldInitiate are.
            if (!isFromImportation)
            {
                // A new entity with shouldInitiate set to false is left exactly as passed in.
                if (base.Entity.IsNew && shouldInitiate)
                {
                    Entity.EffectiveDate = DateTime.Now;
                    Entity.ExpirationDate = DateTime.Now;

                    // The counter check here gets a newly created context rather than one passed
                    // in by the caller.
                    if (ExistQualityCatalogCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)))
                    {
                        base.Entity.Code = "#######";
                    }
                }
            }
            else
            {
                // During import the marker is set whenever a counter exists, even for an entity
                // that is not new.
                if (ExistQualityCatalogCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)))
                {
                    base.Entity.Code = "#######";
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns a detached entity, or null when no row has this id; each include path is applied
        /// before the filter.
        /// </summary>
        public override QualityCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalog> result = dbContext.QualityCatalogs;
                if (defaultIncludes != null)
                    foreach (var inc in defaultIncludes)
                    {
                        result = result.Include(inc);
                    }

                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so the returned sequence can be
        /// enumerated after the using block ends.
        /// </summary>
        public override IEnumerable<QualityCatalog> GetEntities(System.Linq.Expressions.Expression<Func<QualityCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalog> result = dbContext.QualityCatalogs;
                if (defaultIncludes != null)
                    foreach (var inc in defaultIncludes)
                    {
                        result = result.Include(inc);
                    }

                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Asks the counter for its next code and discards the id it also returns; if no counter is
        /// found Code keeps its current value.
        /// </summary>
        public void SetQualityCatalogCode(ErpDatabaseContainer dbContext)
        {
            if (ExistQualityCatalogCounterModel(dbContext))
            {
                base.Entity.Code = GetQualityCatalogCounterModel(dbContext).GetNextAvailableCodeAndId(out _);
            }
        }

        /// <summary>
        /// Runs the full counter lookup and only tests the result for null.
        /// </summary>
        public bool ExistQualityCatalogCounterModel(ErpDatabaseContainer dbContext)
        {
            if (GetQualityCatalogCounterModel(dbContext) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Resolves the metadata ids by name: the table named QualityCatalogs and its Code column;
        /// either First call throws when that metadata is missing.
        /// </summary>
        public CounterModel GetQualityCatalogCounterModel(ErpDatabaseContainer dbContext)
        {
            var tableId = (dbContext.Tables.Where(x => x.Name == "QualityCatalogs").First()).Id;
            var tableFieldId = (dbContext.TableFields.Where(x => x.Name == "Code" && x.TableId == tableId).Select(x => x.Id).First());

            // With a code set, a counter bound to the table, column and current code is preferred,
            // falling back to a table-only counter; with no code only the table-only counter is
            // tried.
            if (base.Entity.Code != null)
            {
                var counterTableFieldAndCode = CountersViewModel.GetCounter(tableId, tableFieldId, base.Entity.Code.ToString(), dbContext);
                if (counterTableFieldAndCode != null)
                    return counterTableFieldAndCode;

                var counterTableField = CountersViewModel.GetCounter(tableId, dbContext);
                if (counterTableField != null)
                    return counterTableField;
            }
            else
            {
                var counterTableField = CountersViewModel.GetCounter(tableId, dbContext);
                if (counterTableField != null)
                    return counterTableField;
            }

            // Null is returned when neither lookup finds a counter.
            return null;
        }

        public override QualityCatalog Save(ErpDatabaseContainer dbContext)
        {
            // Only the exact marker string set by the constructors triggers code assignment, so a
            // code typed by the user is kept.
            if (base.Entity.Code == "#######")
            {
                SetQualityCatalogCode(dbContext);
            }

            // A null or empty ExternalCode takes the code as just resolved, so it receives the
            // counter code rather than the marker when both steps run.
            if (string.IsNullOrEmpty(base.Entity.ExternalCode))
            {
                base.Entity.ExternalCode = base.Entity.Code;
            }

            // A detached new entity is added and a detached stored one is attached as modified,
            // so an existing catalog is updated instead of inserted twice.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.IsNew)
                    dbContext.QualityCatalogs.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            var saved = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            if (saved > 0)
                return Entity;

            // Null tells the caller nothing was written, since SaveChanges reported zero affected
            // rows.
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The local flag, not the IsInternal field, records whether the context was opened
            // here, so only a context created by this method is disposed.
            bool _isInternal = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                _isInternal = true;
            }


            // The three child collections are loaded so they are tracked with the catalog when it
            // is removed; First throws when no catalog has this id.
            var toBeDeleted = dbContext.QualityCatalogs.Include("QualityCatalogQualityRows").Include("QualityCatalogPaperTypeRows").Include("QualityCatalogFluteDefinitionRows").Where(x => x.Id == id).First();

            dbContext.QualityCatalogs.Remove(toBeDeleted);

            var result = dbContext.SaveChanges();

            // A context passed in by the caller stays open and remains the caller's to dispose.
            if (_isInternal)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (result > 0)
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// Duplicate entity
        /// </summary>
        /// <param name="dbContext">The Database Context</param>
        /// <returns>The duplicated quality catalog</returns>
        public override QualityCatalog Duplicate(ErpDatabaseContainer dbContext)
        {
            // Duplicates by the current entity's id, so the copy is read from the database and
            // unsaved edits on this model are not included.
            return (Duplicate(base.Entity, dbContext));
        }

        /// <summary>
        /// Duplicate entity
        /// </summary>
        /// <param name="entity">The Quality Catalog Entity</param>
        /// <param name="dbContext">The Database Context</param>
        /// <returns>The duplicated quality catalog</returns>

        public override QualityCatalog Duplicate(QualityCatalog entity, ErpDatabaseContainer dbContext = null)
        {
            // Only the id of the passed entity is used; its in-memory values are reloaded from the
            // database.
            return Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Duplicate entity
        /// </summary>
        /// <param name="id">The Quality Catalog ID</param>
        /// <param name="dbContext">The Database Context</param>
        /// <returns>The duplicated quality catalog</returns>
        public override QualityCatalog Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context a private one is opened for this read only. AsNoTracking gives a
            // detached graph that can be added as new rows.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // First throws when no catalog has this id; the three child collections are loaded so
            // the copy carries them.
            var dupEntity = dbContext.QualityCatalogs.Where(x => x.Id == id).Include("QualityCatalogFluteDefinitionRows").Include("QualityCatalogPaperTypeRows").Include("QualityCatalogQualityRows").AsNoTracking().First();
            // A zero key marks the root as new so saving the copy inserts a row; Code and every
            // other value keep the source's values.
            dupEntity.Id = 0;
            foreach (var flutedefinition in dupEntity.QualityCatalogFluteDefinitionRows)
            {
                flutedefinition.Id = 0;
                // Clearing the parent key as well as the row key leaves each child to be linked to
                // the new parent when the graph is saved.
                flutedefinition.QualityCatalogId = 0;
            }
            foreach (var papertype in dupEntity.QualityCatalogPaperTypeRows)
            {
                papertype.Id = 0;
                papertype.QualityCatalogId = 0;
            }
            foreach (var quality in dupEntity.QualityCatalogQualityRows)
            {
                quality.Id = 0;
                quality.QualityCatalogId = 0;
            }
            return dupEntity;

        }

        /// <summary>
        /// The validator is created only once, on the first call, and the base class then runs it
        /// against the entity.
        /// </summary>
        public override bool Validate()

        {
            if (Validator is null)
                Validator = new QualityCatalogValidator();

            return base.Validate();
        }

        #endregion Methods
        #region Private Methods
        /// <summary>
        /// Copies the customers combo's current enabled flag onto the suppliers combo, true to true
        /// and false to false; the customers flag itself is not changed here.
        /// </summary>
        private void showHideCustomersComboCommmandExecute()
        {
            if (IsCustomersComboEnabled)
            {
                IsSuppliersComboEnabled = true;
            }
            else
            {
                IsSuppliersComboEnabled = false;
            }
        }
        /// <summary>
        /// Mirror of the customers command: the suppliers combo's enabled flag is copied onto the
        /// customers combo.
        /// </summary>
        private void showHideSuppliersComboCommmandExecute()
        {
            if (IsSuppliersComboEnabled)
            {
                IsCustomersComboEnabled = true;
            }
            else
            {
                IsCustomersComboEnabled = false;
            }
        }
        #endregion
    }
}
