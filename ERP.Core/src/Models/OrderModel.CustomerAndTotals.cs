/*
 * Supplies read-only, print-oriented values for an order: the invoice customer, bank data, contact
 * names, the first rows, destination and timetables, the signer, and the money totals. Many
 * getters open a new database context on every read and dispose it before returning, so each
 * access runs its queries again. The totals instead walk the entity's own SalesOrderRows
 * collection, skip soft-deleted rows, and wrap each row in a SalesOrderRowModel. The product
 * description, package flag and new-entity flag are computed once and kept in backing fields. Bank
 * builds on FirstSalesOrderRowModel, and FirstDestinationTimeTables builds on FirstDestination, so
 * reading either one also runs those queries.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns null when InvoiceCustomerId is null or zero, or when no non-deleted customer has
        /// that id; otherwise it wraps the matching customer in a CustomerModel.
        /// </summary>
        public CustomerModel InvoiceCustomerModel
        {
            get
            {
                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.InvoiceCustomerId.IsNullOrZero())
                    {
                        var invoiceCustomers = erpContext.Customers?
                            .Where(x => !x.IsDeleted && x.Id == Entity.InvoiceCustomerId)
                            .FirstOrDefault();

                        if (invoiceCustomers != null)
                        {
                            return new CustomerModel(invoiceCustomers);
                        }
                    }
                }
                return null;
            }
        }

        public Bank Bank
        {
            get
            {
                // Takes the payment method from the sales row with the lowest RowNumber and passes
                // 0 when the order has no non-deleted sales rows; the second argument is always
                // null.
                return BankModel.GetBankInformations(Entity.CustomerId, null, paymentMethodId: FirstSalesOrderRowModel?.Entity.PaymentMethodId ?? 0);
            }
        }

        public string CustomerPeoplesNames
        {
            get
            {
                if (Entity.CustomerId.IsNullOrZero())
                    return String.Empty;

                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads the address books and their details in the same query that reads the
                    // customer, so GetCustomerPeopleNames can read them while the context is still
                    // open. Unlike InvoiceCustomerModel, this lookup does not filter out deleted
                    // customers.
                    var supplier = erpContext.Customers?.Include(x => x.AddressBooks.Select(y => y.AddressBookDetails))
                        .Where(x => x.Id == Entity.CustomerId)
                        .FirstOrDefault();

                    if (supplier != null)
                    {
                        return AddressBookModel.GetCustomerPeopleNames(supplier, AddressBookModel.CustomerOrderConfirmationTypeId);
                    }
                }

                return string.Empty;
            }
        }

        public string FirstCustomerAddressBookName
        {
            get
            {
                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Address books are matched by SupplierId against the order's CustomerId and
                    // must have a detail of the order-confirmation type. With no OrderBy, the
                    // database decides which matching book comes first.
                    var firstAddressBook = erpContext.AddressBooks?
                                .Where(x => x.SupplierId == Entity.CustomerId && x.IsDeleted == false && x.AddressBookDetails.Any(y => y.AddressTypeIdComboBoxItem.Id == AddressBookModel.CustomerOrderConfirmationTypeId))
                                .FirstOrDefault();
                    if (firstAddressBook != null)
                    {
                        return firstAddressBook.Name;
                    }
                }
                return string.Empty;
            }
        }

        public string FullName
        {
            get
            {
                //Order Concatenation
                List<string> components =
                    new List<string>() { Entity.DocumentNumber?.Trim(), Entity.Date.ToString("dd/MM/yyyy").Trim()
                    };
                // Null or empty parts are dropped before joining, so " A12 " gives "A12 - "
                // followed by the date, and a missing number leaves only the date. In a custom
                // format, "/" is replaced by the current culture's date separator.
                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }

        public string PrintedByUserOrderName
        {
            get
            {
                // When the user has no authentication entity, falls back to the plain username,
                // and returns an empty string if no user is found either.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(Entity.UserId);
                    return user != null ? user.Username : "";
                }
                var authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                return authenticationEntityModel.PersonalInformationsString;
            }
        }

        public string PrintedByUserOrderSignature
        {
            get
            {
                // Returns an empty string unless the user's personal information is an Employee
                // with a non-null Signature; in that case the Signature is returned behind a
                // "base64:" prefix.
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authenticationEntity == null)
                    return string.Empty;
                var authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                if (authenticationEntityModel.PersonalInformationsEntity is Employee personalEntity && personalEntity.Signature != null)
                {
                    return "base64:" + (authenticationEntityModel.PersonalInformationsEntity as Employee).Signature;
                }

                return string.Empty;
            }
        }


        public string PriceTitleString
        {
            get
            {
                // A PriceManagement setting of 1000 means prices are shown per thousand, so the
                // label gets " x 1000" appended; any other value leaves the label unchanged.
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                var priceLabel = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label");

                if (priceManagement == 1000)
                {
                    //Convert price label to 1000
                    return priceLabel + " x 1000";
                }

                return priceLabel;
            }
        }

        public int? CounterId
        {
            get => _counterId;
            // Raises the change notification on every set, even when the value is the same.
            set
            {
                _counterId = value;
                NotifyPropertyChanged("CounterId");
            }
        }

        public SalesOrderRowModel FirstSalesOrderRowModel
        {
            get
            {
                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The Any check guards the later First(), which would throw on an empty
                    // result, at the cost of a second round trip. The row returned is the
                    // non-deleted row with the lowest RowNumber, loaded together with its named
                    // navigation properties.
                    if (erpContext.SalesOrderRows.Where(x => x.SalesOrderId == Entity.Id && !x.IsDeleted).Any())
                    {
                        var salesOrderRow = erpContext.SalesOrderRows
                                    .Include("PaymentMethod")
                                    .Include("Product")
                                    .Include("Deadline")
                                    .Include("TransportType")
                                    .Include("CarriageType")
                                    .Include("Currency")
                                    .Include("SalesAgent")
                                    .Where(x => x.SalesOrderId == Entity.Id && !x.IsDeleted)
                                    .OrderBy(x => x.RowNumber)
                                    .First();

                        return new Core.Models.SalesOrderRowModel(salesOrderRow);
                    }
                }
                return null;
            }
        }


        public ProductionOrderRowModel FirstProductionOrderRowModel
        {
            get
            {
                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Works like FirstSalesOrderRowModel, but for production rows, and eager-loads
                    // the row's Quality and its order's full production row collection.
                    if (erpContext.ProductionOrderRows.Where(x => x.ProductionOrderId == Entity.Id && !x.IsDeleted).Any())
                    {
                        var productionOrderRow = erpContext.ProductionOrderRows
                                    .Include("Quality")
                                    .Include("Order.ProductionOrderRows")
                                    .Where(x => x.ProductionOrderId == Entity.Id && !x.IsDeleted)
                                    .OrderBy(x => x.RowNumber)
                                    .First();

                        return new Core.Models.ProductionOrderRowModel(productionOrderRow);
                    }
                }
                return null;
            }
        }

        public Destination FirstDestination
        {
            get
            {
                using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (erpContext.SalesOrderRows.Where(x => x.SalesOrderId == Entity.Id && !x.IsDeleted).Any())
                    {
                        var orderRow = erpContext.SalesOrderRows
                             .Where(x => x.SalesOrderId == Entity.Id && !x.IsDeleted)
                             .OrderBy(x => x.RowNumber)
                             .First();

                        // Only the first sales row by RowNumber is checked, so the result is null
                        // when that row has no non-deleted deliveries, even if later rows have
                        // some. Of that row's deliveries, the one with the lowest Sequence is
                        // used, with its destination loaded down to country and timetables.
                        if (erpContext.Deliveries.Where(x => x.SalesOrderRowId == orderRow.Id && !x.IsDeleted).Any())
                        {
                            var delivery = erpContext.Deliveries
                                .Include("Destination.AddressBooks.AddressBookDetails")
                                .Include("Destination.City")
                                .Include("Destination.City.Province")
                                .Include("Destination.City.Province.Region")
                                .Include("Destination.City.Province.Region.Country")
                                .Include("Destination.DestinationTimetables")
                                .Where(x => x.SalesOrderRowId == orderRow.Id && !x.IsDeleted)
                                .OrderBy(x => x.Sequence)
                                .First();

                            return delivery.Destination;
                        }
                    }
                }
                return null;
            }
        }

        string _getDay(int weekday)
        {
            // Maps 1 to Monday through 7 to Sunday. A value of 0 or above 7 returns an empty
            // string, and negative values reach the default case, which returns an empty string
            // too.
            if (weekday.IsNullOrZero() || weekday > 7)
                return string.Empty;

            switch (weekday)
            {
                case 1:
                    return App.Resources.GetByKey("DaysOfTheWeek.Monday", "Monday");
                case 2:
                    return App.Resources.GetByKey("DaysOfTheWeek.Tuesday", "Tuesday");
                case 3:
                    return App.Resources.GetByKey("DaysOfTheWeek.Wednesday", "Wednesday");
                case 4:
                    return App.Resources.GetByKey("DaysOfTheWeek.Thursday", "Thursday");
                case 5:
                    return App.Resources.GetByKey("DaysOfTheWeek.Friday", "Friday");
                case 6:
                    return App.Resources.GetByKey("DaysOfTheWeek.Saturday", "Saturday");
                case 7:
                    return App.Resources.GetByKey("DaysOfTheWeek.Sunday", "Sunday");
                default:
                    return string.Empty;
            }


        }

        public List<Object> FirstDestinationTimeTables
        {
            get
            {
                // Returns null when there is no destination and an empty list when it has no
                // active timetables. Each FirstDestination read runs its queries again.
                if (FirstDestination != null)
                {
                    List<Object> timetablesList = new List<Object>();

                    foreach (var timetable in FirstDestination.DestinationTimetables.Where(x => x.IsDeleted == false))
                    {
                        // The entries are anonymous objects, hence the List<Object>. The "##" hour
                        // format prints nothing for zero, so 9:05 becomes "9 : 05" and 0:30
                        // becomes " : 30", while minutes are always padded to two digits.
                        timetablesList.Add(new
                        {
                            StartDay = _getDay(timetable.StartWeekDay),
                            EndDay = _getDay(timetable.EndWeekDay),
                            StartHour = timetable.StartHour.Hours.ToString("##") + " : " + timetable.StartHour.Minutes.ToString("00"),
                            EndHour = timetable.EndHour.Hours.ToString("##") + " : " + timetable.EndHour.Minutes.ToString("00")
                        });
                    }

                    return timetablesList;
                }
                return null;
            }
        }

        public decimal SalesOrderRowsAmount
        {
            get
            {
                decimal amount = 0;
                // Reads the entity's already attached SalesOrderRows instead of opening a context.
                // ToList materializes the filtered rows before each one is wrapped, and each row
                // adds its amount plus its charges.
                foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => x.IsDeleted == false).ToList().Select(x => new SalesOrderRowModel(x)))
                {
                    amount += salesOrderRow.Amount + salesOrderRow.ChargesAmount;
                }
                return amount;
            }
        }

        public decimal ConaiTotalAmount
        {
            get
            {
                decimal amount = 0;

                // Follows the same row walk as SalesOrderRowsAmount, summing only each active
                // row's ConaiAmount.
                foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => x.IsDeleted == false).ToList().Select(x => new SalesOrderRowModel(x)))
                {
                    amount += salesOrderRow.ConaiAmount;
                }
                return amount;
            }
        }

        public decimal VatTotalAmount
        {
            get
            {
                decimal amount = 0;

                // Follows the same row walk, summing each active row's VatAmount.
                foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => x.IsDeleted == false).ToList().Select(x => new SalesOrderRowModel(x)))
                {
                    amount += salesOrderRow.VatAmount;
                }
                return amount;
            }
        }

        public decimal InvoiceTotalAmount
        {
            get
            {
                // Each of the three parts walks the rows again. For example, rows worth 100 with
                // charges of 10, Conai of 2 and VAT of 24.64 give 110 + 2 + 24.64 = 136.64.
                return SalesOrderRowsAmount + ConaiTotalAmount + VatTotalAmount;
            }
        }

        public bool? IsPackage
        {
            get
            {
                // Computed on the first read from whether TypeId differs from SheetsOrderId. After
                // that, the cached value wins over later TypeId changes; setting it to null makes
                // the next read compute it again.
                if (_isPackage == null)
                    _isPackage = Entity.TypeId != SheetsOrderId;
                return _isPackage;
            }
            set
            {
                _isPackage = value;
                NotifyPropertyChanged("IsPackage");
            }
        }

        public string FirstProductDescription
        {
            get
            {
                // Production rows take precedence over sales rows, and "first" means first in
                // collection order, not the lowest RowNumber. If no product is found, the field
                // stays null, so the lookup runs again on the next read.
                if (_firstProductDescription == null)
                {
                    if (Entity.ProductionOrderRows.Where(x => x.IsDeleted == false)
                        .Any())
                    {
                        using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var firstProductId = Entity.ProductionOrderRows
                                .Where(x => x.IsDeleted == false)
                                .First()
                                .ProductId;

                            var product = erpContext.Products
                                .Where(x => x.Id == firstProductId)
                                .FirstOrDefault();

                            if (product != null)
                            {
                                _firstProductDescription = product.Description1;
                            }

                        }
                    }
                    else
                    {
                        if (Entity.SalesOrderRows.Where(x => x.IsDeleted == false).Any())
                        {
                            using (var erpContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                var firstProductId = Entity.SalesOrderRows
                                    .Where(x => x.IsDeleted == false)
                                    .First()
                                    .ProductId;

                                var product = erpContext.Products
                                    .Where(x => x.Id == firstProductId)
                                    .FirstOrDefault();

                                if (product != null)
                                {
                                    _firstProductDescription = product.Description1;
                                }

                            }
                        }
                    }

                }

                return _firstProductDescription;
            }
        }

        public bool? EntityIsNew
        {
            get
            {
                // Takes Entity.IsNew on the first read and keeps it. There is no setter, so later
                // changes to the entity are never reflected.
                if (_entityIsNew == null)
                    _entityIsNew = Entity.IsNew;
                return _entityIsNew;
            }
        }
    }
}
