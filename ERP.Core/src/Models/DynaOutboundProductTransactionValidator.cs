/*
 * Validates an outbound product transaction before it is saved, using FluentValidation rules built
 * once in the constructor and run against each model. The rules check required references,
 * document-number uniqueness, customer blocking, deposit pairs, carrier position and vehicle type,
 * and date order. Several rules open their own short-lived database container on the selected
 * connection string and query it at validation time, so results depend on current database
 * contents. Many conditions depend on the transaction type's account type; customer-specific
 * blocks switch on through CustomizedCode. Every failure is collected and reported together rather
 * than stopping at the first one.
 */
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Declared against the generic BaseModel, but most rules cast the instance to
    /// DynaOutboundProductTransactionModel. Passing any other BaseModel subtype makes those casts
    /// throw InvalidCastException during validation.
    /// </summary>
    public class DynaOutboundProductTransactionValidator : AbstractValidator<BaseModel<ProductTransaction, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Each RuleFor or When call registers a rule. The When and Otherwise predicates are
        /// lambdas, so they are evaluated again on every validation call, not when the constructor
        /// runs.
        /// </summary>
        public DynaOutboundProductTransactionValidator()
        {
            // NotNull together with NotEqual(0) rejects both an unset type and a zero id. The
            // display name comes from the resource lookup.
            RuleFor(productTransactionModel => productTransactionModel.Entity.TransactionTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"));

            // SeriesHelpers.HasSeries is read each time the model is validated. When it is false,
            // none of the series rules in this block apply.
            When(productTransactionModel => SeriesHelpers.HasSeries, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.SeriesId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(Properties.Resources.Entities_Default_Properties_Series_Label);

                // Cross-checks the chosen series against the customer's series list. The check
                // runs only when both a customer and a series are set, because either rule above
                // already reports a missing value.
                RuleFor(productTransactionModel => (DynaOutboundProductTransactionModel)productTransactionModel)
                    .Custom((productTransactionModel, context) =>
                    {
                        if (productTransactionModel.Entity.CustomerId != null)
                        {
                            // A series passes only if the customer has a non-deleted
                            // CustomerSeries entry with the same SeriesId. Deleted links are
                            // ignored, so a series whose link was deleted fails.
                            if (productTransactionModel.Entity.SeriesId != null && !productTransactionModel.Customer.CustomerSeries.Any(x => !x.IsDeleted && x.SeriesId == productTransactionModel.Entity.SeriesId))
                            {
                                context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text ?? "");
                            }
                        }
                    });
            });

            // The predicate returns false only when a duplicate number is found, which sends the
            // property to the Otherwise branch. It returns true when the number equals the literal
            // "#######", belongs to a transaction with an AuthorSupplierId, or is blank, so the
            // normal rules apply and a blank number then fails NotEmpty.
            When(productTransactionModel =>
            {
                if (productTransactionModel.Entity.DocumentNumber != "#######" && productTransactionModel.Entity.AuthorSupplierId == null && !string.IsNullOrWhiteSpace(productTransactionModel.Entity.DocumentNumber))
                {
                    // The container is disposed as soon as the predicate returns, so the query
                    // must finish inside the using block. Any() does this.
                    using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A duplicate is another non-deleted outbound-treatment transaction
                        // without an author supplier that has the same number in the same document
                        // year. For example, the same number reused in the following year is
                        // allowed.
                        var sameDocumentNumberTransactions = erpDatabaseContainer.ProductTransactions
                            .Where(x => x.Id != productTransactionModel.Entity.Id
                                && !x.IsDeleted
                                && x.DocumentNumber == productTransactionModel.Entity.DocumentNumber
                                && x.DocumentDate.Year == productTransactionModel.Entity.DocumentDate.Year
                                && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                                && x.AuthorSupplierId == null);

                        if (!productTransactionModel.Entity.IsNew)
                        {
                            sameDocumentNumberTransactions = sameDocumentNumberTransactions.Where(x => x.Id != productTransactionModel.Entity.Id);
                        }

                        // Returning true means no clash was found, so the ordinary length and
                        // presence rules apply.
                        return !sameDocumentNumberTransactions.Any();
                    }
                }

                return true;
            }, () =>
            {
                // A number that is not taken must be present and at most 100 characters long.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
                    .MaximumLength(100)
                    .NotNull()
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            }).Otherwise(() =>
            {
                // Reached only for a number already in use, which is non-empty at that point. It
                // passes NotNull and NotEmpty but always fails MaximumLength(0). WithMessage
                // attaches the "already used" text to that failing check.
                RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentNumber)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(0)
                    .WithMessage(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumberAlreadyUsed.Label"))
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"));
            });

            // When TransactionTypeModel.Entity is null, the lifted comparison is false, so the
            // Otherwise branch applies. The same holds for the other account-type checks below.
            When(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId, () =>
            {
                // Supplier account types require a supplier.
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));

            }).Otherwise(() =>
            {
                // For other account types the supplier stays optional, but if one is given it may
                // not be zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.SupplierId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"));
            });

            // Customer account types require a customer, and that customer must not be blocked.
            When(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

                // Looks up the customer by id. Customers with IsRiskBlockingsBypassActive set are
                // filtered out, so they are never reported as blocked. An id with no match adds no
                // failure here.
                RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
                    .Custom((customerId, context) =>
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var customer = erpDatabaseContainer.Customers.FirstOrDefault(x => x.Id == customerId && !x.IsRiskBlockingsBypassActive);
                            if (customer != null)
                            {
                                // A manual block always fails, whatever BlockId holds. Otherwise
                                // only the two BlockId values named on CustomerModel fail, and any
                                // other block value is accepted.
                                if (customer.IsBlockIdManual)
                                {
                                    context.AddFailure(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                }
                                else
                                {
                                    if (!customer.BlockId.IsNullOrZero() && ((customer.BlockId == CustomerModel.BlockedId) || (customer.BlockId == CustomerModel.ShippingsBlockId)))
                                    {
                                        context.AddFailure(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                    }
                                }
                            }
                        }
                    });
            }).Otherwise(() =>
            {
                // For non-customer account types the customer is optional but may not be zero.
                RuleFor(productTransactionModel => productTransactionModel.Entity.CustomerId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));
            });

            // Deposit account types need both a holder deposit and a source deposit.
            When(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DestinationDeposit.Label"));

                RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));
            }).Otherwise(() =>
            {
                // Outside deposit account types the holder deposit is optional, but zero is
                // rejected.
                RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DestinationDeposit.Label"));
            });

            // Applies to deposit account types only. Both deposits being set to the same id is
            // reported, so a transfer between deposits cannot go from a deposit to itself.
            RuleFor(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel))
                .Custom((productTransactionModel, context) =>
                {
                    if (productTransactionModel.TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId
                        && productTransactionModel.Entity.DepositId != 0
                        && productTransactionModel.Entity.HolderDepositId == productTransactionModel.Entity.DepositId)
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label"));
                    }
                });

            // Applies only to supplier account types whose subcontractor treatment is
            // SubcontractorLoadId. Other supplier types skip both checks.
            RuleFor(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel))
                .Custom((productTransactionModel, context) =>
                {
                    if (productTransactionModel.TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                    {
                        if (productTransactionModel.TransactionTypeModel.Entity.SubcontractorTreatmentId == DynaTransactionTypeModel.SubcontractorLoadId)
                        {
                            // This uses the same equality test and message as the deposit account
                            // rule above, here for subcontractor loads.
                            if (productTransactionModel.Entity.DepositId != 0 && productTransactionModel.Entity.HolderDepositId == productTransactionModel.Entity.DepositId)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label"));
                            }

                            // En cargas de subcontratación si hay un proveedor tiene que tener un depósito venta indicado.
                            if (!productTransactionModel.Entity.SupplierId.IsNullOrZero() && productTransactionModel.Entity.HolderDepositId.IsNullOrZero())
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MissingSubcontractorHolderDeposit.Label"));
                            }
                        }
                    }
                });

            // Applies when the account type is not the deposit type, including when the type
            // entity is null. In that case state, carriage, deadline, payment method and currency
            // become mandatory.
            When(productTransactionModel =>
            {
                using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return !(((DynaOutboundProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity?.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId);
                }
            }, () =>
            {
                RuleFor(productTransactionModel => productTransactionModel.Entity.StateId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));

                // A number starting with '*' is accepted only for the transaction type held in
                // DivisionHelper.DivisionTransactionTypeId. For example, "*15" on any other type
                // fails. Null and empty numbers are skipped, so First() never sees an empty
                // string.
                RuleFor(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel))
                    .Custom((productTransactionModel, context) =>
                    {
                        if (productTransactionModel != null)
                        {
                            if (!string.IsNullOrEmpty(productTransactionModel.Entity.DocumentNumber))
                            {
                                if (productTransactionModel.Entity.DocumentNumber.First() == '*')
                                {
                                    if (productTransactionModel.Entity.TransactionTypeId != Core.Helpers.DivisionHelper.DivisionTransactionTypeId)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.IncompatibleTransactionTypeDocumentNumber.Label"));
                                    }
                                }
                            }
                        }
                    });

                RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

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

            // Transport may not happen before the document date. Equal values pass, and the check
            // is skipped when no transport date is set.
            RuleFor(productTransactionModel => productTransactionModel)
                .Custom((productTransactionModel, context) =>
                {
                    if (productTransactionModel.Entity.TransportDateTime.HasValue && productTransactionModel.Entity.DocumentDate > productTransactionModel.Entity.TransportDateTime)
                    {
                        context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransactions.Add.TransportDateTime"));
                    }
                });

            // The rules from here on always apply. Where only NotEqual(0) is used, a null value
            // passes, so those references are optional but can never hold zero.
            RuleFor(productTransactionModel => productTransactionModel.Entity.DocumentDate).NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.DepositId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.PlantId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Plant.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.DestinationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.InvoiceCustomerId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.InvoiceCustomer.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.PaymentMethodId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.CarriageTypeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.TransportTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));
            // ScalePrecision(4, 7) allows at most 4 decimal places and 7 digits in total, which
            // leaves 3 integer digits. For example, 123.4567 passes and 1234.5 fails.
            RuleFor(productTransactionModel => productTransactionModel.Entity.Discount1).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.Discount2).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.CarrierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.SubCarrierId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.SubCarrier.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.CurrencyId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
            // With ignoreTrailingZeros set to false, trailing zeros count toward the 15 allowed
            // decimal places. The limit of 25 digits in total leaves 10 integer digits.
            RuleFor(productTransactionModel => productTransactionModel.Entity.ExchangeRateValue).ScalePrecision(15, 25, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.StateId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.State.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.DeadlineId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.SalesAgentId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.HolderDepositId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Source.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.TripId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Delivery.Properties.LinkedTrip.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.AppearanceId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Appearance.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.LinkedProductTransactionId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.LinkedProductTransaction.Label"));
            RuleFor(productTransactionModel => productTransactionModel.Entity.UserId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Lock.Properties.User.Label"));
            // Applies everywhere. The Zaldaren and Obnora blocks below add presence checks on top
            // of this limit.
            RuleFor(productTransactionModel => productTransactionModel.Entity.LicensePlate).MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"));

            // Applies only to new transactions that have an expected delivery date. Editing an
            // existing transaction does not re-check the order.
            When(productTransactionModel => productTransactionModel.Entity.IsNew && productTransactionModel.Entity.ExpectedDeliveryDateTime.HasValue, () =>
            {
                // The expected delivery must not fall before the transport date and time. Equal
                // values pass.
                RuleFor(model => model.Entity.ExpectedDeliveryDateTime).GreaterThanOrEqualTo(model => model.Entity.TransportDateTime).WithName(Properties.Resources.Entities_ProductTransaction_Properties_ExpectedDeliveryDate_Label);
            });

            // Runs only when a carrier is set and the document number equals the literal
            // "#######". The carrier must currently be at a location that can load trucks.
            RuleFor(productTransactionModel => ((DynaOutboundProductTransactionModel)productTransactionModel))
                .Custom((productTransactionModel, context) =>
                {
                    if (!productTransactionModel.Entity.CarrierId.IsNullOrZero() && productTransactionModel.Entity.DocumentNumber == "#######" )
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // If no non-deleted location in the database can load trucks, the
                            // whole position check is skipped.
                            if (erpDatabaseContainer.CarrierLocations.Where(x => !x.IsDeleted && x.CanLoadTruck == true).Any())
                            {
                                // The carrier's most recent non-deleted movement, by DateTime,
                                // gives its current location. CarrierLocation is loaded eagerly so
                                // it can be read after the query.
                                var lastCarrierLocationMovement = erpDatabaseContainer.CarrierMovements
                                .Include(x => x.CarrierLocation)
                                .Where(x => !x.IsDeleted && x.CarrierId == productTransactionModel.Entity.CarrierId)
                                .OrderByDescending(x => x.DateTime)
                                .FirstOrDefault();
                                // A carrier with no movements at all fails, because its position
                                // is unknown.
                                if (lastCarrierLocationMovement == null)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.ProductTransactions.CarrierWithoutMovements"));
                                }
                                else if (!lastCarrierLocationMovement.CarrierLocation.CanLoadTruck)
                                {
                                    // The failure text is a format string that receives the
                                    // description of the location where the carrier was last seen.
                                    context.AddFailure(String.Format(App.Resources.GetByKey("Validator.ValidationRules.ProductTransactions.CarrierNotInCanLoadLocation"), lastCarrierLocationMovement.CarrierLocation.Description));
                                }
                            }
                        }
                    }
                });

            // This block applies only to the Zaldaren setup and to transaction types other than 22
            // and 10. It makes transport, driver, seal and plate data mandatory.
            When(productTransactionModel => CustomizedCode.IsZaldaren() && productTransactionModel.Entity.TransactionTypeId != 22 && productTransactionModel.Entity.TransactionTypeId != 10, () =>
            {
                RuleFor(model => model.Entity.CarrierId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"));
                RuleFor(model => model.Entity.DriverId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey(Properties.Resources.Entities_CarriersDrivers_Driver_Label));
                RuleFor(model => model.Entity.TransportDateTime).NotNull().WithName(Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label);
                RuleFor(model => model.Entity.ExpectedDeliveryDateTime).NotNull().WithName(Properties.Resources.Entities_ProductTransaction_Properties_ExpectedDeliveryDate_Label);
                RuleFor(model => model.Entity.SealIdentifier).NotNull().NotEmpty().WithName(Properties.Resources.Entities_Trips_Properties_SealIdentifier_Label);
                RuleFor(model => model.Entity.LicensePlate).MaximumLength(20).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Carrier.Properties.LicensePlate.Label"));

                // Checks data stored on the referenced driver and customer rows. First() throws if
                // the id has no row, instead of adding a failure.
                RuleFor(productTransactionModel => (DynaOutboundProductTransactionModel)productTransactionModel)
                    .Custom((productTransactionModel, context) =>
                    {
                        using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The driver needs both a code and a document type. Each missing item
                            // adds its own failure, so one driver can produce two failures.
                            if (!productTransactionModel.Entity.DriverId.IsNullOrZero())
                            {
                                var driver = erpDatabaseContainer.Drivers.Where(x => x.Id == productTransactionModel.Entity.DriverId).AsNoTracking().First();
                                if (string.IsNullOrEmpty(driver.Code))
                                {
                                    context.AddFailure(Properties.Resources.Views_MainWindow_Menu_Items_Drivers_Text + ": " + App.Resources.GetByKey("Entities.Default.Properties.Code.Label") + " no puede estar vacío");
                                }
                                if (driver.DocumentTypeId.IsNullOrZero())
                                {
                                    context.AddFailure(Properties.Resources.Views_MainWindow_Menu_Items_Drivers_Text + ": " + Properties.Resources.Entities_Default_Properties_DocumentType_Label + " no puede estar vacío");
                                }
                            }

                            // Only the customer's document type is checked. The message includes
                            // the customer's fiscal code so the user can tell which record to
                            // complete.
                            if (!productTransactionModel.Entity.CustomerId.IsNullOrZero())
                            {
                                var customer = erpDatabaseContainer.Customers.Where(x => x.Id == productTransactionModel.Entity.CustomerId).AsNoTracking().First();
                                if (customer.DocumentTypeId.IsNullOrZero())
                                {
                                    context.AddFailure(Properties.Resources.Entities_Default_Properties_Customer_Label + " " + customer.FiscalCode + ": " + Properties.Resources.Entities_Default_Properties_DocumentType_Label + " no puede estar vacío");
                                }
                            }
                        }
                    });
            });

            // Compares the carrier's vehicle type with the type required by the destination or the
            // customer. It runs only when at least one of them and a carrier are set, and when the
            // Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination setting is true.
            RuleFor(productTransactionModel => productTransactionModel)
                .Custom((productTransactionModel, context) =>
                {
                    if (!productTransactionModel.Entity.CustomerId.IsNullOrZero() || !productTransactionModel.Entity.DestinationId.IsNullOrZero())
                    {
                        if (productTransactionModel.Entity.CarrierId.IsNullOrZero())
                        {
                            return;
                        }

                        // The setting is read on every validation, so changing it takes effect
                        // without rebuilding the validator.
                        if (!AppSettings.GetValue<bool>("Trips.BlockShippingIfVehicleTypeIsDifferentFromDestination"))
                        {
                            return;
                        }

                        using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First() throws if CarrierId has no row. The carrier's VehicleTypeId
                            // may be null, and a null never equals a set destination or customer
                            // type.
                            var carrierVehicleTypeId = erpDatabaseContainer.Carriers.Where(x => x.Id == productTransactionModel.Entity.CarrierId).Select(x => x.VehicleTypeId).First();

                            // The destination takes precedence. If it names a vehicle type, the
                            // check returns after comparing, and the customer's type is not looked
                            // at even when it differs.
                            if (!productTransactionModel.Entity.DestinationId.IsNullOrZero())
                            {
                                var destination = erpDatabaseContainer.Destinations.Include("VehicleType").Where(x => x.Id == productTransactionModel.Entity.DestinationId).First();
                                if (!destination.VehicleTypeId.IsNullOrZero())
                                {
                                    if (destination.VehicleTypeId != carrierVehicleTypeId)
                                    {
                                        context.AddFailure(Properties.Resources.Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromDestination_Label);
                                    }
                                    return;
                                }
                            }

                            // Reached when there is no destination, or the destination has no
                            // vehicle type. The customer's vehicle type is then used, and a
                            // customer without one accepts any carrier.
                            if (!productTransactionModel.Entity.CustomerId.IsNullOrZero())
                            {
                                var customer = erpDatabaseContainer.Customers.Include("VehicleType").Where(x => x.Id == productTransactionModel.Entity.CustomerId).First();
                                if (!customer.VehicleTypeId.IsNullOrZero() && customer.VehicleTypeId != carrierVehicleTypeId)
                                {
                                    context.AddFailure(Properties.Resources.Entities_ProductTransactionRow_Properties_VehicleTypeDifferentFromCustomer_Label);
                                }
                            }
                        }
                    }
                });

            // In the Obnora setup, sales orders need a sales agent and a destination.
            When(productTransactionModel => CustomizedCode.IsObnora() && ((DynaOutboundProductTransactionModel)productTransactionModel).TransactionTypeModel.Entity?.ReferenceId == DynaTransactionTypeModel.SalesOrderReferenceId, () =>
            {
                // These rules add null checks to the always-on NotEqual(0) rules for the same
                // fields, so in this block both values become required.
                RuleFor(model => model.Entity.SalesAgentId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"));
                RuleFor(model => model.Entity.DestinationId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Destination.Label"));
            });

            // In the Obnora setup, a movement linked to a trip needs a carrier, a driver, and
            // both plates. Each plate must be non-empty and at most 20 characters.
            When(productTransactionModel => (CustomizedCode.IsObnora() && !productTransactionModel.Entity.TripId.IsNullOrZero()), () =>
            {
                // Carrier and driver here reuse the typed resource labels. The Zaldaren block uses
                // App.Resources lookups for the same fields.
                RuleFor(model => model.Entity.CarrierId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_ProductTransaction_Properties_Carrier_Label);
                RuleFor(model => model.Entity.DriverId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_CarriersDrivers_Driver_Label);
                RuleFor(model => model.Entity.LicensePlate).MaximumLength(20).NotNull().NotEmpty().WithName(Properties.Resources.Entities_Carrier_Properties_LicensePlate_Label);
                // The trailer plate is required only in this block. No other rule in this
                // validator limits or checks TrailerLicensePlate.
                RuleFor(model => model.Entity.TrailerLicensePlate).MaximumLength(20).NotNull().NotEmpty().WithName(Properties.Resources.Entities_Carrier_Properties_TrailerLicensePlate_Label);
            });
        }
    }
}
