/*
 * Wraps a Bank entity for loading, saving, deleting and validating through the ERP database
 * context, and picks which bank details a document should show for a payment method. Read methods
 * open and dispose their own context and return untracked entities. Save and the delete overloads
 * work on a context that the caller can pass in, and each reports success only when SaveChanges
 * affects exactly one row. Validation uses BankValidator, which is attached the first time
 * Validate runs.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static ERP.Database.ErpDatabaseContainer;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation.Internal;

namespace ERP.Core.Models {
    public class BankModel : BaseModel<Bank, IGenericTable<ITableField>> {
        /// <summary>
        /// Cached per model instance, so the table row is read once and reused by Table and
        /// TableModel.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table {
            get {
                // First throws when no table row has EntityName "Bank".
                if (_table == null) {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        // With lazy loading off, the cached row does not try to load navigation
                        // properties after this context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Bank)).First();
                    }
                }
                return _table;
            }
        }

        #region client needed informations

        /// <summary>
        /// Both values are read from AppSettings on every access, so changes to the settings show
        /// up without rebuilding the model.
        /// </summary>
        public static string OurName => AppSettings.GetValue("AdministrativeInformations.BankName");
        public static string OurIban => AppSettings.GetValue("AdministrativeInformations.BankIban");

        #endregion

        /// <summary>
        /// A new TableModel is built on each access; the "as" cast gives null when Table is not a
        /// Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Database.Table);


        public BankModel() {

        }

        public BankModel(int bankId, ErpDatabaseContainer dbContext) : base(bankId, dbContext) {

        }

        public BankModel(Bank entity = null) : base(entity ?? new Bank()) {
        }

        /// <summary>
        /// Returns the customer's bank, the supplier's bank, our own name and IBAN, an empty Bank,
        /// or null, depending on the payment method's printed-bank settings.
        /// </summary>
        public static Bank GetBankInformations(int? customerId, int? supplierId, int paymentMethodId) {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                var printedBankInformationsId = 0;
                if (!customerId.IsNullOrZero()) {
                    // First throws if the payment method does not exist; a null setting counts as
                    // 0.
                    printedBankInformationsId = dbContext.PaymentMethods.Where(x => x.Id == paymentMethodId).Select(x => x.PrintedCustomerBankInformationsId).First() ?? 0;
                    if (printedBankInformationsId == PaymentMethodModel.PrintedBankInformationsCustomerInformations) {
                        var customer = dbContext.Customers.Where(x => x.Id == customerId.Value).Include(nameof(Customer.Bank)).FirstOrDefault();
                        return customer.Bank;
                    }
                }
                if (!supplierId.IsNullOrZero()) {
                    // This overwrites the customer setting, so when both ids are given and the
                    // customer branch did not return, the checks below use the supplier's setting.
                    printedBankInformationsId = dbContext.PaymentMethods.Where(x => x.Id == paymentMethodId).Select(x => x.PrintedSupplierBankInformationsId).First() ?? 0;
                    if (printedBankInformationsId == PaymentMethodModel.PrintedBankInformationsSupplierInformations) {
                        var supplier = dbContext.Suppliers.Where(x => x.Id == supplierId.Value).Include(nameof(Supplier.Bank)).FirstOrDefault();
                        return supplier.Bank;
                    }
                }
                // Reached with the last setting read, or with 0 when neither a customer nor a
                // supplier id was given.
                if (printedBankInformationsId == PaymentMethodModel.PrintedBankInformationsOurInformations) {
                    // Built in memory from AppSettings and never attached to the database.
                    return new Bank() {
                        Description = OurName,
                        Iban = OurIban
                    };
                }
                if (printedBankInformationsId == PaymentMethodModel.PrintedBankInformationsUndefined) {
                    return new Bank();
                }
                return null;
            }
        }

        public override Bank GetEntity(int id, IEnumerable<string> defaultIncludes = null) {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                IQueryable<Bank> bank = dbContext.Banks;
                if (defaultIncludes != null) {
                    foreach (var include in defaultIncludes) {
                        bank = bank.Include(include);
                    }
                }

                // AsNoTracking returns a detached Bank, and the result is null when no row matches
                // the id.
                return bank.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }

        }

        public override IEnumerable<Bank> GetEntities(System.Linq.Expressions.Expression<System.Func<Bank, bool>> predicate, IEnumerable<string> defaultIncludes = null) {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                IQueryable<Bank> banks = dbContext.Banks;
                if (defaultIncludes != null) {
                    foreach (var include in defaultIncludes) {
                        banks = banks.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; a deferred query would run
                // against a disposed context once enumerated.
                return banks.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }


        public override Bank Save(ErpDatabaseContainer dbContext) {
            // A detached entity is treated as new and added; an entity already tracked by this
            // context is saved with its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached) {
                dbContext.Banks.Add(Entity);
            }

            var saveChanges = dbContext.SaveChanges();
            // Any count other than 1 gives null, including when other pending changes in a shared
            // context raise the count.
            if (saveChanges == 1) {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null) {
            // Records whether this method created the context, so it disposes only its own context
            // and leaves a caller's context open.
            bool dbContextIsNull = false;
            if (dbContext == null) {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextIsNull = true;
            }
            // First throws when no bank has this id.
            var entity = dbContext.Banks.Where(x => x.Id == id).First();
            dbContext.Banks.Remove(entity);
            var saveChanges = dbContext.SaveChanges();
            if (dbContextIsNull) {
                dbContext.Dispose();
            }

            if (saveChanges == 1) {
                return true;
            }
            return false;
        }

        public override bool Validate() {
            // The validator is created once and kept for later Validate calls.
            if (Validator == null) {
                Validator = new BankValidator();
            }

            return base.Validate();
        }

    }

    public class BankValidator : AbstractValidator<BaseModel<Bank, IGenericTable<ITableField>>> {
        public BankValidator() {
            RuleFor(bankModel => bankModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(bankModel => bankModel.Entity.Abi).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Bank.Properties.Abi.Label"));
            RuleFor(bankModel => bankModel.Entity.Cab).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Bank.Properties.Cab.Label"));
            // AccountNumber must not be empty but has no length limit, and Iban may be empty but
            // is limited to 50 characters.
            RuleFor(bankModel => bankModel.Entity.AccountNumber).NotEmpty().WithName(App.Resources.GetByKey("Entities.Bank.Properties.AccountNumber.Label"));
            RuleFor(bankModel => bankModel.Entity.Iban).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Bank.Properties.Iban.Label"));
        }
    }
}
