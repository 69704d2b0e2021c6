/*
 * Wraps a purchase quote row entity for binding and exposes the row's related data. Most related
 * values are read-only properties that open a short-lived database context and query on every
 * read, while the product and the table metadata are cached in fields. Setting ProductId copies
 * the product's three descriptions onto the row and clears the product cache. Two static methods
 * build documents from a list of quote rows: either one purchase order with one row and one
 * arrival per quote row, or one saved purchase request per quote row. The IModel region loads,
 * saves, deletes and validates the entity for the base model.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using ERP.Core.ViewModels;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System.ComponentModel;
using Microsoft.Maps.MapControl.WPF;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using System.Data;
using System.Windows.Controls;
namespace ERP.Core.Models
{
    /// <summary>
    /// Represents your model.
    /// </summary>
    public class PurchaseQuoteRowModel : BaseModel<PurchaseQuoteRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the table metadata for this entity. It is filled on the first Table read and
        /// reused for the life of the model.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Holds the product loaded for Entity.ProductId. The ProductId setter resets it to null so
        /// the next Product read queries again.
        /// </summary>
        private Product _product;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The query runs only while the cache is empty, so later reads return the same
                // object without a database round trip.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed when the using block
                        // ends. The cached table therefore cannot load navigation properties
                        // later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no table row has this entity
                        // name, so that metadata row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == "PurchaseQuoteRow").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read. The as cast gives null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Table); } }

        public Product Product
        {
            get
            {
                if (_product == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The product group and both reference lists are loaded eagerly because
                        // the context is disposed right after. When no product matches, for
                        // example when ProductId is 0, FirstOrDefault returns null and nothing is
                        // cached, so the next read queries again.
                        _product = dbContext.Products.Include("ProductGroup").Include("ProductCustomerReferences").Include("ProductSupplierReferences").Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                    }
                }

                return _product;
            }
            set
            {
                // Replaces only the cached product. Entity.ProductId is left unchanged, so the two
                // can point at different products until ProductId is set.
                _product = value;
                NotifyPropertyChanged("Product");
            }
        }

        public int ProductId
        {
            get
            {
                return Entity.ProductId;
            }
            set
            {
                // The id is written first so that, when the cache is empty, the Product getter
                // below loads the product for the new id. If a product is already cached, Product
                // returns that cached object instead.
                Entity.ProductId = value;
                if (Entity.ProductId != 0)
                {
                    var product = Product;
                    Entity.Description1 = product.Description1;
                    Entity.Description2 = product.Description2;
                    Entity.Description3 = product.Description3;
                }
                else
                {
                    // With no product selected, the three descriptions are cleared rather than
                    // left holding the previous product's text.
                    Entity.Description1 = string.Empty;
                    Entity.Description2 = string.Empty;
                    Entity.Description3 = string.Empty;
                }
                // Clearing the cache makes the next Product read reload for the current id. The
                // notification refreshes bindings on Product.
                _product = null;
                NotifyPropertyChanged("Product");
            }
        }

        public PurchaseQuote PurchaseQuote
        {
            get
            {
                // IsNullOrZero treats both a missing and a zero quote id as no quote, so no query
                // runs in either case.
                if (!Entity.PurchaseQuoteId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The quote is not cached, so every read of this property runs a new query
                        // that includes the Supplier. It returns null when no quote has that id.
                        return dbContext.PurchaseQuotes.Include("Supplier").Where(x => x.Id == Entity.PurchaseQuoteId).AsNoTracking().FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public PurchaseQuoteModel PurchaseQuoteModel
        {
            get
            {
                // Even with an id present, PurchaseQuote can return null when the quote no longer
                // exists, and that null is passed to the PurchaseQuoteModel constructor.
                if (!Entity.PurchaseQuoteId.IsNullOrZero())
                {
                    return new PurchaseQuoteModel(PurchaseQuote);
                }
                return null;
            }
        }

        public ClosingCode ClosingCode
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A new query runs on every read. The result is null when no closing code
                    // matches the row's ClosingCodeId.
                    return dbContext.ClosingCodes.Where(x => x.Id == Entity.ClosingCodeId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public string FullName
        {
            get
            {
                // Each use of PurchaseQuote in this getter runs its own query: one here and three
                // more for the parts below.
                if (PurchaseQuote != null)
                {
                    // Joins the document number, the short date and the quantity with " - ". Empty
                    // or null parts are dropped. For example, quantity 1500.4 becomes "1,500"
                    // under a culture with comma grouping, because N0 rounds to zero decimals.
                    var components = new[]
                        {
                            PurchaseQuote.DocumentNumber?.Trim(),
                            PurchaseQuote.Date.ToShortDateString()?.Trim(),
                            Entity.Quantity.ToString("N0")?.Trim()
                        };
                    return String.Join(" - ", components.Where(component => component != null && component != ""));
                }
                else
                {
                    // With no quote, only the formatted quantity is left, so the result is just
                    // "1,500" for the example above.
                    var components = new[]
                            {
                            Entity.Quantity.ToString("N0")?.Trim()
                        };
                    return String.Join(" - ", components.Where(component => component != null && component != ""));
                }
            }
        }

        public string DocumentNumber
        {
            get
            {
                // Returns the quote's number only when the row has a quote id. Otherwise it
                // returns an empty string, which keeps grid cells non-null.
                if (!Entity.PurchaseQuoteId.IsNullOrZero())
                {
                    return PurchaseQuote.DocumentNumber;
                }

                return string.Empty;
            }
        }

        public DateTime? DocumentDate
        {
            get
            {
                // Null rather than a default date, so rows without a quote show an empty date.
                if (!Entity.PurchaseQuoteId.IsNullOrZero())
                {
                    return PurchaseQuote.Date;
                }

                return null;
            }
        }

        public string ProductCode
        {
            get
            {
                // Guards on the id instead of the product, so a product id with no product record
                // in the database would reach Product.Code with Product null.
                if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Code;
                }

                return string.Empty;
            }
        }

        public string ProductDescription1
        {
            get
            {
                if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Description1;
                }

                return string.Empty;
            }
        }

        public string ProductDescription2
        {
            get
            {
                if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Description2;
                }

                return string.Empty;
            }
        }

        public string ProductDescription3
        {
            get
            {
                if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Description3;
                }

                return string.Empty;
            }
        }

        public string ProductGroupDescription
        {
            get
            {
                // The nested check returns an empty string both when there is no product and when
                // the product has no group.
                if (!Entity.ProductId.IsNullOrZero())
                {
                    if (Product.ProductGroup != null)
                    {
                        return Product.ProductGroup.Description;
                    }                    
                }

                return string.Empty;
            }
        }
        public decimal Quantity
        {
            get
            {
                return Entity.Quantity;
            }
        }

        public decimal? ConaiWeight
        {
            get
            {
                // Rows without a product return null without opening a context.
                if (!Entity.ProductId.IsNullOrZero())
                {

                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Uses the first BOM of the product that is not deleted. No ordering is
                        // applied, so the database decides which BOM comes first when there are
                        // several.
                        var bom = dbContext.Boms.Include("BomDetail").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault();

                        if (bom != null && bom.BomDetail != null)
                        {
                            // The detail's ConaiWeight is divided by 1000, so a stored 2500 gives
                            // 2.5. The result is null when there is no BOM or the BOM has no
                            // detail.
                            return bom.BomDetail.ConaiWeight/1000;
                        }
                    }
                    
                }

                return null;
            }
        }

        public decimal? QuantityQuote
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Sums the quantities of non-deleted sales order rows whose QuoteRowId is this
                    // row's Id. DefaultIfEmpty(0) makes the result 0 when no such rows exist. For
                    // example, two rows of 10 and 5 give 15.
                    return (dbContext.SalesOrderRows.Where(x => x.QuoteRowId == Entity.Id && x.IsDeleted == false).Select(x => x.Quantity).DefaultIfEmpty(decimal.Zero).Sum());
                }
            }
        }

        public BomModel BomModel
        {
            get
            {
                // ToList brings the BOMs into memory before they are wrapped in BomModel, because
                // a constructor call cannot be turned into SQL. The result is the first
                // non-deleted BOM, or null when there is none.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))

                    return dbContext.Boms.Include("BomDetail.RequestQuality").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).ToList().Select(x => new BomModel(x)).FirstOrDefault();
            }
        }

        public string ClosingCodeFullName
        {
            get
            {
                if (!Entity.ClosingCodeId.IsNullOrZero())
                {
                    // Produces text such as "A1 - Description". The ClosingCode getter runs twice
                    // here, so two queries are made.
                    return ClosingCode.Code + " - " + ClosingCode.Description;
                }

                return string.Empty;
            }
        }

        public string Status
        {
            get
            {
                if (Entity.IsClosed)
                {
                    // Both labels come from the application's resource keys, so the text follows
                    // the loaded resources rather than a fixed string.
                    return App.Resources.GetByKey("Entities.Default.Properties.ClosedRow.Label");
                }
                else
                {
                    return App.Resources.GetByKey("Entities.Default.Properties.OpenRow.Label");
                }
            }
        }

        public int DeliveryWeek
        {
            get
            {
                // The week number is taken from the row's ShippingDate, which new rows set to the
                // creation time in the constructor.
                return Utility.GetWeekFromDatetime(Entity.ShippingDate);
            }
        }

        public string QuantityString
        {
            get
            {
                // Needs a product with a loaded ProductGroup. Math.Round on a decimal rounds
                // halves to even by default, so 2.125 with two decimals gives 2.12. ToString then
                // formats the result in the current culture.
                return Math.Round(Entity.Quantity, Product.ProductGroup.DecimalsNumber).ToString();
            }
        }

        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A new query runs on every read. The result is null when no measure unit has
                    // the row's InvoiceMeasureUnitId.
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).AsNoTracking().FirstOrDefault();
                }
            }
        }
        #region Initializers

        public PurchaseQuoteRowModel()
        {
        }

        /// <summary>
        /// Loads the row by id through the base model using the caller's context. The caller owns
        /// and disposes that context.
        /// </summary>
        public PurchaseQuoteRowModel(int purchaseQuoteRowId, ErpDatabaseContainer dbContext)
            : base(purchaseQuoteRowId, dbContext)
        {
        }

        /// <summary>
        /// Same as above, but the base model also applies the given include paths when loading.
        /// </summary>
        public PurchaseQuoteRowModel(int purchaseQuoteRowId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(purchaseQuoteRowId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument gets a fresh PurchaseQuoteRow, so Entity is never null after this
        /// constructor.
        /// </summary>
        public PurchaseQuoteRowModel(PurchaseQuoteRow entity = null)
            : base(entity ?? new PurchaseQuoteRow())
        {
            // Only new rows get a default shipping date. Rows that already exist keep their stored
            // date.
            if (Entity.IsNew)
            {
                Entity.ShippingDate = DateTime.Now;
            }
        }


        #endregion

        /// <summary>
        /// Returns false only for closed rows. ConvertToPurchaseOrder sets IsClosed on every row it
        /// converts, so a converted row fails this check afterwards.
        /// </summary>
        public static bool CanConvertToPurchaseOrder(PurchaseQuoteRow purchaseQuoteRow)
        {
            if (purchaseQuoteRow.IsClosed == true)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds one purchase order from the given rows. Supplier and terms come from the first
        /// row's quote. Returns null when a required setting, deposit, counter or save result is
        /// missing, or when any exception is thrown.
        /// </summary>
        public static PurchaseOrderModel ConvertToPurchaseOrder(List<PurchaseQuoteRow> purchaseQuoteRows, int? purchaseOrderId = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Every exception inside is swallowed and turned into a null result. This includes
                // a missing product, a missing default status, or a failure during save.
                try
                {
                    // The deposit code comes from application settings. An empty setting skips
                    // straight to the null result.
                    string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");

                    if (!string.IsNullOrEmpty(depositCode))
                    {
                        Deposit defaultDeposit = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault();

                        if (defaultDeposit != null)
                        {
                            // The document number counter is read through the same context, so the
                            // number it hands out is part of this unit of work.
                            CounterModel purchaseOrderNumberCounter = CountersViewModel.GetCounter("PurchaseOrders", dbContext);

                            if (purchaseOrderNumberCounter != null)
                            {
                                // Reads the supplier through the first row's PurchaseQuote
                                // navigation property, so that property must be loaded on the rows
                                // passed in. All rows are treated as belonging to that supplier.
                                var supplierId = (int?)purchaseQuoteRows.First().PurchaseQuote.SupplierId;
                                Supplier supplier = dbContext.Suppliers.Where(x => x.Id == supplierId).FirstOrDefault();

                                // FirstOrDefault().Id throws when no default, non-deleted status
                                // exists. The catch below turns that into a null result.
                                int purchaseOrderStatusId = dbContext.PurchaseOrderStatuses.Where(x => x.IsDeleted == false && x.IsDefault == true).FirstOrDefault().Id;

                                var purchaseOrderModel = new PurchaseOrderModel(new PurchaseOrder());

                                // GetNextAvailableCodeAndId returns the number text and, through
                                // the out parameter, the counter id that links the order to its
                                // number.
                                purchaseOrderModel.Entity.DocumentNumber = purchaseOrderNumberCounter.GetNextAvailableCodeAndId(out int documentCounterId);
                                purchaseOrderModel.Entity.DocumentNumberCounterId = documentCounterId;
                                purchaseOrderModel.Entity.DocumentDate = DateTime.Now.Date;
                                purchaseOrderModel.Entity.SupplierId = supplier.Id;
                                // GetValueOrDefault turns a supplier with no payment method into
                                // id 0, and likewise 0 for the currency below.
                                purchaseOrderModel.Entity.PaymentMethodId = supplier.PaymentMethodId.GetValueOrDefault();
                                purchaseOrderModel.Entity.DeadlineId = supplier.DeadlineId;
                                purchaseOrderModel.Entity.CarriageTypeId = supplier.CarriageTypeId;
                                purchaseOrderModel.Entity.TransportTypeId = supplier.TransportTypeId;
                                purchaseOrderModel.Entity.Price = decimal.Zero;
                                purchaseOrderModel.Entity.DepositId = defaultDeposit.Id;
                                purchaseOrderModel.Entity.CurrencyId = supplier.CurrencyId.GetValueOrDefault();
                                // Takes the last non-deleted exchange rate for the supplier's
                                // currency, in the order the database returns them, since no
                                // ordering is applied. When there is none it uses 1. The count and
                                // the list are two separate queries.
                                purchaseOrderModel.Entity.ExchangeRateValue = dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).Count() != 0 ? dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).ToList().Last().ExchangeRateValue : decimal.One;
                                // The order's first discount takes the supplier's Discount2, or 0
                                // when it is unset. The order's second discount is fixed at zero.
                                purchaseOrderModel.Entity.Discount1 = supplier.Discount2.GetValueOrDefault();
                                purchaseOrderModel.Entity.Discount2 = decimal.Zero;
                                purchaseOrderModel.Entity.UserId = SessionHandler.CurrentSession?.UserId;
                                // The state id is read from settings under the Printed key, so
                                // that setting must hold an integer.
                                purchaseOrderModel.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");
                                purchaseOrderModel.Entity.PurchaseOrderReasonId = PurchaseOrderModel.GetDefaultPurchaseOrderReason(false);
                                purchaseOrderModel.Entity.PurchaseOrderStatusId = purchaseOrderStatusId;

                                foreach (var purchaseQuoteRow in purchaseQuoteRows)
                                {
                                    // First throws when the product is missing, which ends the
                                    // whole conversion with null through the catch.
                                    var product = dbContext.Products.Where(x => x.Id == purchaseQuoteRow.ProductId).Include("ProductGroup").First();

                                    var productId = product.Id;
                                    var mainMeasureUnitId = product.MainMeasureUnitId;
                                    var alternativeMeasureUnitId = product.AlternativeMeasureUnitId;
                                    var dimension1 = product.Dimension1.GetValueOrDefault();
                                    var dimension2 = product.Dimension2.GetValueOrDefault();
                                    var grammage = product.Grammage;
                                    var alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(productId, mainMeasureUnitId, alternativeMeasureUnitId, dimension1, dimension2, grammage.GetValueOrDefault(), purchaseQuoteRow.Quantity), product.ProductGroup.DecimalsNumber);
                                    // True when any of the three descriptions differ from the
                                    // product's. All three are then taken from the quote row as a
                                    // set. For example, if only Description2 was edited,
                                    // Description1 and Description3 also come from the row.
                                    var purchaseOrderRowDescription1 = purchaseQuoteRow.Description1 != product.Description1 || purchaseQuoteRow.Description2 != product.Description2 || purchaseQuoteRow.Description3 != product.Description3;

                                    // Each order row is numbered 1. Alternative and invoice
                                    // quantities are both the main quantity converted to the
                                    // product's alternative unit and rounded to the group's
                                    // decimals. The invoice unit is the alternative unit.
                                    PurchaseOrderRow purchaseOrderRow = new PurchaseOrderRow
                                    {
                                        RowNumber = 1,
                                        ProductId = purchaseQuoteRow.ProductId,
                                        Description1 = purchaseOrderRowDescription1 ? purchaseQuoteRow.Description1 : product.Description1,
                                        Description2 = purchaseOrderRowDescription1 ? purchaseQuoteRow.Description2 : product.Description2,
                                        Description3 = purchaseOrderRowDescription1 ? purchaseQuoteRow.Description3 : product.Description3,
                                        Dimension1 = product.Dimension1.GetValueOrDefault(),
                                        Dimension2 = product.Dimension2.GetValueOrDefault(),
                                        Dimension3 = product.Dimension3.GetValueOrDefault(),
                                        Grammage = product.Grammage.GetValueOrDefault(),
                                        MainQuantity = purchaseQuoteRow.Quantity,
                                        MainMeasureUnitId = product.MainMeasureUnitId,
                                        AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                                        AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(product.Id, product.MainMeasureUnitId, product.AlternativeMeasureUnitId, product.Dimension1.GetValueOrDefault(), product.Dimension2.GetValueOrDefault(), product.Grammage.GetValueOrDefault(), purchaseQuoteRow.Quantity), product.ProductGroup.DecimalsNumber),
                                        InvoiceQuantity = Math.Round(MeasureUnitModel.ConvertTo(product.Id, product.MainMeasureUnitId, product.AlternativeMeasureUnitId, product.Dimension1.GetValueOrDefault(), product.Dimension2.GetValueOrDefault(), product.Grammage.GetValueOrDefault(), purchaseQuoteRow.Quantity), product.ProductGroup.DecimalsNumber),
                                        InvoiceMeasureUnitId = product.AlternativeMeasureUnitId,
                                        DeliveryDate = DateTime.Today,
                                        IsClosed = false,
                                        CertificationId = supplier.CertificationId,
                                        VatId = product.VatId,
                                    };

                                    // Prefers the default non-deleted delivery mode. When none is
                                    // flagged, it falls back to the first non-deleted mode. The id
                                    // stays 0 when no modes exist at all.
                                    int defaultDeliveryModeId = dbContext.DeliveryModes.Where(x => x.IsDefault == true && x.IsDeleted == false).Select(x => x.Id).FirstOrDefault();

                                    if (defaultDeliveryModeId == 0)
                                    {
                                        defaultDeliveryModeId = dbContext.DeliveryModes.Where(x => x.IsDeleted == false).Select(x => x.Id).FirstOrDefault();
                                    }

                                    // A single arrival covers the full quote quantity at sequence
                                    // 0, dated today for both shipping and original date.
                                    Arrival arrival = new Arrival
                                    {
                                        Sequence = 0,
                                        DeliveryModeId = defaultDeliveryModeId,
                                        ShippingQuantity = purchaseQuoteRow.Quantity,
                                        ShippingDate = DateTime.Today,
                                        OriginalDate = DateTime.Today
                                    };

                                    purchaseOrderRow.Arrivals.Add(arrival);
                                    
                                    purchaseOrderModel.Entity.PurchaseOrderRows.Add(purchaseOrderRow);

                                    // Order sheets are written for the row through the same
                                    // context before the order is saved.
                                    PurchaseOrderRowModel.WriteOrderSheets(purchaseOrderRow, dbContext, false);

                                    // Marks the quote row object passed in as closed so it cannot
                                    // be converted again.
                                    purchaseQuoteRow.IsClosed = true;
                                }

                                // The model's Save runs first and SaveChanges follows. The model
                                // is returned only when Save produced a non-null order.
                                var newPurchaseOrder = purchaseOrderModel.Save(dbContext);

                                dbContext.SaveChanges();

                                if (newPurchaseOrder != null)
                                {
                                    return purchaseOrderModel;
                                }
                            }
                        }
                    }

                    // Reached when the deposit setting, the deposit or the counter is missing, or
                    // when Save returned null.
                    return null;

                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates and saves one purchase request per quote row. It has no try/catch, so exceptions
        /// reach the caller. It returns an empty list when the deposit setting or deposit is
        /// missing.
        /// </summary>
        public static List<PurchaseRequestModel> ConvertToPurchaseRequest(List<PurchaseQuoteRow> purchaseQuoteRows, int? purchaseOrderId = null)
        {
            List<PurchaseRequestModel> ret = new List<PurchaseRequestModel>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                string depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");

                if (!string.IsNullOrEmpty(depositCode))
                {
                    Deposit defaultDeposit = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault();

                    if (defaultDeposit != null)
                    {
                        string sessionHash = null;

                        // The quote is loaded from the first row's PurchaseQuoteId, and its
                        // supplier and terms are applied to every request, so all rows are
                        // expected to come from that quote.
                        using(PurchaseQuoteModel purchaseQuoteModel = new PurchaseQuoteModel(purchaseQuoteRows.FirstOrDefault().PurchaseQuoteId, dbContext))
                        {
                            // Only a batch of more than one row gets a shared SessionHash. A
                            // single request keeps it null.
                            if (purchaseQuoteRows.Count() > 1)
                            {
                                // Adds the user id (0 without a session), the current time's hash
                                // and the supplier id, then hashes that sum to make the batch tag.
                                var description = (SessionHandler.CurrentSession?.UserId ?? 0) + DateTime.Now.GetHashCode() + purchaseQuoteModel.Entity.SupplierId;
                                sessionHash = description.GetHashCode().ToString();
                            }

                            foreach (var purchaseQuoteRow in purchaseQuoteRows)
                            {
                                var product = dbContext.Products.Where(x => x.Id == purchaseQuoteRow.ProductId).Include("ProductGroup").First();

                                // The supplier is fetched again on every iteration to read its
                                // currency.
                                var supplier = dbContext.Suppliers.Where(x => x.Id == purchaseQuoteModel.Entity.SupplierId).First();

                                PurchaseRequest purchaseRequest = new PurchaseRequest
                                {
                                    ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 0,
                                    SupplierId = purchaseQuoteModel.Entity.SupplierId,
                                    DepositId = defaultDeposit.Id,
                                    DeliveryDate = purchaseQuoteRow.ShippingDate,
                                    PaymentMethodId = purchaseQuoteModel.Entity.PaymentMethodId,
                                    TransportTypeId = purchaseQuoteModel.Entity.TransportTypeId,
                                    CarriageTypeId = purchaseQuoteModel.Entity.CarriageTypeId,
                                    DeadlineId = purchaseQuoteModel.Entity.DeadlineId,
                                    CurrencyId = supplier.CurrencyId,
                                    ExchangeRateValue = dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).Count() != 0 ? dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).ToList().Last().ExchangeRateValue : decimal.One,
                                    
                                    ProductId = purchaseQuoteRow.ProductId,
                                    SessionHash = sessionHash,
                                    StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"), //Inserita
                                    Type = Database.PurchaseRequestType.Product                                    
                                };

                                // The quote row's quantity and price are treated as invoice-unit
                                // values. The main quantity is then derived from them.
                                purchaseRequest.InvoiceMeasureUnitId = purchaseQuoteRow.InvoiceMeasureUnitId;
                                purchaseRequest.InvoiceQuantity = purchaseQuoteRow.Quantity;
                                purchaseRequest.InvoiceValuePerUnit = purchaseQuoteRow.InvoiceValuePerUnit;
                                purchaseRequest.MainMeasureUnitId = product.MainMeasureUnitId;

                                // Converts the invoice quantity into the product's main unit using
                                // the product's dimensions and grammage.
                                MeasureUnitsHelpers.TryConvert(purchaseRequest.ProductId, purchaseRequest.InvoiceMeasureUnitId, purchaseRequest.MainMeasureUnitId, product.Dimension1.GetValueOrDefault(), product.Dimension2.GetValueOrDefault(), product.Grammage.GetValueOrDefault(), purchaseRequest.InvoiceQuantity, out decimal mainQuantity);

                                purchaseRequest.MainQuantity = Math.Round(mainQuantity, product.ProductGroup.DecimalsNumber);

                                var productPriceDecimals = ProductTransactionHelpers.GetProductPriceDecimals(purchaseRequest.ProductId);
                                // Re-expresses the price per main unit as total invoice value
                                // divided by main quantity. For example, 100 invoice units at 2.00
                                // with a main quantity of 50 give 4.00. A zero main quantity gives
                                // 0 instead of dividing by zero.
                                decimal valuePerUnit = purchaseRequest.MainQuantity == decimal.Zero ? decimal.Zero : purchaseRequest.InvoiceValuePerUnit.GetValueOrDefault(decimal.Zero) * purchaseRequest.InvoiceQuantity / purchaseRequest.MainQuantity;

                                // Rounds to the price decimals configured for the product, which
                                // can differ from the quantity decimals used above.
                                purchaseRequest.ValuePerUnit = Math.Round(valuePerUnit, productPriceDecimals);
                                
                                // Each request is saved through the shared context and added to
                                // the result. The model is disposed when the using block ends even
                                // though the list still holds it.
                                using (PurchaseRequestModel purchaseRequestModel = new PurchaseRequestModel(purchaseRequest))
                                {
                                    purchaseRequestModel.Save(dbContext);
                                    ret.Add(purchaseRequestModel);
                                }                                                                                                        
                            }
                        }
                    }
                }
            }

            return ret;
        }
        #region IModel

        /// <summary>
        /// Gets your entity
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="defaultIncludes">aggiunge query alla ricerca</param>
        /// <returns></returns>
        public override PurchaseQuoteRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Include paths are applied in the given order. The entity is read without tracking
            // and is null when the id does not exist.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The set is cast to DbQuery so that the string-based Include result can be
                // assigned back to the same variable in the loop.
                var purchaseQuoteRows = dbContext.PurchaseQuoteRows as DbQuery<PurchaseQuoteRow>;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        purchaseQuoteRows = purchaseQuoteRows.Include(include);
                    }
                }

                return purchaseQuoteRows.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets an IEnumerable collection of your entity
        /// </summary>
        /// <param name="predicate">A function to test each element for a condition</param>
        /// <param name="defaultIncludes">aggiunge query alla ricerca</param>
        /// <returns></returns>
        public override IEnumerable<PurchaseQuoteRow> GetEntities(System.Linq.Expressions.Expression<Func<PurchaseQuoteRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var purchaseQuoteRows = dbContext.PurchaseQuoteRows as DbQuery<PurchaseQuoteRow>;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        purchaseQuoteRows = purchaseQuoteRows.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed. Returning the
                // unmaterialized query would fail once the using block ends.
                return purchaseQuoteRows.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves your entity
        /// </summary>
        /// <returns></returns>
        public override PurchaseQuoteRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new. An entity the context already tracks is saved
            // with its recorded changes instead.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PurchaseQuoteRows.Add(Entity);
            }

            int response = dbContext.SaveChanges();

            // Succeeds only when exactly one row is written. If the shared context also holds
            // other pending changes and SaveChanges reports 2, the method returns null.
            if (response == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id overload with the same context, so the caller keeps ownership of
            // it.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes your entity
        /// </summary>
        /// <param name="id">Identifier</param>
        /// <param name="dbContext">Db context</param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // True means this method created the context itself and must dispose it after saving.
            var alreadyDisposed = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                alreadyDisposed = true;
            }

            // First throws when no row has the id, so the id must exist before Delete is called.
            var purchaseQuoteRow = dbContext.PurchaseQuoteRows.Where(x => x.Id == id).First();

            dbContext.PurchaseQuoteRows.Remove(purchaseQuoteRow);

            int response = dbContext.SaveChanges();

            if (alreadyDisposed)
            {
                dbContext.Dispose();
            }

            // Reports success only when exactly one row was affected by SaveChanges.
            if (response == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates your entity. If the entity is not validated you can display the error using Model.Validator.ErrorList
        /// </summary>
        /// <returns>True if the entity is valid, false otherwise</returns>
        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards. The base Validate
            // then runs it against the entity.
            if (Validator == null)
                Validator = new PurchaseQuoteRowValidator();

            return base.Validate();
        }
        #endregion
    }
}
