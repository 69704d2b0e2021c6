/*
 * QuoteModel wraps a Quote entity for editing, printing, emailing and persisting a sales quote.
 * Setting the customer, series, currency or date cascades defaults into the entity. The customer
 * setter copies the customer's terms and then re-runs the currency and series setters, so series
 * values are layered over the customer's and the dates are recomputed. Most read-only properties
 * open a short-lived database context on every read to build display strings for documents and
 * emails. Save swaps the placeholder document number for a counter code before writing and syncs
 * only when rows were written; EstimateToQuote and Duplicate build unsaved quotes that the caller
 * must save.
 */
using DynaConnect;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Estimates;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model for one quote; its Entity holds the data, and several property setters write more than
    /// one entity field at once.
    /// </summary>
    public class QuoteModel : BaseModel<Quote, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached print-quality flag; null means not loaded yet, and the getter then fills it from
        /// the customer on first read.
        /// </summary>
        private bool? _shouldPrintQuality;

        #region Computed Properties

        /// <summary>
        /// Resolved on every read from the quote's customer and payment method through BankModel.
        /// </summary>
        public Bank Bank
        {
            get => BankModel.GetBankInformations(Entity.CustomerId, null, Entity.PaymentMethodId);
        }

        /// <summary>
        /// Queried on every read in its own context, with CustomerSeries eager-loaded so the series
        /// are present after the context is disposed; null when no customer matches.
        /// </summary>
        public Customer Customer
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Customers.Include(nameof(Customer.CustomerSeries)).Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                }
            }
        }

        #endregion Computed Properties

        #region Properties

        /// <summary>
        /// True when at least one non-deleted counter exists for this model's table; queried on
        /// every read, and the entity constructor uses it to decide whether to set the placeholder
        /// number.
        /// </summary>
        public bool HasCounter
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Counters.Any(x => x.TableId == Table.Id && !x.IsDeleted);
                }
            }
        }

        /// <summary>
        /// Reads as 0 when the entity has no customer; assigning 0 clears the customer and skips
        /// the default copying below, but still raises the change notification.
        /// </summary>
        public int CustomerId
        {
            get => Entity.CustomerId.GetValueOrDefault();
            set
            {
                Entity.CustomerId = value;
                if (!Entity.CustomerId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = dbContext.Customers.Include(nameof(Customer.CustomerSeries)).Where(x => x.Id == Entity.CustomerId).AsNoTracking().FirstOrDefault();
                        Entity.CarriageTypeId = customer.CarriageTypeId;
                        Entity.TransportTypeId = customer.TransportTypeId;
                        Entity.PaymentMethodId = customer.PaymentMethodId;
                        Entity.DeadlineId = customer.DeadlineId;
                        Entity.Discount1 = customer.Discount1.GetValueOrDefault();
                        Entity.Discount2 = customer.Discount2.GetValueOrDefault();
                        // Assigned through the CurrencyId property rather than the entity, so the
                        // exchange rate is refreshed and the notice and expiration dates are
                        // recomputed for the customer's currency.
                        CurrencyId = customer.CurrencyId.GetValueOrDefault();
                        // Goes through the setter so bound views are notified; this also replaces
                        // any cached value read earlier for another customer.
                        ShouldPrintQuality = customer.ShouldPrintQualityOnQuotes;
                        // Re-assigns the current series to run the SeriesId setter, which
                        // overrides the payment method, deadline and discounts just copied with
                        // the customer-series values when a matching row exists.
                        SeriesId = Entity.SeriesId;
                        // Takes the VAT of the non-deleted customer-series row for the current
                        // series (0 when no series), falling back to the customer VAT when no row
                        // matches or the row has no VAT; e.g. series 5 with a row VatId of 3 gives
                        // 3.
                        Entity.VatId = customer.CustomerSeries.FirstOrDefault(x => !x.IsDeleted && x.SeriesId == SeriesId.GetValueOrDefault(0))?.VatId ?? customer.VatId;
                    }
                }
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// The lookup uses the entity's current customer, so the customer must be set before the
        /// series for the series terms to apply.
        /// </summary>
        public int? SeriesId
        {
            get => Entity.SeriesId;
            set
            {
                Entity.SeriesId = value;
                if (!Entity.SeriesId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customerSeries = dbContext.CustomerSeries.Where(x => x.CustomerId == Entity.CustomerId && x.SeriesId == value && !x.IsDeleted).FirstOrDefault();
                        // With no customer-series row, the terms already on the entity are left as
                        // they were.
                        if (customerSeries != null)
                        {
                            Entity.PaymentMethodId = customerSeries.PaymentMethodId;
                            Entity.DeadlineId = customerSeries.DeadlineId;
                            Entity.Discount1 = customerSeries.Discount1.GetValueOrDefault();
                            Entity.Discount2 = customerSeries.Discount2.GetValueOrDefault();
                            // VAT is overwritten only when the series row defines one, so the
                            // customer VAT set earlier survives otherwise.
                            if (customerSeries.VatId.HasValue)
                            {
                                Entity.VatId = customerSeries.VatId;
                            }
                        }
                    }
                }
                NotifyPropertyChanged(nameof(SeriesId));
            }
        }

        /// <summary>
        /// Changing the date always moves the notice and expiration dates, which QuoteHelper
        /// derives from the date and the currency.
        /// </summary>
        public DateTime Date
        {
            get => Entity.Date;
            set
            {
                Entity.Date = value;
                var (noticeDate, expirationDate) = QuoteHelper.CalculateNoticeAndExpirationDates(Entity.Date, Entity.CurrencyId);
                Entity.NoticeDate = noticeDate;
                Entity.ExpirationDate = expirationDate;
                NotifyPropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// Column title for prices; when the price-management setting is 1000, prices are per
        /// thousand and a label of "Price" becomes "Price x 1000".
        /// </summary>
        public string PriceTitleString
        {
            get
            {
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                var priceLabel = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label");
                if (priceManagement == 1000)
                {
                    return priceLabel + " x 1000";
                }
                return priceLabel;
            }
        }

        /// <summary>
        /// Empty when both discounts are 0; otherwise 10 and 5 give "10.00% + 5.00%", with the
        /// decimal separator taken from the current culture.
        /// </summary>
        public string DiscountString
        {
            get
            {
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0)
                {
                    return string.Empty;
                }
                return string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
            }
        }

        /// <summary>
        /// Lazily loaded from the customer only while no value is cached and a customer is set;
        /// stays null when there is no customer.
        /// </summary>
        public bool? ShouldPrintQuality
        {
            get
            {
                if (!_shouldPrintQuality.HasValue && Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).AsNoTracking().FirstOrDefault();
                        _shouldPrintQuality = customer.ShouldPrintQualityOnQuotes;
                    }
                }
                return _shouldPrintQuality;
            }
            set
            {
                _shouldPrintQuality = value;
                NotifyPropertyChanged(nameof(ShouldPrintQuality));
            }
        }

        /// <summary>
        /// Eight '#' characters, used as the "no number yet" marker: the entity constructor and
        /// Duplicate set it, and Save replaces it only when the number still equals it.
        /// </summary>
        public string EmptyDocumentNumber
        {
            get => string.Empty.PadLeft(8, '#');
        }

        /// <summary>
        /// Empty when there is no customer or it is not found; otherwise loads the customer's
        /// address books with their details and lists the contacts of the quote address type.
        /// </summary>
        public string CustomerPeoplesNames
        {
            get
            {
                if (Entity.CustomerId.IsNullOrZero())
                {
                    return string.Empty;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customer = dbContext.Customers.Include("AddressBooks.AddressBookDetails").Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                    if (customer != null)
                    {
                        return AddressBookModel.GetCustomerPeopleNames(customer, AddressBookModel.CustomerQuoteTypeId);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a new list of new wrappers for the non-deleted rows on each read, so adding to or
        /// removing from the returned list does not change the quote's rows.
        /// </summary>
        public List<QuoteRowModel> QuoteRowModels
        {
            get => Entity.QuoteRows.Where(x => !x.IsDeleted).ToList().Select(x => new QuoteRowModel(x)).ToList();
        }

        public string DocumentDateString
        {
            // In this custom format "/" is the culture's date separator, so the output can differ
            // between cultures.
            get => Entity.Date.ToString("dd/MM/yyyy");
        }

        public string NoticeDateString
        {
            // Empty string when the notice date is not set.
            get => Entity.NoticeDate.HasValue ? Entity.NoticeDate.Value.ToString("dd/MM/yyyy") : string.Empty;
        }

        public string ExpirationDateString
        {
            // Empty string when the expiration date is not set.
            get => Entity.ExpirationDate.HasValue ? Entity.ExpirationDate.Value.ToString("dd/MM/yyyy") : string.Empty;
        }

        /// <summary>
        /// Unlike DiscountString this always formats, so zero discounts give "0.00% + 0.00%".
        /// </summary>
        public string HeaderDiscountString
        {
            get => string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
        }

        /// <summary>
        /// Joins the trimmed document number and the date with " - ", skipping a missing number;
        /// the date uses the default culture format, including the time.
        /// </summary>
        public string FullName
        {
            get
            {
                var components = new[] { Entity.DocumentNumber?.Trim(), Entity.Date.ToString().Trim() };
                return string.Join(" - ", components.Where(component => !string.IsNullOrEmpty(component)));
            }
        }

        /// <summary>
        /// Null when there is no expiration date; otherwise the week number computed by Utility.
        /// </summary>
        public int? ExpirationWeek
        {
            get
            {
                if (Entity.ExpirationDate.HasValue)
                {
                    return Utility.GetWeekFromDatetime(Entity.ExpirationDate.Value);
                }
                return null;
            }
        }

        /// <summary>
        /// Maps pallet product descriptions to prices from the customer's sales catalog rows valid
        /// on the quote date, comparing date parts only with both bounds inclusive; falls back to
        /// the generic customer's catalog, then to an empty dictionary.
        /// </summary>
        public Dictionary<string, decimal> PalletPrices
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var palletProductType = ProductGroupProductTypes.Pallet;

                    var salesCatalogRows = dbContext.SalesCatalogRows
                        .Where(x => !x.IsDeleted
                            && x.Product.ProductGroup.Material.ProductTypeId == palletProductType
                            && x.CustomerId == Entity.CustomerId
                            && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Entity.Date)
                            && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(Entity.Date))
                        .Include("SalesCatalogRowLots")
                        .Include("Product");

                    if (salesCatalogRows.Any())
                    {
                        // Each row's price comes from its first lot, with a missing price read as
                        // 0; Distinct drops repeated description and price pairs, but one
                        // description with two different prices makes ToDictionary throw on the
                        // duplicate key.
                        return salesCatalogRows
                            .Select(x => new { product = x.Product.Description1, price = x.SalesCatalogRowLots.FirstOrDefault().Price })
                            .Distinct()
                            .ToDictionary(x => x.product, x => x.price.GetValueOrDefault());
                    }

                    var defaultCustomer = AppSettings.GetValue<string>("ManufacturingInformations.CodiceClienteGenerico");
                    // First throws when no customer has the configured generic code, so this
                    // fallback requires that setting to match an existing customer.
                    var defaultCustomerId = dbContext.Customers.Where(x => x.Code == defaultCustomer).Select(x => x.Id).First();

                    salesCatalogRows = dbContext.SalesCatalogRows
                        .Where(x => !x.IsDeleted
                            && x.Product.ProductGroup.Material.ProductTypeId == palletProductType
                            && x.CustomerId == defaultCustomerId
                            && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Entity.Date)
                            && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(Entity.Date))
                        .Include("SalesCatalogRowLots")
                        .Include("Product");

                    // Same mapping as above, now from the generic customer's catalog.
                    if (salesCatalogRows.Any())
                    {
                        return salesCatalogRows
                            .Select(x => new { product = x.Product.Description1, price = x.SalesCatalogRowLots.FirstOrDefault().Price })
                            .Distinct()
                            .ToDictionary(x => x.product, x => x.price.GetValueOrDefault());
                    }

                    return new Dictionary<string, decimal>();
                }
            }
        }

        /// <summary>
        /// Returns an anonymous object with the full name, phone and email of the quote's user when
        /// that user's personal information is an employee, otherwise null; callers can read it
        /// only by property name.
        /// </summary>
        public object GetPersonalInformationsEntity
        {
            get
            {
                var authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity(Entity.UserId));
                if (authenticationEntityModel.PersonalInformationsEntity is ERP.Database.Authentication.Employee employee)
                {
                    return new { FullName = employee.Name + " " + employee.Surname, employee.PhoneNumber, employee.Email };
                }
                return null;
            }
        }

        /// <summary>
        /// "Code - Description" of the customer's first sales agent; empty when there is no
        /// customer or no agent is linked. The next four properties follow the same pattern for the
        /// other agent and commercial links.
        /// </summary>
        public string SalesAgentFullName
        {
            get
            {
                if (Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var salesAgent = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Select(x => x.SalesAgent).FirstOrDefault();
                        if (salesAgent != null)
                        {
                            return $"{salesAgent.Code} - {salesAgent.Description}";
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same as SalesAgentFullName, for the customer's second sales agent.
        /// </summary>
        public string SalesAgent2FullName
        {
            get
            {
                if (Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var salesAgent = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Select(x => x.SalesAgent2).FirstOrDefault();
                        if (salesAgent != null)
                        {
                            return $"{salesAgent.Code} - {salesAgent.Description}";
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same pattern, for the customer's first commercial contact.
        /// </summary>
        public string CommercialFullName
        {
            get
            {
                if (Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var commercial = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Select(x => x.Commercial).FirstOrDefault();
                        if (commercial != null)
                        {
                            return $"{commercial.Code} - {commercial.Description}";
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same pattern, for the second commercial contact.
        /// </summary>
        public string Commercial2FullName
        {
            get
            {
                if (Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var commercial = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Select(x => x.Commercial2).FirstOrDefault();
                        if (commercial != null)
                        {
                            return $"{commercial.Code} - {commercial.Description}";
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same pattern, for the third commercial contact.
        /// </summary>
        public string Commercial3FullName
        {
            get
            {
                if (Entity.CustomerId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var commercial = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).Select(x => x.Commercial3).FirstOrDefault();
                        if (commercial != null)
                        {
                            return $"{commercial.Code} - {commercial.Description}";
                        }
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads as 0 when no currency is set.
        /// </summary>
        public int CurrencyId
        {
            get => Entity.CurrencyId.GetValueOrDefault();
            set
            {
                Entity.CurrencyId = value;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rates are ordered newest first, so the most recent non-deleted rate for the
                    // currency is used; with no rate, the exchange rate becomes 0.
                    var exchangeRates = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == Entity.CurrencyId).OrderByDescending(x => x.Date);
                    if (exchangeRates.Any())
                    {
                        Entity.ExchangeRateValue = exchangeRates.First().ExchangeRateValue;
                    }
                    else
                    {
                        Entity.ExchangeRateValue = 0;
                    }
                }
                NotifyPropertyChanged(nameof(CurrencyId));

                // The dates depend on the currency as well as the date, so they are recomputed
                // here and a Date change is raised for bound views.
                var (noticeDate, expirationDate) = QuoteHelper.CalculateNoticeAndExpirationDates(Entity.Date, Entity.CurrencyId);
                Entity.NoticeDate = noticeDate;
                Entity.ExpirationDate = expirationDate;
                NotifyPropertyChanged(nameof(Date));
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves the placeholder number and default status unset; only the entity constructor
        /// below applies them.
        /// </summary>
        public QuoteModel() : base()
        {
        }

        /// <summary>
        /// Loads the quote by id through the supplied context using the base class logic.
        /// </summary>
        public QuoteModel(int quoteId, ErpDatabaseContainer dbContext) : base(quoteId, dbContext)
        {
        }

        /// <summary>
        /// Same as above, with extra navigation paths to include.
        /// </summary>
        public QuoteModel(int quoteId, ErpDatabaseContainer dbContext, List<string> includes) : base(quoteId, dbContext, includes)
        {
        }

        /// <summary>
        /// Wraps the given entity, or a new Quote when none is passed.
        /// </summary>
        public QuoteModel(Quote entity = null) : base(entity ?? new Quote())
        {
            //Populate the Document number
            if (Entity.IsNew && HasCounter)
            {
                // The placeholder and default status are set only for a new entity whose table has
                // a counter, and Save later replaces the placeholder with the next counter code.
                Entity.DocumentNumber = EmptyDocumentNumber;
                Entity.QuoteStatusId = QuoteStatusModel.GetDefaultStatus().Id;
            }
        }

        #endregion Constructors

        /// <summary>
        /// Builds the quote email to the customer's quote-type contacts with the file at
        /// attachmentPath attached; the (int) cast requires a customer on the quote.
        /// </summary>
        public EmailModel BuildEmail(string attachmentPath)
        {
            var subject = EmailHelper.BuildDynamicMailSubject(this, "Quote");
            // Under this customized-code branch the subject is prefixed with the customer's code
            // and first name line, when the customer is found.
            if (CustomizedCode.IsRalvoro())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customer = dbContext.Customers.Where(x => x.Id == Entity.CustomerId).FirstOrDefault();
                    if (customer != null)
                    {
                        subject = $"{customer.Code} {customer.Name1} {subject}";
                    }
                }
            }

            string mailBodyFromSettings = AppSettings.GetValue("MailSettings.Quote:Body");

            // An empty or missing body setting falls back to the localized resource text.
            string mailBody = string.IsNullOrEmpty(mailBodyFromSettings) ? App.Resources.GetByKey("Quotes.QuoteAdd.Email.Body") : mailBodyFromSettings;

            var attachments = new List<Attachment>
            {
                new Attachment(attachmentPath)
            };
            return new EmailModel(RecipientType.Customer, (int)Entity.CustomerId, AddressBookModel.CustomerQuoteTypeId, new ERP.Domain.Components.Email(subject, mailBody, attachments), pdfTemplateName: "Quote", fromEntityName: "Quote", fromTableRecordId: Entity.Id);
        }

        /// <summary>
        /// Single-estimate form; it wraps the estimate in a list and delegates.
        /// </summary>
        public static QuoteModel EstimateToQuote(EstimateModel estimateModel, QuoteModel quoteModel = null, decimal price = 0)
        {
            return EstimateToQuote(new List<EstimateModel>
            {
                estimateModel
            }, quoteModel, price);
        }

        /// <summary>
        /// Appends one row per estimate to quoteModel, or to a new quote when none is given, and
        /// returns it unsaved; the context here is used only for reads.
        /// </summary>
        public static QuoteModel EstimateToQuote(List<EstimateModel> estimateModels, QuoteModel quoteModel = null, decimal price = 0)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Customer and series come from the first estimate only; First throws on an empty
                // list.
                var firstEstimateModel = estimateModels.First();

                var customerId = firstEstimateModel.Entity.CustomerId;
                var seriesId = firstEstimateModel.Entity.SeriesId;

                if (quoteModel == null)
                {
                    // The initializer order matters: Date is set first so the currency change
                    // inside CustomerId recomputes dates from it, and SeriesId comes last so the
                    // series terms override the customer's.
                    quoteModel = new QuoteModel(new Quote())
                    {
                        Date = DateTime.Now.Date,
                        CustomerId = customerId,
                        SeriesId = seriesId,
                    };
                }

                // Numbering continues after the row count, deleted rows included; a quote with 3
                // rows given 2 estimates gets rows 4 and 5.
                var rowNumber = quoteModel.Entity.QuoteRows.Count + 1;

                foreach (var estimateModel in estimateModels)
                {
                    var calculatePrice = price;
                    // A price of 0 means each estimate computes its own price; any other value is
                    // applied to every row.
                    if (((decimal?)calculatePrice).IsNullOrZero())
                    {
                        calculatePrice = estimateModel.GetPrice(dbContext);
                    }
                    // Takes the product from the estimate's BOM; First throws when the BOM does
                    // not exist.
                    var product = dbContext.Boms.Where(x => x.Id == estimateModel.Entity.BomId).Select(x => x.Product).First();

                    QuoteRow quoteRow;
                    // A new estimate is attached through the navigation property so it is inserted
                    // together with the row, marked as manually saved and owned by the current
                    // user (0 without a session).
                    if (estimateModel.Entity.IsNew)
                    {
                        estimateModel.Entity.IsManuallySaved = true;
                        estimateModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;

                        quoteRow = new QuoteRow
                        {
                            Estimate = estimateModel.Entity,
                            ProductId = product.Id,
                            Description1 = product.Description1,
                            Description2 = product.Description2,
                            Description3 = product.Description3,
                            Quantity = estimateModel.Entity.Quantity,
                            DestinationId = estimateModel.Entity.DestinationId,
                            Discount1 = 0,
                            Discount2 = 0,
                            Price = calculatePrice,

                            IsClosed = false,
                            RowNumber = rowNumber
                        };
                    }
                    else
                    {
                        // An existing estimate is linked by id only, so it is not re-added to the
                        // context.
                        quoteRow = new QuoteRow
                        {
                            EstimateId = estimateModel.Entity.Id,
                            ProductId = product.Id,
                            Description1 = product.Description1,
                            Description2 = product.Description2,
                            Description3 = product.Description3,
                            Quantity = estimateModel.Entity.Quantity,
                            DestinationId = estimateModel.Entity.DestinationId,
                            Discount1 = 0,
                            Discount2 = 0,
                            Price = calculatePrice,

                            IsClosed = false,
                            RowNumber = rowNumber
                        };
                    }

                    quoteModel.Entity.QuoteRows.Add(quoteRow);

                    rowNumber++;
                }

                return quoteModel;
            }
        }

        #region Base Template Method

        /// <summary>
        /// Loads one quote with the requested include paths, untracked; null when the id is not
        /// found.
        /// </summary>
        public override Quote GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Quote> entitiesSet = dbContext.Quotes;
                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        entitiesSet = entitiesSet.Include(includeProperty);
                    }
                }
                return entitiesSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Quote> GetEntities(System.Linq.Expressions.Expression<Func<Quote, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Quote> entitiesSet = dbContext.Quotes;
                if (defaultIncludes != null)
                {
                    foreach (var includeProperty in defaultIncludes)
                    {
                        entitiesSet = entitiesSet.Include(includeProperty);
                    }
                }
                // ToList runs the query before the context is disposed, so callers can enumerate
                // the result afterwards.
                return entitiesSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Persists the quote in the caller's context and returns the entity, or null when nothing
        /// was written.
        /// </summary>
        public override Quote Save(ErpDatabaseContainer dbContext)
        {
            //Ottieni il nuovo codice
            if (Entity.IsNew && Entity.DocumentNumber == EmptyDocumentNumber)
            {
                // Without a counter for the table, the placeholder number stays on the saved
                // quote.
                var counter = Core.ViewModels.CountersViewModel.GetCounter(Table.Id, dbContext);
                if (counter != null)
                {
                    Entity.DocumentNumber = counter.GetNextAvailableCode();
                }
            }

            // A detached entity, such as one built by Duplicate or EstimateToQuote, is added so
            // the quote and its attached rows are inserted.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Quotes.Add(Entity);

            var result = dbContext.SaveChanges();
            // Syncing runs when the save wrote anything; rows, charges and the counter written
            // with the quote count too.
            if (result > 0)
            {
                #region Quote interface
                QuoteInterfacesHelper.SyncQuote(dbContext, this);
                #endregion

                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Uses the caller's context when given; otherwise it creates one and disposes it at the
        /// end. First throws when the id does not exist.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            var entity = dbContext.Quotes.Include("QuoteRows").Where(x => x.Id == id).First();
            dbContext.Quotes.Remove(entity);
            var result = dbContext.SaveChanges();

            //DynaConnect => Only quote rows
            if (result > 0)
            {
                // The request goes out only after a successful delete, passing the deleted quote's
                // id and the current user (0 without a session).
                DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "JalvovikIO", "QuoteRows", id);
            }
            if (disposeContext)
                dbContext.Dispose();
            return result > 0;
        }

        /// <summary>
        /// Returns an untracked copy of the quote, with its rows and charges, reset for insertion
        /// as a new quote; nothing is saved here.
        /// </summary>
        public override Quote Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            var entity = dbContext.Quotes.Where(x => x.Id == id).Include($"{nameof(Quote.QuoteRows)}.{nameof(QuoteRow.Charges)}").AsNoTracking().FirstOrDefault();
            entity.Id = 0;
            entity.DocumentNumber = EmptyDocumentNumber;
            // The copy restarts from the placeholder number and the default status, so Save gives
            // it a fresh counter code.
            entity.QuoteStatusId = QuoteStatusModel.GetDefaultStatus(dbContext).Id;

            // The links must be rebuilt before the ids are reset, because the lookup matches the
            // original row ids; pointing LinkedQuoteRow at the copied row object lets the link
            // survive insertion.
            foreach (var quoteRow in entity.QuoteRows.Where(x => !x.IsDeleted))
            {
                if (!quoteRow.LinkedQuoteRowId.IsNullOrZero())
                {
                    quoteRow.LinkedQuoteRow = entity.QuoteRows.Where(x => !x.IsDeleted && x.Id == quoteRow.LinkedQuoteRowId).FirstOrDefault();
                    quoteRow.LinkedQuoteRowId = 0;
                }
            }

            // Zeroing the row ids and the charges' row keys makes every non-deleted row and charge
            // insert as new, tied through the object graph instead of the old keys.
            foreach (var quoteRow in entity.QuoteRows.Where(x => !x.IsDeleted))
            {
                quoteRow.Id = 0;
                foreach (var charge in quoteRow.Charges.Where(x => !x.IsDeleted))
                {
                    charge.QuoteRowId = 0;
                }
            }

            if (disposeContext)
                dbContext.Dispose();

            return entity;
        }

        /// <summary>
        /// Collects notes inherited from the quote's customer; the list stays empty when no
        /// customer is set.
        /// </summary>
        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            var result = new List<Note>();

            //Customer
            if (!Entity.CustomerId.IsNullOrZero())
            {
                //Get NoteUsageIds
                var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == nameof(Customer)).Select(x => x.NoteUsageId).ToList();
                // Keeps non-deleted notes on the customer record whose usage belongs to a rule
                // defined for the Customer entity.
                result = result.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == Entity.CustomerId)).ToList();
            }

            return result;
        }

        #endregion Base Template Method

        #region Validate

        /// <summary>
        /// Creates the quote validators only when none are assigned, so validators set earlier are
        /// kept, then runs the base validation.
        /// </summary>
        public override bool Validate()
        {
            Validator ??= new QuoteValidator();
            WarningValidator ??= new QuoteWarningValidator();

            return base.Validate();
        }

        #endregion Validate
    }
}
