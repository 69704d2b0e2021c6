/*
 * Presents one SheetsCatalogRow for export, optionally paired with a SheetsCatalogRowFormat whose
 * size and price figures override the row's own. Reads use short-lived contexts and return
 * untracked rows; Save and Delete use the caller's context, or for Delete a temporary one.
 * Deleting a row first removes its loaded format rows in the same SaveChanges, and both Save and
 * Delete accept any positive affected count as success.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using Newtonsoft.Json;

// ReSharper disable PossibleMultipleEnumeration

namespace ERP.Core.Models
{
    public class SheetsCatalogRowExportModel : BaseModel<SheetsCatalogRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, loaded on the first read of Table.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Queried once per instance with lazy loading off; First throws if no table entry
                // is named SheetsCatalogRow.
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        _table = db.Tables.Where(x => x.EntityName == "SheetsCatalogRow").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a fresh TableModel on each read from the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// When null, the price properties below fall back to the row's own values and the sheet
        /// sizes are null.
        /// </summary>
        public SheetsCatalogRowFormat SheetsCatalogRowFormat { get; set; }
        /// <summary>
        /// Sheet sizes exist only on a format, so without one both are null rather than zero.
        /// </summary>
        public decimal? SheetWidth => SheetsCatalogRowFormat != null ? (decimal?)SheetsCatalogRowFormat.SheetWidth : null;
        public decimal? SheetLength => SheetsCatalogRowFormat != null ? (decimal?)SheetsCatalogRowFormat.SheetLength : null;
        /// <summary>
        /// With a format whose Price is 12.50 this returns 12.50 whatever the row holds; with no
        /// format it returns Entity.Price. Discount, NetPrice and RebateCost follow the same rule.
        /// </summary>
        public decimal Price => SheetsCatalogRowFormat != null ? SheetsCatalogRowFormat.Price : Entity.Price;
        public decimal Discount => SheetsCatalogRowFormat != null ? SheetsCatalogRowFormat.Discount : Entity.Discount;
        public decimal NetPrice => SheetsCatalogRowFormat != null ? SheetsCatalogRowFormat.NetPrice : Entity.NetPrice;
        public decimal RebateCost => SheetsCatalogRowFormat != null ? SheetsCatalogRowFormat.RebateCost : Entity.RebateCost;
        /// <summary>
        /// A null entity becomes a new SheetsCatalogRow; the format may stay null.
        /// </summary>
        public SheetsCatalogRowExportModel(SheetsCatalogRow entity = null, SheetsCatalogRowFormat format = null) : base(entity ?? new SheetsCatalogRow())
        {
            SheetsCatalogRowFormat = format;
        }
        public override SheetsCatalogRow Save(ErpDatabaseContainer dbContext)
        {
            // An untracked row is added, which also adds any new formats attached to it.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.SheetsCatalogRows.Add(Entity);
            int recordsAffected = dbContext.SaveChanges();

            // Any positive count is success, since one save may write the row plus related
            // records.
            if (recordsAffected > 0)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useTempContext = false;
            // A temporary context is used and disposed when the caller passes none.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useTempContext = true;
            }

            // The formats are loaded with the row so each can be marked for removal in the same
            // SaveChanges as its parent; First throws if the id is missing.
            var deleteEntity = dbContext.SheetsCatalogRows.Include("SheetsCatalogRowFormats").Where(x => x.Id == id).First();
            foreach (var item in deleteEntity.SheetsCatalogRowFormats)
            {
                dbContext.SheetsCatalogRowFormats.Remove(item);
            }
            dbContext.SheetsCatalogRows.Remove(deleteEntity);

            int recordsAffected = dbContext.SaveChanges();
            if (useTempContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (recordsAffected > 0)
                return true;
            else
                return false;
        }
        public override SheetsCatalogRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalogRow> query = db.SheetsCatalogRows;
                // Null includes load only the row itself.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // Returns a detached row, or null when the id is not found.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<SheetsCatalogRow> GetEntities(System.Linq.Expressions.Expression<Func<SheetsCatalogRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalogRow> query = db.SheetsCatalogRows;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query before the using block disposes the context.
                var entities = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return entities;
            }
        }

        public override SheetsCatalogRow Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override SheetsCatalogRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override SheetsCatalogRow Duplicate(SheetsCatalogRow entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }
}
