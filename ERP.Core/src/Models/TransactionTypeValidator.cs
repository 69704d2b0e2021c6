using System;
using ERP.Domain;
using ERP.Database;
using FluentValidation;

namespace ERP.Core.Models
{
    public class TransactionTypeValidator : AbstractValidator<BaseModel<TransactionType, IGenericTable<ITableField>>>
    {
        public TransactionTypeValidator()
        {
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.Code).NotEmpty().MaximumLength(5), $"{App.Resources.GetByKey(key: "Entities.Default.Properties.Code.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.Description).NotEmpty().MaximumLength(40), $"{App.Resources.GetByKey(key: "Entities.Default.Properties.Description.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.IsFiscalId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.IsFiscal.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.FiscalDescription).MaximumLength(40), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.FiscalDescription.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.TreatmentId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.Treatment.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.IsManagementId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.IsManagement.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.InvoicingId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.Invoicing.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.ReferenceId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.Reference.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.AccountTypeId).NotNull().NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.AccountType.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.ValueModeId).NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.ValueTypes.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.SubcontractorTreatmentId).NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.TransactionTypeSubcontractorTreatment.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.ThirdPartyTreatmentId).NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.TransactionTypeThirdPartyTreatment.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.CounterId).NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.ProductTransaction.Properties.DocumentNumberCounterId.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.CounterGroup).MaximumLength(20), $"{App.Resources.GetByKey(key: "Entities.TransactionType.Properties.CounterGroup.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.PdfTemplateId).NotEqual(0), $"{App.Resources.GetByKey(key: "Entities.PdfTemplate.Properties.Type.Label")}");
            DefaultValidatorOptions.WithName(RuleFor(transactionTypeModel => transactionTypeModel.Entity.ExternalCode).NotEmpty().MaximumLength(5), $"{App.Resources.GetByKey(key: "Entities.Default.Properties.ExternalCode.Label")}");
        }
    }
}
