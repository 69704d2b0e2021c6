/*
 * Wraps the alarm and minimum stock settings for one product in one deposit. The model loads those
 * records and resolves the linked deposit and product on demand. It also validates that the
 * deposit and both stock levels are set. Every read opens its own database context, disposes it
 * before returning, and gives back detached data.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ProductDepositAlarmStockModel : BaseModel<ProductDepositAlarmStock, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A new wrapper is built on every read, and the cast yields null when Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);
        public Deposit Deposit
        {
            // The query runs on every read, and the result is null when the deposit is missing or
            // soft-deleted.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Deposits.Where(x => !x.IsDeleted && x.Id == this.Entity.DepositId).FirstOrDefault();
            }
        }
        public Product Product
        {
            get
            {
                // ProductGroup is loaded eagerly because the context is disposed before the caller
                // can reach the navigation property; soft-deleted products give null.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Products.Include("ProductGroup").Where(x => !x.IsDeleted && x.Id == this.Entity.ProductId).FirstOrDefault();
            }
        }

        public ProductDepositAlarmStockModel() : base()
        {
        }

        public ProductDepositAlarmStockModel(ProductDepositAlarmStock entity = null) : base(entity ?? new ProductDepositAlarmStock())
        {
        }

        public override ProductDepositAlarmStock GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductDepositAlarmStock> items = dbContext.ProductDepositAlarmStocks;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        items = items.Include(include);

                // Includes are applied before the id filter; FirstOrDefault gives null when no row
                // has this id.
                return items.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductDepositAlarmStock> GetEntities(System.Linq.Expressions.Expression<System.Func<ProductDepositAlarmStock, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductDepositAlarmStock> items = dbContext.ProductDepositAlarmStocks;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        items = items.Include(include);
                // The list is materialised inside the using block so results stay readable after
                // the context closes.
                return items.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductDepositAlarmStock Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new System.NotImplementedException();
        }

        public override ProductDepositAlarmStock Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override ProductDepositAlarmStock Duplicate(ProductDepositAlarmStock entity, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused after that, and the base class
            // runs it.
            if (Validator == null)
            {
                Validator = new ProductDepositAlarmStockValidator();
            }

            return base.Validate();
        }

    }

    public class ProductDepositAlarmStockValidator : FluentValidation.AbstractValidator<ERP.Domain.BaseModel<ERP.Database.ProductDepositAlarmStock, ERP.Database.IGenericTable<ERP.Database.ITableField>>>
    {
        public ProductDepositAlarmStockValidator()
        {
            // For an int, NotEmpty already rejects 0, so together these rules only require a
            // non-zero deposit id; the localised label names the field in error messages.
            RuleFor(ProductDepositAlarmStockModel => ProductDepositAlarmStockModel.Entity.DepositId)
            .NotEmpty()
            .NotNull()
            .NotEqual(default(int))
            .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"));

            // Any non-zero amount passes, so 0m fails while a negative value such as -5m is
            // accepted.
            RuleFor(ProductDepositAlarmStockModel => ProductDepositAlarmStockModel.Entity.AlarmStock)
            .NotEmpty()
            .NotNull()
            .NotEqual(default(decimal))
            .WithName(App.Resources.GetByKey("Entities.Product.Properties.AlarmStock.Label"));

            // Same check as the alarm stock: a minimum stock of exactly zero is rejected, and the
            // message uses the product minimum stock label.
            RuleFor(ProductDepositAlarmStockModel => ProductDepositAlarmStockModel.Entity.MinimumStock)
            .NotEmpty()
            .NotNull()
            .NotEqual(default(decimal))
            .WithName(App.Resources.GetByKey("Entities.Product.Properties.MinimumStock.Label"));
        }
    }


}
