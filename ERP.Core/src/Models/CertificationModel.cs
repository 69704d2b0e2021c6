using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Class CertificationModel
    /// </summary>
    public class CertificationModel : BaseModel<Database.Certification, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The table
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <value>The table.</value>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table row is read once and cached for the life of this instance, so later
                // changes to the Tables data are not seen until a new model is created.
                if (_table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, and a lazy navigation read later would need a live context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no row has the entity name "Certification", so that row
                        // must exist for this property to work.
                        _table = dbContext.Tables.Where(x => x.EntityName == "Certification").First();
                    }

                return _table;
            }
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        /// <value>The table model.</value>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificationModel" /> class.
        /// </summary>
        public CertificationModel() : base() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificationModel" /> class.
        /// </summary>
        /// <param name="certificationId">The certification identifier.</param>
        /// <param name="dbContext">The database context.</param>
        public CertificationModel(int certificationId, ErpDatabaseContainer dbContext) : base(certificationId, dbContext) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificationModel" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public CertificationModel(Database.Certification entity = null) : base(entity ?? new Database.Certification()) { }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>Database.Certification.</returns>
        public override Database.Certification GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Certifications.AsQueryable();
                // A null list loads the certification alone; each name in the list is added as an
                // Include path in the order given.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // The result is not tracked and its context is disposed on return, so changes to
                // it are only saved after it is attached to another context. Null is returned when
                // no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>IEnumerable&lt;Certification&gt;.</returns>
        public override IEnumerable<Certification> GetEntities(Expression<Func<Database.Certification, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Certifications.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the bare query
                // would fail when enumerated after the using block ends.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>Database.Certification.</returns>
        public override Certification Save(ErpDatabaseContainer dbContext)
        {
            // A new entity must be added to the set before SaveChanges, otherwise the context
            // would not insert it; an entity in any other state is saved through the change
            // tracking of the context passed in.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.Certifications.Add(Entity);

            var result = dbContext.SaveChanges();
            // The save counts as successful only when exactly one row is written, so a save with
            // no changes, or one that also writes related rows, returns null even though the data
            // was stored.
            if (result == 1)
                return Entity;
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can delete certification.
        /// </summary>
        /// <value><c>true</c> if this instance can delete certification; otherwise, <c>false</c>.</value>
        public bool CanDeleteCertification
        {
            get
            {
                // An unsaved certification cannot be referenced by any row, so no database check
                // is needed.
                if (Entity.IsNew) { return true; }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only rows that are not soft-deleted block the delete; a certification used
                    // only by IsDeleted rows can still be removed.
                    var existPurchaseRows = dbContext.PurchaseOrderRows.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existProductionRows = dbContext.ProductTransactionRows.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existProductionOrderRows = dbContext.ProductionOrderRows.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existSalesRows = dbContext.SalesOrderRows.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);

                    var existPallets = dbContext.Pallets.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existSuppliers = dbContext.Suppliers.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existProducts = dbContext.Products.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);
                    var existBomDetails = dbContext.BomDetails.Any(x => !x.IsDeleted && x.CertificationId == Entity.Id);

                    // Deletion is allowed only when none of the eight referencing sets has a live
                    // row that uses this certification.
                    return !existPurchaseRows && !existProductionRows && !existProductionOrderRows && !existSalesRows && !existPallets && !existSuppliers && !existProducts && !existBomDetails;
                }
            }
        }

        /// <summary>
        /// Deletes the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns><c>true</c> if the certification was deleted, <c>false</c> otherwise.</returns>
        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <summary>
        /// Deletes the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns><c>true</c> if the certification was deleted, <c>false</c> otherwise.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var isNew = false;
            // When no context is passed in, this method creates one and disposes it itself; a
            // context passed in by the caller stays open and stays owned by the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNew = true;
            }

            // First throws if the id does not exist, so deleting a missing certification raises an
            // exception instead of returning false.
            var entity = dbContext.Certifications.Where(x => x.Id == id).First();

            dbContext.Certifications.Remove(entity);
            // This is a hard delete and does not check CanDeleteCertification; callers must check
            // it first.
            var result = dbContext.SaveChanges();

            // If SaveChanges throws, this line is never reached and a context created here is not
            // disposed.
            if (isNew)
                dbContext.Dispose();

            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns><c>true</c> if the instance is valid, <c>false</c> otherwise.</returns>
        public override bool Validate()
        {
            // A validator already set is kept; CertificationValidator is only the default.
            if (Validator == null)
                Validator = new CertificationValidator();
            return base.Validate();
        }
    }
}
