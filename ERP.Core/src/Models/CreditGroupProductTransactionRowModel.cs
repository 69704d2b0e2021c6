/*
 * Wraps a ProductTransactionRow for credit-group reporting and derives an order reference, a
 * holder name, a net weight and a signed certification credit from the row and its related
 * entities. The constructor that takes certification rules copies the credit group from the first
 * rule. It copies the sign flag from the first rule that matches the row on transaction type,
 * product group, deposit and holder deposit, the same four fields
 * CertificationRuleModel.GetExpression matches on. The derived properties read navigation
 * properties directly, so the entity must be loaded with DefaultIncludes. Reads open and dispose
 * their own context, and Save works on a context the caller supplies.
 */
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class CreditGroupProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Returns a new list on each access; the paths cover every navigation that OrderName,
        /// HolderName, NetWeight and CertificationCredit read.
        /// </summary>
        public static List<string> DefaultIncludes => new() {
            "ProductTransaction.TransactionType",
            "ProductTransaction.Customer",
            "ProductTransaction.Supplier",
            "ProductTransaction.HolderDeposit",
            "ProductTransaction.Machine",
            "Certification",
            "Delivery.SalesOrderRow.Order",
            "ProductionOrderRow.Order",
            "MainMeasureUnit",
            "Product.ProductGroup"
        };

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

                    context.Configuration.LazyLoadingEnabled = false;
                    _table = context.Tables.Where(x => x.EntityName == "ProductTransactionRow").First();
                }

                return _table;
            }
        }

        public string OrderName
        {
            get
            {
                // A delivery takes precedence over a production order row; the zero-based row
                // number is shown plus one in two digits, so document 42 with row 2 gives "42.03".
                if (!Entity.DeliveryId.IsNullOrZero())
                    return $"{Entity.Delivery.SalesOrderRow.Order.DocumentNumber}.{(Entity.Delivery.SalesOrderRow.RowNumber + 1):00}";
                if (!Entity.ProductionOrderRowId.IsNullOrZero())
                    return $"{Entity.ProductionOrderRow.Order.DocumentNumber}.{(Entity.ProductionOrderRow.RowNumber + 1):00}";
                return string.Empty;
            }
        }

        public virtual string HolderName
        {
            get
            {
                // The first holder that is set wins, in the order customer, supplier, holder
                // deposit, machine; if none is set the result is empty.
                if (!Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    return Entity.ProductTransaction.Customer.Name1;
                if (!Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    return Entity.ProductTransaction.Supplier.Name1;
                if (!Entity.ProductTransaction.HolderDepositId.IsNullOrZero())
                    return Entity.ProductTransaction.HolderDeposit.Description;
                if (!Entity.ProductTransaction.MachineId.IsNullOrZero())
                    return Entity.ProductTransaction.Machine.Description;
                return string.Empty;
            }
        }

        public decimal NetWeight
        {
            get
            {
                // Quantities in KG are returned as they are, and tonne codes are multiplied by
                // 1000.
                if (Entity.MainMeasureUnit.Code == "KG")
                    return Entity.MainQuantity;
                if (Entity.MainMeasureUnit.Code == "T" || Entity.MainMeasureUnit.Code == "TON" || Entity.MainMeasureUnit.Code == "TN")
                    return Entity.MainQuantity * 1000;

                // For other units, the quantity is multiplied by a ConaiWeight and divided by
                // 1000, using the row's nonzero value first and the product's value otherwise (0
                // if missing); 50 units with ConaiWeight 200 give 50 * 200 / 1000 = 10.
                if (Entity.ConaiWeight != null && Entity.ConaiWeight != 0)
                    return Entity.MainQuantity * Entity.ConaiWeight.GetValueOrDefault() / 1000;
                return Entity.MainQuantity * Entity.Product.ConaiWeight.GetValueOrDefault() / 1000;
            }
        }

        /// <summary>
        /// With NetWeight 1000 and Percentage 50, the credit is 1000 * 50 / 100000 = 0.5, or -0.5
        /// when ShouldReverseSign is set.
        /// </summary>
        public decimal CertificationCredit => NetWeight * (ShouldReverseSign ? -1 : 1) * Entity.Certification.Percentage / 100000;
        /// <summary>
        /// A zero credit counts as not a load.
        /// </summary>
        public bool IsLoad => CertificationCredit > 0;
        public bool ShouldReverseSign { get; set; }
        public string CreditGroup { get; set; }
        #region - Constructor -

        public CreditGroupProductTransactionRowModel() : base() { }
        public CreditGroupProductTransactionRowModel(int ProductTransactionRowId, ErpDatabaseContainer dbContext) : base(ProductTransactionRowId, dbContext)
        {
        }

        public CreditGroupProductTransactionRowModel(ProductTransactionRow entity = null) : base(entity ?? new()) { }

        public CreditGroupProductTransactionRowModel(ProductTransactionRow entity, List<CertificationRule> certificationRules) : base(entity)
        {
            // Throws if the list is empty, and the match below throws if no rule fits the row; the
            // entity's ProductTransaction and Product must already be loaded.
            CreditGroup = certificationRules.First().CreditGroup;
            ShouldReverseSign = certificationRules.Where(x => entity.ProductTransaction.TransactionTypeId == x.TransactionTypeId && entity.Product.ProductGroupId == x.ProductGroupId && entity.ProductTransaction.DepositId == x.DepositId && entity.ProductTransaction.HolderDepositId == x.HolderDepositId).First().ShouldReverseSign;

        }

        #endregion

        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductTransactionRows as IQueryable<ProductTransactionRow>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // Returns null when no row has the id; the result is untracked and detached after
                // disposal.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductTransactionRow> GetEntities(System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductTransactionRows as IQueryable<ProductTransactionRow>;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList materializes the rows before the context is disposed, so the included
                // navigations are loaded in advance.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override ProductTransactionRow Save(ErpDatabaseContainer dbContext)
        {
            // An untracked entity is added as a new row; a tracked one is only saved.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.ProductTransactionRows.Add(Entity);
            int numEntries = dbContext.SaveChanges();

            // Any count other than one returns null, although SaveChanges has already committed.
            if (numEntries == 1) return Entity;
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);

        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var shouldDisposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeContext = true;
            }

            // First throws if no row has this id.
            var entityToDelete = dbContext.ProductTransactionRows.Where(x => x.Id == id).First();
            dbContext.ProductTransactionRows.Remove(entityToDelete);

            var numEntries = dbContext.SaveChanges();

            // Only a context created in this method is disposed.
            if (shouldDisposeContext) dbContext.Dispose();

            if (numEntries == 1) return true;
            return false;
        }

        public override bool Validate()
        {
            // The validator is created once and reused.
            Validator ??= new CreditGroupProductTransactionRowValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// Declares no rules, so it adds no checks of its own.
    /// </summary>
    public class CreditGroupProductTransactionRowValidator : global::FluentValidation.AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        public CreditGroupProductTransactionRowValidator()
        {
        }
    }
}
