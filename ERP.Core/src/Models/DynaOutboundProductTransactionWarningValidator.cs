/*
 * Builds FluentValidation rules for product transaction models and reports problems through
 * validation failures. The rules cover several checks: the transport date window on new entities,
 * missing pallet movements, gaps in today's outbound document numbering, a carrier whose vehicle
 * type differs from the destination's or customer's, blocked customers, and fields needed when the
 * Deca law option is on. Rules that need outbound-specific data cast the model to
 * DynaOutboundProductTransactionModel. The database-backed rules open their own
 * ErpDatabaseContainer for each validation and dispose of it when done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using DynaConnect.DynapackIO;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Core.Models
{
	public class DynaOutboundProductTransactionWarningValidator : AbstractValidator<ERP.Domain.BaseModel<ERP.Database.ProductTransaction, ERP.Database.IGenericTable<ERP.Database.ITableField>>>
	{
		/// <summary>
		/// Registers every rule in the constructor. The first rule applies only to new entities
		/// and, through WithSeverity, reports a transport date before today or more than 31 days
		/// ahead as a warning.
		/// </summary>
		public DynaOutboundProductTransactionWarningValidator()
		{
			//VALIDAZIONI PER LE USCITE VERSO GLI UTENTI FINALI
			When(productTransactionModel => productTransactionModel.Entity.IsNew, () =>
			{
				//controlli upper & lower bound:
				RuleFor(model => model.Entity.TransportDateTime)
					.GreaterThanOrEqualTo(DateTime.Today)
					.LessThanOrEqualTo(DateTime.Today.AddDays(31))
					.WithSeverity(Severity.Warning)
					.WithName(Resources.Entities_ProductTransaction_Properties_TransportDate_Label);
			});

			// The as cast yields null for models that are not outbound models, so the custom rule
			// below exits at once for them.
			RuleFor(productTransactionModel => (productTransactionModel as DynaOutboundProductTransactionModel))
				.Custom((productTransactionModel, context) =>
				{
					if (productTransactionModel == null)
					{
						return;
					}

					// The pallet check runs only when the transaction type has a loaded entity
					// whose ShouldWarnMissingPalletMovements flag is set.
					if (productTransactionModel.TransactionTypeModel?.Entity != null && productTransactionModel.TransactionTypeModel.Entity.ShouldWarnMissingPalletMovements)
					{
						int? palletServiceId;
						// For customer transactions, the destination's pallet service takes
						// priority over the customer's, and the result is 0 when neither has one.
						// For example, with no destination and a customer service of 5, the result
						// is 5.
						if (productTransactionModel.TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
						{
							palletServiceId = productTransactionModel.Destination?.PalletServiceId ?? productTransactionModel.Customer?.PalletServiceId ?? 0;

							// When a destination is set and its PalletServiceFallBacksToDefault
							// flag is true, the customer's service replaces the destination's
							// value.
							if (productTransactionModel.Entity.DestinationId != null)
							{
								if (productTransactionModel.Destination.PalletServiceFallBacksToDefault != null)
								{
									if (productTransactionModel.Destination.PalletServiceFallBacksToDefault.Value)
									{
										palletServiceId = productTransactionModel.Customer?.PalletServiceId ?? 0;
									}
								}
							}

							// A pallet service equal to PalletServicesLoss means no movement is
							// checked, so the rule ends without a failure.
							if (palletServiceId != 0 && palletServiceId == PalletMovementModel.PalletServicesLoss)
							{
								return;
							}
						}

						if (productTransactionModel.TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
						{
							// For supplier transactions, the plant's pallet service wins over the
							// supplier's, with the same 0 default.
							int palletServiceId2 = productTransactionModel.Plant?.PalletServiceId ?? productTransactionModel.Supplier?.PalletServiceId ?? 0;
							if (palletServiceId2 != 0 && palletServiceId2 == PalletMovementModel.PalletServicesLoss)
							{
								return;
							}
						}
						// Reports the failure when HasPalletMovements is false or when no row is
						// an active pallet movement. Suspended rows do not count.
						if (!productTransactionModel.HasPalletMovements
							|| !productTransactionModel.DynaOutboundProductTransactionRowModels
								.Any(x => x.Entity.IsPalletMovement && !x.Entity.IsSuspended))
						{
							context.AddFailure(Resources.Validator_ValidationWarnings_MissingPalletMovements_Text);
						}
					}
				});

			// Finds gaps in today's document numbers for the counter used by this outbound
			// transaction. Each missing number is reported on its own.
			RuleFor(productTransactionModel => productTransactionModel)
			.Custom((productTransactionModel, context) =>
			{
				try
				{
					// Only documents dated today are checked, because every query below filters on
					// today's date.
					if (productTransactionModel.Entity.DocumentDate.Date != DateTime.Today)
					{
						return;
					}
					using (ErpDatabaseContainer viewContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
					{
						// The counter is resolved from the model's table and the current session
						// user, and the outbound model then derives its own counter from it.
						using (CounterModel transactionTypeCounter = ViewModels.CountersViewModel.GetCounter(productTransactionModel.Table.Id
							, SessionHandler.GetUser(),
							viewContext))
						{
							using (var counterModel = (productTransactionModel as DynaOutboundProductTransactionModel).GetCounterModel(transactionTypeCounter, viewContext))
							{
								if (counterModel == null)
								{
									return;
								}

								DateTime today = DateTime.Today;
								// A null prefix or suffix becomes an empty string, so the string
								// building below never inserts null.
								string prefix = string.IsNullOrEmpty(counterModel.Entity.Prefix) ? string.Empty : counterModel.Entity.Prefix;
								string suffix = string.IsNullOrEmpty(counterModel.Entity.Suffix) ? string.Empty : counterModel.Entity.Suffix;
								// This existence check avoids loading the number lists when today
								// has no matching outbound transactions.
								if (viewContext.ProductTransactions.Any(x =>
									DbFunctions.TruncateTime(x.DocumentDate) == today
									&& !x.IsDeleted
									&& x.DocumentNumber != "#######"
									&& x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
									&& (x.TransactionTypeId == productTransactionModel.Entity.TransactionTypeId	|| x.DocumentNumberCounterId == counterModel.Entity.Id)))
								{
									// Collects numbers issued today through this counter, still in
									// their formatted form with prefix, padding and suffix.
									List<string> documentNumbers = viewContext.ProductTransactions
										.Where(x => DbFunctions.TruncateTime(x.DocumentDate) == today
										&& !x.IsDeleted
										&& x.DocumentNumber != "#######"
										&& x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
										&& x.DocumentNumberCounterId == counterModel.Entity.Id)
										.Select(X => X.DocumentNumber)
										.ToList();
									// This is the same list reference, but the Select calls below
									// replace it with new lists, so documentNumbers keeps the
									// formatted values used in the Contains check.
									List<string> usedDocumentNumber = documentNumbers;

									// Collects today's numbers whose transaction type uses this
									// counter but that have no DocumentNumberCounterId recorded.
									// These also count as taken.
									List<string> preparedDocumentNumbers = viewContext.ProductTransactions
										.Where(x => DbFunctions.TruncateTime(x.DocumentDate) == today
										&& !x.IsDeleted
										&& x.DocumentNumber != "#######"
										&& x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
										&& x.TransactionType.CounterId == counterModel.Entity.Id
										&& x.DocumentNumberCounterId == null)
										.Select(x => x.DocumentNumber).ToList();
									// Strips the prefix and then the suffix before parsing. For
									// example, with prefix "A" and suffix "/B", "A0012/B" becomes
									// "0012" and parses to 12.
									if (!string.IsNullOrEmpty(prefix))
									{
										usedDocumentNumber = usedDocumentNumber.Select(x => x.Replace(prefix, "")).ToList();
									}
									if (!string.IsNullOrEmpty(suffix))
									{
										usedDocumentNumber = usedDocumentNumber.Select(x => x.Replace(suffix, "")).ToList();
									}
									List<int> usedDocumentNumbers = usedDocumentNumber.Select(x => int.Parse(x)).ToList();
									// DefaultIfEmpty(0) makes both bounds 0 when no numbers were
									// found, so the loop below does not run.
									int? minNumb = usedDocumentNumbers.DefaultIfEmpty(0).Min();
									int? maxNumb = usedDocumentNumbers.DefaultIfEmpty(0).Max();

									// Caps the scanned range at 100 numbers. For example, a
									// minimum of 5 and a maximum of 300 gives a scan of 5 through
									// 104.
									if (maxNumb > minNumb + 100)
									{
										maxNumb = minNumb + 100;
									}

									// The maximum itself is excluded because it is a number
									// already in use. The minimum is also in use, so it never
									// matches as missing.
									for (int number = minNumb.Value; number < maxNumb; number++)
									{

										// Rebuilds the formatted number with the counter's padding
										// width and character, using '0' when none is set. For
										// example, padding 4 turns 12 into "0012", which becomes
										// "A0012/B" with the prefix and suffix.
										string numberString = number.ToString().PadLeft(counterModel.Entity.Padding.GetValueOrDefault(), string.IsNullOrEmpty(counterModel.Entity.PaddingChar) ? '0' : counterModel.Entity.PaddingChar[0]);
										string candidateDocumentNumber = $"{prefix}{numberString}{suffix}";
										//check if exists in db
										if (!documentNumbers.Contains(candidateDocumentNumber))
										{
											if (!preparedDocumentNumbers.Contains(candidateDocumentNumber))
											{
												// The candidate is not reported when it is the
												// number already held by the new document being
												// validated.
												if (!productTransactionModel.Entity.IsNew
													||
													productTransactionModel.Entity.DocumentNumber == "#######"
													|| productTransactionModel.Entity.DocumentNumber != candidateDocumentNumber)
												{
													context.AddFailure($"DDT N° {candidateDocumentNumber} {Resources.Default_Messages_Missing_Label}");
												}
											}
										}
									}
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
				}
			});

			#region Customer Validation

			// Compares the carrier's vehicle type with the one required by the destination or,
			// failing that, by the customer. The check is skipped when no customer or destination
			// is set, or when no carrier is set.
			RuleFor(productTransactionModel => productTransactionModel)
				.Custom((productTransactionModel, context) =>
				{
					if (!productTransactionModel.Entity.CustomerId.IsNullOrZero() || !productTransactionModel.Entity.DestinationId.IsNullOrZero())
					{
						if (productTransactionModel.Entity.CarrierId.IsNullOrZero())
						{
							return;
						}
						bool BlockShippingIfVehicleTypeIsDifferentFromDestination =
							AppSettings.GetValue<bool>("Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination");
						// When the BlockShippingIfVehicleTypeIsDifferentFromDestination setting is
						// true, this rule adds nothing.
						if (BlockShippingIfVehicleTypeIsDifferentFromDestination)
						{
							return;
						}
						using (ErpDatabaseContainer viewContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							int? carrierVehicleTypeId = 
							viewContext.Carriers.Where(x => x.Id == productTransactionModel.Entity.CarrierId)
							.Select(x => x.VehicleTypeId)
							.First();

							// A destination with a vehicle type takes precedence. The return after
							// the comparison keeps the customer from also being checked.
							if (!productTransactionModel.Entity.DestinationId.IsNullOrZero())
							{
								Destination destination = viewContext.Destinations
								.Where(x => x.Id == productTransactionModel.Entity.DestinationId).First();
								if (!destination.VehicleTypeId.IsNullOrZero())
								{
									if (destination.VehicleTypeId != carrierVehicleTypeId)
									{
										context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromDestination_Label);
									}
									return;
								}
							}
							// The customer's vehicle type is reached only when there is no
							// destination or the destination sets no vehicle type.
							if (!productTransactionModel.Entity.CustomerId.IsNullOrZero())
							{
								Customer customer = viewContext.Customers
								.Where(x => x.Id == productTransactionModel.Entity.CustomerId).First();
								if (!customer.VehicleTypeId.IsNullOrZero())
								{
									if (customer.VehicleTypeId != carrierVehicleTypeId)
									{
										context.AddFailure(Resources.Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromCustomer_Label);
									}
								}
							}
						}

					}
				});

			// The cast yields null for other model types, and the condition is then false, as
			// it is when no transaction type is set.
			When(productTransactionModel => (productTransactionModel as DynaOutboundProductTransactionModel)?.TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId, () =>
			{

				//Controlli per intestatario cliente:
				RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
					.Custom((customerId, context) =>
					{
						using (ErpDatabaseContainer viewContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
						{
							// Only customers with the risk-blocking bypass active are loaded. Any
							// other customer yields null, and this rule adds no failure for it.
							Customer customer = viewContext.Customers.Where(x => x.Id == customerId && x.IsRiskBlockingsBypassActive).FirstOrDefault();
							if (customer != null)
							{
								//Se c'è bypass:
								//Controllo se l'utente ha bloccato manualmente:
								if (customer.IsBlockIdManual)
								{
									// A manual block is reported whatever BlockId holds, and
									// returning here prevents a second identical failure.
									context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
									return;
								}
								//Controllo se risulta bloccato.
								if (!customer.BlockId.IsNullOrZero())
								{
									// Of the block kinds, only BlockedId and ShippingsBlockId
									// produce the blocked-customer failure.
									if (customer.BlockId == CustomerModel.BlockedId || customer.BlockId == CustomerModel.ShippingsBlockId)
									{
										context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
									}
								}

							}
						}
					});
			});
			#endregion

			// These rules apply only while the Deca law option is enabled. Each missing item adds
			// its own failure, so several can appear together.
			When(model => DynapackIOManager.IsDecaLawEnabled, () =>
			{
				RuleFor(productTransactionModel => productTransactionModel).Custom((model, context) =>
				{
					var modelOutbound = model as DynaOutboundProductTransactionModel;
					// The carrier name and VAT number may come from either the carrier or the
					// supplier carrier. A failure is added only when both sources are empty.
					if (String.IsNullOrEmpty(modelOutbound.Carrier?.Description))
					{
						if (String.IsNullOrEmpty(modelOutbound.SupplierCarrier?.Name1))
						{
							context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingCarrierName);
						}
					}
					if (String.IsNullOrEmpty(modelOutbound.Carrier?.VatNumber))
					{
						if (String.IsNullOrEmpty(modelOutbound.SupplierCarrier?.VatNumber))
						{
							context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingCarrierVatnumber);
						}
					}
					if (String.IsNullOrEmpty(modelOutbound.Deposit?.Address))
					{
						context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingDepositAddress);
					}
					// The holder destination address is read like a plain string property, and an
					// empty value adds the missing-address failure.
					if (String.IsNullOrEmpty(modelOutbound.HolderDestinationPointAddressAsync))
					{
						context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingHolderDestinationAddress);
					}
					if (String.IsNullOrEmpty(modelOutbound.Appearance?.Description))
					{
						context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingAppearanceDescription);
					}
					if (String.IsNullOrEmpty(modelOutbound.LicensePlate))
					{
						context.AddFailure(Resources.Entities_ProductTransaction_Deca_MissingLicensePlate);
					}

				});
			});
		}
	}
}
