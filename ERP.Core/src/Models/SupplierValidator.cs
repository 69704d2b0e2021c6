/*
 * Defines the FluentValidation rules a supplier model must pass before it is accepted. All rules
 * are registered once in the constructor, and FluentValidation then runs them against the model's
 * Entity each time the validator is invoked. Two groups depend on runtime checks: the phone and
 * email rules switch on CustomizedCode.IsPapeleraALLALIN(), and the Code rule switches on whether
 * ExistSupplierCounterModel finds a counter model in the selected database. Display names come
 * from App.Resources and are looked up when the validator is constructed, not on each validation.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
	public class SupplierValidator : AbstractValidator<BaseModel<Supplier, IGenericTable<ITableField>>>
	{
		public SupplierValidator()
		{
			// The predicate ignores the model being validated, so which branch applies depends
			// only on CustomizedCode.IsPapeleraALLALIN() at the moment of each validation. In that
			// mode phone and email are mandatory; otherwise they may be null or empty and only
			// their lengths are checked.
			When(supplier => CustomizedCode.IsPapeleraALLALIN(), () =>
			{
				RuleFor(supplierModel => supplierModel.Entity.PhoneNumber).NotNull().NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));
				RuleFor(supplierModel => supplierModel.Entity.Email).NotNull().NotEmpty().MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));
			}).Otherwise(() =>
			{
				RuleFor(supplierModel => supplierModel.Entity.PhoneNumber).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));
				RuleFor(supplierModel => supplierModel.Entity.Email).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));
			});

			// These unconditional rules apply on top of whichever branch above ran, so a value
			// must pass both limits: an email longer than 50 characters fails here even where the
			// branch above allows 100.
			RuleFor(supplierModel => supplierModel.Entity.PhoneNumber).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Email).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));

			// Opens its own ErpDatabaseContainer on the selected connection string and disposes it
			// when the check returns. The model must be a SupplierModel, because the as cast gives
			// null otherwise. When a counter model exists, Code may be left empty and only its
			// length is limited.
			When(supplierModel =>
			{
				using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return (supplierModel as SupplierModel).ExistSupplierCounterModel(databaseContainer);
				}
			}, () =>
			{
				RuleFor(supplierModel => supplierModel.Entity.Code).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
			});

			// This is the negation of the check above, so exactly one of the two Code rules
			// applies. The query runs again here, so each validation opens two database
			// containers. Without a counter model, Code must be supplied.
			When(supplierModel =>
			{
				using (var databaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					return !(supplierModel as SupplierModel).ExistSupplierCounterModel(databaseContainer);
				}
			}, () =>
			{
				RuleFor(supplierModel => supplierModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
			});


			// Cross-field rule: a supplier needs at least one of FiscalCode or VatNumber. For
			// example, an empty FiscalCode with a null VatNumber adds the failure, while filling
			// either one passes. The message falls back to an empty string when the resource is
			// null.
			RuleFor(supplierModel => supplierModel.Entity).Custom((supplierModel, context) =>
			{
				if (string.IsNullOrEmpty(supplierModel.FiscalCode) && string.IsNullOrEmpty(supplierModel.VatNumber))
				{
					context.AddFailure(Resources.Customers_WarningValidators_FiscalCodeVatNumber_Label ?? "");
				}
			});

			// FluentValidation's length checks let null through, so optional strings like this one
			// only have their upper bound enforced.
			RuleFor(supplierModel => supplierModel.Entity.DrCorrCode).MaximumLength(6).WithName(App.Resources.GetByKey("Entities.Default.Properties.DrCorrCode.Label"));
			RuleFor(supplierModel => supplierModel.Entity.ExternalCode).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
			// NotEmpty rejects null, empty and whitespace-only names, making Name1 the required
			// business name.
			RuleFor(supplierModel => supplierModel.Entity.Name1).NotEmpty().MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.BusinessName.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Name2).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Name3).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName2.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Cap).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Address).MaximumLength(300).WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
			// NotNull plus NotEqual(0) makes a lookup id mandatory: null fails the first check and
			// 0 fails the second, so only a real id such as 3 passes.
			RuleFor(supplierModel => supplierModel.Entity.TransportTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));
			RuleFor(supplierModel => supplierModel.Entity.VatNumber).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"));
			RuleFor(supplierModel => supplierModel.Entity.FiscalCode).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"));
			RuleFor(supplierModel => supplierModel.Entity.FaxNumber).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Customer.Properties.FaxNumber.Label"));
			// With NotEqual(0) alone the id stays optional: null passes, but an explicit 0 is
			// rejected.
			RuleFor(supplierModel => supplierModel.Entity.StatisticalGroupId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"));
			// ScalePrecision(4, 7) allows at most 4 decimals and 7 digits in all, leaving 3 before
			// the point: 12.5 and 999.9999 pass, while 1000 fails.
			RuleFor(supplierModel => supplierModel.Entity.Discount1).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Discount2).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
			RuleFor(supplierModel => supplierModel.Entity.SalesAgentId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"));
			// CityId also rejects -1, in addition to null and 0.
			RuleFor(supplierModel => supplierModel.Entity.CityId).NotNull().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));
			RuleFor(supplierModel => supplierModel.Entity.PaymentMethodId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));
			RuleFor(supplierModel => supplierModel.Entity.CarriageTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));
			RuleFor(supplierModel => supplierModel.Entity.CurrencyId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
			// The literal name appears in messages as is, without a lookup through App.Resources.
			RuleFor(supplierModel => supplierModel.Entity.PalletServiceId).NotEqual(0).WithName("PalletServiceId");
			RuleFor(supplierModel => supplierModel.Entity.BankId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Bank.Properties.AccountNumber.Label"));
			RuleFor(supplierModel => supplierModel.Entity.DeadlineId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));
			RuleFor(supplierModel => supplierModel.Entity.VatId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.VatPercentage.Label"));
			RuleFor(supplierModel => supplierModel.Entity.LanguageId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Language.Label"));
			RuleFor(supplierModel => supplierModel.Entity.DeliveryDateTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Supplier.Properties.DeliveryDateType.Label"));
			RuleFor(supplierModel => supplierModel.Entity.AccountingAccount).MaximumLength(10).WithName(App.Resources.GetByKey("Entities.Supplier.AccountingAccount.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Iban).MaximumLength(34).WithName(App.Resources.GetByKey("Entities.Bank.Properties.Iban.Label"));
			RuleFor(supplierModel => supplierModel.Entity.SwiftCode).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Supplier.SwiftCode.Label"));
			RuleFor(supplierModel => supplierModel.Entity.OriginIvaId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Supplier.OriginIvas.Label"));
			// ScalePrecision(7, 10) leaves 3 integer digits and 7 decimals, so 45.1234567 and
			// -179.9999999 pass.
			RuleFor(supplierModel => supplierModel.Entity.Latitude).ScalePrecision(7, 10).WithName(App.Resources.GetByKey("Entities.Supplier.Latitude.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Longitude).ScalePrecision(7, 10).WithName(App.Resources.GetByKey("Entities.Supplier.Longitude.Label"));
			RuleFor(supplierModel => supplierModel.Entity.SupplierTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Supplier.SupplierTypes.Label"));
			RuleFor(supplierModel => supplierModel.Entity.Irpf).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Supplier.Irpf.Label"));
			// Both IRPF keys are limited to a single character; null or empty passes.
			RuleFor(supplierModel => supplierModel.Entity.IrpfKey).MaximumLength(1).WithName(App.Resources.GetByKey("Entities.Supplier.IrpfKey.Label"));
			RuleFor(supplierModel => supplierModel.Entity.IrpfSubKey).MaximumLength(1).WithName(App.Resources.GetByKey("Entities.Supplier.IrpfSubKey.Label"));
			RuleFor(supplierModel => supplierModel.Entity.AccountingCounterpart).MaximumLength(10).WithName(App.Resources.GetByKey("Entities.Supplier.AccountingCounterpart.Label"));
			// ScalePrecision(4, 15) permits up to 11 integer digits with 4 decimals, for example
			// 12345678901.1234.
			RuleFor(customerModel => customerModel.Entity.AccountingRisk).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Customer.Properties.AccountingRisk.Label"));
			RuleFor(customerModel => customerModel.Entity.ExpiredAccountingRisk).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExpiredAccountingRisk.Label"));
			RuleFor(customerModel => customerModel.Entity.AdvanceAccountingRisk).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Customer.Properties.AdvanceAccountingRisk.Label"));
		}
	}
}
