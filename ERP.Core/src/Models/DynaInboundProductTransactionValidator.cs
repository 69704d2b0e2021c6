/*
 * Validates an inbound product transaction model with FluentValidation, declaring all of its rules
 * in the constructor. Most rules check single foreign-key fields: some are required outright, some
 * only for one account type of the chosen transaction type, and the rest only reject zero while
 * letting null through. Custom rules handle cross-field checks such as issue date against document
 * date and origin deposit against destination deposit. Two rules open their own database context
 * on every validation run: one looks for a duplicate document number in the same year, the other
 * reads the transaction type and the origin deposit. Many conditions cast the model to
 * DynaInboundProductTransactionModel to read TransactionTypeModel and IsSuspended.
 */
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
	public class DynaInboundProductTransactionValidator : AbstractValidator<ERP.Domain.BaseModel<ERP.Database.ProductTransaction, ERP.Database.IGenericTable<ERP.Database.ITableField>>>
	{
		/// <summary>
		/// The When predicates are lambdas, so they run on each validation rather than once here,
		/// and static flags such as HasSeries are read at validation time.
		/// </summary>
		public DynaInboundProductTransactionValidator()
		{
			// A transaction type is always required: null fails NotNull and zero, the unselected
			// value, fails NotEqual.
			RuleFor(productTransactionModel =>
				productTransactionModel.Entity.TransactionTypeId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label")));

			// SeriesId is checked only while the application has series enabled; otherwise any
			// value passes.
			When(
				purchaseOrderModel => ERP.Domain.Helpers.SeriesHelpers.HasSeries,
				() =>
				{
					RuleFor(purchaseOrderModel =>
						purchaseOrderModel.Entity.SeriesId)
						.NotNull()
						.NotEqual(default(int))
						.WithName(ERP.Core.Properties.Resources.Entities_Default_Properties_Series_Label);
				}
			);

			RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
			{
				if (productTransactionModel != null)
				{
					// A document number starting with '*' is accepted only for the division
					// transaction type, e.g. "*12" on any other type adds this failure, while "12"
					// passes whatever the type.
					if (!String.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber) && productTransactionModel.Entity.DocumentNumber.First() == '*' && productTransactionModel.Entity.TransactionTypeId != Core.Helpers.DivisionHelper.DivisionTransactionTypeId)
					{
						context.AddFailure((ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.IncompatibleTransactionTypeDocumentNumber.Label")));
					}
				}
			});

			// The predicate returns true when the number is free, which selects the ordinary
			// rules; false means a clash was found and selects the Otherwise branch. Blank numbers
			// and the "#######" literal skip the database lookup and count as free.
			When(
				productTransactionModel =>
				{
					if (!String.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber) && !String.IsNullOrWhiteSpace(productTransactionModel.Entity.DocumentNumber) && productTransactionModel.Entity.DocumentNumber != "#######")
					{
						using (var databaseContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							// Candidate clashes are non-deleted rows with the same number, the
							// same DocumentDate year and an inbound-treatment type, so "A1" dated
							// 2023 does not clash with "A1" dated 2024.
							var productTransactionsList = databaseContext.ProductTransactions.Where(x => x.IsDeleted == false && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year && x.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);

							// An unknown TransactionTypeId, e.g. zero before a type is chosen, filters by
							// neither customer nor supplier.
							var transactionType = databaseContext.TransactionTypes.Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).FirstOrDefault();

							// Verificar se já existem encomendas/entradas-saidas(fornecedores, clientes) no transactionList
							if (transactionType?.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
							{
								// For customer-type transactions a number only clashes within the
								// same customer, and likewise for supplier types below, so two
								// suppliers can each use "A1".
								productTransactionsList = productTransactionsList.Where(x => x.CustomerId == productTransactionModel.Entity.CustomerId);
							}
							if (transactionType?.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
							{
								productTransactionsList = productTransactionsList.Where(x => x.SupplierId == productTransactionModel.Entity.SupplierId);
							}

							// When editing, the row itself and any row linked to it are dropped,
							// e.g. editing Id 10 ignores Id 10 and a row whose
							// LinkedProductTransactionId is 10 that shares its number.
							if (!productTransactionModel.Entity.IsNew)
							{
								productTransactionsList = productTransactionsList.Where(x => x.Id != productTransactionModel.Entity.Id);
								productTransactionsList = productTransactionsList.Where(x => (x.LinkedProductTransactionId == null) || (x.LinkedProductTransactionId != null && x.LinkedProductTransactionId != productTransactionModel.Entity.Id));
							}

							// The row this transaction links to may also share its number without
							// counting as a clash.
							if (!productTransactionModel.Entity.LinkedProductTransactionId.IsNullOrZero())
							{
								productTransactionsList = productTransactionsList.Where(x => x.Id != productTransactionModel.Entity.LinkedProductTransactionId);
							}

							// Any() runs as a single database query; AsNoTracking keeps these rows
							// out of the short-lived context's change tracker.
							return !productTransactionsList.AsNoTracking().Any();
						}
					}

					return true;
				}, () =>
				{
					// In the free-number branch a whitespace-only number still fails NotEmpty, and
					// lengths above 100 fail.
					RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
						.MaximumLength(100)
						.NotNull()
						.NotEmpty()
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")));
				})
				.Otherwise(() =>
				{
					// Here the number is known to be non-empty, so NotNull and NotEmpty pass and
					// MaximumLength(0) is the check that fails; WithMessage attaches the
					// already-used text to that failure.
					RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
						.NotNull()
						.NotEmpty()
						.MaximumLength(0)
						.WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label"))
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")));
				})
			;

			// These account-type branches cast the model to DynaInboundProductTransactionModel and
			// read TransactionTypeModel.Entity; with no transaction type chosen none of them applies.
			When(
				productTransactionModel => productTransactionModel != null && (productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId, () =>
				{
					// Supplier-type transactions require a supplier; for other types a supplier
					// may be null, but zero is still rejected.
					RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
					.NotNull()
					.NotEqual(default(int))
					.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label")));
				})
				.Otherwise(() =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
						.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label")));
				})
			;

			// The same pattern applies to customers: required for customer types, otherwise only a
			// zero value is rejected.
			When(
				productTransactionModel => productTransactionModel != null && (productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId, () =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
						.NotNull()
						.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")));
				})
				.Otherwise(() =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
					.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")));
				})
			;

			// Deposit-type transactions move stock between deposits, so both the origin
			// (HolderDepositId) and destination (DepositId) are required; other types only reject
			// a zero origin.
			When(
				productTransactionModel => productTransactionModel != null && (productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId, () =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
						.NotNull()
						.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.OriginDeposit.Label")));

					RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
						.NotNull()
						.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label")));
				})
				.Otherwise(() =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
						.NotEqual(default(int))
						.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.OriginDeposit.Label")));
				})
			;

			// For deposit types the origin and destination must differ, e.g. HolderDepositId 3 and
			// DepositId 3 fails; the check is skipped while DepositId is still zero.
			RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
			{
				if (productTransactionModel != null)
				{
					var transactionTypeId = productTransactionModel.Entity.TransactionTypeId;

					if ((productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
					{
						if (productTransactionModel.Entity.DepositId != default(int))
						{
							if (productTransactionModel.Entity.HolderDepositId == productTransactionModel.Entity.DepositId)
							{
								context.AddFailure((App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label")));
							}
						}
					}
				}
			});

			// This rule opens its own context and reads the transaction type from the database,
			// not from TransactionTypeModel. An unknown type id skips the rule; First() throws when
			// the holder deposit id has no non-deleted row.
			RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
			{
				using (var databaseContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					var transactionType = databaseContext.TransactionTypes.Where(x => x.Id == productTransactionModel.Entity.TransactionTypeId).FirstOrDefault();

					if (transactionType != null && transactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
					{
						if (!productTransactionModel.Entity.HolderDepositId.IsNullOrZero())
						{
							// First() runs only for a non-zero HolderDepositId; the local named
							// isDeleted holds the deposit's IsUdcHandled flag, and a true value
							// adds the failure.
							var isDeleted = databaseContext.Deposits.Where(x => x.IsDeleted == false && x.Id == productTransactionModel.Entity.HolderDepositId).First().IsUdcHandled;

							if (isDeleted)
							{
								context.AddFailure((App.Resources.GetByKey("Entities.ProductTransaction.Properties.HolderDeposit.NotUdcHandle.Label")));
							}
						}
					}
				}
			});

			// This applies only to supplier-type transactions whose type has the subcontractor
			// unload treatment; other supplier types skip both checks.
			RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
			{
				if ((productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
				{
					// Entity is non-null here, because the account-type comparison above is false
					// when Entity is null.
					var subcontractorId = (productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity.SubcontractorTreatmentId;

					if (subcontractorId.GetValueOrDefault() == DynaTransactionTypeModel.SubcontractorUnloadId)
					{
						// A null HolderDepositId reads as 0 through GetValueOrDefault, which never
						// equals a non-zero DepositId, so only two equal, set deposits fail.
						if (productTransactionModel.Entity.DepositId != default(int) && productTransactionModel.Entity.HolderDepositId.GetValueOrDefault() == productTransactionModel.Entity.DepositId)
						{
							context.AddFailure((App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label")));
						}

						// For a subcontractor unload, choosing a supplier requires an origin
						// deposit; e.g. SupplierId 5 with HolderDepositId null or 0 fails.
						if (!productTransactionModel.Entity.SupplierId.IsNullOrZero() && productTransactionModel.Entity.HolderDepositId.IsNullOrZero())
						{
							context.AddFailure(ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.MissingSubcontractorHolderDeposit.Label"));
						}
					}
				}
			});

			// An issue date on the same day as the document date passes; one earlier, e.g. issued
			// the 1st for a document dated the 2nd, fails.
			RuleFor(productTransactionModel => productTransactionModel).Custom((productTransactionModel, context) =>
			{
				if (productTransactionModel.Entity.IssueDate.HasValue && productTransactionModel.Entity.IssueDate < productTransactionModel.Entity.DocumentDate)
				{
					context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransactions.Add.IssueDate"));
				}
			});

			// The predicate already knows IssueDate is missing, so inside it NotNull always fails;
			// the effect is that a non-suspended transaction must carry an issue date, while a
			// suspended one may leave it empty.
			When(
				 productTransactionModel => !productTransactionModel.Entity.IssueDate.HasValue && !(productTransactionModel as DynaInboundProductTransactionModel).IsSuspended,
				() =>
				{
					RuleFor(productTransactionModel => productTransactionModel.Entity.IssueDate)
						.NotNull()
						.NotEmpty()
						.WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IssueDate.Label"));
				})
			;

			// Every type other than deposit, including no type chosen (a null AccountTypeId
			// differs from the deposit id), requires these commercial fields.
			When(productTransactionModel => (productTransactionModel as DynaInboundProductTransactionModel).TransactionTypeModel.Entity?.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId, () =>
			{
				RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label")));

				RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label")));

				RuleFor(productTransactionModel => productTransactionModel.Entity.TransportTypeId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label")));

				RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label")));

				RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label")));

				RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.Currency.Label")));
			});

			// An exchange rate is required only when the currency is set and differs from the
			// default currency; with no default currency loaded the rule is skipped.
			When(
				productTransactionModel => !productTransactionModel.Entity.CurrencyId.IsNullOrZero() && CurrencyModel.DefaultCurrency != null && productTransactionModel.Entity.CurrencyId != CurrencyModel.DefaultCurrency.Id,
				() =>
				{

					RuleFor(productTransactionModel => productTransactionModel.Entity.ExchangeRateValue)
						.NotNull()
						.NotEqual(default(decimal))
						.WithName((App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label")));


				}
			);

			// The rules from here apply to every transaction regardless of type; for nullable ids
			// NotEqual(default(int)) passes null and rejects only zero.
			RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentDate)
				.NotNull()
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label")));

			// The destination deposit is required for every type, not only for deposit transfers.
			RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
				.NotNull()
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.DepositLocation.Properties.Deposit.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.PlantId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Plant.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.DestinationId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.Destination.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.InvoiceCustomerId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.TransportTypeId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label")));

			// ScalePrecision(4, 7) allows at most 4 decimal places and 7 digits in total, so
			// 100.1234 passes while 1000.5 (8 digits) fails; with trailing zeros counted, 1.50000
			// fails on scale.
			RuleFor(productTransactionModel => productTransactionModel.Entity.Discount1)
				.ScalePrecision(4, 7, false)
				.WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

			RuleFor(productTransactionModel => productTransactionModel.Entity.Discount2)
				.ScalePrecision(4, 7, false)
				.WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

			RuleFor(productTransactionModel => productTransactionModel.Entity.CarrierId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.SubCarrierId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.Currency.Label")));

			// The exchange rate may have up to 15 decimal places and 25 digits in total, leaving
			// 10 digits before the decimal point.
			RuleFor(productTransactionModel => productTransactionModel.Entity.ExchangeRateValue)
				.ScalePrecision(15, 25, false)
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.SalesAgentId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.TripId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Delivery.Properties.LinkedTrip.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.AppearanceId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.Appearance.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.LinkedProductTransactionId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label")));

			RuleFor(productTransactionModel => productTransactionModel.Entity.UserId)
				.NotEqual(default(int))
				.WithName((App.Resources.GetByKey("Entities.Lock.Properties.User.Label")));

			// A null license plate passes MaximumLength; only plates longer than 20 characters
			// fail.
			RuleFor(productTransactionModel => productTransactionModel.Entity.LicensePlate)
				.MaximumLength(20)
				.WithName((App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label")));
		}
	}
}
