/*
 * Wraps one sales order row entity for binding and adds many derived values read from the
 * database. The settable properties write straight to the entity and raise change notifications,
 * including for dependent properties. Most read-only properties open a new ErpDatabaseContainer on
 * the selected connection string at every read and dispose it before returning, so they return
 * detached data and repeated reads cost repeated queries. A few results (the BOM models, the first
 * cutter text, the production row model) are cached in fields after the first successful read,
 * while settings are read from AppSettings at each access. Static helpers copy customer and order
 * defaults onto row entities, list a product's rows and compute shipping dates.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Backing value for ShouldPrintPrice; false until a caller sets it, and nothing here
        /// derives it from the row.
        /// </summary>
        private bool _shouldPrintPrice;

        #endregion

        #region Constructors

        public SalesOrderRowModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a fresh SalesOrderRow, so Entity is never null for models
        /// built this way.
        /// </summary>
        public SalesOrderRowModel(SalesOrderRow entity) : base(entity ?? new SalesOrderRow()) { }

        /// <summary>
        /// Loads the row by id through the base class using the caller's context; the
        /// three-argument overload also passes the navigation paths to include.
        /// </summary>
        public SalesOrderRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public SalesOrderRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The row's quantity, on its entity.
        /// </summary>
        public decimal Quantity
        {
            get => Entity.Quantity;
            set
            {
                Entity.Quantity = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The row's price, on its entity; the prices per unit and per square metre follow it.
        /// </summary>
        public decimal Price
        {
            get => Entity.Price;
            set
            {
                Entity.Price = value;
                NotifyPropertyChanged();
                // PricePerUnit and PricePerM2 derive from Price, so they are raised too, which
                // lets bound views refresh them when the price changes.
                NotifyPropertyChanged(nameof(PricePerUnit));
                NotifyPropertyChanged(nameof(PricePerM2));
            }
        }

        public DateTime ShippingDate
        {
            get => Entity.ShippingDate;
            set
            {
                Entity.ShippingDate = value;
                NotifyPropertyChanged();
            }
        }

        public int ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                NotifyPropertyChanged();
                // Product re-queries by ProductId on every read, so raising it makes bindings
                // fetch the product for the new id.
                NotifyPropertyChanged(nameof(Product));
            }
        }

        public int? CurrencyId
        {
            get => Entity.CurrencyId;
            set
            {
                Entity.CurrencyId = value;
                NotifyPropertyChanged();
            }
        }

        public int? PaymentMethodId
        {
            get => Entity.PaymentMethodId;
            set
            {
                Entity.PaymentMethodId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The customer of the row's order, unless one was set on the model.
        /// </summary>
        public int CustomerId
        {
            // A model-set customer id of 0 means none, so the getter falls back to the loaded
            // order's customer, or 0 when Order is not loaded. For example, with nothing set and
            // Order.CustomerId 15 it gives 15; setting 0 again restores the fallback.
            get => _customerId != 0 ? _customerId : Entity.Order?.CustomerId ?? 0;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Resolves the customer in up to two steps, each with its own short-lived context: first
        /// from CustomerId, then, if that is 0 but the row has an OrderId, from the order table
        /// directly. This covers rows whose Order navigation was not loaded. The returned Customer
        /// is read with AsNoTracking, so edits to it are not saved by any context here.
        /// </summary>
        public Customer Customer
        {
            get
            {
                int customerId = CustomerId;
                if (customerId == 0 && !MathExtensions.IsNullOrZero(Entity.OrderId))
                {
                    using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // The cast to int? makes FirstOrDefault yield null when no order matches,
                    // which then falls to 0 and ends in a null customer.
                    customerId = erpDatabaseContainer.Orders.Where(x => x.Id == Entity.OrderId).Select(x => (int?)x.CustomerId).FirstOrDefault() ?? 0;
                }

                // No customer could be resolved by either step, so no customer query is run.
                if (customerId == 0)
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return dbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().FirstOrDefault();
            }
        }

        public Product Product
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Null when no product has this id, for example while ProductId is still 0.
                return erpDatabaseContainer.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The row's price in the alternative currency (the price at the row's exchange rate).
        /// </summary>
        public decimal GardanoAlternativePrice
        {
            get => Entity.ExchangedPrice;
            set
            {
                Entity.ExchangedPrice = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The alternative currency the estimates name in their settings.
        /// </summary>
        public Currency GardanoAlternativeCurrency
        {
            get
            {
                // The currency code is read from settings at each access; the result is null when
                // no non-deleted currency has that code.
                string currencyCode = AppSettings.GetValue("Estimates.AlternativeCurrencyCode");
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.Currencies.Where(x => x.Code == currencyCode && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The customer's last other order of the row's product: its document number, date and
        /// price; nulls when there is none.
        /// </summary>
        public Tuple<string, DateTime?, decimal?> LastOrderDateAndPriceByCustomer
        {
            get
            {
                // Uses CustomerId, so a customer set on the model takes precedence over the
                // order's.
                int customerId = CustomerId;
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Skips this row itself, deleted rows and rows of deleted orders, then sorts by
                // order date and breaks ties by the higher row id, so two rows on the same order
                // date resolve to the one created later by id.
                var lastOrder = erpDatabaseContainer.SalesOrderRows
                    .Where(x => !x.IsDeleted && x.Id != Entity.Id && x.ProductId == Entity.ProductId && x.Order.CustomerId == customerId && !x.Order.IsDeleted)
                    .OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Id)
                    .Select(x => new { x.Order.DocumentNumber, x.Order.Date, x.Price })
                    .FirstOrDefault();

                // An all-null tuple is returned instead of null, so callers can read each item
                // without first checking the tuple.
                return lastOrder == null
                    ? new Tuple<string, DateTime?, decimal?>(null, null, null)
                    : new Tuple<string, DateTime?, decimal?>(lastOrder.DocumentNumber, lastOrder.Date, lastOrder.Price);
            }
        }

        /// <summary>
        /// Created on first access and then reused for the model's lifetime; the warning validator
        /// below follows the same pattern.
        /// </summary>
        public SalesOrderRowDeliveryValidator SalesOrderRowDeliveryValidator => _salesOrderRowDeliveryValidator ??= new SalesOrderRowDeliveryValidator();

        public SalesOrderRowDeliveryWarningValidator SalesOrderRowDeliveryWarningValidator => _salesOrderRowDeliveryWarningValidator ??= new SalesOrderRowDeliveryWarningValidator();

        /// <summary>
        /// Copies carriage, transport, VAT, currency, payment, deadline and agent defaults from the
        /// customer onto a sales order row, as the order does for its rows. Does nothing when the
        /// customer id is null or zero.
        /// </summary>
        public static void UpdateFromCustomer(int? customerId, int? seriesId, SalesOrderRow salesOrderRow)
        {
            // IsNullOrZero treats both null and 0 as no customer, leaving the row untouched.
            if (customerId.IsNullOrZero())
            {
                return;
            }

            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // First throws InvalidOperationException when no customer has that id, so callers must
            // pass an existing customer.
            Customer customer = dbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();
            // Each value is overwritten unconditionally, replacing whatever the row held before,
            // including with empty values the customer may have.
            salesOrderRow.CarriageTypeId = customer.CarriageTypeId;
            salesOrderRow.TransportTypeId = customer.TransportTypeId;
            salesOrderRow.VatId = customer.VatId;
            salesOrderRow.CurrencyId = customer.CurrencyId;
            salesOrderRow.PaymentMethodId = customer.PaymentMethodId;
            salesOrderRow.DeadlineId = customer.DeadlineId;
            salesOrderRow.SalesAgentId = customer.SalesAgentId;
            salesOrderRow.SalesAgent2Id = customer.SalesAgent2Id;
        }

        /// <summary>
        /// Copies the order's customer reference, reference date and reference row onto a sales
        /// order row, as the production order rows take them.
        /// </summary>
        public static void PopulateWithDefaults(SalesOrderRow salesOrderRow, Order order)
        {
            // The order is dereferenced directly, so it must not be null; the row's previous
            // reference values are overwritten.
            salesOrderRow.CustomerReference = order.CustomerReference;
            salesOrderRow.CustomerReferenceDate = order.CustomerReferenceDate;
            salesOrderRow.CustomerReferenceRow = order.CustomerReferenceRow;
        }

        /// <summary>
        /// The product's sales order rows, newest order first; at most <paramref name="count"/>
        /// when one is given.
        /// </summary>
        public static IEnumerable<SalesOrderRowModel> GetSalesOrderRowModels(int? productId, int? count = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Include loads each row's Order before the context is disposed, so the returned
                // models can still read Order afterwards.
                IQueryable<SalesOrderRow> rows = dbContext.SalesOrderRows.Include(x => x.Order).AsNoTracking()
                    .Where(x => !x.IsDeleted && x.ProductId == productId)
                    .OrderByDescending(x => x.Order.Date).ThenByDescending(x => x.Id);
                // Take is applied after sorting, so a count of 5 returns the five newest rows; a
                // count of 0 yields an empty list.
                if (count.HasValue)
                    rows = rows.Take(count.Value);
                // ToList runs the query while the context is still open; the models are then built
                // in memory around the detached entities.
                return rows.ToList().Select(x => new SalesOrderRowModel(x)).ToList();
            }
        }

        #endregion

        /// <summary>
        /// Cache for BomModel, filled on the first read that finds a BOM.
        /// </summary>
        private BomModel _bomModel;

        /// <summary>
        /// Separate cache for BomModelAsync, filled independently of _bomModel.
        /// </summary>
        private BomModel _bomModelAsync;

        private bool _isChecked;

        private CustomerModel _customerModel;

        private ObservableCollection<PalletMovementModel> _palletMovementByCustomerModels;

        private decimal _amount;

        private decimal? _producedQuantity;

        private decimal? _returnedQuantity;

        private decimal? _purchasedQuantity;

        private decimal? _qualityDepositsStockQuantity;

        /// <summary>
        /// Customer id set through CustomerId; 0 means none set and lets the order's customer
        /// apply.
        /// </summary>
        private int _customerId;

        private decimal _papeleraAlternativePrice;

        private SalesOrderRowDeliveryValidator _salesOrderRowDeliveryValidator;

        private SalesOrderRowDeliveryWarningValidator _salesOrderRowDeliveryWarningValidator;

        /// <summary>
        /// Each of these ids is read from settings at every access rather than stored.
        /// </summary>
        public static int OnOrderAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:OnOrder"); }
        }

        public static int OnProductionAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:OnProduction"); }
        }

        /// <summary>
        /// en bandeja
        /// </summary>
        public static int TrayAssemblyAssembledOutboundAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:TrayAssemblyAssembledOutbound"); }
        }

        /// <summary>
        /// en bandeja vacía
        /// </summary>
        public static int TrayAssemblyNotAssembledOutboundAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:TrayAssemblyNotAssembledOutbound"); }
        }

        /// <summary>
        /// en valor p.e.
        /// </summary>
        public static int ValueOnCustomerProductAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:ValueOnCustomerProduct"); }
        }

        public static int ValueOnCustomerAdvanceInvoiceTypeId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AdvanceInvoiceTypes:ValueOnCustomer"); }
        }

        public string MultiBomCode
        {
            get
            {
                // Reading BomModel may itself query for the product's BOM; with no BOM the code is
                // empty.
                if (BomModel != null)
                {
                    using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Takes the code of the first non-deleted multi-BOM whose non-deleted
                        // component points at this row's BOM.
                        var multiBomCode = erp.MultiBomComponents
                            .Include("MultiBom")
                            .Where(x => !x.IsDeleted && !x.MultiBom.IsDeleted && x.BomId == BomModel.Entity.Id)
                            .AsNoTracking()
                            .Select(x => x.MultiBom.Code)
                            .FirstOrDefault();

                        // A null, empty or whitespace code is treated like no multi-BOM and yields
                        // an empty string.
                        if (!string.IsNullOrWhiteSpace(multiBomCode))
                        {
                            return multiBomCode;
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// True when the row is linked to a quote row or a contract row through a non-null,
        /// non-zero id.
        /// </summary>
        public bool HasQuoteOrContract => !Entity.QuoteRowId.IsNullOrZero() || !Entity.ContractRowId.IsNullOrZero();

        public decimal ParsedPrice
        {
            get
            {
                // A setting of 0 is treated as 1, so the price passes through unchanged; for
                // example price 0.125 with a setting of 1000 gives 125.
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                priceManagement = priceManagement == 0 ? 1 : priceManagement;
                return Entity.Price * priceManagement;
            }
        }

        public int PriceDecimals
        {
            get
            {
                // With no product the fallback of two decimals applies; otherwise First expects
                // the product to exist and reads its group's decimals.
                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return erp.Products.Include(nameof(Product.ProductGroup)).Where(x => x.Id == Entity.ProductId).AsNoTracking().First().ProductGroup.PriceDecimalsNumber;
                    }
                }

                return 2;
            }
        }

        /// <summary>
        /// Número de parte generador automáticamente
        /// </summary>
        public string PartNumber
        {
            get
            {
                // Entity.Order is dereferenced here, so it must be loaded. The row number is
                // padded to two digits: with RowNumber 3 this branch gives "03".
                if (CustomizedCode.IsAddaToDestroy(Entity.Order.DocumentNumber))
                {
                    return $"{Entity.RowNumber:00}";
                }
                else if (CustomizedCode.IsZALVIFENInterface())
                {
                    // With RowNumber 3 this gives "04" followed by "1", that is "041".
                    return $"{Entity.RowNumber + 1:00}" + "1";
                }

                // The default numbering is one-based: RowNumber 3 gives "04", and RowNumber 12
                // gives "13".
                return $"{Entity.RowNumber + 1:00}";
            }
        }

        /// <summary>
        /// Indica si el <see cref="SalesOrderRowModel"/> es el último de los registros
        /// </summary>
        public bool IsLastSalesOrderRowModel { get; set; }

        /// <summary>
        /// Modelo de <see cref="BomModel"/> actual
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                // A context is opened on every read, even when the cached model is returned and no
                // query runs.
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_bomModel == null)
                    {
                        // Only the id is selected here; a result of 0 means no non-deleted BOM
                        // exists for the product, the cache stays null and the next read queries
                        // again.
                        var bomId = erp.Boms
                            .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted)
                            .Select(x => x.Id)
                            .FirstOrDefault();

                        if (bomId != 0)
                        {
                            // The BOM model is built through the open context with
                            // BomModel.DefaultIncludes. Once set, the cached model is returned
                            // without re-querying, even if ProductId later changes.
                            _bomModel = new BomModel(bomId, erp, BomModel.DefaultIncludes);
                        }
                    }
                    return _bomModel;
                }
            }
        }

        /// <summary>
        /// Modelo de <see cref="BomModel"/> actual
        /// </summary>
        public BomModel BomModelAsync
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_bomModelAsync == null)
                    {
                        // Unlike BomModel, this loads the whole Bom entity and wraps it directly,
                        // without DefaultIncludes, and it keeps its own separate cache.
                        var bom = erp.Boms
                            .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted)
                            .FirstOrDefault();

                        if (bom != null)
                        {
                            _bomModelAsync = new BomModel(bom);
                        }
                    }
                    return _bomModelAsync;
                }
            }
        }

        /// <summary>
        /// Gets the text representing the Bom code associated with the current record.
        /// </summary>
        /// <para>If record is not associated to a Bom, will return an empty text</para>
        public string BomCode
        {
            // Reading BomModel here may trigger the BOM lookup; the code is empty when the product
            // has none.
            get { return BomModel != null ? BomModel.Entity.Code : string.Empty; }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public string ConaiCodificationPrices
        {
            get
            {
                var returnString = string.Empty;
                // Entity.Product is dereferenced, so it must be loaded; with no ConaiId the text
                // stays empty.
                if (!Entity.Product.ConaiId.IsNullOrZero())
                {
                    using (var erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Finds the latest price dated on or before today, sorting in memory after
                        // the codification and its prices are loaded.
                        var firstConaiCodificationPrice = erpDatabaseContainer.ConaiCodifications.Include(x => x.ConaiCodificationPrices).Where(x => x.Id == Entity.Product.ConaiId && !x.IsDeleted).FirstOrDefault()?.ConaiCodificationPrices.OrderByDescending(x => x.Date).FirstOrDefault(x => x.Date.Date <= DateTime.Today.Date);
                        var conaiCodificationPriceList = new List<ConaiCodificationPrice>();
                        if (firstConaiCodificationPrice != null)
                        {
                            // Starts from that latest current price and adds every later price in
                            // date order, including future-dated ones. For example, prices dated
                            // 10 days ago, 3 days ago and 5 days ahead give lines for the last
                            // two.
                            conaiCodificationPriceList.AddRange(erpDatabaseContainer.ConaiCodifications.Include(x => x.ConaiCodificationPrices).Where(x => x.Id == Entity.Product.ConaiId && !x.IsDeleted).FirstOrDefault()?.ConaiCodificationPrices.OrderBy(x => x.Date).Where(x => x.Date.Date >= firstConaiCodificationPrice.Date.Date).ToList());
                            if (conaiCodificationPriceList.Any())
                            {
                                foreach (var price in conaiCodificationPriceList)
                                {
                                    // Each line fills the resource template with the price to two
                                    // decimals and the date as dd/MM/yyyy, and ends with a
                                    // newline.
                                    returnString += string.Format(App.Resources.GetByKey("Entities.SalesOrderRows.ConaiCodificationPriceStrings.Label"), price.Price.ToString("0.00"), price.Date.ToString("dd/MM/yyyy")) + "\n";
                                }
                            }
                        }
                    }
                }

                return returnString;
            }
        }

        private string _firstCutter;
        public string FirstCutter
        {
            get
            {
                // The text is built once from the BOM's first tool and its location, joined by " -
                // ". Without a BOM it stays null and is tried again on the next read.
                if (_firstCutter == null)
                {
                    if (BomModel != null)
                    {
                        _firstCutter = BomModel.FirstToolString + " - " + BomModel.FirstToolLocationString;
                    }
                }
                return _firstCutter;
            }
            set
            {
                // A set value replaces the cached text, and the getter then returns it without
                // consulting the BOM.
                _firstCutter = value;
                NotifyPropertyChanged(nameof(FirstCutter));
            }
        }

        public decimal DivideQuantity
        {
            get
            {
                // Division is a percentage taken off the quantity: 200 with Division 15 gives 200
                // - 30 = 170. A null or 0 division returns the quantity unchanged.
                if (!Entity.Division.IsNullOrZero())
                {
                    return Entity.Quantity - (Entity.Quantity * Entity.Division.Value / 100);
                }

                return Entity.Quantity;
            }
        }

        public bool ShouldPrintPrice
        {
            get
            {
                return _shouldPrintPrice;
            }

            set
            {
                _shouldPrintPrice = value;
                NotifyPropertyChanged(nameof(ShouldPrintPrice));
            }
        }

        public decimal M2Price
        {
            get
            {
                // UnitMQ is declared outside this file. The quantity cancels out, so Quantity 100,
                // UnitMQ 0.5 and Price 2 give 50 * 2 / 100 = 1. A Quantity of 0 makes the decimal
                // division throw DivideByZeroException.
                return (Quantity * UnitMQ) * Entity.Price / Quantity;
            }
        }

        public MeasureUnit MeasureUnit
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Null when no measure unit matches the row's MeasureUnitId.
                    return erp.MeasureUnits.Where(x => x.Id == Entity.MeasureUnitId).FirstOrDefault();
                }
            }
        }

        public string CertificationRegistrationCode => AppSettings.GetValue("AdministrativeInformations.HeadquartersInformation.CertificationRegistrationCode");

        /// <summary>
        /// These flags are read from settings at every access, so a changed setting takes effect on
        /// the next read.
        /// </summary>
        public static bool ManageShippingDateManually => AppSettings.GetValue<bool>("ManufacturingInformations.ManageShippingDateManually");

        public static bool ShouldUpdateShippingDateFromProduction => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUpdateShippingDateFromProduction");

        public static bool ShouldUpdateProductionDateFromShipping => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUpdateProductionDateFromShipping");

        /// <summary>
        /// The sales row's shipping date from its production twin: the production date moved on by
        /// the customer's lead time (days), on the next valid working date.
        /// </summary>
        public static DateTime CalculateShippingDate(ProductionOrderRow productionOrderRow, int customerId)
        {
            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // A customer with no lead time, or no matching customer, gives 0 days.
            int leadTime = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.LeadTime).FirstOrDefault() ?? 0;
            // The time of day is dropped before adding the days. For example, production on a
            // given day with a lead time of 5 starts from that day plus 5, which GetValidDate then
            // moves to a valid date.
            return ERP.Domain.Helpers.OrderLeadTimeUtilityHelper.GetValidDate(productionOrderRow.ProductionDate.Date.AddDays(leadTime), dbContext, true);
        }

        private ProductionOrderRowModel _productionOrderRowModel;

        public ProductionOrderRowModel ProductionOrderRowModel
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (_productionOrderRowModel == null)
                    {
                        // Pairs the row with the production order row that has the same row number
                        // in the production order whose id equals this row's SalesOrderId. The
                        // routings and the order's multi-BOM product are included, and the model
                        // is cached after the first read.
                        _productionOrderRowModel = new ProductionOrderRowModel(
                            erp.ProductionOrderRows
                                .Include(nameof(ProductionOrderRow.ProductionOrderRowRoutings))
                                .Include("Order.MultiBom.Product")
                                .Where(x => x.ProductionOrderId == Entity.SalesOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted)
                                .FirstOrDefault());
                    }

                    return _productionOrderRowModel;
                }
            }
        }

        private SalesCatalogRow _salesCatalogRow;

        /// <summary>
        /// Gets the <see cref="SalesCatalogRow"/> associated to the row
        /// </summary>
        public SalesCatalogRow SalesCatalogRow
        {
            get
            {
                // _salesCatalogRow is never assigned in this getter, so each read runs the query
                // again and returns its result directly.
                if (_salesCatalogRow == null)
                {
                    using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        erp.Configuration.LazyLoadingEnabled = false;
                        // Matches the order's customer and the row's product where the order date,
                        // compared by date only, falls within the effective and expiration dates
                        // inclusive. When several entries match, the highest Id wins. Entity.Order
                        // must be loaded.
                        var salesTariff = erp.SalesCatalogRows
                            .Where(x => x.CustomerId == Entity.Order.CustomerId && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Entity.Order.Date) && DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(Entity.Order.Date) && !x.IsDeleted && x.ProductId == Entity.ProductId)
                            .OrderByDescending(x => x.Id)
                            .FirstOrDefault();

                        return salesTariff;
                    }
                }

                return _salesCatalogRow;
            }
        }

        public int PriceDecimalsNumber
        {
            get { return AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber"); }
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // Decimals come from CurrencyModel for the row's currency and product, rather than
                // from the fixed default above.
                return CurrencyModel.GetCurrencyDecimals(Entity.CurrencyId, Entity.ProductId);
            }
        }

        public string Dimensions
        {
            get
            {
                decimal dimension1 = 0;
                decimal dimension2 = 0;
                decimal dimension3 = 0;
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    erp.Configuration.LazyLoadingEnabled = false;

                    // Takes the first BOM detail of any BOM for the product, loading its box size
                    // printing mode to decide which measurements to use.
                    var bomDetail = erp.BomDetails
                        .Include(nameof(BomDetail.Bom))
                        .Include(nameof(BomDetail.BoxSizePrintingModeIdComboBoxItem))
                        .Where(x => x.Bom.ProductId == Entity.ProductId)
                        .FirstOrDefault();

                    if (bomDetail != null)
                    {
                        // The mode named "Interne" selects the internal box measurements; any
                        // other mode selects the outer ones.
                        if (bomDetail.BoxSizePrintingModeIdComboBoxItem.Name == "Interne")
                        {
                            dimension1 = (decimal)bomDetail.BoxInternalWidth;
                            dimension2 = (decimal)bomDetail.BoxInternalLength;
                            dimension3 = (decimal)bomDetail.BoxInternalHeight;
                        }
                        else
                        {
                            dimension1 = (decimal)bomDetail.BoxWidth;
                            dimension2 = (decimal)bomDetail.BoxLength;
                            dimension3 = (decimal)bomDetail.BoxHeight;
                        }
                    }

                    // When all three box measurements are zero, or there is no BOM detail, the
                    // product's own dimensions are used, each taken as 0 when the product is not
                    // loaded.
                    if (dimension1 == 0 && dimension2 == 0 && dimension3 == 0)
                    {
                        dimension1 = Entity.Product?.Dimension1 ?? 0;
                        dimension2 = Entity.Product?.Dimension2 ?? 0;
                        dimension3 = Entity.Product?.Dimension3 ?? 0;
                    }
                }

                var dimensions = string.Empty;

                // The text stops at the first missing dimension: 400, 300 and 0 give "400 x 300",
                // while 0, 300 and 200 give an empty string.
                if (!MathExtensions.IsNullOrZero(dimension1))
                {
                    dimensions += $"{dimension1}";
                }
                else
                {
                    return dimensions;
                }

                if (!MathExtensions.IsNullOrZero(dimension2))
                {
                    dimensions += $" x {dimension2}";
                }
                else
                {
                    return dimensions;
                }

                if (!MathExtensions.IsNullOrZero(dimension3))
                {
                    dimensions += $" x {dimension3}";
                }

                return dimensions;
            }
        }

        public decimal ConfirmationPrice
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    erp.Configuration.LazyLoadingEnabled = false;

                    // Lazy loading is off here, so only the scalar fields of the product are
                    // available.
                    var product = erp.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        var productMeasureUnit = erp.MeasureUnits.Where(x => x.Id == Entity.MeasureUnitId).FirstOrDefault();

                        // Returns 0 when the product, the row's measure unit or a non-zero
                        // quantity is missing.
                        if (productMeasureUnit != null && !MathExtensions.IsNullOrZero(Entity.Quantity))
                        {
                            // When the row is priced in the product's main unit, the stored price
                            // is already the answer.
                            if (product.MainMeasureUnitId == Entity.MeasureUnitId)
                            {
                                return Entity.Price;
                            }

                            // The codes are compared exactly and case-sensitively; any code not
                            // listed falls out of the switch and the getter returns 0.
                            switch (productMeasureUnit.Code)
                            {
                                case "N":
                                case "NR":
                                case "FG":
                                case "PL":
                                case "PZ":
                                    return Entity.Price;

                                case "M2":
                                case "MQ":
                                case "SQ":
                                    // Same calculation as M2Price: the quantity cancels, leaving
                                    // UnitMQ times Price.
                                    return (Quantity * UnitMQ) * Entity.Price / Quantity;

                                case "KG":
                                    if (BomModel != null)
                                    {
                                        // The weight is divided by 1000 before pricing and the
                                        // quantity cancels: Quantity 100, ConaiWeight 250 and
                                        // Price 1.2 give 100 * 250 / 1000 * 1.2 / 100 = 0.3.
                                        return Quantity * BomModel.ConaiWeight / 1000 * Entity.Price / Quantity;
                                    }

                                    // Without a BOM the product's own weight is used, or a weight
                                    // derived from its size; if neither is available the weight
                                    // stays 0 and so does the result.
                                    decimal weight = 0;
                                    if (!product.ConaiWeight.IsNullOrZero())
                                    {
                                        weight = product.ConaiWeight.Value;
                                    }
                                    else if (!product.Dimension1.IsNullOrZero() && !product.Dimension2.IsNullOrZero() && !product.Grammage.IsNullOrZero())
                                    {
                                        // Sheet weight from dimensions and grammage: 1000 x 800 mm
                                        // at 250 gives 1000*800/1000/1000*250 = 200 grams, used as
                                        // the per-unit weight before the further /1000 below.
                                        weight = product.Dimension1.GetValueOrDefault() * product.Dimension2.GetValueOrDefault() / 1000 / 1000 * product.Grammage.GetValueOrDefault();
                                    }
                                    // Same scaling as the BOM branch: weight / 1000 * Price, with
                                    // the quantity cancelling.
                                    return Quantity * weight / 1000 * Entity.Price / Quantity;
                            }
                        }
                    }

                    return 0M;
                }
            }
        }

        public decimal SalesAgentCommission
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is enabled on this context while GetAmount and the adjustment
                    // lookup run.
                    erp.Configuration.LazyLoadingEnabled = true;

                    var product = erp.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    var order = erp.Orders.Where(x => x.Id == Entity.SalesOrderId).FirstOrDefault();
                    if (product != null && order != null)
                    {
                        if (Entity.SalesAgentId.HasValue)
                        {
                            // A null amount from GetAmount counts as 0.
                            decimal amount = GetAmount(Entity, erp, true).GetValueOrDefault();
                            // The commission comes from the adjustment model, keyed by agent,
                            // product category, customer, product and series, and applied to the
                            // amount. It returns 0 when the row has no first agent or when the
                            // product or order is not found.
                            return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(Entity.SalesAgentId.Value, product.ProductCategoryId, order.CustomerId, Entity.ProductId, order.SeriesId, amount);
                        }
                    }

                    return 0m;
                }
            }
        }

        public decimal SalesAgent2Commission
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same calculation for the second agent, but with lazy loading disabled on
                    // this context.
                    erp.Configuration.LazyLoadingEnabled = false;

                    var product = erp.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    var order = erp.Orders.Where(x => x.Id == Entity.SalesOrderId).FirstOrDefault();
                    if (product != null && order != null)
                    {
                        if (Entity.SalesAgent2Id.HasValue)
                        {
                            decimal amount = GetAmount(Entity, erp, true).GetValueOrDefault();
                            return SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(Entity.SalesAgent2Id.Value, product.ProductCategoryId, order.CustomerId, Entity.ProductId, order.SeriesId, amount);
                        }
                    }

                    return 0m;
                }
            }
        }

        public bool IsPaper
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    erp.Configuration.LazyLoadingEnabled = false;
                    // The product and its main measure unit are dereferenced, so both must exist.
                    // The result is true only for the exact, case-sensitive code "FG".
                    var product = erp.Products.Include(nameof(Product.MainMeasureUnit)).Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product.MainMeasureUnit.Code.Equals("FG"))
                    {
                        return true;
                    }

                    return false;
                }

            }
        }

        public bool IsM2
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    erp.Configuration.LazyLoadingEnabled = false;
                    // Same lookup as IsPaper, true only for the exact code "MQ".
                    var product = erp.Products.Include(nameof(Product.MainMeasureUnit)).Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product.MainMeasureUnit.Code.Equals("MQ"))
                    {
                        return true;
                    }

                    return false;
                }

            }
        }

        public Certification Certification
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Null when the row has no certification id or the certification is deleted;
                    // the entity is read through a context that is disposed on return.
                    return erp.Certifications.Where(x => x.Id == Entity.CertificationId && !x.IsDeleted).FirstOrDefault();
                }
            }
        }

        public Declaration Declaration
        {
            get
            {
                using (var erp = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Null when the row has no declaration id or the declaration is deleted, read
                    // the same way as Certification.
                    return erp.Declarations.Where(x => x.Id == Entity.DeclarationId && !x.IsDeleted).FirstOrDefault();
                }
            }
        }
    }
}
