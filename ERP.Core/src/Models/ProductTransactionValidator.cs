/*
 * Validates a product transaction model with FluentValidation rules that are all registered in the
 * constructor, many of them depending on the transaction type stored in the database. Several
 * conditions open their own database context with the selected connection string and load the
 * transaction type by TransactionTypeId. They then compare its treatment or account type with ids
 * read from application settings, so one validation can run several queries. The document-number
 * condition also searches existing non-deleted transactions for a duplicate number, in a scope set
 * by the treatment and, for inbound types, by customer or supplier. For id fields, 0 fails while
 * null passes unless a rule makes the field required, either always (transaction type, deposit) or
 * only for the matching account type or treatment.
 */
namespace ERP.Core.Models {
    using ERP.Core.Helpers;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using System.Data.Entity;
    using System.Linq;
    using Database = ERP.Database;
    using FluentValidation;

    /// <summary>
    /// The validator targets the generic BaseModel wrapper rather than ProductTransaction itself,
    /// so every rule reaches its field through Entity; only the inbound duplicate search looks past
    /// the wrapper, casting the model to ProductTransactionModel to read its customer and supplier
    /// flags.
    /// </summary>
    public class ProductTransactionValidator : AbstractValidator<BaseModel<ProductTransaction, IGenericTable<ITableField>>> {

        /// <summary>
        /// Each WithName or WithMessage text is fetched from the resources once, when the validator
        /// is built, not on each validation run.
        /// </summary>
        public ProductTransactionValidator() {

            // NotNull together with NotEqual(0) makes the type always required; every conditional
            // block below keys off this id and treats a type with no stored row as matching no
            // condition.
            RuleFor(productTransactionModel => productTransactionModel.Entity.TransactionTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"));

            // The condition answers whether the document number may be used: true applies the
            // presence and length rules, false applies the Otherwise block that reports the number
            // as already used. Blank and placeholder numbers never reach the database and return
            // true.
            When(productTransactionModel => {
                // The placeholder number is exempt from the duplicate search, and it still passes
                // NotEmpty and MaximumLength(100) in the true branch.
                if (productTransactionModel.Entity.DocumentNumber != "#######"
                    && !string.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber)
                    && !string.IsNullOrWhiteSpace(productTransactionModel.Entity.DocumentNumber)) {

                    // Treatment ids are read from settings on every evaluation, and the branches
                    // below compare the stored type's TreatmentId against them.
                    var _inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
                    var _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
                    var _transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                    using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // With lazy loading off, navigation properties load only when included; the
                    // queries below use TransactionType only inside Where filters, which become
                    // part of the database query.
                    _context.Configuration.LazyLoadingEnabled = false;

                    // Each treatment branch assigns this before use, and the query runs only when
                    // Any is called.
                    IQueryable<ProductTransaction> _productTransactions;

                    // A type id with no row, such as a type not yet selected, matches no
                    // treatment below, so the number counts as free.
                    TransactionType? _transactionType = _context.TransactionTypes
                                                                             .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId)
                                                                             .FirstOrDefault();

                    // The treatment picks the scope of the duplicate search; only the inbound
                    // branch can narrow it further by customer or supplier.
                    if (_transactionType?.TreatmentId == _inboundId) {
                        // This branch reads IsCustomerRelated and IsSupplierRelated through a
                        // cast, so it expects the model passed in to be a ProductTransactionModel.
                        if ((productTransactionModel as ProductTransactionModel).IsCustomerRelated) {
                            // Customer-related inbound: a number clashes only with a live inbound
                            // transaction for the same customer in the same calendar year of
                            // DocumentDate. For example, number A-1 for customer 5 in year Y
                            // conflicts with an existing A-1 for customer 5 in year Y, but not
                            // with one for customer 6 or one dated in year Y+1.
                            _productTransactions = _context
                                                .ProductTransactions.Include(x => x.TransactionType)
                                                .Where(x =>
                                                    !x.IsDeleted
                                                    && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                                    && x.CustomerId == productTransactionModel.Entity.CustomerId
                                                    && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year
                                                    && x.TransactionType.TreatmentId == _inboundId);
                        }
                        else if ((productTransactionModel as ProductTransactionModel).IsSupplierRelated) {
                            // Supplier-related inbound uses the same number, year and treatment
                            // filters, but scopes the clash to the same supplier instead of the
                            // customer.
                            _productTransactions = _context
                                               .ProductTransactions
                                               .Where(x =>
                                                   !x.IsDeleted
                                                   && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                                   && x.SupplierId == productTransactionModel.Entity.SupplierId
                                                   && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year
                                                   && x.TransactionType.TreatmentId == _inboundId);
                        }
                        else {
                            // Inbound with neither relation: any live inbound transaction with
                            // this number in the same year conflicts, whichever customer or
                            // supplier it belongs to.
                            _productTransactions = _context
                                                .ProductTransactions
                                                .Where(x =>
                                                    !x.IsDeleted
                                                    && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                                    && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year
                                                    && x.TransactionType.TreatmentId == _inboundId);
                        }

                        // A transaction being edited is already stored with its own number, so its
                        // own row is excluded; otherwise saving an unchanged existing record would
                        // find itself and be reported as a duplicate.
                        if (!productTransactionModel.Entity.IsNew) {
                            _productTransactions = _productTransactions.Where(x => x.Id != productTransactionModel.Entity.Id);
                        }
                        // No remaining row means the number is free, so the condition is true and
                        // the normal rules apply.
                        return !_productTransactions.Any();
                    }
                    else if (_transactionType?.TreatmentId == _outboundId) {
                        // Outbound numbers must be unique per calendar year across all live
                        // outbound transactions, with no customer or supplier scope.
                        _productTransactions = _context
                                              .ProductTransactions
                                              .Where(x => !x.IsDeleted
                                                  && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                                  && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year
                                                  && x.TransactionType.TreatmentId == _outboundId);
                        if (!productTransactionModel.Entity.IsNew) {
                            _productTransactions = _productTransactions.Where(x => x.Id != productTransactionModel.Entity.Id);
                        }
                        return !_productTransactions.Any();
                    }
                    else if (_transactionType?.TreatmentId == _transformationId) {
                        // Transformation numbers have no year filter, so a number already used by
                        // a live transformation conflicts in any year.
                        _productTransactions = _context
                                               .ProductTransactions
                                               .Where(x => !x.IsDeleted
                                                   && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                                   && x.TransactionType.TreatmentId == _transformationId);
                        // As with the other treatments, an edited transformation does not count as
                        // its own duplicate.
                        if (!productTransactionModel.Entity.IsNew) {
                            _productTransactions = _productTransactions.Where(x => x.Id != productTransactionModel.Entity.Id);
                        }
                        return !_productTransactions.Any();
                    }
                }

                // Reached for blank or placeholder numbers and for types whose treatment is none
                // of the three, all of which count as not duplicated.
                return true;
            }, () => {

                // Usable-number branch: the number must be present and at most 100 characters;
                // whitespace-only numbers arrive here through the early return and fail NotEmpty.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
                    .MaximumLength(100)
                    .NotNull()
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));

            }).Otherwise(() => {

                // Duplicate branch: it is only reached with a non-blank number, so NotNull and
                // NotEmpty pass and MaximumLength(0) always fails, emitting the already-used
                // message attached to that check.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(0)
                    .WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label"))
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));

            });

            // Whole-model rule: a document number starting with an asterisk is allowed only for
            // the division transaction type. For example, *12 with
            // DivisionHelper.DivisionTransactionTypeId passes, *12 with any other type id adds the
            // incompatible-number failure, and a number without a leading asterisk is never
            // checked.
            RuleFor(productTransactionModel => productTransactionModel)
                .Custom((productTransactionModel, context) => {

                    // The emptiness test must come before First(), which throws on an empty
                    // sequence.
                    if (productTransactionModel != null
                        && !string.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber)
                        && productTransactionModel.Entity.DocumentNumber.First() == '*'
                        && productTransactionModel.Entity.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId) {

                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IncompatibleTransactionTypeDocumentNumber.Label"));
                    }
                });

            RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentDate)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

            // The destination deposit is required for every transaction; the deposit account-type
            // block below checks it again against the source deposit.
            RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));

            // Each of these account-type conditions reloads the transaction type with
            // AsNoTracking. When TransactionTypeId matches no row, the condition is false and
            // the TransactionTypeId rule above reports the missing type.
            When(productTransactionModel => {
                using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var _transactionType = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault();

                return _transactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");
            }, () => {

                // For a supplier account type, the supplier must be set and non-zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            }).Otherwise(() => {

                // Other account types accept a null supplier, since NotEqual passes on null, but
                // an explicit 0 is still rejected.
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            });

            When(productTransactionModel => {
                using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var _transactionType = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault();

                return _transactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");
            }, () => {

                // For a customer account type, the customer must be set and non-zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

            }).Otherwise(() => {

                // Other account types accept a null customer but reject 0.
                RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

            });

            When(productTransactionModel => {
                using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var _transactionType = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault();

                return _transactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");
            }, () => {

                // For a machine account type, the machine must be set and non-zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));

            }).Otherwise(() => {

                // Other account types accept a null machine but reject 0.
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));

            });

            When(productTransactionModel => {
                using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                var _transactionType = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault();

                return _transactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");
            }, () => {

                // Deposit account type, a move between deposits: the source deposit is required
                // and must differ from the destination DepositId. For example, DepositId 3 with
                // HolderDepositId 3 fails here, while HolderDepositId 4 passes.
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
                    .NotNull()
                    .NotEqual(0)
                    .NotEqual(productTransactionModel => productTransactionModel.Entity.DepositId)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));

                // Mirrors the check from the destination side, so when the two deposits are equal
                // both fields show the failure. A null source maps to 0, which NotEqual(0) above
                // already excludes, so that case cannot produce a second failure.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
                    .NotNull()
                    .NotEqual(0) // When passing through here, resets this rule's state. Added for validation to work properly on the EditGrid.
                    .NotEqual(productTransactionModel => productTransactionModel.Entity.HolderDepositId ?? 0) // When passing through here, resets this rule's state. Added for validation to work properly on the EditGrid.
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));

            }).Otherwise(() => {

                // Other account types may leave the source deposit empty, but not set it to 0.
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));

            });

            // True only for a non-deposit account type whose treatment is inbound or outbound, so
            // transformations and deposit-to-deposit moves skip the commercial fields below. If
            // the type row is missing, both ids are null and the treatment comparisons are false,
            // so the condition is false.
            When(productTransactionModel => {
                using ERP.Database.ErpDatabaseContainer _context = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // The type row is read twice, once per column, each read with its own query on
                // this context.
                var _transactionTypeTreatmentId = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault()?.TreatmentId;

                var _transactionTypeAccountTypeId = _context.TransactionTypes
                                               .Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).AsNoTracking()
                                               .FirstOrDefault()?.AccountTypeId;

                return _transactionTypeAccountTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit")
                       && (_transactionTypeTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound")
                       || _transactionTypeTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"));
            }, () => {

                // Inbound and outbound commercial transactions must carry state, carriage type,
                // transport type, deadline, payment method and currency, each set and non-zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.TransportTypeId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
            });

            // From here the rules apply to every transaction: optional references may be null, but
            // 0 is rejected as an id. Several of them repeat fields that the block above makes
            // required, so those fields keep the zero check when that block's condition is false.
            RuleFor(productTransactionModel => productTransactionModel.Entity.PlantId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Plant.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.DestinationId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.InvoiceCustomerId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.TransportTypeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));

            // ScalePrecision(4, 7) allows at most 4 decimals and 7 digits overall, leaving 3
            // before the point: 12.5 and 999.9999 pass, while 1000 and 0.12345 fail.
            RuleFor(productTransactionModel => productTransactionModel.Entity.Discount1)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

            // Same limits as Discount1 and the same label, so a failure on either discount reads
            // alike.
            RuleFor(productTransactionModel => productTransactionModel.Entity.Discount2)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.CarrierId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.SubCarrierId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));

            // The exchange rate allows up to 15 decimals and, since 25 minus 15 is 10, up to 10
            // digits before the point.
            RuleFor(productTransactionModel => productTransactionModel.Entity.ExchangeRateValue)
                .ScalePrecision(15, 25)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.SalesAgentId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"));

            // Repeats the zero check on the source deposit, so it also applies to deposit account
            // types, whose block adds the required and different-from-destination rules on top.
            RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.TripId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Delivery.Properties.LinkedTrip.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.AppearanceId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Appearance.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.LinkedProductTransactionId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.UserId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));

            // A null plate passes MaximumLength; only text longer than 20 characters fails.
            RuleFor(productTransactionModel => productTransactionModel.Entity.LicensePlate)
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"));

        }
    }
}
