/*
 * Converts between Customer entities and the MelsaNex customer object models in both directions,
 * and resolves or stores customers in the database. Decode builds an entity field by field,
 * passing each nested reference to the matching parser's Decode and recursing for the invoice
 * customer. DecodeForAssembly runs Decode and then replaces the customer and destination distances
 * with entries tied to the tray-assembly supplier code. Encode and EncodeMany do the reverse and
 * skip soft-deleted destinations and distances, while AppEncodeMany writes a reduced model. GetId
 * finds a customer by code among non-deleted rows and, unless only the id is wanted, updates or
 * creates it and saves the context; TryGetId wraps GetId and turns 0 into null.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// The parser class for the MelsaNex <see cref="Customer"/> objects.
    /// </summary>
    public class CustomerMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decodes an <see cref="CustomerObjectModel"/> and gets the associated <see cref="Customer"/> entity.
        /// </summary>
        /// <param name="customerObjectModel">The <see cref="CustomerObjectModel"/> to decode.</param>
        /// <returns>The Customer entity decoded or null if not applicable.</returns>
        public static Customer Decode(CustomerObjectModel customerObjectModel)
        {
            // A null model gives a null entity, which also ends the recursion through
            // invoiceCustomer when the chain of invoice customers runs out.
            if (customerObjectModel == null)
            {
                return null;
            }

            // Nullable discounts become 0 through GetValueOrDefault, and each reference is decoded
            // by its own parser, so an absent nested model leaves that property null. The model's
            // distances list is read only by DecodeForAssembly.
            Customer customer = new Customer()
            {
                Code = customerObjectModel.code,
                ExternalCode = customerObjectModel.externalCode,
                Name1 = customerObjectModel.name1,
                Name2 = customerObjectModel.name2,
                Name3 = customerObjectModel.name3,
                Cap = customerObjectModel.cap,
                Address = customerObjectModel.address,
                VatNumber = customerObjectModel.vatNumber,
                FiscalCode = customerObjectModel.fiscalCode,
                PhoneNumber = customerObjectModel.phoneNumber,
                FaxNumber = customerObjectModel.faxNumber,
                Email = customerObjectModel.email,
                Discount1 = customerObjectModel.discount1.GetValueOrDefault(),
                Discount2 = customerObjectModel.discount2.GetValueOrDefault(),
                Distance = customerObjectModel.distance,
                TransportArea = TransportAreaMelsaNexParser.Decode(customerObjectModel.transportArea),
                Vat = VatMelsaNexParser.Decode(customerObjectModel.vat),
                PaymentMethod = PaymentMethodMelsaNexParser.Decode(customerObjectModel.paymentMethod),
                CarriageType = CarriageTypeMelsaNexParser.Decode(customerObjectModel.carriageType),
                TransportType = TransportTypeMelsaNexParser.Decode(customerObjectModel.transportType),
                Currency = CurrencyMelsaNexParser.Decode(customerObjectModel.currency),
                Deadline = DeadlineMelsaNexParser.Decode(customerObjectModel.deadline),
                City = CityMelsaNexParser.Decode(customerObjectModel.city),
                CustomerTypeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(customerObjectModel.customerType),
                OrderConfirmationRuleIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(customerObjectModel.orderConfirmationRule),
                IsExonerated = customerObjectModel.isExonerated,
                ShouldIgnoreOnStatistics = customerObjectModel.shouldIgnoreOnStatistics,
                PriceInDocuments = customerObjectModel.priceInDocuments,
                HasEnvironmentCost = customerObjectModel.hasEnvironmentCost,
                ShouldPrintConaiDetail = customerObjectModel.shouldPrintConaiDetail,
                ShouldPrintQualityOnQuotes = customerObjectModel.shouldPrintQualityOnQuotes,
                MustShipSameProduct = customerObjectModel.mustShipSameProduct,
                SalesAgent = SalesAgentMelsaNexParser.Decode(customerObjectModel.salesAgent),
                SalesAgent2 = SalesAgentMelsaNexParser.Decode(customerObjectModel.salesAgent2),
                InvoiceCustomer = CustomerMelsaNexParser.Decode(customerObjectModel.invoiceCustomer),
                Commercial = CommercialMelsaNexParser.Decode(customerObjectModel.commercial),
            };

            // destinations must be a non-null collection, because foreach over null throws
            // NullReferenceException; the decoded destinations keep the model's order.
            foreach (DestinationObjectModel destinationObjectModel in customerObjectModel.destinations)
            {
                customer.CustomerDestinations.Add(DestinationMelsaNexParser.Decode(destinationObjectModel));
            }

            return customer;
        }

        /// <summary>
        /// Decodes an <see cref="CustomerObjectModel"/> and gets the associated <see cref="Customer"/> entity.
        /// </summary>
        /// <param name="customerObjectModel">The <see cref="CustomerObjectModel"/> to decode.</param>
        /// <returns>The Customer entity decoded or null if not applicable.</returns>
        public static Customer DecodeForAssembly(CustomerObjectModel customerObjectModel)
        {
            // Reuses Decode so every field is filled first; a null model returns here, before the
            // distances list is touched.
            Customer decode = CustomerMelsaNexParser.Decode(customerObjectModel);
            if (decode == null)
            {
                return null;
            }

            // Takes the first distance entry that has no destination and whose supplier code
            // equals TrayAssemblyHelper.TrayAssemblyCode. For entries {no destination, other
            // supplier, 12} and {no destination, tray supplier, 30}, the result is 30.
            // FirstOrDefault on decimals yields 0 when nothing matches. Every entry needs a
            // non-null supplier, because x.supplier.code is read for each entry reached.
            decimal customerDistance = customerObjectModel.distances.Where(x => x.destination == null && x.supplier.code == TrayAssemblyHelper.TrayAssemblyCode).Select(x => x.distance).FirstOrDefault();
            // Overwrites the distance that Decode copied from the model, so a customer with no
            // matching entry ends up at 0.
            decode.Distance = customerDistance;

            // Each decoded destination gets the distance stored for its own code under the same
            // supplier code.
            foreach (CustomerDestination customerDestination in decode.CustomerDestinations)
            {
                // The match needs a non-null destination, an equal destination code and the
                // tray-assembly supplier code. Destination code D1 with entry {D1, tray supplier,
                // 7.5} gives 7.5, and no match gives 0.
                decimal destinationDistance  = customerObjectModel.distances.
                    Where(x => x.destination != null && x.destination.code == customerDestination.Destination.Code && x.supplier.code == TrayAssemblyHelper.TrayAssemblyCode).
                    Select(x => x.distance).FirstOrDefault();
                // Changes the Destination object held by the decoded CustomerDestination, so the
                // returned customer carries the new value.
                customerDestination.Destination.Distance = destinationDistance;

            }

            return decode;
        }

        /// <summary>
        /// Encodes a list of <see cref="Customer"/> entities as <see cref="CustomerObjectModel"/>.
        /// </summary>
        /// <param name="entities">The list <see cref="Customer"/> to encode.</param>
        /// <returns>The resulting list of <see cref="CustomerObjectModel"/>.</returns>
        public static List<CustomerAppObjectModel> AppEncodeMany(List<Customer> entities)
        {
            // A null or empty list gives null rather than an empty list, so callers must check for
            // null.
            if (entities == null || !entities.Any())
            {
                return null;
            }

            List<CustomerAppObjectModel> customers = new List<CustomerAppObjectModel>();
            // Iterates a copy of the input, so the output keeps the input order with one model per
            // entity.
            entities.ToList().ForEach(entity =>
            {
                // The reduced app model carries only the code, first name, the two sales agents
                // and the three commercial references.
                customers.Add(new CustomerAppObjectModel()
                {
                    code = entity.Code,
                    name1 = entity.Name1,
                    salesAgent = SalesAgentMelsaNexParser.Encode(entity.SalesAgent),
                    salesAgent2 = SalesAgentMelsaNexParser.Encode(entity.SalesAgent2),
                    commercial1 = CommercialMelsaNexParser.Encode(entity.Commercial),
                    commercial2 = CommercialMelsaNexParser.Encode(entity.Commercial2),
                    commercial3 = CommercialMelsaNexParser.Encode(entity.Commercial3),
                });
            });

            return customers;
        }

        /// <summary>
        /// Encodes a list of <see cref="Customer"/> entities as <see cref="CustomerObjectModel"/>.
        /// </summary>
        /// <param name="entities">The list <see cref="Customer"/> to encode.</param>
        /// <returns>The resulting list of <see cref="CustomerObjectModel"/>.</returns>
        public static List<CustomerObjectModel> EncodeMany(List<Customer> entities)
        {
            // A null or empty list gives null rather than an empty list.
            if (entities == null || !entities.Any())
            {
                return null;
            }

            List<CustomerObjectModel> customers = new List<CustomerObjectModel>();
            entities.ToList().ForEach(entity =>
            {
                // This mapping matches Encode field for field, with the destination and distance
                // filters written inline, so a change to one must be repeated in the other.
                customers.Add(new CustomerObjectModel()
                {
                    code = entity.Code,
                    externalCode = entity.ExternalCode,
                    name1 = entity.Name1,
                    name2 = entity.Name2,
                    name3 = entity.Name3,
                    cap = entity.Cap,
                    address = entity.Address,
                    vatNumber = entity.VatNumber,
                    fiscalCode = entity.FiscalCode,
                    phoneNumber = entity.PhoneNumber,
                    faxNumber = entity.FaxNumber,
                    email = entity.Email,
                    discount1 = entity.Discount1.GetValueOrDefault(),
                    discount2 = entity.Discount2.GetValueOrDefault(),
                    distance = entity.Distance,
                    transportArea = TransportAreaMelsaNexParser.Encode(entity.TransportArea),
                    city = CityMelsaNexParser.Encode(entity.City),
                    paymentMethod = PaymentMethodMelsaNexParser.Encode(entity.PaymentMethod),
                    carriageType = CarriageTypeMelsaNexParser.Encode(entity.CarriageType),
                    transportType = TransportTypeMelsaNexParser.Encode(entity.TransportType),
                    currency = CurrencyMelsaNexParser.Encode(entity.Currency),
                    deadline = DeadlineMelsaNexParser.Encode(entity.Deadline),
                    vat = VatMelsaNexParser.Encode(entity.Vat),
                    customerType = ComboBoxItemMelsaNexParser.Encode(entity.CustomerTypeIdComboBoxItem),
                    orderConfirmationRule = ComboBoxItemMelsaNexParser.Encode(entity.OrderConfirmationRuleIdComboBoxItem),
                    isExonerated = entity.IsExonerated,
                    shouldIgnoreOnStatistics = entity.ShouldIgnoreOnStatistics,
                    priceInDocuments = entity.PriceInDocuments,
                    hasEnvironmentCost = entity.HasEnvironmentCost,
                    shouldPrintConaiDetail = entity.ShouldPrintConaiDetail,
                    shouldPrintQualityOnQuotes = entity.ShouldPrintQualityOnQuotes,
                    mustShipSameProduct = entity.MustShipSameProduct,
                    salesAgent = SalesAgentMelsaNexParser.Encode(entity.SalesAgent),
                    salesAgent2 = SalesAgentMelsaNexParser.Encode(entity.SalesAgent2),
                    commercial = CommercialMelsaNexParser.Encode(entity.Commercial),
                    destinations = entity.CustomerDestinations.Where(x => !x.IsDeleted).ToList().Select(x => DestinationMelsaNexParser.Encode(x)).ToList(),
                    distances = entity.Distances.Where(x => !x.IsDeleted).ToList().Select(x => DistanceMelsaNexParser.Encode(x)).ToList(),
                    invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer),
                });
            });

            return customers;
        }

        /// <summary>
        /// Encodes a list of <see cref="Customer"/> entities as <see cref="CustomerObjectModel"/>.
        /// </summary>
        /// <param name="entity">The <see cref="Customer"/> to encode.</param>
        /// <returns>The resulting <see cref="CustomerObjectModel"/>.</returns>
        public static CustomerObjectModel Encode(Customer entity)
        {
            // A null entity gives a null model, which ends the recursion through InvoiceCustomer.
            if (entity == null)
            {
                return null;
            }

            // Nullable discounts are written as 0 through GetValueOrDefault. The initializer does
            // not set destinations or distances, so the loops below depend on the model creating
            // those lists itself.
            CustomerObjectModel customerObjectModel = new CustomerObjectModel()
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                name1 = entity.Name1,
                name2 = entity.Name2,
                name3 = entity.Name3,
                cap = entity.Cap,
                address = entity.Address,
                vatNumber = entity.VatNumber,
                fiscalCode = entity.FiscalCode,
                phoneNumber = entity.PhoneNumber,
                faxNumber = entity.FaxNumber,
                email = entity.Email,
                discount1 = entity.Discount1.GetValueOrDefault(),
                discount2 = entity.Discount2.GetValueOrDefault(),
                distance = entity.Distance,
                transportArea = TransportAreaMelsaNexParser.Encode(entity.TransportArea),
                city = CityMelsaNexParser.Encode(entity.City),
                paymentMethod = PaymentMethodMelsaNexParser.Encode(entity.PaymentMethod),
                carriageType = CarriageTypeMelsaNexParser.Encode(entity.CarriageType),
                transportType = TransportTypeMelsaNexParser.Encode(entity.TransportType),
                currency = CurrencyMelsaNexParser.Encode(entity.Currency),
                deadline = DeadlineMelsaNexParser.Encode(entity.Deadline),
                vat = VatMelsaNexParser.Encode(entity.Vat),
                customerType = ComboBoxItemMelsaNexParser.Encode(entity.CustomerTypeIdComboBoxItem),
                orderConfirmationRule = ComboBoxItemMelsaNexParser.Encode(entity.OrderConfirmationRuleIdComboBoxItem),
                isExonerated = entity.IsExonerated,
                shouldIgnoreOnStatistics = entity.ShouldIgnoreOnStatistics,
                priceInDocuments = entity.PriceInDocuments,
                hasEnvironmentCost = entity.HasEnvironmentCost,
                shouldPrintConaiDetail = entity.ShouldPrintConaiDetail,
                shouldPrintQualityOnQuotes = entity.ShouldPrintQualityOnQuotes,
                mustShipSameProduct = entity.MustShipSameProduct,
                salesAgent = SalesAgentMelsaNexParser.Encode(entity.SalesAgent),
                salesAgent2 = SalesAgentMelsaNexParser.Encode(entity.SalesAgent2),
                commercial = CommercialMelsaNexParser.Encode(entity.Commercial),
                invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer),
            };

            // Soft-deleted destination links are left out of the encoded model.
            foreach (CustomerDestination customerDestination in entity.CustomerDestinations.Where(x => !x.IsDeleted))
            {
                customerObjectModel.destinations.Add(DestinationMelsaNexParser.Encode(customerDestination));
            }

            // Soft-deleted distances are left out as well.
            foreach (Distance distance in entity.Distances.Where(x => !x.IsDeleted))
            {
                customerObjectModel.distances.Add(DistanceMelsaNexParser.Encode(distance));
            }

            return customerObjectModel;
        }

        /// <summary>
        /// Get the id of the associated <see cref="Customer"/> entity.
        /// </summary>
        /// <param name="receivedCustomer">The <see cref="Customer"/> to encode.</param>
        /// <param name="dbContext">The <see cref="ErpDatabaseContainer"/> to search into.</param>
        /// <param name="onlyGetId">Only get the id without saving or updating the entity.</param>
        /// <returns>The id of the entity found or 0.</returns>
        public static int GetId(Customer receivedCustomer, ErpDatabaseContainer dbContext, bool onlyGetId = true)
        {
            // 0 stands for no customer, and TryGetId turns it into null.
            if (receivedCustomer == null)
            {
                return 0;
            }

            // Id is an int, so FirstOrDefault gives 0 when no non-deleted customer has this code.
            // The value is never null here, and IsNullOrZero in effect tests for 0.
            int? customerId = dbContext.Customers.Where(x => x.Code == receivedCustomer.Code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

            // With the default onlyGetId of true, an existing customer's id is returned without
            // any change to the database.
            if (!customerId.IsNullOrZero() && onlyGetId)
            {
                return customerId.Value;
            }

            // From here on the method writes: either a new entity, or the existing row loaded
            // through the context so that its changes are tracked and saved below.
            Customer customer = new Customer();
            if (!customerId.IsNullOrZero())
            {
                // First is used because the id was just read from the same table with the same
                // filter.
                customer = dbContext.Customers.Where(x => x.Id == customerId.Value).First();
            }

            // Received values overwrite the stored ones unconditionally, so a null on the received
            // customer clears the stored field.
            customer.Code = receivedCustomer.Code;
            customer.ExternalCode = receivedCustomer.ExternalCode;
            customer.Name1 = receivedCustomer.Name1;
            customer.Name2 = receivedCustomer.Name2;
            customer.Name3 = receivedCustomer.Name3;
            customer.Cap = receivedCustomer.Cap;
            customer.Address = receivedCustomer.Address;
            customer.Distance = receivedCustomer.Distance;
            // Related ids come from each type's parser GetId. DeadlineMelsaNexParser.GetId, for
            // one, inserts and saves a deadline whose code is missing, so these calls can write to
            // the database before this customer is saved.
            customer.CityId = CityMelsaNexParser.GetId(receivedCustomer.City, dbContext);
            customer.CurrencyId = CurrencyMelsaNexParser.GetId(receivedCustomer.Currency, dbContext);
            customer.VatNumber = receivedCustomer.VatNumber;
            customer.FiscalCode = receivedCustomer.FiscalCode;
            customer.CustomerTypeId = ComboBoxItemMelsaNexParser.GetId(receivedCustomer.CustomerTypeIdComboBoxItem, dbContext);
            customer.OrderConfirmationRuleId = ComboBoxItemMelsaNexParser.GetId(receivedCustomer.OrderConfirmationRuleIdComboBoxItem, dbContext);
            customer.IsExonerated = receivedCustomer.IsExonerated;
            customer.ShouldIgnoreOnStatistics = receivedCustomer.ShouldIgnoreOnStatistics;
            customer.PriceInDocuments = receivedCustomer.PriceInDocuments;
            customer.HasEnvironmentCost = receivedCustomer.HasEnvironmentCost;
            customer.ShouldPrintConaiDetail = receivedCustomer.ShouldPrintConaiDetail;
            customer.ShouldPrintQualityOnQuotes = receivedCustomer.ShouldPrintQualityOnQuotes;
            customer.MustShipSameProduct = receivedCustomer.MustShipSameProduct;
            customer.MaxOutboundAmount = receivedCustomer.MaxOutboundAmount;
            customer.IsExonerated = receivedCustomer.IsExonerated;
            customer.ShouldIgnoreOnStatistics = receivedCustomer.ShouldIgnoreOnStatistics;
            customer.PriceInDocuments = receivedCustomer.PriceInDocuments;
            customer.HasEnvironmentCost = receivedCustomer.HasEnvironmentCost;
            customer.ShouldPrintConaiDetail = receivedCustomer.ShouldPrintConaiDetail;
            customer.ShouldPrintQualityOnQuotes = receivedCustomer.ShouldPrintQualityOnQuotes;
            customer.MustShipSameProduct = receivedCustomer.MustShipSameProduct;
            // A missing discount is stored as 0.
            customer.Discount1 = receivedCustomer.Discount1.GetValueOrDefault();
            customer.Discount2 = receivedCustomer.Discount2.GetValueOrDefault();
            // TryGetId is used here, so a missing measure unit can leave this id null instead of
            // 0.
            customer.DefaultSheetsOrderMeasureUnitId = MeasureUnitMelsaNexParser.TryGetId(receivedCustomer.DefaultSheetsOrderMeasureUnit, dbContext);

            //cliente intermediario
            string codeToSearch = TrayAssemblyHelper.SupplierCode;
            // The invoice customer is always the customer whose PrivateCode equals
            // TrayAssemblyHelper.SupplierCode; the received InvoiceCustomer is ignored. If no such
            // customer exists, InvoiceCustomerId keeps its current value.
            var supplier = dbContext.Customers.Where(x => x.PrivateCode == codeToSearch && !x.IsDeleted).FirstOrDefault();
            if (supplier != null)
            {
                customer.InvoiceCustomerId = supplier.Id;
            }

            // closing condition
            string defaultPaymentMethod = AppSettings.GetValue<string>("TrayAssembly.DefaultPaymentMethodCode");
            // A non-blank TrayAssembly.DefaultPaymentMethodCode setting takes precedence over the
            // received payment method.
            if (!string.IsNullOrWhiteSpace(defaultPaymentMethod))
            {
                // If no non-deleted payment method has the configured code, the null-coalescing
                // fallback keeps the id already on the entity: the stored one for an existing
                // customer, or the default for a new one.
                customer.PaymentMethodId = dbContext.PaymentMethods.Where(x => !x.IsDeleted && x.Code == defaultPaymentMethod).FirstOrDefault()?.Id ?? customer.PaymentMethodId;
            }
            else
            {
                // Without a configured code, the received payment method is resolved, and possibly
                // created, through its parser.
                customer.PaymentMethodId = PaymentMethodMelsaNexParser.GetId(receivedCustomer.PaymentMethod, dbContext);
            }

            // payment condition
            string defaultDeadlineCode = AppSettings.GetValue<string>("TrayAssembly.DefaultDeadlineCode");
            // The deadline follows the same rule: the configured TrayAssembly.DefaultDeadlineCode
            // wins, and an unknown code keeps the current DeadlineId.
            if (!string.IsNullOrWhiteSpace(defaultDeadlineCode))
            {
                customer.DeadlineId = dbContext.Deadlines.Where(x => !x.IsDeleted && x.Code == defaultDeadlineCode).FirstOrDefault()?.Id ?? customer.DeadlineId;
            }
            else
            {
                // DeadlineMelsaNexParser.GetId returns 0 for a null deadline and inserts and saves
                // one whose code is not yet stored.
                customer.DeadlineId = DeadlineMelsaNexParser.GetId(receivedCustomer.Deadline, dbContext);
            }

            // transport type
            string defaultTransportTypeCode = AppSettings.GetValue<string>("TrayAssembly.DefaultTransportTypeCode");
            // The transport type follows the same rule as the payment method, using
            // TrayAssembly.DefaultTransportTypeCode.
            if (!string.IsNullOrWhiteSpace(defaultTransportTypeCode))
            {
                customer.TransportTypeId = dbContext.TransportTypes.Where(x => !x.IsDeleted && x.Code == defaultTransportTypeCode).FirstOrDefault()?.Id ?? customer.TransportTypeId;
            }
            else
            {
                customer.TransportTypeId = TransportTypeMelsaNexParser.GetId(receivedCustomer.TransportType, dbContext);
            }

            // carriagetype
            string defaultCarriageTypeCode = AppSettings.GetValue<string>("TrayAssembly.DefaultCarriageTypeCode");
            // The carriage type follows the same rule, using TrayAssembly.DefaultCarriageTypeCode.
            if (!string.IsNullOrWhiteSpace(defaultCarriageTypeCode))
            {
                customer.CarriageTypeId = dbContext.CarriageTypes.Where(x => !x.IsDeleted && x.Code == defaultCarriageTypeCode).FirstOrDefault()?.Id ?? customer.CarriageTypeId;
            }
            else
            {
                customer.CarriageTypeId = CarriageTypeMelsaNexParser.GetId(receivedCustomer.CarriageType, dbContext);
            }

            // Each received link must carry a non-null Destination, because its fields are read
            // without a check.
            foreach (CustomerDestination receivedCustomerDestination in receivedCustomer.CustomerDestinations)
            {
                Destination destination = new Destination();
                // For an existing customer, the lookup looks for a non-deleted destination with
                // the same code that is linked to this customer through a non-deleted
                // CustomerDestination. A new customer skips the lookup.
                if (!customer.IsNew)
                {
                    destination = dbContext.Destinations.Where(x => x.Code == receivedCustomerDestination.Destination.Code && x.CustomerDestinations.Any(y => !y.IsDeleted && y.CustomerId == customerId) && !x.IsDeleted).FirstOrDefault();
                }

                // FirstOrDefault returns null when nothing matches, so a fresh Destination
                // replaces it and marks the destination as new.
                if (destination == null)
                {
                    destination = new Destination();
                }

                // For a destination found in the database, these assignments update the tracked
                // row, and SaveChanges below writes them.
                destination.Code = receivedCustomerDestination.Destination.Code;
                destination.ExternalCode = receivedCustomerDestination.Destination.ExternalCode;
                destination.Address = receivedCustomerDestination.Destination.Address;
                destination.CityId = CityMelsaNexParser.GetId(receivedCustomerDestination.Destination.City, dbContext);
                destination.Cap = receivedCustomerDestination.Destination.Cap;
                destination.Distance = receivedCustomerDestination.Destination.Distance;
                destination.Name1 = receivedCustomerDestination.Destination.Name1;
                destination.Name2 = receivedCustomerDestination.Destination.Name2;
                destination.Name3 = receivedCustomerDestination.Destination.Name3;

                // Only unmatched destinations are attached. A separate Destination built from the
                // same received values is wrapped in a new CustomerDestination on the customer,
                // while the object filled above stays detached.
                if (destination.IsNew)
                {
                    customer.CustomerDestinations.Add(new CustomerDestination()
                    {
                        Destination = new Destination()
                        {
                            Code = receivedCustomerDestination.Destination.Code,
                            ExternalCode = receivedCustomerDestination.Destination.ExternalCode,
                            Address = receivedCustomerDestination.Destination.Address,
                            CityId = CityMelsaNexParser.GetId(receivedCustomerDestination.Destination.City, dbContext),
                            Cap = receivedCustomerDestination.Destination.Cap,
                            Distance = receivedCustomerDestination.Destination.Distance,
                            Name1 = receivedCustomerDestination.Destination.Name1,
                            Name2 = receivedCustomerDestination.Destination.Name2,
                            Name3 = receivedCustomerDestination.Destination.Name3,
                        },
                    });
                }
            }

            // Distances are added only when the customer is being created; an existing customer's
            // stored distances are left unchanged.
            if (customer.IsNew)
            {
                foreach (Distance receivedCustomerDistance in receivedCustomer.Distances)
                {
                    // The supplier id comes from SupplierMelsaNexParser.GetId, and the destination
                    // id from DestinationMelsaNexParser.TryGetId, which is given the customer
                    // being built.
                    customer.Distances.Add(new Distance()
                    {
                        SupplierId = SupplierMelsaNexParser.GetId(receivedCustomerDistance.Supplier, dbContext),
                        DestinationId = DestinationMelsaNexParser.TryGetId(customer, receivedCustomerDistance.Destination, dbContext),
                        DistanceKm = receivedCustomerDistance.DistanceKm,
                    });
                }
            }

            // Only a new customer is added; an existing one is already tracked because it was
            // loaded through this context.
            if (customer.IsNew)
            {
                dbContext.Customers.Add(customer);
            }

            // One SaveChanges stores the customer, its new destination links and distances, and
            // the tracked changes to existing rows.
            dbContext.SaveChanges();

            // After saving, Id holds the key the database generated for a new customer.
            return customer.Id;
        }

        /// <summary>
        /// Try to get the id of the associated <see cref="Customer"/> entity.
        /// </summary>
        /// <param name="receivedCustomer">The <see cref="Customer"/> to decode.</param>
        /// <param name="dbContext">The <see cref="ErpDatabaseContainer"/> to search into.</param>
        /// <returns>The id of the entity found or null.</returns>
        public static int? TryGetId(Customer receivedCustomer, ErpDatabaseContainer dbContext)
        {
            // A null customer gives null without touching the database.
            if (receivedCustomer == null)
            {
                return null;
            }

            // GetId runs with onlyGetId set to true, so an existing customer's id comes back
            // unchanged. When the code is unknown, GetId goes on to create and save the customer,
            // so this call can insert a row.
            int? customerId = GetId(receivedCustomer, dbContext);
            // GetId reports no customer as 0, and that becomes null here.
            if (customerId.IsNullOrZero())
            {
                return null;
            }

            return customerId;
        }
    }
}
