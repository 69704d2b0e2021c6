/*
 * Wraps a PaymentMethod entity with the data access and validation the ERP core layer needs for
 * it. It loads and caches the metadata table row that describes payment methods, reads entities
 * untracked through short-lived contexts, and saves or deletes them through either a
 * caller-supplied context or one it opens itself. Validate installs the nested
 * PaymentMethodValidator the first time it is called. That validator checks field lengths and
 * decimals in memory and queries the database so that no two rows are both the supplier default,
 * or both the customer default. Save and Delete report success only when exactly one entry is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ERP.Core.Properties;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

using System.Windows;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public class PaymentMethodModel : BaseModel<PaymentMethod, IGenericTable<ITableField>>
    {
        #region Backing Fields

        /// <summary>
        /// Cached result of the Table getter; it stays null until the first read and belongs to
        /// this instance, so each new model queries the metadata row again.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table != null) return _table;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The context is disposed when this block ends, so lazy loading is switched
                    // off; any navigation touched later on the cached row would otherwise try to
                    // load through a disposed context.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // First throws InvalidOperationException when no table row has the entity name
                    // PaymentMethod, so that metadata row must exist before Table or TableModel is
                    // read.
                    _table = dbContext.Tables.Where(x => x.EntityName == nameof(PaymentMethod)).First();
                }

                return _table;
            }
        }

        /// <summary>
        /// Each of these four ids is read from AppSettings on every access rather than cached; the
        /// keys share one prefix and differ only after the colon.
        /// </summary>
        public static int PrintedBankInformationsOurInformations => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaymentMethodsPrintedBankInformations:OurInformations");

        public static int PrintedBankInformationsCustomerInformations => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaymentMethodsPrintedBankInformations:CustomerInformations");

        public static int PrintedBankInformationsSupplierInformations => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaymentMethodsPrintedBankInformations:SupplierInformations");

        public static int PrintedBankInformationsUndefined => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PaymentMethodsPrintedBankInformations:Undefined");

        #endregion

        #region Table Model

        /// <summary>
        /// A new TableModel is built on every access; the cast yields null if Table is an
        /// IGenericTable that is not a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #endregion

        #region Validator

        public class PaymentMethodValidator : AbstractValidator<BaseModel<PaymentMethod, IGenericTable<ITableField>>>
        {
            public PaymentMethodValidator()
            {
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

                // ScalePrecision(4, 7) allows at most 7 digits in all with up to 4 after the
                // point, leaving 3 before it: 123.4567 passes, while 1234.5 fails.
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.Discount1).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.Discount2).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

                // Both bank-information ids must be chosen; null fails NotNull, and 0, the default
                // int value, fails NotEqual.
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.PrintedCustomerBankInformationsId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.PaymentMethodsPrintedCustomerBankInformations.Title.Label"));
                RuleFor(paymentMethodModel => paymentMethodModel.Entity.PrintedSupplierBankInformationsId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("ComboBoxes.PaymentMethodsPrintedSupplierBankInformations.Title.Label"));

                // The edited entity's flag sits inside the query, so when it is not a supplier
                // default nothing matches and no conflict is raised. Example: saving Id 5 as
                // supplier default while row Id 2 already is one adds the failure; re-saving Id 2
                // itself passes because its own Id is excluded. A new entity with Id 0 conflicts
                // with any existing default.
                RuleFor(paymentMethodModel => paymentMethodModel.Entity).Custom((paymentMethod, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (dbContext.PaymentMethods.Any(x => paymentMethod.IsSupplierDefault == true && x.IsSupplierDefault && x.Id != paymentMethod.Id))
                        {
                            context.AddFailure($"{Resources.PaymentMethods_WarningValidators_IsSupplierDefault_Label}");
                        }
                    }
                });

                // This is the same check as the supplier rule above, made against
                // IsCustomerDefault and run on its own context, so one validation can open two
                // database connections.
                RuleFor(paymentMethodModel => paymentMethodModel.Entity).Custom((paymentMethod, context) =>
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (dbContext.PaymentMethods.Any(x => paymentMethod.IsCustomerDefault == true && x.IsCustomerDefault && x.Id != paymentMethod.Id))
                        {
                            context.AddFailure($"{Resources.PaymentMethods_WarningValidators_IsCustomerDefault_Label}");
                        }
                    }
                });
            }
        }

        #endregion

        #region Constructors

        public PaymentMethodModel()
        {

        }

        /// <summary>
        /// Passes the id and context to the base constructor, which decides how the entity is
        /// loaded.
        /// </summary>
        public PaymentMethodModel(int paymentMethodId, ErpDatabaseContainer dbContext) : base(paymentMethodId, dbContext)
        {
                                
        }

        /// <summary>
        /// A null argument is replaced by a new PaymentMethod, so Entity is never null after this
        /// constructor.
        /// </summary>
        public PaymentMethodModel(PaymentMethod entity = null) : base(entity ?? new PaymentMethod())
        {

        }

        #endregion

        #region Methods

        public override PaymentMethod Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity, such as one built new or read untracked by GetEntity, is added
            // and so inserted; an entity already tracked by this context has its changes saved as
            // they are.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PaymentMethods.Add(Entity);
            }

            var result = dbContext.SaveChanges();

            // SaveChanges returns the number of state entries written, so any other count,
            // including 0 when nothing changed, returns null even though the write has gone
            // through.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id, so the entity itself does not need to be tracked
            // by the given context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeLocalDbContext = false;

            // With no context supplied, this method opens its own and is then responsible for
            // disposing it; a passed-in context is left open for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                disposeLocalDbContext = true;
            }

            // First throws InvalidOperationException when no row has this id.
            var paymentMethod = dbContext.PaymentMethods.Where(x => x.Id == id).First();

            dbContext.PaymentMethods.Remove(paymentMethod);

            var result = dbContext.SaveChanges();

            if (disposeLocalDbContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one entry was removed; if other entries were also written in
            // the same SaveChanges, the result is false.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        public override PaymentMethod Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PaymentMethod Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PaymentMethod Duplicate(PaymentMethod entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PaymentMethod GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The cast lets Include calls be chained onto the DbSet as a plain IQueryable.
                var query = dbContext.PaymentMethods as IQueryable<PaymentMethod>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Each include is a navigation path string applied in turn, for example
                        // "Customers" followed by a deeper path.
                        query = query.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity that outlives the disposed context;
                // FirstOrDefault gives null for an unknown id.
                var result = query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();

                return result;
            }
        }

        public override IEnumerable<PaymentMethod> GetEntities(System.Linq.Expressions.Expression<Func<PaymentMethod, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.PaymentMethods as IQueryable<PaymentMethod>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query returned
                // past the using block would fail when enumerated.
                var result = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return result;
            }
        }

        public override bool Validate()
        {
            // The validator is created once and kept, so later calls reuse it.
            if (Validator == null)
            {
                Validator = new PaymentMethodValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
