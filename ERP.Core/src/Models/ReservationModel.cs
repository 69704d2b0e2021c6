/*
 * Loads, saves and deletes reservations and their rows through Entity Framework, and exposes the
 * reservation's table metadata and its live rows. Reads open their own short-lived context and
 * return untracked entities, while Save and DeleteMultiple work on a context the caller supplies
 * and disposes. Delete can go either way. Deleting a reservation first deletes each of its
 * non-deleted rows through ReservationRowModel, then removes the reservation in the same
 * SaveChanges. Validation is handed to ReservationValidator, which is created on first use.
 */
using System;
using System.Collections.Generic;
using FluentValidation;
using System.Linq;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using Table = ERP.Database.Table;


namespace ERP.Core.Models
{
    public class ReservationModel : BaseModel<Database.Reservation, IGenericTable<Database.ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table and reused for the life of this
        /// model.
        /// </summary>
        private IGenericTable<ERP.Database.ITableField> _table;
        public override IGenericTable<Database.ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // The context is disposed before returning and lazy loading is off, so the
                    // cached table carries only its scalar values. First throws if no table has
                    // the entity name "Reservation".
                    using (var dbContext = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName.Equals("Reservation")).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // Builds a new wrapper on every read. If Table is not a Database.Table, the cast
                // yields null.
                return new TableModel(Table as Database.Table);
            }
        }

        /// <summary>
        /// Skips rows flagged as deleted and orders the rest by RowNumber. A new list of fresh row
        /// models is built on each read, so changes made to the wrappers in one list are not
        /// visible through the next read. Entity.ReservationRows must already be loaded.
        /// </summary>
        public List<ReservationRowModel> ReservationRowModels => Entity.ReservationRows.Where(x => x.IsDeleted == false).OrderBy(x => x.RowNumber).ToList().Select(x => new ReservationRowModel(x)).ToList();

        public ReservationModel()
        {
        }
        public ReservationModel(int reservationId, Database.ErpDatabaseContainer dbContext) : base(reservationId, dbContext)
        {
            
        }
        public ReservationModel(int reservationId, Database.ErpDatabaseContainer dbContext, List<string> includes) : base(reservationId, dbContext, includes)
        {
            
        }

        /// <summary>
        /// With no argument, the model wraps a new empty Reservation.
        /// </summary>
        public ReservationModel(Reservation entity = null) : base(entity ?? new Reservation())
        {

        }

        /// <summary>
        /// Both type ids are read from the app settings on every call. Product, its ProductGroup
        /// and that group's Material must all be loaded on the row.
        /// </summary>
        public static bool ProductIsFoldingCartonOrCorrugatedSheet(ReservationRow reservationRow)
        {
            var foldingCartonId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
            var corrugatedSheetId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");

            return reservationRow.Product.ProductGroup.Material.ProductTypeId == foldingCartonId ||
                   reservationRow.Product.ProductGroup.Material.ProductTypeId == corrugatedSheetId;
        }

        public override Reservation GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Each include is a navigation path string, applied one after another before the
                // filter.
                IQueryable<Reservation> set = dbContext.Reservations;

                if (defaultIncludes != null)
                {
                    foreach(var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }

                // Returns null when no reservation has this id. AsNoTracking leaves the result
                // detached, because the context is disposed on return.
                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Reservation> GetEntities(Expression<Func<Reservation, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Reservation> set = dbContext.Reservations;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }

                // ToList runs the query while the context is still open. Returning the bare
                // IQueryable would defer execution until after disposal.
                return set.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override Reservation Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added so it is inserted. An entity the caller's context already
            // tracks is simply saved with its pending changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Reservations.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();

            // Order sheets are written when SaveChanges reports any affected entry, rows saved with
            // the reservation included, and only for rows not marked deleted. Otherwise null is
            // returned.
            if (saveResult > 0)
            {
                var reservationRows = Entity.ReservationRows.Where(x => x.IsDeleted == false);
                foreach (var reservationRow in reservationRows)
                {
                    ReservationRowModel.WriteOrderSheets(reservationRow, dbContext, false);
                }

                return Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes by the wrapped entity's id, using the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so that it disposes only a context
            // it owns.
            var isContextCreated = false;

            if (dbContext == null)
            {
                dbContext = new Database.ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                isContextCreated = true;
            }
            
            // First throws if the id does not exist. The rows are included so each one can be
            // deleted before its parent.
            var entity = dbContext.Reservations.Include("ReservationRows").Where(x => x.Id == id).First();
            
            // ToList snapshots the rows so that deleting them does not disturb the collection
            // being iterated.
            foreach (var reservationRow in entity.ReservationRows.Where(x => x.IsDeleted == false).ToList())
            {
                var reservationRowModel = new ReservationRowModel(reservationRow);
                reservationRowModel.Delete(dbContext);
            }

            dbContext.Reservations.Remove(entity);

            var deleteResult = dbContext.SaveChanges();

            if (isContextCreated)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (deleteResult > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Deletes every listed reservation not yet flagged as deleted, together with its live
        /// rows, in one SaveChanges. Ids that are missing or already deleted are skipped without an
        /// error. An empty list queries nothing and saves nothing. The caller owns the context.
        /// </summary>
        public static async Task DeleteMultiple(List<int> checkedIds, ErpDatabaseContainer dbContext)
        {
            try
            {
                var entities = await dbContext.Reservations.Include("ReservationRows").Where(x => checkedIds.Contains(x.Id) && x.IsDeleted == false).ToListAsync();

                foreach (var entity in entities)
                {
                    foreach (var reservationRow in entity.ReservationRows.Where(x => x.IsDeleted == false).ToList())
                    {
                        var reservationRowModel = new ReservationRowModel(reservationRow);
                        reservationRowModel.Delete(dbContext);
                    }

                    dbContext.Reservations.Remove(entity);
                }

                dbContext.SaveChanges();
            }
            catch (Exception)
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }

        public override bool Validate()
        {
            // The validator is created once and kept for later calls.
            if (Validator == null)
            {
                Validator = new ReservationValidator();
            }

            return base.Validate();
        }
    }
}
