/*
 * Wraps ProductCategoryDiscount rows for the generic model base: it loads them by id or predicate,
 * saves, deletes and validates them, and resolves a supplier's discount values for a product
 * category. Each read opens its own short-lived context on the selected connection string and
 * returns untracked entities. Save and Delete work against a context the caller supplies, and
 * Delete creates and disposes one when none is passed. The two static lookups prefer a non-deleted
 * row for the category and supplier, but fall back differently when none exists.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ERP.Core.Models
{
    public class ProductCategoryDiscountModel : BaseModel<ProductCategoryDiscount, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table metadata is fetched on first access and cached in _table for the life
                // of this instance. First throws if no table has the entity name
                // "ProductCategoryDiscount".
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "ProductCategoryDiscount").First();
                    }

                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every access, and because of the as cast it receives null
        /// when Table is not a Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public ProductCategoryDiscountModel() : base()
        { }

        public ProductCategoryDiscountModel(int ProductCategoryDiscountId, ErpDatabaseContainer dbContext) : base(ProductCategoryDiscountId, dbContext)
        {
        }

        public ProductCategoryDiscountModel(int ProductCategoryDiscountId, ErpDatabaseContainer dbContext, List<string> includes) : base(ProductCategoryDiscountId, dbContext, includes)
        {
        }



        public ProductCategoryDiscountModel(ProductCategoryDiscount entity) : base(entity)
        {
        }



        /// <summary>
        /// A non-deleted category row wins; otherwise the supplier's own Discount1 is used. For
        /// example, with no row and a supplier whose Discount1 is null, the result is 0.
        /// </summary>
        public static decimal GetSupplierRowDiscount1(int productCateogoryId, int supplierId)
        {
            using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductCategoryDiscount productCategoryDiscount = database
                    .ProductCategoryDiscounts
                    .Where(x => x.IsDeleted == false && x.ProductCategoryId == productCateogoryId && x.SupplierId == supplierId)
                    .FirstOrDefault();

                if (productCategoryDiscount != null)
                {
                    return productCategoryDiscount.Discount1;
                }
                else
                {
                    // FirstOrDefault on a decimal projection yields 0 when the supplier is missing
                    // or deleted, so this path never returns null.
                    decimal discoutn = database.Suppliers.Where(x => x.IsDeleted == false && x.Id == supplierId).Select(x => x.Discount1 ?? 0.0m).FirstOrDefault();

                    return discoutn;
                }
            }
        }

        /// <summary>
        /// Unlike the Discount1 lookup, there is no supplier-level fallback here: with no matching
        /// row the result is simply zero.
        /// </summary>
        public static decimal GetSupplierRowDiscount2(int productCateogoryId, int supplierId)
        {
            using (ErpDatabaseContainer database = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductCategoryDiscount productCategoryDiscount = database
                    .ProductCategoryDiscounts
                    .Where(x => x.IsDeleted == false && x.ProductCategoryId == productCateogoryId && x.SupplierId == supplierId)
                    .FirstOrDefault();

                if (productCategoryDiscount != null)
                {
                    return productCategoryDiscount.Discount2;
                }
                else
                {
                    decimal discoutn = decimal.Zero;

                    return discoutn;
                }
            }
        }


        public override ProductCategoryDiscount GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductCategoryDiscount> objQuery = dbContext.ProductCategoryDiscounts;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        objQuery = objQuery.Include(include);
                    }

                // AsNoTracking returns a detached entity, and the result is null when the id is
                // not found.
                return objQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }



        public override IEnumerable<ProductCategoryDiscount> GetEntities(Expression<Func<ProductCategoryDiscount, bool>> predicate, IEnumerable<string> defaultIncludes)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductCategoryDiscount> objQuery = dbContext.ProductCategoryDiscounts;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        objQuery = objQuery.Include(include);
                    }

                // ToList runs the query before the context is disposed, so callers can enumerate
                // the result afterwards.
                return objQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }



        public override ProductCategoryDiscount Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductCategoryDiscounts.Add(Entity);
            }

            int x = dbContext.SaveChanges();

            // Only exactly one affected row counts as success. A tracked but unchanged entity
            // saves 0 rows and yields null.
            if (x == 1)
            {
                return Entity;
            }

            return null;
        }



        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id-based overload using the supplied context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool shouldDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDispose = true;
            }

            // First throws when no row has this id.
            ProductCategoryDiscount productCategoryDiscount = dbContext.ProductCategoryDiscounts.Where(x => x.Id == id).First();
            dbContext.ProductCategoryDiscounts.Remove(productCategoryDiscount);

            // Any other pending changes in a supplied context are saved by this same call and
            // counted in saveResult.
            var saveResult = dbContext.SaveChanges();

            if (shouldDispose)
                dbContext.Dispose();

            // More or fewer than one affected row, for example because of extra pending changes,
            // returns false.
            if (saveResult == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created once on first validation and reused after that.
            if (Validator == null)
            {
                Validator = new ProductCategoryDiscountValidator();
            }

            return base.Validate();
        }

    }
}
