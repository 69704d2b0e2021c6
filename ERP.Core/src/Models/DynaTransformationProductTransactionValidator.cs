/*
 * Validates a transformation product transaction model before it is saved, using FluentValidation
 * rules over its entity, its transaction type and its rows. Header fields are checked first. Next
 * comes a database query that rejects a document number already used in the same year by another
 * undeleted transformation transaction. Then the supplier, machine and deposit fields are required
 * according to the transaction type's account type. Each row model is validated last, and its
 * errors are copied into this result under a row-number heading.
 */
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
    public class DynaTransformationProductTransactionValidator : AbstractValidator<BaseModel<ProductTransaction, IGenericTable<ITableField>>>
    {
        public DynaTransformationProductTransactionValidator()
        {
            // A transaction type id of null or 0 both count as missing.
            RuleFor(productTransactionModel => productTransactionModel.Entity.TransactionTypeId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"));

            // Returns true when the document number is free or when no duplicate check applies, so
            // the lenient branch runs; false selects the Otherwise branch that reports the number
            // as already used.
            When(productTransactionModel =>
            {
                // A blank, empty or whitespace number skips the query and returns true, as does
                // the literal placeholder; the NotEmpty rule in either branch then still reports a
                // missing number.
                if (productTransactionModel.Entity.DocumentNumber != "#######" && !string.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber) && !string.IsNullOrWhiteSpace(productTransactionModel.Entity.DocumentNumber))
                {
                    // A new context is opened on the selected connection string for each
                    // evaluation and disposed when the lambda returns.
                    using var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    // A duplicate is another, undeleted row with the same number in the same
                    // calendar year of DocumentDate, whose transaction type has the transformation
                    // treatment; the same number in another year is allowed.
                    var query = ctx.ProductTransactions.Where(x =>
                        (x.Id != productTransactionModel.Entity.Id) && !x.IsDeleted && (x.DocumentNumber == productTransactionModel.Entity.DocumentNumber)
                        && (x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year) && (x.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId));

                    if (!productTransactionModel.Entity.IsNew)
                    {
                        query = query.Where(x => x.Id != productTransactionModel.Entity.Id);
                    }

                    return !query.Any();
                }

                return true;
            }, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber).MaximumLength(100).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            }).Otherwise(() =>
            {
                // This branch only runs for a non-empty number that already exists, so NotNull and
                // NotEmpty pass and MaximumLength(0) always fails, producing the already-used
                // message attached by WithMessage.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber).NotNull().NotEmpty().MaximumLength(0).WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label"))
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });

            RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
            {
                // A document number starting with '*' is only accepted for the division
                // transaction type; for example "*12" on any other type adds a failure.
                if (productTransactionModel != null && !string.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber) && productTransactionModel.Entity.DocumentNumber.First() == '*' && productTransactionModel.Entity.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId)
                {
                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IncompatibleTransactionTypeDocumentNumber.Label"));
                }
            });

            RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentDate).NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));

            RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));

            // The model must be a DynaTransformationProductTransactionModel, because this cast
            // reads its TransactionTypeModel to choose which party field is required.
            When(productTransactionModel => ((DynaTransformationProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId).NotNull().NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
            }).Otherwise(() =>
            {
                // Outside the supplier account type, a supplier may be null, but an explicit 0 is
                // still rejected.
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
            });

            When(productTransactionModel => ((DynaTransformationProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.MachineAccountTypeId, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId).NotNull().NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));
            }).Otherwise(() =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.MachineId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));
            });

            When(productTransactionModel => ((DynaTransformationProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId, () =>
            {
                // For deposit account types the source deposit is required and must differ from
                // the destination deposit.
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId).NotNull().NotEqual(0).NotEqual(productTransactionModel => productTransactionModel.Entity.DepositId)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));

                // The null-coalescing to 0 keeps the comparison defined when no holder deposit is
                // set; NotEqual(0) already rejects that case separately.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId).NotNull().NotEqual(0).NotEqual(productTransactionModel => productTransactionModel.Entity.HolderDepositId ?? 0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));
            }).Otherwise(() =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));
            });

            RuleFor(productTransactionModel => productTransactionModel as DynaTransformationProductTransactionModel).Custom(
                (productTransactionModel, context) =>
                {
                    // Rows are validated in the order the model supplies them, so their failures
                    // keep that order in the result.
                    foreach (var dynaTransformationProductTransactionRowModel in productTransactionModel.DynaTransformationProductTransactionRowModelsToValidate)
                    {
                        var dynaTransformationProductTransactionRowModelIsInvalid = !dynaTransformationProductTransactionRowModel.Validate();
                        if (dynaTransformationProductTransactionRowModelIsInvalid)
                        {
                            // A heading with the row number padded to two digits, such as "07:"
                            // for row 7, comes before that row's messages.
                            context.AddFailure(dynaTransformationProductTransactionRowModel.Entity.RowNumber.ToString("00") + ":");

                            foreach (var validatorFailure in dynaTransformationProductTransactionRowModel.Errors)
                            {
                                // A null row error message is added as an empty string, so every
                                // row failure still yields an entry.
                                context.AddFailure(validatorFailure.ErrorMessage ?? "");
                            }
                        }

                        // Each row model is disposed after it is checked, whether or not it
                        // passed, so the rows cannot be used again after validation.
                        dynaTransformationProductTransactionRowModel.Dispose();
                    }
                });
        }
    }
}
