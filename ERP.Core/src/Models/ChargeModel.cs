/*
 * Wraps a Charge entity for editing and display, and turns open charges into product transaction
 * rows. Instance properties compute amounts, VAT, currency-dependent decimals and formatted text.
 * Several of them open their own short-lived ErpDatabaseContainer from the selected connection
 * string on every read, so each repeated read queries the database again. The static flow starts
 * in ManageCharges. It gathers open advance charges and delivery-backed charges, groups them by
 * series, customer and transaction type, reuses or builds unsaved headers through
 * buildHeaderTransaction, and wraps one BuildRow result per charge.
 * SaveChargesProductTransactionRows then persists those rows, closes the charges, and renumbers
 * the documents and their rows.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;

    using Database;

    using Domain;
    using Domain.Components;
    using Domain.Interfaces;
    using Domain.Utilities.MathExtensions;

    using Helpers;

    /// <summary>
    /// The charge model.
    /// </summary>
    public class ChargeModel : BaseModel<Charge, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The _amount.
        /// </summary>
        private decimal _amount;

        /// <summary>
        /// Gets the linked product transaction model.
        /// </summary>
        public ProductTransactionModel LinkedProductTransactionModel
        {
            // Runs a fresh query on every read, so callers that read it repeatedly, such as
            // HasProductTransactionRow, make a database round trip each time.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Finds a non-deleted transaction that holds at least one non-deleted row
                    // pointing at this charge's Id. The query has no ordering, so if several
                    // transactions match, it does not fix which one FirstOrDefault returns. Rows
                    // are eagerly included, so the entity carries them after the context is
                    // disposed.
                    var productTransaction = dbContext.ProductTransactions.Include(nameof(ProductTransaction.ProductTransactionRows))
                                                .Where(x => x.IsDeleted == false && x.ProductTransactionRows.Any(y => y.ChargeId == Entity.Id && y.IsDeleted == false))
                                                .FirstOrDefault();
                    if (productTransaction != null)
                    {
                        // Returning inside the using block still disposes the context, so the
                        // model receives a detached entity whose rows are already loaded.
                        return new ProductTransactionModel(productTransaction);
                    }
                }

                // No linked transaction gives null, which HasProductTransactionRow turns into
                // false.
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether has product transaction row.
        /// </summary>
        public bool? HasProductTransactionRow
        {
            // The type is nullable, but the getter yields only true or false: true exactly when
            // LinkedProductTransactionModel finds a transaction.
            get
            {
                if (this.LinkedProductTransactionModel == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the price decimals number.
        /// </summary>
        public int PriceDecimalsNumber =>
            AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        /// <summary>
        /// Gets the parsed price decimals number.
        /// </summary>
        public int ParsedDecimalsNumber
        {
            // Picks the currency whose decimals apply by checking the charge's source rows in a
            // fixed priority: sales order row, then contract row, then quote row. The first source
            // that is set wins, even if later ones are set too. For each source, a loaded
            // navigation is used directly, and only when it is missing is the currency id queried
            // by foreign key. With no source, the default currency's PriceDecimalsNumber is used,
            // and if there is no default currency, the application setting is used.
            get
            {
                // The branch is entered when the foreign key is non-null and non-zero or when the
                // navigation is loaded, so a navigation attached to a new, unsaved charge also
                // counts.
                if (this.Entity.SalesOrderRowId.IsNullOrZero() == false || this.Entity.SalesOrderRow != null)
                {
                    if (this.Entity.SalesOrderRow != null)
                    {
                        // The product id is passed along with the currency, so both feed
                        // GetCurrencyDecimals.
                        return CurrencyModel.GetCurrencyDecimals(this.Entity.SalesOrderRow.CurrencyId, this.Entity.ProductId);
                    }

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Projects only CurrencyId. If no row has this id, FirstOrDefault returns
                        // the default value of that type, which is passed to GetCurrencyDecimals
                        // unchanged.
                        var currencyId = dbContext.SalesOrderRows.Where(x => x.Id == this.Entity.SalesOrderRowId).Select(x => x.CurrencyId).FirstOrDefault();
                        return CurrencyModel.GetCurrencyDecimals(currencyId, this.Entity.ProductId);
                    }
                }

                if (this.Entity.ContractRowId.IsNullOrZero() == false || this.Entity.ContractRow != null)
                {
                    if (this.Entity.ContractRow != null)
                    {
                        // Reads the currency from the parent contract, so ContractRow.Contract
                        // must be loaded whenever ContractRow is.
                        return CurrencyModel.GetCurrencyDecimals(this.Entity.ContractRow.Contract.CurrencyId, this.Entity.ProductId);
                    }

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The navigation from the row to its contract is translated into SQL, so
                        // this projection needs no Include.
                        var currencyId = dbContext.ContractRows.Where(x => x.Id == this.Entity.ContractRowId).Select(x => x.Contract.CurrencyId).FirstOrDefault();
                        return CurrencyModel.GetCurrencyDecimals(currencyId, this.Entity.ProductId);
                    }
                }

                if (this.Entity.QuoteRowId.IsNullOrZero() == false || this.Entity.QuoteRow != null)
                {
                    if (this.Entity.QuoteRow != null)
                    {
                        // Same shape as the contract case: QuoteRow.Quote must be loaded whenever
                        // QuoteRow is.
                        return CurrencyModel.GetCurrencyDecimals(this.Entity.QuoteRow.Quote.CurrencyId, this.Entity.ProductId);
                    }

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var currencyId = dbContext.QuoteRows.Where(x => x.Id == this.Entity.QuoteRowId).Select(x => x.Quote.CurrencyId).FirstOrDefault();
                        return CurrencyModel.GetCurrencyDecimals(currencyId, this.Entity.ProductId);
                    }
                }

                // The null-conditional covers a missing default currency, and the setting-based
                // PriceDecimalsNumber is the final fallback.
                return CurrencyModel.GetDefaultCurrency()?.PriceDecimalsNumber ?? this.PriceDecimalsNumber;
            }
        }

        /// <summary>
        /// Gets the table model.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// Gets the amount.
        /// </summary>
        public decimal Amount
        {
            // Computes the net line amount by applying percentage discounts one after another,
            // each to the already reduced result. The order is the charge's own two discounts,
            // then the two on the linked sales order or quote row, then that row's payment
            // method's two. Worked example: Quantity 10, Price 5 and PriceDiscount 1 give 40;
            // Discount1 10 gives 36; Discount2 5 gives 34.20. Every read opens a database context,
            // and the rounded value is also stored in _amount.
            get
            {
                // PriceDiscount is a per-unit reduction subtracted before multiplying by the
                // quantity; a null PriceDiscount counts as 0.
                var result = this.Entity.Quantity * (this.Entity.Price - this.Entity.PriceDiscount.GetValueOrDefault());
                // A null discount also passes this test, because null != 0 is true in C#.
                // GetValueOrDefault then subtracts 0, so the result stays the same.
                if (this.Entity.Discount1 != 0)
                {
                    // A discount is applied as result / 100 * discount, so a discount of 10
                    // removes a tenth of the current result, not of the original amount.
                    result -= result / 100 * this.Entity.Discount1.GetValueOrDefault();
                }

                if (this.Entity.Discount2 != 0)
                {
                    result -= result / 100 * this.Entity.Discount2.GetValueOrDefault();
                }

                // These defaults of 0 and null mean that a charge linked to neither a sales order
                // row nor a quote row gets no row-level or payment method discounts.
                decimal discount1 = 0.00M;
                decimal discount2 = 0.00M;
                PaymentMethod paymentMethod = null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!this.Entity.SalesOrderRowId.IsNullOrZero())
                    {
                        // On a sales order row, the payment method belongs to the row itself, so
                        // it is included directly on the row.
                        var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == this.Entity.SalesOrderRowId).Include("PaymentMethod").FirstOrDefault();
                        discount1 = salesOrderRow.Discount1;
                        discount2 = salesOrderRow.Discount2;
                        paymentMethod = salesOrderRow.PaymentMethod;
                    }

                    // This is checked after the sales order row. When both ids are set, the quote
                    // row's discounts and its quote's payment method replace the values read above
                    // rather than adding to them.
                    if (!this.Entity.QuoteRowId.IsNullOrZero())
                    {
                        // For a quote row, the payment method lives on the parent quote, hence the
                        // two-level include path.
                        var quoteRow = dbContext.QuoteRows.Where(x => x.Id == this.Entity.QuoteRowId).Include("Quote.PaymentMethod").FirstOrDefault();
                        discount1 = quoteRow.Discount1;
                        discount2 = quoteRow.Discount2;
                        paymentMethod = quoteRow.Quote.PaymentMethod;
                    }
                }

                // Row-level discounts compound on the result left after the charge's own
                // discounts; for example, 34.20 less 10% gives 30.78.
                if (discount1 != 0)
                {
                    result -= result / 100 * discount1;
                }

                if (discount2 != 0)
                {
                    result -= result / 100 * discount2;
                }

                // Payment method discounts are applied last, on top of all earlier reductions.
                if (paymentMethod != null)
                {
                    if (paymentMethod.Discount1 != 0)
                    {
                        result -= result / 100 * paymentMethod.Discount1;
                    }

                    if (paymentMethod.Discount2 != 0)
                    {
                        result -= result / 100 * paymentMethod.Discount2;
                    }
                }

                // Math.Round with two digits uses the default midpoint rule of rounding to even,
                // so 2.345 becomes 2.34 and 2.355 becomes 2.36.
                this._amount = Math.Round(result, 2);

                return this._amount;
            }
        }

        /// <summary>
        /// Gets the vat amount.
        /// </summary>
        public decimal VatAmount
        {
            get
            {
                // VAT is computed on the rounded Amount and is not rounded itself; for example,
                // Amount 34.20 at 22% gives 7.524. The result is zero when the product's VAT id
                // matches no Vat record.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var vatAmount = 0.00M;

                    // The product's VatId is read through the Product property, which loads the
                    // product with its own context.
                    var vat = dbContext.Vats.Where(x => x.Id == this.Product.VatId).AsNoTracking().FirstOrDefault();
                    if (vat != null)
                    {
                        var amount = this.Amount;
                        vatAmount = this.Amount / 100 * vat.Percentage;
                    }

                    return vatAmount;
                }
            }
        }

        /// <summary>
        /// Gets the price string.
        /// </summary>
        public string PriceString
        {
            get
            {
                // When PriceManagement equals 1000, the shown price is Entity.Price multiplied by
                // 1000; any other value shows the price as stored. Both use ParsedDecimalsNumber
                // digits. With 3 decimals, a price of 0.0124 shows as 12.400 in the first case and
                // 0.012 in the second, using current-culture separators.
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                if (priceManagement == 1000)
                {
                    // The format string is built at run time so that the digit count follows the
                    // charge's currency, for example "{0:N2}" when two decimals apply.
                    return string.Format("{0:N" + this.ParsedDecimalsNumber.ToString() + "}", this.Entity.Price * 1000);
                }

                return string.Format("{0:N" + this.ParsedDecimalsNumber.ToString() + "}", this.Entity.Price);
            }
        }

        /// <summary>
        /// Gets the sconto string.
        /// </summary>
        public string DiscountString
        {
            get
            {
                // The text is empty only when both discounts equal 0. A null discount counts as
                // not 0, so one null and one 0 still produce text, with the null part formatted as
                // empty. Example: 10 and 5 give "10.00% + 5.00%" under a culture that uses a dot
                // separator.
                return this.Entity.Discount1 != 0 || this.Entity.Discount2 != 0 ?
                    $"{this.Entity.Discount1:N2}% + {this.Entity.Discount2:N2}%" : "";
            }
        }

        /// <summary>
        /// Gets the new document type id.
        /// </summary>
        public static int NewDocumentTypeId
        {
            get
            {
                // Read from settings on each access. ManageCharges compares a customer's
                // ChargeTypeId with this value to choose between always building new documents and
                // first looking for existing ones.
                return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChargeTypes:NewDocument");
            }
        }

        /// <summary>
        /// Gets the outbound document type id.
        /// </summary>
        public static int OutboundDocumentTypeId
        {
            get
            {
                // Read from settings on each access, like NewDocumentTypeId.
                return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChargeTypes:OutboundDocument");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="int"/>ProductId.
        /// </summary>
        public int ProductId
        {
            get
            {
                return this.Entity.ProductId;
            }

            // Copies the product's descriptions into the charge unless linked-product descriptions
            // are the default and a linked product is set. The condition reduces to: the setting
            // is off, or LinkedProductId is null or zero. So when the setting is on, assigning
            // LinkedProductId first and ProductId afterwards keeps the linked product's
            // descriptions.
            set
            {
                this.Entity.ProductId = value;
                // Zero clears the product without touching the descriptions, but the change
                // notifications below still fire.
                if (this.Entity.ProductId != 0)
                {
                    if ((AppSettings.GetValue<bool>("Charges.IsDefaultLinkedProductDescriptions") && this.LinkedProductId.IsNullOrZero())
                        || AppSettings.GetValue<bool>("Charges.IsDefaultLinkedProductDescriptions") == false)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws when no product has this id, so the id must exist
                            // before it is assigned.
                            var product = dbContext.Products.Where(x => x.Id == this.Entity.ProductId).AsNoTracking().First();
                            this.Entity.Description1 = product.Description1;
                            this.Entity.Description2 = product.Description2;
                            // When InheritsProductCodeFromRow is on, Description3 is left as it is
                            // and only the first two descriptions are replaced.
                            if (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") == false)
                            {
                                this.Entity.Description3 = product.Description3;
                            }
                        }
                    }
                }

                // Product is notified too, because its getter reloads the product from the current
                // ProductId.
                this.NotifyPropertyChanged(nameof(this.ProductId));
                this.NotifyPropertyChanged(nameof(this.Product));
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="int"/>LinkedProductId.
        /// </summary>
        public int? LinkedProductId
        {
            get
            {
                return this.Entity.LinkedProductId;
            }

            set
            {
                // Descriptions are copied from the linked product only when the setting is on and
                // the id is non-null and non-zero. Clearing the linked product leaves the earlier
                // descriptions in place.
                this.Entity.LinkedProductId = value;
                if (!this.Entity.LinkedProductId.IsNullOrZero() && AppSettings.GetValue<bool>("Charges.IsDefaultLinkedProductDescriptions"))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no product has this id.
                        var product = dbContext.Products.Where(x => x.Id == this.Entity.LinkedProductId).AsNoTracking().First();
                        this.Entity.Description1 = product.Description1;
                        this.Entity.Description2 = product.Description2;
                        if (AppSettings.GetValue<bool>("Charges.InheritsProductCodeFromRow") == false)
                        {
                            this.Entity.Description3 = product.Description3;
                        }
                    }
                }

                this.NotifyPropertyChanged(nameof(this.LinkedProductId));
                // LinkedProduct is notified because its getter queries by LinkedProductId.
                this.NotifyPropertyChanged(nameof(this.LinkedProduct));
            }
        }

        /// <summary>
        /// Gets the product.
        /// </summary>
        public Product Product
        {
            get
            {
                Product product;
                // Each read queries the product again, with Vat, ProductGroup and MainMeasureUnit
                // loaded and no tracking, so the returned object is detached from any context.
                if (this.Entity.ProductId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        product = dbContext.Products
                                    .Include(nameof(Product.Vat))
                                    .Include(nameof(Product.ProductGroup))
                                    .Include(nameof(Product.MainMeasureUnit))
                                    .Where(x => x.Id == this.Entity.ProductId)
                                    .AsNoTracking().First();
                    }
                }
                else
                {
                    // A null or zero ProductId yields null without a query.
                    return null;
                }

                return product;
            }
        }

        /// <summary>
        /// Gets the linked product.
        /// </summary>
        public Product LinkedProduct
        {
            get
            {
                Product product;
                // Works like Product, but only ProductGroup is loaded, so this query fills no
                // other navigations of the returned product.
                if (this.Entity.LinkedProductId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        product = dbContext.Products
                                    .Include(nameof(Product.ProductGroup))
                                    .Where(x => x.Id == this.Entity.LinkedProductId)
                                    .AsNoTracking().First();
                    }
                }
                else
                {
                    return null;
                }

                return product;
            }
        }

        /// <summary>
        /// Gets the TransactionType.
        /// </summary>
        public TransactionType TransactionType
        {
            get
            {
                TransactionType transactionType;
                // The guard tests ProductId, but the query looks up TransactionTypeId. Null is
                // returned when a product is set and the transaction type id has no match.
                if (this.Entity.ProductId != 0)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // FirstOrDefault with no tracking returns a detached TransactionType, or
                        // null when the id has no match.
                        transactionType = dbContext.TransactionTypes.Where(x => x.Id == this.Entity.TransactionTypeId).AsNoTracking().FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }

                return transactionType;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeModel"/> class.
        /// Initializes a new instance of the <see cref="Charge"/> class.
        /// </summary>
        public ChargeModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeModel"/> class.
        /// Initializes a new instance of the <see cref="Charge"/> class.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        public ChargeModel(Charge entity = null)
            : base(entity ?? new Charge())
        {
        }

        /// <summary>
        /// The build quick charge.
        /// </summary>
        /// <param name="productId">
        /// The product id.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="Charge"/>.
        /// </returns>
        public static Charge BuildQuickCharge(int productId, ErpDatabaseContainer dbContext)
        {
            // Builds an unsaved charge that pairs the given product, set as LinkedProductId, with
            // a descriptive product from the same category. A descriptive product is one whose
            // group's material has the product type id read from the Descriptive setting; the
            // first non-deleted match is used. Returns null when the category has no such product.
            // The charge is not added to dbContext.
            var descriptiveMaterialTypeId = AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");

            // First throws when productId does not exist; the linked product is loaded into the
            // caller's context.
            var linkedProduct = dbContext.Products.Where(x => x.Id == productId).First();

            // There is no OrderBy, so when the category holds several descriptive products, the
            // database decides which one is taken.
            var productDescriptive = dbContext.Products.Where(x => x.ProductGroup.Material.ProductTypeId == descriptiveMaterialTypeId && x.ProductCategoryId == linkedProduct.ProductCategoryId && !x.IsDeleted)
                .FirstOrDefault();

            // Holds the linked product's id when IsDefaultLinkedProductDescriptions is on and null
            // otherwise. Only whether it is null is used below, to choose whose descriptions fill
            // the charge.
            var isLinkedProductDefault = AppSettings.GetValue<bool>("Charges.IsDefaultLinkedProductDescriptions") ? linkedProduct.Id : (int?)null;

            if (productDescriptive != null)
            {
                // The defaults give one open, non-advance unit with no discounts; Price is left at
                // the entity's default value.
                return new Charge
                {
                    ProductId = productDescriptive.Id,
                    LinkedProductId = linkedProduct.Id,
                    Description1 = isLinkedProductDefault is null ? productDescriptive.Description1 : linkedProduct.Description1,
                    Description2 = isLinkedProductDefault is null ? productDescriptive.Description2 : linkedProduct.Description2,
                    Description3 = isLinkedProductDefault is null ? productDescriptive.Description3 : linkedProduct.Description3,
                    Discount1 = 0,
                    Discount2 = 0,
                    PriceDiscount = 0,
                    IsAdvance = false,
                    Quantity = 1,
                    IsClosed = false
                };
            }

            return null;
        }

        /// <summary>
        /// The manage charges.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="startDate">
        /// The start date.
        /// </param>
        /// <param name="endDate">
        /// The end date.
        /// </param>
        /// <param name="documentDate">
        /// The document date.
        /// </param>
        /// <param name="showOnlyWithShipment">
        /// The show only with shipment.
        /// </param>
        /// <param name="forceDate">
        /// force Document Date to pass
        /// </param>
        /// <returns>
        /// The <see cref="ObservableCollection"/>.
        /// </returns>
        public static ObservableCollection<ProductTransactionRowModel> ManageCharges(int? customerId, DateTime? startDate, DateTime? endDate, DateTime? documentDate, bool forceDate, bool showOnlyWithShipment)
        {
            // One counter runs across all series and customers, so every header built in one call
            // gets a distinct placeholder number: the first is 1, the next 2, and so on.
            var documentIndex = 0;
            var productTransactionRows = new ObservableCollection<ProductTransactionRowModel>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is off, so navigations used below are filled only by explicit
                // Include paths or by entities already loaded in this context.
                dbContext.Configuration.LazyLoadingEnabled = false;
                // The timeout is in seconds and applies to every command run on this context.
                dbContext.Database.CommandTimeout = 120;

                // Advance and non-advance charges come from separate queries. One filters
                // IsAdvance true and the other false, so the concatenated list never holds a
                // charge twice.
                var advanceCharges = getAdvanceCharges(customerId, startDate, endDate, dbContext, showOnlyWithShipment);
                var ddtCharges = getddtCharges(customerId, startDate, endDate, dbContext);

                var charges = advanceCharges.Concat(ddtCharges).ToList();
                // Both queries include SalesOrderRow.Order and require a SalesOrderRowId, so every
                // charge has a grouping key. Charges are grouped by series, then customer, then
                // transaction type, and headers built in this call are reused per transaction type
                // within the same series and customer.
                foreach (var seriesGroup in charges.GroupBy(x => x.SalesOrderRow.Order.SeriesId))
                {
                    var customerIds = seriesGroup.Select(x => x.SalesOrderRow.Order.CustomerId).Distinct().ToList();
                    foreach (var chargeCustomerId in customerIds)
                    {
                        // Its ChargeTypeId decides below how non-advance charges are placed.
                        var customer = dbContext.Customers.First(x => x.Id == chargeCustomerId);
                        // Reset for each customer within each series, so a header built for one
                        // customer or series is never reused for another.
                        var productTransactions = new List<ProductTransaction>();
                        var currentSeriesCharges = seriesGroup.Where(x => x.SalesOrderRow.Order.CustomerId == chargeCustomerId).ToList();
                        var transactionTypeIds = currentSeriesCharges.Select(x => x.TransactionTypeId).Distinct().ToList();

                        foreach (var transactionTypeId in transactionTypeIds)
                        {
                            var filteredCharges = currentSeriesCharges.Where(x => x.TransactionTypeId == transactionTypeId).ToList();
                            foreach (var charge in filteredCharges)
                            {
                                ProductTransaction currentProductTransaction = null;
                                // Advance charges never join saved documents: they reuse a header
                                // from productTransactions with the same transaction type or get a
                                // new one.
                                if (charge.IsAdvance)
                                {
                                    // Within one series and customer, the first charge of a
                                    // transaction type creates the header, and later ones find it
                                    // here.
                                    if (productTransactions.Any(x => x.TransactionTypeId == transactionTypeId))
                                    {
                                        currentProductTransaction = productTransactions.First(x => x.TransactionTypeId == transactionTypeId);
                                    }
                                    else
                                    {
                                        // The pre-increment makes the first placeholder number 1,
                                        // not 0.
                                        currentProductTransaction = buildHeaderTransaction(charge, ++documentIndex, dbContext, documentDate);
                                        productTransactions.Add(currentProductTransaction);
                                    }
                                }
                                else
                                {
                                    #region prepare deliveries that already exist for current customerid and seriesid
                                    // Customers whose ChargeTypeId matches NewDocumentTypeId are
                                    // treated like advance charges and only get headers built in
                                    // this call. Any other value means the code first looks for a
                                    // saved document that already carries a delivery of the same
                                    // sales order.
                                    if (customer.ChargeTypeId == NewDocumentTypeId)
                                    {
                                        if (productTransactions.Any(x => x.TransactionTypeId == transactionTypeId))
                                        {
                                            currentProductTransaction = productTransactions.First(x => x.TransactionTypeId == transactionTypeId);
                                        }
                                        else
                                        {
                                            currentProductTransaction = buildHeaderTransaction(charge, ++documentIndex, dbContext, documentDate);
                                            productTransactions.Add(currentProductTransaction);
                                        }
                                    }
                                    else
                                    {
                                        // The preferred match is a non-deleted delivery row of the
                                        // same order, in a transaction for this customer that is
                                        // in the Printed state and has the charge's transaction
                                        // type. Transactions of
                                        // DivisionHelper.DivisionTransactionTypeId are never
                                        // matched.
                                        var stateId = AppSettings.GetValue<int>(
                                            "Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
#pragma warning disable SA1119 // Statement should not use unnecessary parenthesis
                                        // charge.SalesOrderRowId is matched against any row of the
                                        // delivery's order, so a delivery of a different row of
                                        // the same order also qualifies.
                                        var productTransactionRow = dbContext.ProductTransactionRows
                                            .Include("ProductTransaction.Deposit")
                                            .Include("ProductTransaction.Customer")
                                            .Include("Delivery.SalesOrderRow.Order.SalesOrderRows")
                                            .Where(x => x.DeliveryId != null
                                                        && !x.IsDeleted
                                                        && x.Delivery.SalesOrderRow.Order.SalesOrderRows.Any(y => y.Id == charge.SalesOrderRowId)
                                                        && x.ProductTransaction.CustomerId == chargeCustomerId
                                                        && x.ProductTransaction.StateId == stateId
                                                        && x.ProductTransaction.TransactionTypeId == transactionTypeId
                                                        && x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId).FirstOrDefault();
#pragma warning restore SA1119 // Statement should not use unnecessary parenthesis

                                        // The fallback drops the state and transaction type
                                        // conditions. It accepts any non-deleted delivery row of
                                        // the same order for this customer outside the division
                                        // type.
                                        if (productTransactionRow == null)
                                        {

#pragma warning disable SA1119 // Statement should not use unnecessary parenthesis
                                            productTransactionRow = dbContext.ProductTransactionRows
                                                .Include("ProductTransaction.Deposit")
                                                .Include("ProductTransaction.Customer")
                                                .Include("Delivery.SalesOrderRow.Order.SalesOrderRows")
                                                .Where(x => x.DeliveryId != null
                                                            && !x.IsDeleted
                                                            && x.Delivery.SalesOrderRow.Order.SalesOrderRows.Any(y => y.Id == charge.SalesOrderRowId)
                                                            && x.ProductTransaction.CustomerId == chargeCustomerId
                                                            && x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId).FirstOrDefault();
#pragma warning restore SA1119 // Statement should not use unnecessary parenthesis
                                        }

                                        if (productTransactionRow != null)
                                        {
                                            // The found row's transaction was read from the
                                            // database and becomes the target document for the
                                            // charge.
                                            currentProductTransaction = productTransactionRow.ProductTransaction;
                                        }

                                        // A transaction found by the fallback may have another
                                        // transaction type. In that case, or when nothing was
                                        // found, a header from this call is reused or a new one is
                                        // built. Example: the charge has type A but the only
                                        // delivery row sits in a type B document. A type A header
                                        // is then built, taking its deposit, and unless forceDate
                                        // is set its date, from that type B document.
                                        if (currentProductTransaction == null || currentProductTransaction.TransactionTypeId != charge.TransactionTypeId)
                                        {
                                            if (productTransactions.Any(x => x.TransactionTypeId == transactionTypeId))
                                            {
                                                currentProductTransaction = productTransactions.First(x => x.TransactionTypeId == transactionTypeId);
                                            }
                                            else
                                            {
                                                // Passing productTransactionRow, which may be null,
                                                // lets buildHeaderTransaction copy the date and
                                                // deposit from the delivery document.
                                                currentProductTransaction = buildHeaderTransaction(charge, ++documentIndex, dbContext, documentDate, forceDate, productTransactionRow);
                                                productTransactions.Add(currentProductTransaction);
                                            }
                                        }
                                    }
                                    #endregion
                                }

                                // Each charge yields exactly one row, whether its header is new or
                                // existing; nothing is saved to the database here.
                                productTransactionRows.Add(new ProductTransactionRowModel(BuildRow(currentProductTransaction, charge, dbContext)));
                            }
                        }
                    }
                }
            }

            // Each row reaches its header through Entity.ProductTransaction. This collection is
            // the input SaveChargesProductTransactionRows takes, which persists rows and headers
            // together.
            return productTransactionRows;
        }

        /// <summary>
        /// The get advance charges.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="startDate">
        /// The start date.
        /// </param>
        /// <param name="endDate">
        /// The end date.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        private static List<Charge> getAdvanceCharges(int? customerId, DateTime? startDate, DateTime? endDate, ErpDatabaseContainer dbContext, bool showOnlyWithShipment)
        {
            // Selects open advance charges tied to a sales order row, eagerly loading every
            // navigation that buildHeaderTransaction and BuildRow read from the order row.
            // AsNoTracking leaves the charges detached from dbContext. The query stays composable
            // until ToList at the end, so the filters below become part of the same SQL.
            var charges = dbContext.Charges.Include("SalesOrderRow.Deliveries")
                                            .Include("SalesOrderRow.Order.Customer")
                                            .Include("SalesOrderRow.SalesAgent")
                                            .Include("SalesOrderRow.PaymentMethod")
                                            .Include("SalesOrderRow.Deadline")
                                            .Include("SalesOrderRow.Currency")
                                            .Include("SalesOrderRow.Vat")
                                            .Include("LinkedProduct")
                                            .Include("TransactionType")
                                            .Include("SalesOrderRow.TransportType")
                                            .Include("SalesOrderRow.CarriageType")
                                            .Where(x => x.IsDeleted == false && x.IsClosed == false
                                                && x.IsAdvance == true
                                                && x.SalesOrderRowId != null)
                                            .AsNoTracking();
            // Keeps only charges whose order row has at least one delivery that appears in a row
            // of a transaction whose type has the outbound treatment.
            if (showOnlyWithShipment)
            {
                // ToList runs a query now and collects delivery ids of all open advance charges.
                // This happens before the customer and date filters are added, so the list can be
                // larger than the final result.
                var alltheDeliveriesOfCurrentCharges = charges.SelectMany(p => p.SalesOrderRow.Deliveries.Select(d => d.Id)).ToList();
                var allTheDeliveriesWithanOutbountProductTransaction = dbContext.ProductTransactionRows
                    .Where(d => d.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && d.DeliveryId != null
                    && alltheDeliveriesOfCurrentCharges.Contains(d.DeliveryId.Value))
                    .Select(t => t.DeliveryId);
                // allTheDeliveriesWithanOutbountProductTransaction is still an unexecuted query,
                // so it becomes a subquery inside the charge query.
                charges = charges.Where(a => a.SalesOrderRow.Deliveries.Any(d => allTheDeliveriesWithanOutbountProductTransaction.Contains(d.Id)));
            }
            // A null or zero customerId means all customers.
            if (customerId.IsNullOrZero() == false)
            {
                charges = charges.Where(x => x.SalesOrderRow.Order.CustomerId == customerId.Value);
            }

            // DateTime.MinValue, like null, means no bound. Both bounds are inclusive and compare
            // against the order date, including any time part.
            if (startDate.HasValue && startDate != DateTime.MinValue)
            {
                charges = charges.Where(x => x.SalesOrderRow.Order.Date >= startDate.Value);
            }

            if (endDate.HasValue && endDate != DateTime.MinValue)
            {
                charges = charges.Where(x => x.SalesOrderRow.Order.Date <= endDate.Value);
            }

            return charges.ToList();
        }

        /// <summary>
        /// The get ddt charges.
        /// </summary>
        /// <param name="customerId">
        /// The customer id.
        /// </param>
        /// <param name="startDate">
        /// The start date.
        /// </param>
        /// <param name="endDate">
        /// The end date.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        private static List<Charge> getddtCharges(int? customerId, DateTime? startDate, DateTime? endDate, ErpDatabaseContainer dbContext)
        {
            // Finds delivery rows that are not yet linked to a charge, in transactions with a
            // customer, whose delivered order row has open non-advance charges. It collects their
            // order ids and returns every open non-advance charge of those orders. The starting
            // query selects non-deleted rows that have a delivery with an order row and have a
            // null ChargeId.
            var productTransactionRows = dbContext.ProductTransactionRows
                .Include(nameof(ProductTransactionRow.ProductTransaction))
                .Include("Delivery.SalesOrderRow.Order")
                .Where(x => x.ProductTransaction.CustomerId != null
                                                        && x.ChargeId == null && x.IsDeleted == false
                                                        && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null)
                .AsNoTracking();
            if (customerId.IsNullOrZero() == false)
            {
                productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.CustomerId == customerId.Value);
            }

            if (startDate.HasValue && startDate != DateTime.MinValue)
            {
                // Unlike advance charges, these date bounds filter on the transaction's
                // DocumentDate rather than the order date.
                productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.DocumentDate >= startDate.Value);
            }

            if (endDate.HasValue && endDate != DateTime.MinValue)
            {
                productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.DocumentDate <= endDate.Value);
            }

            // Only the delivered row's own charges are checked here, but the charges returned
            // below cover every row of the matched orders.
            productTransactionRows = productTransactionRows.Where(x => x.Delivery.SalesOrderRow.Charges.Any(y => y.IsDeleted == false && y.IsClosed == false && y.IsAdvance == false));
            // ToList materializes the rows, and the Include of Delivery.SalesOrderRow.Order makes
            // SalesOrderId available for the distinct list. An empty list yields no charges.
            var orderIds = productTransactionRows.ToList().Select(x => x.Delivery.SalesOrderRow.SalesOrderId).Distinct().ToList();
            // orderIds becomes an IN list in the SQL. This query has no AsNoTracking, so these
            // charges are tracked by dbContext, unlike the advance ones. OrderBy on Id fixes their
            // processing order within each group.
            var charges = dbContext.Charges.Include("SalesOrderRow.Deliveries")
                                        .Include("SalesOrderRow.Order.Customer")
                                        .Include("SalesOrderRow.SalesAgent")
                                        .Include("SalesOrderRow.PaymentMethod")
                                        .Include("SalesOrderRow.Deadline")
                                        .Include("SalesOrderRow.Currency")
                                        .Include("SalesOrderRow.Vat")
                                        .Include("LinkedProduct")
                                        .Include("TransactionType")
                                        .Include("SalesOrderRow.TransportType")
                                        .Include("SalesOrderRow.CarriageType")
                                        .Where(x => x.IsDeleted == false && x.IsClosed == false && x.IsAdvance == false
                                                && x.SalesOrderRowId != null && orderIds.Contains(x.SalesOrderRow.SalesOrderId))
                                        .OrderBy(x => x.Id);

            return charges.ToList();
        }

        /// <summary>
        /// The build header transaction.
        /// </summary>
        /// <param name="charge">
        /// The charge.
        /// </param>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <param name="forceDate">
        /// The force Document Date.
        /// </param>
        /// <returns>
        /// The <see cref="ProductTransaction"/>.
        /// </returns>
        private static ProductTransaction buildHeaderTransaction(Charge charge, int index, ErpDatabaseContainer dbContext, DateTime? documentDate, bool forceDate = false, ProductTransactionRow ddtProductTransactionRow = null)
        {
            // Builds an unsaved header from the charge's sales order row and order, so
            // charge.SalesOrderRow, its Order and the included navigations must be loaded. The
            // default deposit is the non-deleted deposit whose code matches the
            // DepositInformations.CodiceDepositoDefault setting.
            var depositCode = AppSettings.GetValue("DepositInformations.CodiceDepositoDefault");
            var deposit = dbContext.Deposits.Where(x => x.Code == depositCode && !x.IsDeleted).FirstOrDefault();

            // DocumentNumber is a placeholder: index 12 padded to seven characters gives
            // "#####12", and SaveChargesProductTransactionRows later replaces numbers that contain
            // "##". The date is the delivery document's date, unless forceDate is true or no
            // delivery row is given; then it is documentDate, or today. The deposit is the
            // delivery document's deposit, else the default deposit, else id 0. The state comes
            // from the Editing setting.
            var productTransaction = new ProductTransaction
            {
                DocumentNumber = index.ToString().PadLeft(7, '#'),
                DocumentDate = ddtProductTransactionRow != null && !forceDate ? ddtProductTransactionRow.ProductTransaction.DocumentDate : (documentDate.HasValue ? documentDate.Value : DateTime.Today),
                DepositId = ddtProductTransactionRow != null ? ddtProductTransactionRow.ProductTransaction.DepositId : (deposit != null ? deposit.Id : 0),
                SeriesId = charge.SalesOrderRow.Order.SeriesId,
                TransactionTypeId = charge.TransactionTypeId,
                CustomerId = charge.SalesOrderRow.Order.CustomerId,
                SalesAgentId = charge.SalesOrderRow.SalesAgentId,
                PaymentMethodId = charge.SalesOrderRow.PaymentMethodId,
                DeadlineId = charge.SalesOrderRow.DeadlineId,
                CurrencyId = charge.SalesOrderRow.CurrencyId,
                ExchangeRateValue = charge.SalesOrderRow.ExchangeRateValue,
                CarriageTypeId = charge.SalesOrderRow.CarriageTypeId,
                TransportTypeId = charge.SalesOrderRow.TransportTypeId,
                Discount1 = charge.SalesOrderRow.Discount1,
                Discount2 = charge.SalesOrderRow.Discount2,
                StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Editing"),
                TransactionType = charge.TransactionType,
                Deposit = ddtProductTransactionRow != null ? ddtProductTransactionRow.ProductTransaction.Deposit : deposit,
                Customer = charge.SalesOrderRow.Order.Customer,
                SalesAgent = charge.SalesOrderRow.SalesAgent,
                PaymentMethod = charge.SalesOrderRow.PaymentMethod,
                Deadline = charge.SalesOrderRow.Deadline,
                Currency = charge.SalesOrderRow.Currency,
                CarriageType = charge.SalesOrderRow.CarriageType,
                TransportType = charge.SalesOrderRow.TransportType
            };

            return productTransaction;
        }

        /// <summary>
        /// The build row.
        /// </summary>
        /// <param name="productTransaction">
        /// The product transaction.
        /// </param>
        /// <param name="charge">
        /// The charge.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="ProductTransactionRow"/>.
        /// </returns>
        public static ProductTransactionRow BuildRow(ProductTransaction productTransaction, Charge charge, ErpDatabaseContainer dbContext)
        {
            // Creates an unsaved row that copies quantity, price and discounts from the charge and
            // dimensions and units from the product. The same quantity and measure unit fill the
            // main, alternative and invoice fields. First throws when charge.ProductId matches no
            // product.
            var product = dbContext.Products.Include("ProductCategory").Include("MainMeasureUnit").Where(x => x.Id == charge.ProductId).First();

            // A charge that arrives without its order row gets it loaded here, because VatId and
            // Vat below are read from it. This assignment changes the charge object passed in.
            if (charge.SalesOrderRow == null)
            {
                charge.SalesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == charge.SalesOrderRowId).FirstOrDefault();
            }

            // RowNumber starts as the count of rows the header's collection holds at this point;
            // the final numbering is rewritten after saving.
            var productTransactionRow = new ProductTransactionRow
            {
                ChargeId = charge.Id,
                RowNumber = productTransaction.ProductTransactionRows.Count,
                ProductTransaction = productTransaction,
                ProductId = charge.ProductId,
                LinkedProductId = charge.LinkedProductId,
                ProductCategoryId = product.ProductCategoryId,
                Description1 = charge.Description1,
                Description2 = charge.Description2,
                Description3 = charge.Description3,
                Dimension1 = product.Dimension1.GetValueOrDefault(),
                Dimension2 = product.Dimension2.GetValueOrDefault(),
                Dimension3 = product.Dimension3.GetValueOrDefault(),
                Grammage = product.Grammage.GetValueOrDefault(),
                MainQuantity = charge.Quantity,
                MainMeasureUnitId = product.MainMeasureUnitId,
                ValuePerUnit = charge.Price,
                AlternativeQuantity = charge.Quantity,
                AlternativeMeasureUnitId = product.MainMeasureUnitId,
                InvoiceQuantity = charge.Quantity,
                InvoiceMeasureUnitId = product.MainMeasureUnitId,
                InvoiceValuePerUnit = charge.Price,
                Discount1 = charge.Discount1,
                Discount2 = charge.Discount2,
                ValuePerUnitDiscount = charge.PriceDiscount,
                VatId = charge.SalesOrderRow.VatId,
                UdcNumber = 0,
                IsSuspended = false,
                CreationDate = DateTime.Now,
                Product = product,
                Charge = charge,
                LinkedProduct = charge.LinkedProduct,
                ProductCategory = product.ProductCategory,
                MainMeasureUnit = product.MainMeasureUnit,
                AlternativeMeasureUnit = product.MainMeasureUnit,
                InvoiceMeasureUnit = product.MainMeasureUnit,
                Vat = charge.SalesOrderRow.Vat
            };

            // For a header that already exists, the row also gets the header's Id. If the document
            // already has a delivery row for the same sales order row, the new row takes that
            // row's RowNumber, so both share a position before renumbering.
            if (!productTransaction.IsNew)
            {
                productTransactionRow.ProductTransactionId = productTransaction.Id;
                // Loads the whole document with its rows and their deliveries, then filters in
                // memory. First throws when the header's Id is not in the database.
                var productTransactionRowSameDDT = dbContext.ProductTransactions.Include("ProductTransactionRows.Delivery")
                                                    .First(x => x.Id == productTransaction.Id).ProductTransactionRows
                                                    .FirstOrDefault(x => x.IsDeleted == false && x.Id != productTransactionRow.Id
                                                    && x.DeliveryId != null && x.Delivery.SalesOrderRowId == charge.SalesOrderRowId);
                if (productTransactionRowSameDDT != null)
                {
                    productTransactionRow.RowNumber = productTransactionRowSameDDT.RowNumber;
                }
            }

            return productTransactionRow;
        }

        /// <summary>
        /// The save charges product transaction rows.
        /// </summary>
        /// <param name="productTransactionRowModels">
        /// The product transaction row models.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public static bool SaveChargesProductTransactionRows(ObservableCollection<ProductTransactionRowModel> productTransactionRowModels)
        {
            // Persists every row in one context. Related entities are detached from each row and
            // header, new headers are added, existing headers are referenced by id, and each
            // charge is marked closed. After a successful save, placeholder document numbers are
            // replaced and the rows of each affected document are renumbered from 1.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;

                foreach (var productTransactionRowModel in productTransactionRowModels)
                {
                    // These navigations point at entities loaded by other contexts. DbSet.Add
                    // marks every reachable untracked entity as Added, so leaving them set would
                    // try to insert copies of products, units and the other related records.
                    productTransactionRowModel.Entity.Charge = null;
                    productTransactionRowModel.Entity.Product = null;
                    productTransactionRowModel.Entity.LinkedProduct = null;
                    productTransactionRowModel.Entity.ProductCategory = null;
                    productTransactionRowModel.Entity.MainMeasureUnit = null;
                    productTransactionRowModel.Entity.AlternativeMeasureUnit = null;
                    productTransactionRowModel.Entity.InvoiceMeasureUnit = null;
                    productTransactionRowModel.Entity.Vat = null;

                    // The same applies to the header's navigations; only the foreign key ids that
                    // buildHeaderTransaction set remain.
                    productTransactionRowModel.Entity.ProductTransaction.TransactionType = null;
                    productTransactionRowModel.Entity.ProductTransaction.Deposit = null;
                    productTransactionRowModel.Entity.ProductTransaction.Customer = null;
                    productTransactionRowModel.Entity.ProductTransaction.SalesAgent = null;
                    productTransactionRowModel.Entity.ProductTransaction.PaymentMethod = null;
                    productTransactionRowModel.Entity.ProductTransaction.Deadline = null;
                    productTransactionRowModel.Entity.ProductTransaction.Currency = null;
                    productTransactionRowModel.Entity.ProductTransaction.CarriageType = null;
                    productTransactionRowModel.Entity.ProductTransaction.TransportType = null;

                    // When several rows share one new header object, only the first Add changes
                    // its state, so the header is inserted once.
                    if (productTransactionRowModel.Entity.ProductTransaction.IsNew)
                    {
                        dbContext.ProductTransactions.Add(productTransactionRowModel.Entity.ProductTransaction);
                    }
                    else
                    {
                        // An existing header is linked by foreign key only, and the navigation is
                        // cleared so the Add below does not insert it again.
                        productTransactionRowModel.Entity.ProductTransactionId = productTransactionRowModel.Entity.ProductTransaction.Id;
                        productTransactionRowModel.Entity.ProductTransaction = null;
                    }

                    // The charge is loaded and tracked here, so setting IsClosed is saved together
                    // with the rows. Both charge queries exclude closed charges, so these are not
                    // offered again. First throws when the charge no longer exists.
                    var charge = dbContext.Charges.First(x => x.Id == productTransactionRowModel.Entity.ChargeId);
                    charge.IsClosed = true;

                    // For a new header, SaveChanges fills this row's ProductTransactionId from the
                    // header's generated Id.
                    dbContext.ProductTransactionRows.Add(productTransactionRowModel.Entity);
                }

                // Everything above is written in one SaveChanges call. An empty input collection
                // gives 0, and the method then returns false.
                var res = dbContext.SaveChanges();

                // Renumbering happens only when SaveChanges reports at least one affected entity.
                if (res > 0)
                {
                    // ProductTransactionId is read after saving, so new headers contribute their
                    // generated ids.
                    var productTransactionIds = productTransactionRowModels.Select(x => x.Entity.ProductTransactionId).Distinct().ToList();
                    var productTransactions = dbContext.ProductTransactions.Where(x => productTransactionIds.Contains(x.Id)).ToList();
                    // Documents are processed by DocumentDate and then Id, so they reach
                    // SetDocumentNumber in that order.
                    foreach (var productTransaction in productTransactions.OrderBy(x => x.DocumentDate).ThenBy(x => x.Id))
                    {
                        // Placeholder numbers from buildHeaderTransaction, such as "#####12",
                        // contain "##"; documents whose number lacks it keep their number.
                        if (productTransaction.DocumentNumber.Contains("##"))
                        {
                            using (var model = new DynaOutboundProductTransactionModel(productTransaction))
                            {
                                model.SetDocumentNumber();
                            }
                        }

                        // Rows are renumbered 1, 2, 3 and so on, ordered by RowNumber and then Id.
                        // Example: rows with RowNumber 0, 3, 3 and ids 5, 9, 7 become 1, 3, 2.
                        int rowNumber = 1;
                        foreach (var saleLine in dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransaction.Id && x.IsDeleted == false)
                                .OrderBy(x => x.RowNumber)
                                .ThenBy(x => x.Id)
                                .ToList())
                        {
                            saleLine.RowNumber = rowNumber;
                            rowNumber++;
                        }

                        // Each document is saved on its own, so its renumbering is written before
                        // the next document is processed.
                        dbContext.SaveChanges();
                    }

                    // Earlier per-document saves already wrote the renumbering, so this last save
                    // may touch nothing.
                    res = dbContext.SaveChanges();
                    // The returned true only reflects that the first save changed something.
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The get entity.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="defaultIncludes">
        /// The default includes.
        /// </param>
        /// <returns>
        /// The <see cref="Charge"/>.
        /// </returns>
        public override Charge GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Includes are applied one path at a time; null or empty includes load only the
            // charge. AsNoTracking and the disposed context mean the caller gets a detached
            // charge, or null when the id is not found.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Charge> entities = dbContext.Charges;
                if (defaultIncludes?.Any() == true)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The get entities.
        /// </summary>
        /// <param name="predicate">
        /// The predicate.
        /// </param>
        /// <param name="defaultIncludes">
        /// The default includes.
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        public override IEnumerable<Charge> GetEntities(
            System.Linq.Expressions.Expression<Func<Charge, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Charge> entities = dbContext.Charges;
                if (defaultIncludes?.Any() == true)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; returning the bare query
                // would fail once the using block has disposed the context.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Duplicate <see cref="ErpDatabaseContainer"/>.
        /// </summary>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="IGenericTable"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Exception.
        /// </exception>
        public override Charge Duplicate(ErpDatabaseContainer dbContext) => throw new NotSupportedException();

        /// <summary>
        /// The duplicate.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="Charge"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Exception.
        /// </exception>
        public override Charge Duplicate(int id, ErpDatabaseContainer dbContext = null) => throw new NotSupportedException();

        /// <summary>
        /// The duplicate.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="dbContext">
        /// The db context.
        /// </param>
        /// <returns>
        /// The <see cref="Charge"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// Exception.
        /// </exception>
        public override Charge Duplicate(Charge entity, ErpDatabaseContainer dbContext = null) => throw new NotSupportedException();

        /// <summary>
        /// The validate method.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Validate()
        {
            // The validator is created on the first validation and kept for later calls;
            // base.Validate then runs with it.
            if (this.Validator == null)
            {
                this.Validator = new ChargeValidator();
            }

            return base.Validate();
        }
    }
}
