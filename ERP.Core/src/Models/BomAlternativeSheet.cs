/*
 * Reads, writes and deletes BomAlternativeSheet rows through Entity Framework, each row linking a
 * BOM to an alternative product. The read methods open their own short-lived context and return
 * untracked results. Save and the context-taking Delete work inside a context the caller supplies,
 * so several changes can share one SaveChanges. AddBomAlternativeSheet only stages a new row in
 * the caller's context. Validate installs a validator with no rules before deferring to the base
 * class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class BomAlternativeSheetModel : BaseModel<BomAlternativeSheet, IGenericTable<ITableField>>
    {
        public BomAlternativeSheetModel() : base()
        {

        }

        public BomAlternativeSheetModel(int BomAlternativeSheetId, ErpDatabaseContainer dbContext) : base(BomAlternativeSheetId, dbContext) { }

        /// <summary>
        /// A null entity is replaced with a new empty BomAlternativeSheet, so this constructor
        /// always wraps a non-null entity.
        /// </summary>
        public BomAlternativeSheetModel(BomAlternativeSheet entity = null) : base(entity ?? new BomAlternativeSheet()) { }

        /// <summary>
        /// Stages a link between bomId and productId in the given context without saving, so the
        /// caller must call SaveChanges. It returns false when a non-deleted link for the same pair
        /// already exists. Soft-deleted rows are ignored, so a pair whose only row is deleted gets
        /// a new row.
        /// </summary>
        public static bool AddBomAlternativeSheet(ErpDatabaseContainer dbContext, int bomId, int productId)
        {
            bool alternativeAlreadyExists = dbContext.BomAlternativeSheets.Any(x => !x.IsDeleted && x.BomId == bomId && x.AlternativeProductId == productId);
            if (!alternativeAlreadyExists)
            {
                var alternativeSheet = new BomAlternativeSheet()
                {
                    BomId = bomId,
                    AlternativeProductId = productId
                };
                dbContext.BomAlternativeSheets.Add(alternativeSheet);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads one row by id, with optional Include paths, in a private context. It returns null
        /// when no row matches. The result is untracked, so edits to it reach the database only
        /// once it is attached to another context.
        /// </summary>
        public override BomAlternativeSheet GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                var queryCapable = dbContext.BomAlternativeSheets.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryCapable = queryCapable.Include(include);
                    }
                }

                var singleEntity = queryCapable
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
                return singleEntity;
            }
        }

        public override IEnumerable<BomAlternativeSheet> GetEntities(Expression<Func<BomAlternativeSheet, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                var queryCapable = dbContext.BomAlternativeSheets.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        queryCapable = queryCapable.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed at the end of the using
                // block, so callers can still enumerate the result afterwards.
                var items = queryCapable
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable()
                    ;
                return items;
            }
        }
        public override BomAlternativeSheet Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity, such as a newly created one, is added to the set. An entity
            // already attached keeps its current tracked state.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.BomAlternativeSheets.Add(this.Entity);
            }

            var numberOfChanges = dbContext.SaveChanges();

            // The count covers every pending change in the context, so success means exactly one
            // row was written. If another change was staged alongside, SaveChanges returns 2 and
            // null is returned even though both were saved.
            if (numberOfChanges == 1)
            {
                return this.Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var isUniqueDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString);
                isUniqueDbContext = true;
            }

            var TransportZone = dbContext.BomAlternativeSheets.Where(x => x.Id == id).First();
            dbContext.BomAlternativeSheets.Remove(TransportZone);
            var numberOfChanges = dbContext.SaveChanges();

            if (isUniqueDbContext)
            {
                dbContext.Dispose();
            }

            if (numberOfChanges == 1)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            if (this.Validator == null)
            {
                this.Validator = new BomAlternativeSheetValidator();
            }
            return base.Validate();
        }
    }

    public class BomAlternativeSheetValidator : AbstractValidator<BaseModel<BomAlternativeSheet, IGenericTable<ITableField>>>
    {
        public BomAlternativeSheetValidator()
        {
        }
    }
}
