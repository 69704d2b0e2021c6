/*
 * Builds a stock-planning view for a product. When a paper type is set, it builds that view across
 * the paper type's products. GetPaperPrevisionsProductModels picks the products: either this model
 * alone or the paper type's product list. Every prevision property loops over that set and adds up
 * values per product. Consumption, pallet counts, UDC handling and late arrivals each open a fresh
 * no-tracking database context per query. The date and day-count properties are plain inputs that
 * must be set before the derived values are read.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        private NotifyTaskCompletion<Dictionary<string, object>> _stockWarning;
        private decimal _palletStock;
        private decimal _palletStockNumber;
        private decimal _alternativeAdministrativeStock;
        private int? _depositId;
        private DateTime? _purchaseOrdersUntilDate;
        private decimal _administrativeStock;
        private decimal? _stockAdministrativeStock;
        private decimal? _reservationRowsStock;
        private decimal _availableStock;
        private decimal _immediateAvailableStock;

        private IEnumerable<BomModel> _bomsRecapModels;
        private ToolModel _toolModel;
        private StereoDefinitionModel _stereoDefinitionModel;
        private ProductSheetDetailModel _productSheetDetailModel;
        private bool _areToolFieldsVisible;
        private bool _areClicheFieldsVisible;
        private bool _isPaperRoll;
        private int? _selectedPaperTypeId;
        private bool _isColorOrPaint;
        private bool _isSelected;
        private SupplierModel _firstSupplierModel;
        private CustomerModel _firstproductModel;
        private bool _needsRequirement;
        private decimal? _requirementQuantity;
        private decimal? _requirementsQuantity;
        private bool _shouldShowUpdateBomAfterSave;

        /// <summary>
        /// Optional bounds on the consumption query, compared by calendar date only and inclusive
        /// at both ends; null leaves that side open.
        /// </summary>
        public DateTime? ConsumptionsFromDate { get; set; }

        public DateTime? ConsumptionsUntilDate { get; set; }

        /// <summary>
        /// Passed per product to sum purchase order rows in PrevisionPurchaseOrdered.
        /// </summary>
        public DateTime? PurchaseOrdersFromDate { get; set; }

        public DateTime? PurchaseOrdersUntilDate { get; set; }

        /// <summary>
        /// Divides ConsumedQuantity to give a daily rate. Zero makes every rate-based property
        /// throw DivideByZeroException.
        /// </summary>
        public decimal ConsumptionDays { get; set; }

        public decimal PrevisionDays { get; set; }

        /// <summary>
        /// Percentage added on top of the forecast need in NeededStock, so 20 means 120% of the
        /// base need.
        /// </summary>
        public decimal PrevisionMarginPercentage { get; set; }

        public decimal Divisor { get; set; }

        public PaperType PaperType { get; set; }
        public int Heigth { get; set; }

        public List<ProductModel> PaperTypeProductModels { get; set; }

        public string PaperTypeCode => PaperType?.Code;

        /// <summary>
        /// With no paper type the figures cover only this product; otherwise they cover the whole
        /// paper type group.
        /// </summary>
        public bool IsElaboratingByProduct => PaperType == null;

        /// <summary>
        /// Returns the product set that every prevision aggregate iterates. A fresh one-item list
        /// is built on each call when working by product.
        /// </summary>
        public List<ProductModel> GetPaperPrevisionsProductModels()
        {
            if (IsElaboratingByProduct)
            {
                var list = new List<ProductModel>();
                list.Add(this);
                return list;
            }
            return PaperTypeProductModels;
        }
        /// <summary>
        /// Falls back to 2 decimals for an empty set; otherwise uses the first product's group
        /// setting. It assumes Entity.ProductGroup is loaded.
        /// </summary>
        public int PrevisionDecimalNumber => !GetPaperPrevisionsProductModels().Any() ? 2 : GetPaperPrevisionsProductModels().First().Entity.ProductGroup.DecimalsNumber;

        public decimal PrevisionPurchaseOrdered
        {
            get
            {
                // Sums each product's purchase order rows within the PurchaseOrders date bounds.
                decimal result = default;
                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    result += productModel.PurchaseOrderRowsBetweenDates(PurchaseOrdersFromDate, PurchaseOrdersUntilDate);
                }
                return result;
            }
        }

        public decimal ConsumedQuantity
        {
            get
            {
                // Only transactions whose type has the configured transformation treatment count
                // as consumption.
                var transformationId =
                    AppSettings.GetValue<int>(
                        "Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
                decimal result = default;
                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    // A separate context per product keeps each query independent; lazy loading is
                    // off, so navigation data comes only from Include.
                    using var erpContext = new ErpDatabaseContainer(DatabaseContextManager
                        .ConnectionStringsManager
                        .SelectedConnectionString);
                    erpContext.Configuration.LazyLoadingEnabled = false;
                    // Only negative (outgoing) quantities are summed and the result is made
                    // positive. For example, rows of -30 and -20 give 50. DefaultIfEmpty makes a
                    // product with no rows add 0 instead of failing.
                    result += Math.Abs(erpContext.ProductTransactionRows.Include("ProductTransaction")
                        .Include("ProductTransaction.TransactionType").AsNoTracking()
                        .Where(x => x.ProductTransaction.TransactionType.TreatmentId == transformationId &&
                                    (ConsumptionsFromDate == null ||
                                     ConsumptionsFromDate != null &&
                                     DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) >= DbFunctions.TruncateTime(ConsumptionsFromDate)) &&
                                    (ConsumptionsUntilDate == null ||
                                     ConsumptionsUntilDate != null &&
                                     DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) <=
                                     DbFunctions.TruncateTime(ConsumptionsUntilDate)) &&
                                    x.ProductId == productModel.Entity.Id && x.MainQuantity < 0)
                        .Select(x => x.MainQuantity).DefaultIfEmpty().Sum());
                }
                return result;
            }
        }

        /// <summary>
        /// A zero Divisor throws DivideByZeroException.
        /// </summary>
        public decimal ConsumedQuantityWithDivisor => ConsumedQuantity / Divisor;
        public decimal ConsumedQuantityPerDay => ConsumedQuantity / ConsumptionDays;

        /// <summary>
        /// Days of cover equal internal stock divided by daily consumption, truncated toward zero.
        /// For example, 300 / 40 = 7.5 gives 7, which is passed with today's date to
        /// Utility.GetBusinessDate. A zero rate shows "-".
        /// </summary>
        public string StockCovering => MathExtensions.IsNullOrZero(ConsumedQuantityPerDay)
            ? "-"
            : Utility.GetBusinessDate(DateTime.Today, decimal.ToInt32(PrevisionsInternalDepositsStock / ConsumedQuantityPerDay)).ToString("dd/MM/yyyy");

        /// <summary>
        /// Same as StockCovering, but cover also counts external stock and open purchase orders.
        /// </summary>
        public string OrdersCovering => MathExtensions.IsNullOrZero(ConsumedQuantityPerDay)
            ? "-"
            : Utility.GetBusinessDate(DateTime.Today, decimal.ToInt32(( PrevisionsInternalDepositsStock + PrevisionsExternDepositsStock  + PrevisionPurchaseOrdered) / ConsumedQuantityPerDay)).ToString("dd/MM/yyyy");

        /// <summary>
        /// Daily rate times forecast days, scaled by the margin. For example, 10/day over 30 days
        /// with a 20% margin gives 10*30/100*120 = 360.
        /// </summary>
        public decimal NeededStock => (ConsumedQuantityPerDay * PrevisionDays / 100) * (100 + PrevisionMarginPercentage);

        /// <summary>
        /// Need minus everything already covered. For example, 360 - (200 + 50 + 60) = 50. A
        /// negative result means coverage exceeds the need.
        /// </summary>
        public decimal ToOrder => (NeededStock - (PrevisionsInternalDepositsStock + PrevisionsExternDepositsStock + PrevisionPurchaseOrdered));

        public decimal PrevisionsInternalDepositsStock
        {
            get
            {
                decimal result = default;

                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    result += productModel.InternalDepositsStock;
                }
                return result;
            }
        }

        /// <summary>
        /// Counts pallets in internal-type deposits that are neither deleted nor downloaded, summed
        /// over the product set.
        /// </summary>
        public int? InternalDepositsStockUDC
        {
            get
            {
                var internalId =
                    AppSettings.GetValue<int>(
                        "Advanced.ComboBoxItemsIds.DepositTypes:Internal");
                int? result = 0;
                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    using var erpContext = new ErpDatabaseContainer(DatabaseContextManager
                        .ConnectionStringsManager
                        .SelectedConnectionString);
                    erpContext.Configuration.LazyLoadingEnabled = false;
                    result += erpContext.Pallets.Include("DepositLocation")
                        .Include("DepositLocation.Deposit").AsNoTracking().Where(x =>
                            !x.IsDeleted && !x.HasBeenDownloaded &&
                            x.ProductId == productModel.Entity.Id && x.DepositLocation.Deposit.DepositTypeId == internalId).Count();
                }
                return result;
            }
        }

        public decimal PrevisionsExternDepositsStock
        {
            get
            {
                decimal result = default;

                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    result += productModel.ExternDepositsStock;
                }
                return result;
            }
        }

        /// <summary>
        /// Same pallet count as InternalDepositsStockUDC, but for deposits of the configured
        /// external type.
        /// </summary>
        public int? ExternDepositsStockUDC
        {
            get
            {
                var externId =
                    AppSettings.GetValue<int>(
                        "Advanced.ComboBoxItemsIds.DepositTypes:Extern");
                int? result = 0;
                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                    using var erpContext = new ErpDatabaseContainer(DatabaseContextManager
                        .ConnectionStringsManager
                        .SelectedConnectionString);
                    erpContext.Configuration.LazyLoadingEnabled = false;
                    result += erpContext.Pallets.Include(x => x.DepositLocation)
                        .Include(x => x.DepositLocation.Deposit)
                        .AsNoTracking().Where(x =>
                            !x.IsDeleted && !x.HasBeenDownloaded &&
                            x.ProductId == productModel.Entity.Id && x.DepositLocation.Deposit.DepositTypeId == externId)
                        .Count();
                }
                return result;
            }
        }

        /// <summary>
        /// True when any product in the set belongs to a UDC-handled group; an empty set gives
        /// false.
        /// </summary>
        public bool IsDepositsStockUDCAvailable
        {
            get
            {
            using var erpContext = new ErpDatabaseContainer(DatabaseContextManager
                .ConnectionStringsManager
                .SelectedConnectionString);
            erpContext.Configuration.LazyLoadingEnabled = false;
                // Ids are collected in memory first so that Contains becomes a single IN filter in
                // the query.
                var productIds = GetPaperPrevisionsProductModels().Select(x => x.Entity.Id).ToList();
                return erpContext.Products.Include(x => x.ProductGroup).AsNoTracking().Where(x => productIds.Contains(x.Id)).Any(x => x.ProductGroup.IsUdcHandled);
            }
        }
        /// <summary>
        /// Quantity still expected from open, non-deleted purchase order rows whose latest
        /// non-deleted arrival shipping date has already passed.
        /// </summary>
        public decimal LateArrivalsQuantity
        {
            get
            {
                decimal result = default;

                foreach (var productModel in GetPaperPrevisionsProductModels())
                {
                using var erpContext = new ErpDatabaseContainer(DatabaseContextManager
                    .ConnectionStringsManager
                    .SelectedConnectionString);
                    erpContext.Configuration.LazyLoadingEnabled = false;
                    // Rows are materialised with their transaction rows so that the received
                    // quantities can be summed in memory.
                    var purchaseOrdersRows = erpContext.PurchaseOrderRows.Include("Arrivals").Include("PurchaseOrder").Include("ProductTransactionRows")
                                                                .AsNoTracking().Where(x => x.ProductId == productModel.Entity.Id && !x.IsDeleted && !x.IsClosed
                                                                                    && x.Arrivals.Where(xxx => !xxx.IsDeleted).Max(xx => xx.ShippingDate) <  System.DateTime.Today).ToList();
                    // Ordered minus received, counting only non-deleted transaction rows. For
                    // example, 100 ordered with 40 received adds 60.
                    result += purchaseOrdersRows.Sum(x => x.MainQuantity) - 
                                purchaseOrdersRows.SelectMany(x => x.ProductTransactionRows).Where(xx => !xx.IsDeleted).Sum(xxx => xxx.MainQuantity);
                }
                return result;
            }

        }
        /// <summary>
        /// Builds a two-line label of dates offset from today. For example, (0, 7) shows today, a
        /// newline, and today plus 7. When lastDay is omitted, the second line is "+".
        /// </summary>
        public static string GetDateSpanLabel(double firstDay, double? lastDay = null)
        {
            var fromDate = DateTime.Today;
            fromDate = fromDate.AddDays(firstDay);
            var sFromDate= fromDate.ToString("dd/MM/yyyy");
            var interval = "\r\n" ;
            var sUntilDate = lastDay != null ? DateTime.Today.AddDays((double)lastDay).ToString("dd/MM/yyyy") : "+";
            return sFromDate + interval + sUntilDate;
        }
        /// <summary>
        /// Converts optional day offsets from today into dates, leaving null bounds open. It then
        /// sums each product's rows through the date-based overload.
        /// </summary>
        private decimal PurchaseOrderRowsBetweenDates(double? firstDay = null, double? lastDay = null)
        {
            decimal result = default;
            DateTime? fromDate = null;
            DateTime? untilDate = null;
            if (firstDay != null)
            {
                fromDate = DateTime.Today.AddDays((double)firstDay);
            }
            if (lastDay != null)
            {
                untilDate = DateTime.Today.AddDays((double)lastDay);
            }
            foreach (var productModel in GetPaperPrevisionsProductModels())
            {
                result += productModel.PurchaseOrderRowsBetweenDates(fromDate, untilDate);
            }
            return result;
        }
    }
}
