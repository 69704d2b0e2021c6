/*
 * Lists the FluentValidation rules a transaction-type model's entity must meet: required codes and
 * descriptions with length caps, optional texts with caps only, and lookup ids that may not be 0.
 * Each rule's display name is a resource label fetched once, when the validator is constructed, so
 * later resource changes do not reach an existing instance.
 */
namespace ERP.Core.Models
{
    using Database;
    using Domain;
    using FluentValidation;

    /// <summary>The <see cref="DynaTransactionTypeValidator" /> class.</summary>
    public class DynaTransactionTypeValidator :
        AbstractValidator<BaseModel<TransactionType, IGenericTable<ITableField>>>
    {
        /// <summary>Initializes a new instance of the <see cref="DynaTransactionTypeValidator" /> class.</summary>
        public DynaTransactionTypeValidator()
        {
            // NotEmpty fails on null, empty or whitespace-only text, and MaximumLength counts
            // characters, so "AB" passes, "" fails and "ABCDEF" fails with six characters against
            // a cap of five.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.Code).NotEmpty().MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.Description).NotEmpty().MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // NotNull and NotEqual(0) together reject a missing id as well as 0; a null passes
            // NotEqual(0) on its own, so NotNull is what catches it, giving one failure rather
            // than two.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.IsFiscalId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.IsFiscal.Label"));
            // MaximumLength passes a null value, so FiscalDescription may be left out and only
            // over-long text, 41 characters or more, fails.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.FiscalDescription).MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.FiscalDescription.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.TreatmentId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.Treatment.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.IsManagementId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.IsManagement.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.InvoicingId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.Invoicing.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.ReferenceId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.Reference.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.AccountTypeId).NotNull().NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.AccountType.Label"));
            // From here the id rules lack NotNull, so where these properties allow null, a null
            // value passes and only an explicit 0 is rejected.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.ValueModeId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.ValueTypes.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.SubcontractorTreatmentId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.TransactionTypeSubcontractorTreatment.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.ThirdPartyTreatmentId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.TransactionTypeThirdPartyTreatment.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.CounterId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberCounterId.Label"));
            // CounterGroup is optional like FiscalDescription; only text over 20 characters fails.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.CounterGroup).MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.TransactionType.Properties.CounterGroup.Label"));
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.PdfTemplateId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.PdfTemplate.Properties.Type.Label"));
            // ExternalCode follows the same required, five-character rule as Code.
            this.RuleFor(transactionTypeModel => transactionTypeModel.Entity.ExternalCode).NotEmpty().MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
        }
    }
}
