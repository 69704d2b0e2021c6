/*
 * Validates a customer's data when it is saved, using FluentValidation, and collects localized
 * failure messages. The constructor registers one set of field rules that applies to every
 * installation. It adds two kinds of conditional rules on top of those. The first kind depends on
 * the record: whether a customer counter exists, whether the customer is a prospect, whether
 * tolerance rows exist and whether the status feature is on. The second kind depends on which
 * customized installation is running, as reported by the CustomizedCode flags. Rules are additive,
 * so a block for one installation adds checks to the general ones rather than replacing them. Two
 * custom rules validate each palletization and tolerance child row through its own model. They
 * copy that model's errors into this result, labelled with the row's number.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a BaseModel over Customer, with each rule reading the wrapped Entity. Several
    /// predicates cast the model to CustomerModel, so the instances passed in are expected to be
    /// CustomerModel objects.
    /// </summary>
    public class CustomerValidator : AbstractValidator<BaseModel<Customer, IGenericTable<ITableField>>>
    {
        #region "METODOS PÚBLICOS"

        /// <summary>
        /// Registers every rule once, when the validator is built. Each When predicate is evaluated
        /// on every validation call. Settings lookups and database checks inside the predicates
        /// therefore run again each time a customer is validated.
        /// </summary>
        public CustomerValidator()
        {
            // The counter check runs twice per validation, once for this block and once, negated,
            // for the next. Exactly one of the two Code rules applies. With a counter model, Code
            // may be empty but is limited to 20 characters. Without one, Code is also mandatory.
            When(customerModel => (customerModel as CustomerModel).ExistCustomerCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)), () =>
            {
                // Código del cliente
                RuleFor(customerModel => customerModel.Entity.Code)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            });

            // Código del cliente sin contador
            When(customerModel => !(customerModel as CustomerModel).ExistCustomerCounterModel(new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)), () =>
            {
                // Código del cliente
                RuleFor(customerModel => customerModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            });

            // CIF o CIF alternativo
            RuleFor(customerModel => customerModel.Entity)
                .Custom((customerModel, context) =>
                {
                    // The prospect customer type id is read from settings on every run rather than
                    // stored in a field, so a changed setting is picked up without rebuilding the
                    // validator.
                    int prospect = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

                    // Si es un cliente potencial no nos interesa
                    if (customerModel.CustomerTypeId == prospect) { return; }

                    // IsNullOrEmpty treats whitespace as a value, so a FiscalCode of " " satisfies
                    // the rule. Example: FiscalCode null and VatNumber "B1" passes. Both null or
                    // "" adds one failure.
                    if (string.IsNullOrEmpty(customerModel.FiscalCode) && string.IsNullOrEmpty(customerModel.VatNumber))
                    {
                        // The failure is attached to the Entity rule as a whole rather than to one
                        // property, because it concerns the pair of fields.
                        context.AddFailure(Resources.Customers_WarningValidators_FiscalCodeVatNumber_Label);
                    }
                });

            // Apartado Datos de cliente
            // Código Externo.
            RuleFor(customerModel => customerModel.Entity.ExternalCode)
                 .MaximumLength(20)
                 .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            // Razón social
            RuleFor(customerModel => customerModel.Entity.Name1)
                .NotEmpty()
                .MaximumLength(150)
                 .WithName(App.Resources.GetByKey("Entities.Customer.Properties.BusinessName.Label"));

            // Razón social ampliada
            RuleFor(customerModel => customerModel.Entity.Name2)
                .MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"));

            // Razón social2 ampliada
            RuleFor(customerModel => customerModel.Entity.Name3)
                .MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName2.Label"));

            // Outside Obnora, postal code and address are optional and only length-checked.
            // Obnora gets mandatory versions of both in its own block further down.
            When(customerModel => !CustomizedCode.IsObnora(), () =>
            {
                // Código postal
                RuleFor(customerModel => customerModel.Entity.Cap)
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));

                // Dirección
                RuleFor(customerModel => customerModel.Entity.Address)
                    .MaximumLength(300)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            });

            // Ciudad
            RuleFor(customerModel => customerModel.Entity.CityId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

            // Descuento 1
            RuleFor(customerModel => customerModel.Entity.Discount1)
                .NotNull()
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

            // Descuento 2
            RuleFor(customerModel => customerModel.Entity.Discount2)
                .NotNull()
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

            // Forma de pago
            RuleFor(customerModel => customerModel.Entity.PaymentMethodId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

            // Porte
            RuleFor(customerModel => customerModel.Entity.CarriageTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));

            // Transporte
            RuleFor(customerModel => customerModel.Entity.TransportTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));

            // CIF
            RuleFor(customerModel => customerModel.Entity.VatNumber)
                .MaximumLength(30)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.VatNumber.Label"));

            // CIF alternativo
            RuleFor(customerModel => customerModel.Entity.FiscalCode)
                .MaximumLength(30)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"));

            // Número de teléfono
            RuleFor(customerModel => customerModel.Entity.PhoneNumber)
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));

            // Número de fax
            RuleFor(customerModel => customerModel.Entity.FaxNumber)
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.FaxNumber.Label"));

            // Correo electrónico
            RuleFor(customerModel => customerModel.Entity.Email)
                .MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));

            // Tipo de cliente
            RuleFor(customerModel => customerModel.Entity.CustomerTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CustomerType.Label"));

            // Moneda
            RuleFor(customerModel => customerModel.Entity.CurrencyId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));

            // Lenguaje etiqueta estándar
            RuleFor(customerModel => customerModel.Entity.StandardLabelType)
                .MaximumLength(1)
                .WithName("StandardLabelType");

            // Lenguaje etiqueta personalizada
            RuleFor(customerModel => customerModel.Entity.CustomLabelType)
                .MaximumLength(1)
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.CustomLabelType.Label"));

            // Plazo de pago
            RuleFor(customerModel => customerModel.Entity.DeadlineId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

            // IsExonerated gets only a NotNull check. The ScalePrecision rules nearby bound
            // decimals and total digits together. ScalePrecision(4, 7) on a discount accepts
            // 999.1234 but rejects 1000 (four integer digits) and 1.12345 (five decimals).
            // ScalePrecision(4, 15) on the risk amounts allows up to 11 integer digits.
            // ScalePrecision(7, 10) on the coordinates allows 3 integer digits and 7 decimals.
            RuleFor(customerModel => customerModel.Entity.IsExonerated)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.IsExonerated.Label"));


            #region Apartado Envios y transportes

            // Regla de confirmación
            RuleFor(customerModel => customerModel.Entity.OrderConfirmationRuleId)
               .NotNull()
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.OrderConfirmationRules.Label"));

            // Código Particular
            RuleFor(customerModel => customerModel.Entity.PrivateCode)
               .MaximumLength(20)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PrivateCode.Label"));

            // Que ignore las estadísticas
            RuleFor(customerModel => customerModel.Entity.ShouldIgnoreOnStatistics)
                .NotNull()
                .WithName("ShouldIgnoreOnStatistics");

            #endregion

            #region Apartado Datos administrativos

            // Carta de exoneración
            RuleFor(customerModel => customerModel.Entity.ExonerationLetter)
               .MaximumLength(30)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExonerationLetter.Label"));

            // Nuestra declaración
            RuleFor(customerModel => customerModel.Entity.OurDeclaration)
               .MaximumLength(30)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.OurDeclaration.Label"));

            // Su declaración
            RuleFor(customerModel => customerModel.Entity.YourDeclaration)
               .MaximumLength(30)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.YourDeclaration.Label"));


            #endregion

            #region Apartado Contabilidad

            // Cuenta Contable Cliente
            RuleFor(customerModel => customerModel.Entity.AccountingAccount)
               .MaximumLength(9)
               .WithName(App.Resources.GetByKey("Entities.Supplier.AccountingAccount.Label"));

            // Iban
            RuleFor(customerModel => customerModel.Entity.Iban)
               .MaximumLength(34)
               .WithName(App.Resources.GetByKey("Entities.Bank.Properties.Iban.Label"));

            // Código SWIFT
            RuleFor(customerModel => customerModel.Entity.SwiftCode)
               .MaximumLength(20)
               .WithName(App.Resources.GetByKey("Entities.Supplier.SwiftCode.Label"));

            // Carga de seguridad
            RuleFor(customerModel => customerModel.Entity.SafeCharge)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.SafeCharge.Label"));

            // Carga de financiación
            RuleFor(customerModel => customerModel.Entity.FinanceCharge)
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.FinanceCharge.Label"));

            // Latitud
            RuleFor(customerModel => customerModel.Entity.Latitude)
                .ScalePrecision(7, 10)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Latitude.Label"));

            // Longitud
            RuleFor(customerModel => customerModel.Entity.Longitude)
                .ScalePrecision(7, 10)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Longitude.Label"));

            // Contrato Factoring
            RuleFor(customerModel => customerModel.Entity.FactoringContract)
               .MaximumLength(25)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.FactoringContract.Label"));

            // Aprox. del límite de riesgo asegurado ORIGINAL
            RuleFor(customerModel => customerModel.Entity.InsuranceAmountAwarded)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.InsuranceAmountAwarded.Label"));

            // Nº de póliza tarifa estándar ORIGINAL
            RuleFor(customerModel => customerModel.Entity.InsurancePolicy)
               .MaximumLength(20)
               .WithName(App.Resources.GetByKey("Entities.Customer.Properties.InsurancePolicy.Label"));


            // Aprox. del límite de riesgo asegurado
            RuleFor(customerModel => customerModel.Entity.AccountingRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.AccountingRisk.Label"));


            // Situación cuenta a fecha
            RuleFor(customerModel => customerModel.Entity.ExpiredAccountingRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExpiredAccountingRisk.Label"));

            // Anticipos y remesas
            RuleFor(customerModel => customerModel.Entity.AdvanceAccountingRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.AdvanceAccountingRisk.Label"));

            // Contador
            RuleFor(customerModel => customerModel.Entity.CounterId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Counter.Label"));

            // Zona de transporte
            RuleFor(customerModel => customerModel.Entity.TransportAreaId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"));

            // Riesgo por pagos indebidos, pagos parciales y en menor cuantía
            RuleFor(customerModel => customerModel.Entity.CashRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.CashRisk.Label"));

            // Riesgo por gastos impagados
            RuleFor(customerModel => customerModel.Entity.ExpensesRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExpensesRisk.Label"));

            // Riesgo por facturas impagadas
            RuleFor(customerModel => customerModel.Entity.UnpaidBillsRisk)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.UnpaidBillsRisk.Label"));

            // Grupo de límite de riesgo
            RuleFor(customerModel => customerModel.Entity.InsuranceGroup)
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.InsuranceGroup.Label"));

            #endregion

            #region Palletizaciones

            // Validates each palletization row through its own CustomerPalletizationModel and
            // folds that model's errors into this validation. A row with errors produces a header
            // failure followed by one failure per message. Rows marked IsDeleted are skipped, so
            // rows that will not be kept cannot block the save.
            RuleFor(customerModel => customerModel.Entity)
                .Custom((customerModel, context) =>
                {
                    // A null collection means there are no palletizations, and it is not an error.
                    if (customerModel.CustomerPalletizations == null) { return; }
                    // Returns early when every row is deleted or the list is empty, so no child
                    // models are created.
                    if (!customerModel.CustomerPalletizations.Any(x => !x.IsDeleted)) { return; }

                    // ToList materializes the non-deleted rows first. The Select is lazy, so each
                    // CustomerPalletizationModel is created only as the foreach reaches it and is
                    // disposed at the end of that same iteration.
                    var items = customerModel.CustomerPalletizations.Where(x => !x.IsDeleted).ToList().Select((x) => new CustomerPalletizationModel(x));
                    // The row number shown in messages starts at 1 and counts only non-deleted
                    // rows. With rows [deleted, valid, invalid], the invalid one is reported as
                    // row 2.
                    int count = 1;
                    foreach (CustomerPalletizationModel item in items)
                    {
                        // Validate fills HasErrors and Errors on the child model. Those two
                        // members are read immediately after the call.
                        item.Validate();
                        if (item.HasErrors)
                        {
                            // The header is added before the row's own messages, so in the flat
                            // failure list each group of messages follows the row label it belongs
                            // to.
                            context.AddFailure($"{Resources.Entities_Customer_CustomerPalletization_Text},{Resources.Entities_Default_Properties_RowNumber_Label} {count}:");
                            foreach (var message in item.Errors)
                            {
                                context.AddFailure(message.ErrorMessage);
                            }
                        }

                        // The counter advances for valid rows too. The number therefore matches
                        // the row's position among non-deleted rows, not its position among
                        // failing rows.
                        count++;
                        // Each child model is disposed as soon as its errors have been copied,
                        // because those errors are the only part of it that this rule uses
                        // afterwards.
                        item.Dispose();
                    }
                });

            #endregion

            #region Tolerancias

            // Same pattern as the palletization rule, applied to the tolerance rows through
            // CustomerToleranceModel. The row numbering and header format match.
            RuleFor(customerModel => customerModel.Entity)
                .Custom((customerModel, context) =>
                {
                    // As with palletizations, a null tolerance collection adds no failure.
                    if (customerModel.CustomerTolerances == null) { return; }
                    if (!customerModel.CustomerTolerances.Any(x => !x.IsDeleted)) { return; }

                    // Only non-deleted tolerances are wrapped. Each wrapper is built lazily inside
                    // the loop below.
                    var items = customerModel.CustomerTolerances.Where(x => !x.IsDeleted).ToList().Select((x) => new CustomerToleranceModel(x));
                    int count = 1;
                    foreach (CustomerToleranceModel item in items)
                    {
                        item.Validate();
                        if (item.HasErrors)
                        {
                            // The header reuses the tolerance definitions menu text as the section
                            // label, followed by the row label and the 1-based count among
                            // non-deleted rows.
                            context.AddFailure($"{Resources.Views_MainWindow_Menu_Items_ToleranceDefinitions_Text},{Resources.Entities_Default_Properties_RowNumber_Label} {count}:");
                            foreach (var message in item.Errors)
                            {
                                context.AddFailure(message.ErrorMessage);
                            }
                        }

                        count++;
                        item.Dispose();
                    }
                });

            // Once at least one non-deleted tolerance row exists, both the over and under
            // tolerance percentages become mandatory. With no live rows, both may stay null.
            When(customerModel => (customerModel as CustomerModel).Entity.CustomerTolerances.Any(x => !x.IsDeleted), () =>
            {
                // Tolerancia por exceso
                RuleFor(customerModel => customerModel.Entity.OverTolerancePercent)
                  .NotNull()
                  .WithName(App.Resources.GetByKey("Entities.Customer.Properties.OverTolerancePercent.Label"));

                // Tolerancia por defecto
                RuleFor(customerModel => customerModel.Entity.UnderTolerancePercent)
                  .NotNull()
                  .WithName(App.Resources.GetByKey("Entities.Customer.Properties.UnderTolerancePercent.Label"));
            });

            #endregion

            // The status becomes mandatory only when the status feature is enabled on the model
            // and the customer is not a prospect. When both hold, a null status or a status id of
            // 0 fails. The prospect id is read from settings again here, just as in the fiscal
            // code rule.
            When(customerModel => (customerModel as CustomerModel).IsCustomerStatusEnabled && (customerModel as CustomerModel).Entity.CustomerTypeId !=
            AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect"), () =>
            {
                // Estado
                RuleFor(customerModel => customerModel.Entity.CustomerStatusId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.CustomerStatusHistory.Properties.CustomerStatus.Label"));
            });

            // For Papelera, a rate is required unless the record comes from DynaSync or the
            // customer is a prospect. Unlike this block, the Papelera block after it has no
            // prospect condition, so its mandatory fields also apply to prospects.
            When(customerModel => CustomizedCode.IsPapelera() && (!(customerModel as CustomerModel).IsFromDynaSync) && (customerModel as CustomerModel).Entity.CustomerTypeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect"), () =>
            {
                // Tarifa
                RuleFor(customerModel => customerModel.Entity.RateId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.Rates.Text"));
            });

            // These rules add to the general ones rather than replacing them: CityId and Address
            // are also checked outside this block, so a failing value can report the same field
            // twice. Cap here is capped at 5 characters while the general block allows 30 outside
            // Obnora, so both length rules apply and the stricter one decides.
            When(customerModel => CustomizedCode.IsPapelera() && (!(customerModel as CustomerModel).IsFromDynaSync), () =>
            {
                // Cap.
                RuleFor(customerModel => customerModel.Entity.Cap)
                   .NotNull()
                   .NotEmpty()
                   .MaximumLength(5)
                   .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));

                // Dirección
                RuleFor(customerModel => customerModel.Entity.Address)
                   .NotNull()
                   .NotEmpty()
                   .MaximumLength(300)
                   .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));

                // Ciudad
                RuleFor(customerModel => customerModel.Entity.CityId)
                    .NotNull()
                    .NotEqual(0)
                    .NotEqual(-1)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

                // Teléfono
                RuleFor(customerModel => customerModel.Entity.PhoneNumber)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));

                // Agente
                RuleFor(customerModel => customerModel.Entity.SalesAgentId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.SalesAgent.Label"));

                // Comercial
                RuleFor(customerModel => customerModel.Entity.CommercialId)
                    .NotNull()
                    .NotEqual(0)
                    .NotEqual(-1)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label"));

                // Grupo estadístico
                RuleFor(customerModel => customerModel.Entity.StatisticalGroupId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.StatisticalGroup.Label"));

                // Validacion de direcciones alternativas del cliente
                RuleFor(customerModel => customerModel.Entity.CustomerDestinations)
                    .Custom((customerDestinations, context) =>
                    {
                        // Passes only if at least one destination is not marked deleted. An empty
                        // list fails with the same message as a list of deleted destinations.
                        if (!customerDestinations.Any(x => !x.IsDeleted))
                        {
                            context.AddFailure(Resources.Customers_Validators_AtLeastOneDestination_Label);
                        }
                    });

                // Validacion de direcciones Adicionales del cliente
                RuleFor(customerModel => customerModel.Entity.AddressBooks)
                    .Custom((addressBooks, context) =>
                    {
                        // Flattens the details of the non-deleted address books and requires at
                        // least one live detail. Example: one live book whose only detail is
                        // deleted fails. One deleted book with live details also fails. One live
                        // book with one live detail passes.
                        if (!addressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => !x.IsDeleted))
                        {
                            context.AddFailure(Resources.Customers_Validators_AtLeastOneAddressBook_Label);
                        }
                    });
            });

            // For DORDANIA, the fiscal code must be present and unused by any other live customer,
            // and several contact and commercial fields become mandatory. PaymentMethodId,
            // DeadlineId, CurrencyId and CityId already have identical general rules. An invalid
            // value in one of those fields can therefore be reported twice. Distance must not be
            // 0.
            When(customerModel => CustomizedCode.IsDORDANIA(), () =>
            {
                // The duplicate check is skipped when FiscalCode is null or empty. In that case
                // only the NotEmpty rule below reports the missing value, and no query runs.
                RuleFor(customerModel => customerModel.Entity)
                   .Custom((customerModel, context) =>
                   {
                       // Hay que comprobar que el fiscal code no se repita.
                       if (!string.IsNullOrEmpty(customerModel.FiscalCode))
                       {
                           // Opens a separate database context for the lookup. The using block
                           // disposes it as soon as the count has been read.
                           using (ErpDatabaseContainer entities = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                           {
                               // Excludes the customer's own Id, so saving an existing customer
                               // unchanged does not match its own record. Soft-deleted customers
                               // are ignored, so their fiscal codes can be reused.
                               int count = entities.Customers.Where(x => !x.IsDeleted && x.Id != customerModel.Id && x.FiscalCode == customerModel.FiscalCode).Count();
                               // Any match at all counts as a duplicate. One or more other live
                               // customers with the same code produce a single failure.
                               if (count > 0)
                               {
                                   context.AddFailure(Resources.Customers_Validators_NoDuplicatedFiscalCode_Label);
                               }
                           }
                       }
                   });

                // CIF alternativo
                RuleFor(customerModel => customerModel.Entity.FiscalCode)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.FiscalCode.Label"));

                // Correo electrónico
                RuleFor(customerModel => customerModel.Entity.Email)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(100)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Email.Label"));

                // Teléfono
                RuleFor(customerModel => customerModel.Entity.PhoneNumber)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PhoneNumber.Label"));

                // Ciudad
                RuleFor(customerModel => customerModel.Entity.CityId)
                    .NotNull()
                    .NotEqual(0)
                    .NotEqual(-1)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

                // Comercial
                RuleFor(customerModel => customerModel.Entity.CommercialId)
                    .NotNull()
                    .NotEqual(0)
                    .NotEqual(-1)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Commercial.Label"));

                // Dirección
                RuleFor(customerModel => customerModel.Entity.Address)
                   .MaximumLength(300)
                   .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));

                // Distancia
                RuleFor(customerModel => customerModel.Entity.Distance)
                    .NotNull()
                    .NotEqual(default(decimal))
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label"));

                // Forma de pago
                RuleFor(customerModel => customerModel.Entity.PaymentMethodId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"));

                // Plazo de pago
                RuleFor(customerModel => customerModel.Entity.DeadlineId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"));

                // Moneda
                RuleFor(customerModel => customerModel.Entity.CurrencyId)
                   .NotNull()
                   .NotEqual(0)
                   .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
            });

            // For Zaldaren, prospects must also carry a FiscalCode or a VatNumber. The general
            // rule already covers every other customer type, so on this installation the
            // requirement applies to every type.
            When(customerModel => CustomizedCode.IsZaldaren(), () =>
            {

                // CIF o CIF alternativo para clientes potenciales
                RuleFor(customerModel => customerModel.Entity)
                    .Custom((customerModel, context) =>
                    {
                        // Reads the prospect id from the same settings key as the general fiscal
                        // code rule, so the two rules split the customer types by the same value.
                        int prospect = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

                        // Solo se comprueba para clientes potenciales
                        if (customerModel.CustomerTypeId != prospect) { return; }

                        // Uses the same emptiness test and the same message as the general rule. A
                        // prospect with only whitespace in either field passes.
                        if (string.IsNullOrEmpty(customerModel.FiscalCode) && string.IsNullOrEmpty(customerModel.VatNumber))
                        {
                            context.AddFailure(Resources.Customers_WarningValidators_FiscalCodeVatNumber_Label);
                        }
                    });

            });

            // This block replaces the optional Cap and Address rules that are skipped for Obnora
            // in the When near the top, and makes both mandatory with the same length limits.
            When(customerModel => CustomizedCode.IsObnora(), () =>
            {
                // Código postal
                RuleFor(customerModel => customerModel.Entity.Cap)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(30)
                    .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));

                // Dirección
                RuleFor(customerModel => customerModel.Entity.Address)
                    .NotNull()
                    .NotEmpty()
                    .MaximumLength(300)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            });
        }

        #endregion
    }
}
