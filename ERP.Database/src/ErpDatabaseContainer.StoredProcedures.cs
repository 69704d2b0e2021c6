/*
 * Wraps stored procedures and two server lookups behind typed methods on the Entity Framework 6
 * context. Each method writes an EXEC or SELECT text, builds one SqlParameter per placeholder
 * (null becomes DBNull.Value and a List<int> becomes a comma-joined string), and hands both to
 * Database.SqlQuery or ExecuteSqlCommandAsync. Rows are mapped onto the result class by column
 * name. A method returns one of three shapes: a deferred DbRawSqlQuery, a fully read list, or only
 * the first row. All methods share this context's connection, so each call must finish before the
 * next starts.
 */
namespace ERP.Database
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The stored procedures the screens read, each called by name with its parameters (lists of
    /// ids are passed joined by commas), the rows read into the procedure's result class.
    /// </summary>
    public partial class ErpDatabaseContainer
    {
        /// <summary>
        /// Stored procedure GetAdvanceInvoiceDivertsStatus: the advance invoices and their diverts in
        /// the period, with the balance still to divert.
        /// </summary>
        public virtual Task<List<GetAdvanceInvoiceDivertsStatusResult>> GetAdvanceInvoiceDivertsStatusAsync(DateTime? startDate, DateTime? endDate, string mixedFilterString, int? customerId, int? salesOrderRowId, bool isBalanceZero)
        {
            // The placeholders bind by position, so their order in the EXEC text must follow the
            // procedure's parameter list; the SqlParameter names only tie each value to its
            // placeholder. Each nullable argument is boxed to object first, because a null int?
            // and DBNull share no type for ??. ADO.NET does not send a parameter whose Value stays
            // null. isBalanceZero can never be null and goes as a bit. ToListAsync starts the
            // query at once and reads every row before the task completes.
            return Database.SqlQuery<GetAdvanceInvoiceDivertsStatusResult>("EXEC dbo.GetAdvanceInvoiceDivertsStatus @StartDate, @EndDate, @MixedFilterString, @CustomerId, @SalesOrderRowId, @IsBalanceZero",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@MixedFilterString", (object)mixedFilterString ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@SalesOrderRowId", (object)salesOrderRowId ?? DBNull.Value),
                new SqlParameter("@IsBalanceZero", isBalanceZero))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetAdvancedStockPerDeposit: the stock at a date of each product (and
        /// production order row) in each deposit, one row per deposit.
        /// </summary>
        public virtual Task<List<GetAdvancedStockPerDepositResult>> GetAdvancedStockPerDepositAsync(int? productGroupId, int? productId, int? productCategoryId, List<int> statusIds, int? productionOrderRowId, DateTime? atDate, List<int> depositIds, List<int> depositTypeIds, bool useMainMeasureUnit, bool groupByProduct, bool groupByDepositLocation, bool showPurchaseOrderRowsUnevadedQuantity, bool showProductsWithZeroStock, int? productLineId)
        {
            // statusIds, depositIds and depositTypeIds each travel as one string, so [3, 7, 12]
            // becomes "3,7,12". A null list becomes DBNull, but an empty list becomes a
            // zero-length string, so null and empty reach the procedure as different values. The
            // five switches are plain bools and are always sent as bits. To add a parameter,
            // change the EXEC text and this list together, in the procedure's order.
            return Database.SqlQuery<GetAdvancedStockPerDepositResult>("EXEC dbo.GetAdvancedStockPerDeposit @ProductGroupId, @ProductId, @ProductCategoryId, @StatusIds, @ProductionOrderRowId, @AtDate, @DepositIds, @DepositTypeIds, @UseMainMeasureUnit, @GroupByProduct, @GroupByDepositLocation, @ShowPurchaseOrderRowsUnevadedQuantity, @ShowProductsWithZeroStock, @ProductLineId",
                new SqlParameter("@ProductGroupId", (object)productGroupId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@ProductCategoryId", (object)productCategoryId ?? DBNull.Value),
                new SqlParameter("@StatusIds", statusIds == null ? (object)DBNull.Value : string.Join(",", statusIds)),
                new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
                new SqlParameter("@AtDate", (object)atDate ?? DBNull.Value),
                new SqlParameter("@DepositIds", depositIds == null ? (object)DBNull.Value : string.Join(",", depositIds)),
                new SqlParameter("@DepositTypeIds", depositTypeIds == null ? (object)DBNull.Value : string.Join(",", depositTypeIds)),
                new SqlParameter("@UseMainMeasureUnit", useMainMeasureUnit),
                new SqlParameter("@GroupByProduct", groupByProduct),
                new SqlParameter("@GroupByDepositLocation", groupByDepositLocation),
                new SqlParameter("@ShowPurchaseOrderRowsUnevadedQuantity", showPurchaseOrderRowsUnevadedQuantity),
                new SqlParameter("@ShowProductsWithZeroStock", showProductsWithZeroStock),
                new SqlParameter("@ProductLineId", (object)productLineId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetAvailableDeliveries: the deliveries still to ship, or the one named.
        /// </summary>
        public virtual DbRawSqlQuery<Views.DeliveryItem> GetAvailableDeliveries(int? deliveryId = null)
        {
            // Returns the query without running it: the procedure executes only when the caller
            // enumerates the result, for example with ToList or FirstOrDefault. The C# default of
            // null for deliveryId is sent as DBNull, so calling with no argument still supplies
            // the placeholder.
            return Database.SqlQuery<Views.DeliveryItem>("EXEC dbo.GetAvailableDeliveries @DeliveryId",
                new SqlParameter("@DeliveryId", (object)deliveryId ?? DBNull.Value));
        }

        /// <summary>
        /// Stored procedure GetAvailableDeliveries: the delivery named, while it is still to ship.
        /// </summary>
        public virtual Task<Views.DeliveryItem> GetAvailableDeliveriesAsync(int? deliveryId)
        {
            // Uses the same procedure text as GetAvailableDeliveries, but FirstOrDefaultAsync
            // keeps only the first row and drops the rest; when no row comes back the task yields
            // null. deliveryId has no default here, and when it is null the result is simply
            // whichever row the procedure returns first.
            return Database.SqlQuery<Views.DeliveryItem>("EXEC dbo.GetAvailableDeliveries @DeliveryId",
                new SqlParameter("@DeliveryId", (object)deliveryId ?? DBNull.Value))
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Stored procedure GetBomsWithDifferentWeight: the bills of materials whose stored CONAI
        /// weight differs from the one their papers give.
        /// </summary>
        public virtual Task<List<GetBomsWithDifferentWeightResult>> GetBomsWithDifferentWeightAsync(int? BomId, int? CustomerId, int? ProductionQualityId, string Code, string Description, List<int> BomStatusIds, List<int> PaperTypeIds, bool? DifferentGrammage)
        {
            // The PascalCase argument names bind to placeholders of the same name. BomStatusIds
            // and PaperTypeIds are joined with commas, so [1, 2] becomes "1,2". Code and
            // Description go as given. DifferentGrammage keeps three states: null goes as DBNull,
            // and true or false go as a bit.
            return Database.SqlQuery<GetBomsWithDifferentWeightResult>("EXEC dbo.GetBomsWithDifferentWeight @BomId, @CustomerId, @ProductionQualityId, @Code, @Description, @BomStatusIds, @PaperTypeIds, @DifferentGrammage",
                new SqlParameter("@BomId", (object)BomId ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)CustomerId ?? DBNull.Value),
                new SqlParameter("@ProductionQualityId", (object)ProductionQualityId ?? DBNull.Value),
                new SqlParameter("@Code", (object)Code ?? DBNull.Value),
                new SqlParameter("@Description", (object)Description ?? DBNull.Value),
                new SqlParameter("@BomStatusIds", BomStatusIds == null ? (object)DBNull.Value : string.Join(",", BomStatusIds)),
                new SqlParameter("@PaperTypeIds", PaperTypeIds == null ? (object)DBNull.Value : string.Join(",", PaperTypeIds)),
                new SqlParameter("@DifferentGrammage", (object)DifferentGrammage ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletMovementsBalance: the running balance of the pallets exchanged
        /// with a customer or supplier up to a date.
        /// </summary>
        public virtual Task<List<GetPalletMovementsBalanceResult>> GetPalletMovementsBalanceAsync(DateTime? stopDate, int? customerId, int? supplierId, int? companyId, string destinationAndPlantIds, int? productGroupId, int? productId)
        {
            // destinationAndPlantIds is a string passed through as it is, unlike the List<int>
            // filters that other methods here join themselves, so the caller must build it in the
            // form the procedure reads. All seven arguments are optional, and each null becomes
            // DBNull.
            return Database.SqlQuery<GetPalletMovementsBalanceResult>("EXEC dbo.GetPalletMovementsBalance @StopDate, @CustomerId, @SupplierId, @CompanyId, @DestinationAndPlantIds, @ProductGroupId, @ProductId",
                new SqlParameter("@StopDate", (object)stopDate ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@CompanyId", (object)companyId ?? DBNull.Value),
                new SqlParameter("@DestinationAndPlantIds", (object)destinationAndPlantIds ?? DBNull.Value),
                new SqlParameter("@ProductGroupId", (object)productGroupId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletMovementsReport: the pallet balances per subject in the period.
        /// </summary>
        public virtual Task<List<GetPalletMovementsReportResult>> GetPalletMovementsReportAsync(DateTime? startDate, DateTime? endDate, int? customerId, int? supplierId, int? depositId, string destinationIds, int? carrierId, int? productId, string palletMovementsFilterIds, int? minBalance, int? salesAgentId, int? commercialId, DateTime? startTransportDateTime, DateTime? endTransportDateTime, string palletServicesIds)
        {
            // Fifteen positional placeholders, in the procedure's order; every argument is
            // nullable and becomes DBNull when absent. destinationIds, palletMovementsFilterIds
            // and palletServicesIds are ready-made strings formatted by the caller, not lists
            // joined here. Rows are read into GetPalletMovementsReportResult, the class the other
            // three pallet report methods also use, so its mapped properties need matching columns
            // in all four procedures.
            return Database.SqlQuery<GetPalletMovementsReportResult>("EXEC dbo.GetPalletMovementsReport @StartDate, @EndDate, @CustomerId, @SupplierId, @DepositId, @DestinationIds, @CarrierId, @ProductId, @PalletMovementsFilterIds, @MinBalance, @SalesAgentId, @CommercialId, @StartTransportDateTime, @EndTransportDateTime, @PalletServicesIds",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@DestinationIds", (object)destinationIds ?? DBNull.Value),
                new SqlParameter("@CarrierId", (object)carrierId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@PalletMovementsFilterIds", (object)palletMovementsFilterIds ?? DBNull.Value),
                new SqlParameter("@MinBalance", (object)minBalance ?? DBNull.Value),
                new SqlParameter("@SalesAgentId", (object)salesAgentId ?? DBNull.Value),
                new SqlParameter("@CommercialId", (object)commercialId ?? DBNull.Value),
                new SqlParameter("@StartTransportDateTime", (object)startTransportDateTime ?? DBNull.Value),
                new SqlParameter("@EndTransportDateTime", (object)endTransportDateTime ?? DBNull.Value),
                new SqlParameter("@PalletServicesIds", (object)palletServicesIds ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletMovementsReportByCustomer: the pallet balances per customer in the
        /// period.
        /// </summary>
        public virtual Task<List<GetPalletMovementsReportResult>> GetPalletMovementsReportByCustomerAsync(DateTime? startDate, DateTime? endDate, int? customerId, string destinationIds, int? productId, int? minBalance, int? salesAgentId, int? commercialId, DateTime? startTransportDateTime, DateTime? endTransportDateTime, string palletServicesIds)
        {
            // Drops the supplier, deposit, carrier and movement-filter arguments of
            // GetPalletMovementsReportAsync and keeps the other eleven in the same relative order,
            // all optional and sent as DBNull when null. The rows go into the shared
            // GetPalletMovementsReportResult class.
            return Database.SqlQuery<GetPalletMovementsReportResult>("EXEC dbo.GetPalletMovementsReportByCustomer @StartDate, @EndDate, @CustomerId, @DestinationIds, @ProductId, @MinBalance, @SalesAgentId, @CommercialId, @StartTransportDateTime, @EndTransportDateTime, @PalletServicesIds",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@DestinationIds", (object)destinationIds ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@MinBalance", (object)minBalance ?? DBNull.Value),
                new SqlParameter("@SalesAgentId", (object)salesAgentId ?? DBNull.Value),
                new SqlParameter("@CommercialId", (object)commercialId ?? DBNull.Value),
                new SqlParameter("@StartTransportDateTime", (object)startTransportDateTime ?? DBNull.Value),
                new SqlParameter("@EndTransportDateTime", (object)endTransportDateTime ?? DBNull.Value),
                new SqlParameter("@PalletServicesIds", (object)palletServicesIds ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletMovementsReportDetailed: the pallet movements of the period one by
        /// one, for every subject or the one named.
        /// </summary>
        public virtual Task<List<GetPalletMovementsReportResult>> GetPalletMovementsReportDetailedAsync(DateTime? startDate, DateTime? endDate, int? customerId, int? supplierId, int? depositId, string destinationIds, int? carrierId, int? productId, string palletMovementsFilterIds, int? minBalance, int? salesAgentId, int? commercialId, DateTime? startTransportDateTime, DateTime? endTransportDateTime, string palletServicesIds, int? subjectId = null)
        {
            // Takes the same fifteen inputs as GetPalletMovementsReportAsync, in the same order,
            // plus subjectId as the last placeholder. subjectId is the only argument with a C#
            // default, so callers that omit it send DBNull there.
            return Database.SqlQuery<GetPalletMovementsReportResult>("EXEC dbo.GetPalletMovementsReportDetailed @StartDate, @EndDate, @CustomerId, @SupplierId, @DepositId, @DestinationIds, @CarrierId, @ProductId, @PalletMovementsFilterIds, @MinBalance, @SalesAgentId, @CommercialId, @StartTransportDateTime, @EndTransportDateTime, @PalletServicesIds, @SubjectId",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@DestinationIds", (object)destinationIds ?? DBNull.Value),
                new SqlParameter("@CarrierId", (object)carrierId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@PalletMovementsFilterIds", (object)palletMovementsFilterIds ?? DBNull.Value),
                new SqlParameter("@MinBalance", (object)minBalance ?? DBNull.Value),
                new SqlParameter("@SalesAgentId", (object)salesAgentId ?? DBNull.Value),
                new SqlParameter("@CommercialId", (object)commercialId ?? DBNull.Value),
                new SqlParameter("@StartTransportDateTime", (object)startTransportDateTime ?? DBNull.Value),
                new SqlParameter("@EndTransportDateTime", (object)endTransportDateTime ?? DBNull.Value),
                new SqlParameter("@PalletServicesIds", (object)palletServicesIds ?? DBNull.Value),
                new SqlParameter("@SubjectId", (object)subjectId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletMovementsReportDetailedByCustomer: the pallet movements of the
        /// period one by one, per customer.
        /// </summary>
        public virtual Task<List<GetPalletMovementsReportResult>> GetPalletMovementsReportDetailedByCustomerAsync(DateTime? startDate, DateTime? endDate, int? customerId, string destinationIds, int? productId, int? minBalance, int? salesAgentId, int? commercialId, DateTime? startTransportDateTime, DateTime? endTransportDateTime, string palletServicesIds)
        {
            // Takes the same eleven arguments, in the same order, as
            // GetPalletMovementsReportByCustomerAsync, so the two can be called from one set of
            // filter values. Each null becomes DBNull, and the rows fill the shared
            // GetPalletMovementsReportResult class.
            return Database.SqlQuery<GetPalletMovementsReportResult>("EXEC dbo.GetPalletMovementsReportDetailedByCustomer @StartDate, @EndDate, @CustomerId, @DestinationIds, @ProductId, @MinBalance, @SalesAgentId, @CommercialId, @StartTransportDateTime, @EndTransportDateTime, @PalletServicesIds",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@DestinationIds", (object)destinationIds ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@MinBalance", (object)minBalance ?? DBNull.Value),
                new SqlParameter("@SalesAgentId", (object)salesAgentId ?? DBNull.Value),
                new SqlParameter("@CommercialId", (object)commercialId ?? DBNull.Value),
                new SqlParameter("@StartTransportDateTime", (object)startTransportDateTime ?? DBNull.Value),
                new SqlParameter("@EndTransportDateTime", (object)endTransportDateTime ?? DBNull.Value),
                new SqlParameter("@PalletServicesIds", (object)palletServicesIds ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPalletsFirstAvailableCommonDate: the first date on which all the pallets
        /// are in stock together (null when there is none).
        /// </summary>
        public virtual DateTime? GetPalletsFirstAvailableCommonDate(List<int> palletIds)
        {
            // SqlQuery<DateTime?> reads the first column of each row as a nullable date, and
            // FirstOrDefault runs the query synchronously and keeps only the first row. No rows
            // and a NULL value both give null. The pallet ids go as one string, so [10, 11, 12]
            // becomes "10,11,12", and a null list goes as DBNull.
            return Database.SqlQuery<DateTime?>("EXEC dbo.GetPalletsFirstAvailableCommonDate @PalletIds",
                new SqlParameter("@PalletIds", palletIds == null ? (object)DBNull.Value : string.Join(",", palletIds)))
                .FirstOrDefault();
        }

        /// <summary>
        /// Stored procedure GetPalletsFirstAvailableCommonDate: the first date on which all the pallets
        /// are in stock together (null when there is none).
        /// </summary>
        public virtual Task<DateTime?> GetPalletsFirstAvailableCommonDateAsync(List<int> palletIds)
        {
            // The async twin of GetPalletsFirstAvailableCommonDate, with the same text and
            // parameter; FirstOrDefaultAsync yields null both when no row comes back and when the
            // date is NULL. Keep the two methods in step if the procedure changes.
            return Database.SqlQuery<DateTime?>("EXEC dbo.GetPalletsFirstAvailableCommonDate @PalletIds",
                new SqlParameter("@PalletIds", palletIds == null ? (object)DBNull.Value : string.Join(",", palletIds)))
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Stored procedure GetPaperPerSupplierStock: the stock of paper rolls at a date per paper type
        /// and holder.
        /// </summary>
        public virtual Task<List<GetPaperPerSupplierStockResult>> GetPaperPerSupplierStockAsync(DateTime? atDate, int? depositId, int? depositTypeId)
        {
            // Three optional filters, bound by position as atDate, depositId, depositTypeId; each
            // null becomes DBNull.
            return Database.SqlQuery<GetPaperPerSupplierStockResult>("EXEC dbo.GetPaperPerSupplierStock @AtDate, @DepositId, @DepositTypeId",
                new SqlParameter("@AtDate", (object)atDate ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@DepositTypeId", (object)depositTypeId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetPaperRollDowngradeResult: the paper rolls in stock that can be
        /// downgraded, by label, document, supplier or pallet.
        /// </summary>
        public virtual Task<List<GetPaperRollDowngradeResult>> GetPaperRollDowngradeResultAsync(string sscc, string externalReference, int? inboundProductTransactionId, int? inboundProductTransactionRowId, int? purchaseOrderRowId, int? supplierId, int? depositId, DateTime? inboundDateFrom, DateTime? inboundDateTo, List<int> palletIds)
        {
            // Ten positional placeholders: two strings, six optional ids, two optional dates and
            // the pallet id list. Only palletIds is joined here, so [5, 8] becomes "5,8". sscc and
            // externalReference go as given, and every null becomes DBNull. The rows map onto
            // GetPaperRollDowngradeResult by column name.
            return Database.SqlQuery<GetPaperRollDowngradeResult>("EXEC dbo.GetPaperRollDowngradeResult @Sscc, @ExternalReference, @InboundProductTransactionId, @InboundProductTransactionRowId, @PurchaseOrderRowId, @SupplierId, @DepositId, @InboundDateFrom, @InboundDateTo, @PalletIds",
                new SqlParameter("@Sscc", (object)sscc ?? DBNull.Value),
                new SqlParameter("@ExternalReference", (object)externalReference ?? DBNull.Value),
                new SqlParameter("@InboundProductTransactionId", (object)inboundProductTransactionId ?? DBNull.Value),
                new SqlParameter("@InboundProductTransactionRowId", (object)inboundProductTransactionRowId ?? DBNull.Value),
                new SqlParameter("@PurchaseOrderRowId", (object)purchaseOrderRowId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@InboundDateFrom", (object)inboundDateFrom ?? DBNull.Value),
                new SqlParameter("@InboundDateTo", (object)inboundDateTo ?? DBNull.Value),
                new SqlParameter("@PalletIds", palletIds == null ? (object)DBNull.Value : string.Join(",", palletIds)))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetProductStockMovements: the stock movements of a product (and production
        /// order row) with their running stock.
        /// </summary>
        public virtual DbRawSqlQuery<GetProductStockMovements_Result> GetProductStockMovements(int? productId, int? productionOrderRowId = null, int? depositId = null, DateTime? atDate = null, bool filterForTruckLoadingPeriod = false, bool isSentIncluded = true, int? depositTypeId = null, int? supplierId = null, bool isFiscalIncluded = false, bool groupByDeposit = false)
        {
            // A deferred query like GetAvailableDeliveries: the procedure runs when the caller
            // enumerates what is returned. productId comes first and may be null; the other nine
            // arguments have C# defaults, and those defaults are what gets sent (isSentIncluded
            // true, the other three switches false). Because every placeholder is always supplied,
            // the procedure's own parameter defaults never apply to this call.
            return Database.SqlQuery<GetProductStockMovements_Result>("EXEC dbo.GetProductStockMovements @ProductId, @ProductionOrderRowId, @DepositId, @AtDate, @FilterForTruckLoadingPeriod, @IsSentIncluded, @DepositTypeId, @SupplierId, @IsFiscalIncluded, @GroupByDeposit",
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@AtDate", (object)atDate ?? DBNull.Value),
                new SqlParameter("@FilterForTruckLoadingPeriod", filterForTruckLoadingPeriod),
                new SqlParameter("@IsSentIncluded", isSentIncluded),
                new SqlParameter("@DepositTypeId", (object)depositTypeId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@IsFiscalIncluded", isFiscalIncluded),
                new SqlParameter("@GroupByDeposit", groupByDeposit));
        }

        /// <summary>
        /// Stored procedure GetProductTransactionAvailableDateRange: the dates a document can be moved
        /// to without breaking the order of its linked documents.
        /// </summary>
        public virtual Task<GetProductTransactionAvailableDateRangeResult> GetProductTransactionAvailableDateRangeAsync(int productTransactionId, int treatmentId)
        {
            // Both ids are plain ints and are always sent; FirstOrDefaultAsync keeps the first row
            // and yields the default when none comes back. A literal 0 written in place of these
            // variables would pick the SqlParameter(string, SqlDbType) constructor, because the
            // constant 0 converts to any enum type.
            return Database.SqlQuery<GetProductTransactionAvailableDateRangeResult>("EXEC dbo.GetProductTransactionAvailableDateRange @ProductTransactionId, @TreatmentId",
                new SqlParameter("@ProductTransactionId", productTransactionId),
                new SqlParameter("@TreatmentId", treatmentId))
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Stored procedure GetProductTransactionRowAmount: the amounts of a document row: discounts,
        /// net, VAT, CONAI.
        /// </summary>
        public virtual GetProductTransactionRowAmountResult GetProductTransactionRowAmount(int productTransactionRowId, decimal? invoiceQuantity, decimal? invoiceValuePerUnit, decimal? valuePerUnitDiscount, decimal? discount1, decimal? discount2, decimal? discountAmount, decimal? headerDiscount1, decimal? headerDiscount2, decimal? paymentMethodDiscount1, decimal? paymentMethodDiscount2, int? vatId, int? conaiId, decimal? conaiWeight, DateTime? conaiPriceDate, bool addHeaderAndPaymentMethodDiscountsInRowValuePerUnit, bool isAdvanceInvoiceDocument)
        {
            // Runs at once and synchronously, keeping only the first row and returning the default
            // when the procedure yields none. There are seventeen positional placeholders: the row
            // id and the two switches are always sent, and the other fourteen become DBNull when
            // null. A discount of 0 and a missing discount therefore reach the procedure
            // differently, as 0 and as NULL.
            return Database.SqlQuery<GetProductTransactionRowAmountResult>("EXEC dbo.GetProductTransactionRowAmount @ProductTransactionRowId, @InvoiceQuantity, @InvoiceValuePerUnit, @ValuePerUnitDiscount, @Discount1, @Discount2, @DiscountAmount, @HeaderDiscount1, @HeaderDiscount2, @PaymentMethodDiscount1, @PaymentMethodDiscount2, @VatId, @ConaiId, @ConaiWeight, @ConaiPriceDate, @AddHeaderAndPaymentMethodDiscountsInRowValuePerUnit, @IsAdvanceInvoiceDocument",
                new SqlParameter("@ProductTransactionRowId", productTransactionRowId),
                new SqlParameter("@InvoiceQuantity", (object)invoiceQuantity ?? DBNull.Value),
                new SqlParameter("@InvoiceValuePerUnit", (object)invoiceValuePerUnit ?? DBNull.Value),
                new SqlParameter("@ValuePerUnitDiscount", (object)valuePerUnitDiscount ?? DBNull.Value),
                new SqlParameter("@Discount1", (object)discount1 ?? DBNull.Value),
                new SqlParameter("@Discount2", (object)discount2 ?? DBNull.Value),
                new SqlParameter("@DiscountAmount", (object)discountAmount ?? DBNull.Value),
                new SqlParameter("@HeaderDiscount1", (object)headerDiscount1 ?? DBNull.Value),
                new SqlParameter("@HeaderDiscount2", (object)headerDiscount2 ?? DBNull.Value),
                new SqlParameter("@PaymentMethodDiscount1", (object)paymentMethodDiscount1 ?? DBNull.Value),
                new SqlParameter("@PaymentMethodDiscount2", (object)paymentMethodDiscount2 ?? DBNull.Value),
                new SqlParameter("@VatId", (object)vatId ?? DBNull.Value),
                new SqlParameter("@ConaiId", (object)conaiId ?? DBNull.Value),
                new SqlParameter("@ConaiWeight", (object)conaiWeight ?? DBNull.Value),
                new SqlParameter("@ConaiPriceDate", (object)conaiPriceDate ?? DBNull.Value),
                new SqlParameter("@AddHeaderAndPaymentMethodDiscountsInRowValuePerUnit", addHeaderAndPaymentMethodDiscountsInRowValuePerUnit),
                new SqlParameter("@IsAdvanceInvoiceDocument", isAdvanceInvoiceDocument))
                .FirstOrDefault();
        }

        /// <summary>
        /// Stored procedure GetProductTransactionRowAmount: the amounts of a document row: discounts,
        /// net, VAT, CONAI.
        /// </summary>
        public virtual Task<GetProductTransactionRowAmountResult> GetProductTransactionRowAmountAsync(int productTransactionRowId, decimal? invoiceQuantity, decimal? invoiceValuePerUnit, decimal? valuePerUnitDiscount, decimal? discount1, decimal? discount2, decimal? discountAmount, decimal? headerDiscount1, decimal? headerDiscount2, decimal? paymentMethodDiscount1, decimal? paymentMethodDiscount2, int? vatId, int? conaiId, decimal? conaiWeight, DateTime? conaiPriceDate, bool addHeaderAndPaymentMethodDiscountsInRowValuePerUnit, bool isAdvanceInvoiceDocument)
        {
            // The async twin of GetProductTransactionRowAmount, with the same text and parameters
            // in the same order; FirstOrDefaultAsync yields the default when no row comes back.
            // When the procedure's parameters change, update both methods together.
            return Database.SqlQuery<GetProductTransactionRowAmountResult>("EXEC dbo.GetProductTransactionRowAmount @ProductTransactionRowId, @InvoiceQuantity, @InvoiceValuePerUnit, @ValuePerUnitDiscount, @Discount1, @Discount2, @DiscountAmount, @HeaderDiscount1, @HeaderDiscount2, @PaymentMethodDiscount1, @PaymentMethodDiscount2, @VatId, @ConaiId, @ConaiWeight, @ConaiPriceDate, @AddHeaderAndPaymentMethodDiscountsInRowValuePerUnit, @IsAdvanceInvoiceDocument",
                new SqlParameter("@ProductTransactionRowId", productTransactionRowId),
                new SqlParameter("@InvoiceQuantity", (object)invoiceQuantity ?? DBNull.Value),
                new SqlParameter("@InvoiceValuePerUnit", (object)invoiceValuePerUnit ?? DBNull.Value),
                new SqlParameter("@ValuePerUnitDiscount", (object)valuePerUnitDiscount ?? DBNull.Value),
                new SqlParameter("@Discount1", (object)discount1 ?? DBNull.Value),
                new SqlParameter("@Discount2", (object)discount2 ?? DBNull.Value),
                new SqlParameter("@DiscountAmount", (object)discountAmount ?? DBNull.Value),
                new SqlParameter("@HeaderDiscount1", (object)headerDiscount1 ?? DBNull.Value),
                new SqlParameter("@HeaderDiscount2", (object)headerDiscount2 ?? DBNull.Value),
                new SqlParameter("@PaymentMethodDiscount1", (object)paymentMethodDiscount1 ?? DBNull.Value),
                new SqlParameter("@PaymentMethodDiscount2", (object)paymentMethodDiscount2 ?? DBNull.Value),
                new SqlParameter("@VatId", (object)vatId ?? DBNull.Value),
                new SqlParameter("@ConaiId", (object)conaiId ?? DBNull.Value),
                new SqlParameter("@ConaiWeight", (object)conaiWeight ?? DBNull.Value),
                new SqlParameter("@ConaiPriceDate", (object)conaiPriceDate ?? DBNull.Value),
                new SqlParameter("@AddHeaderAndPaymentMethodDiscountsInRowValuePerUnit", addHeaderAndPaymentMethodDiscountsInRowValuePerUnit),
                new SqlParameter("@IsAdvanceInvoiceDocument", isAdvanceInvoiceDocument))
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Stored procedure GetProductionOrderRowStock: the quantities of a production order row (or of
        /// every row of a product): ordered, produced, arrived, shipped, returned, in stock.
        /// </summary>
        public virtual DbRawSqlQuery<GetProductionOrderRowStock_Result> GetProductionOrderRowStock(int? productionOrderRowId, int? productId, int? depositId = null, DateTime? atDate = null, bool filterForTruckLoadingPeriod = false, bool isSentIncluded = true, int? depositTypeId = null, int? supplierId = null)
        {
            // A deferred query that runs only when enumerated. The first two placeholders are
            // productionOrderRowId and then productId, the reverse of GetProductStockMovements, so
            // swapping the arguments at a call site still compiles. The six trailing arguments
            // carry the same defaults as in that method, with isSentIncluded true and
            // filterForTruckLoadingPeriod false.
            return Database.SqlQuery<GetProductionOrderRowStock_Result>("EXEC dbo.GetProductionOrderRowStock @ProductionOrderRowId, @ProductId, @DepositId, @AtDate, @FilterForTruckLoadingPeriod, @IsSentIncluded, @DepositTypeId, @SupplierId",
                new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@AtDate", (object)atDate ?? DBNull.Value),
                new SqlParameter("@FilterForTruckLoadingPeriod", filterForTruckLoadingPeriod),
                new SqlParameter("@IsSentIncluded", isSentIncluded),
                new SqlParameter("@DepositTypeId", (object)depositTypeId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value));
        }

        /// <summary>
        /// Stored procedure GetRollCutProductionProgramNumberPerOrder: the roll-cut production programs
        /// with the orders each holds.
        /// </summary>
        public virtual Task<List<GetRollCutProductionProgramNumberPerOrderResult>> GetRollCutProductionProgramNumberPerOrderAsync()
        {
            // Takes no parameters: the EXEC text has no placeholders, and the whole result is read
            // into a list.
            return Database.SqlQuery<GetRollCutProductionProgramNumberPerOrderResult>("EXEC dbo.GetRollCutProductionProgramNumberPerOrder")
                .ToListAsync();
        }

        /// <summary>
        /// Function GetSalesAgentCommissionOrRappresentation: the commission (or representation)
        /// percentage of an agent on a sale, after its adjustments; zero where it gives none.
        /// </summary>
        public virtual decimal GetSalesAgentCommissionOrRappresentation(int salesAgentId, int? productCategoryId, int customerId, int? productId, bool isCommission, decimal? orderedAmount, int? seriesId)
        {
            // Calls a scalar function with SELECT instead of EXEC and reads its single value as
            // decimal?. FirstOrDefault runs synchronously, and ?? 0 turns both an empty result and
            // a NULL value into 0, so callers cannot tell either one from a real zero.
            // salesAgentId, customerId and isCommission are always sent; the other four become
            // DBNull when null.
            return Database.SqlQuery<decimal?>("SELECT dbo.GetSalesAgentCommissionOrRappresentation(@SalesAgentId, @ProductCategoryId, @CustomerId, @ProductId, @IsCommission, @OrderedAmount, @SeriesId)",
                new SqlParameter("@SalesAgentId", salesAgentId),
                new SqlParameter("@ProductCategoryId", (object)productCategoryId ?? DBNull.Value),
                new SqlParameter("@CustomerId", customerId),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@IsCommission", isCommission),
                new SqlParameter("@OrderedAmount", (object)orderedAmount ?? DBNull.Value),
                new SqlParameter("@SeriesId", (object)seriesId ?? DBNull.Value))
                .FirstOrDefault() ?? 0;
        }

        /// <summary>
        /// Stored procedure GetSeriesChangeProductTransactionsResult: the documents of the period whose
        /// rows changed series, with their links.
        /// </summary>
        public virtual Task<List<GetSeriesChangeProductTransactionsResult>> GetSeriesChangeProductTransactionsResultAsync(DateTime? startDate, DateTime? endDate, int? seriesId, int? salesOrderRowId, int? productionOrderRowId, bool? isLinked)
        {
            // isLinked keeps three states: null goes as DBNull, and true or false go as a bit. The
            // other five filters are optional dates and ids bound by position.
            return Database.SqlQuery<GetSeriesChangeProductTransactionsResult>("EXEC dbo.GetSeriesChangeProductTransactionsResult @StartDate, @EndDate, @SeriesId, @SalesOrderRowId, @ProductionOrderRowId, @IsLinked",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@SeriesId", (object)seriesId ?? DBNull.Value),
                new SqlParameter("@SalesOrderRowId", (object)salesOrderRowId ?? DBNull.Value),
                new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
                new SqlParameter("@IsLinked", (object)isLinked ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetSettingCategoryPath: the dotted path of each setting category (below the
        /// one named).
        /// </summary>
        public virtual Task<List<GetSettingCategoryPathtResult>> GetSettingCategoryPathAsync(int? settingCategoryId)
        {
            // A null settingCategoryId is sent as DBNull. The rows map by column name onto
            // GetSettingCategoryPathtResult, the class name used as it stands.
            return Database.SqlQuery<GetSettingCategoryPathtResult>("EXEC dbo.GetSettingCategoryPath @SettingCategoryId",
                new SqlParameter("@SettingCategoryId", (object)settingCategoryId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetSheetsCatalogRowsHistory: the earlier prices of the rows of a sheets
        /// catalogue.
        /// </summary>
        public virtual Task<List<GetSheetsCatalogRowsHistoryResult>> GetSheetsCatalogRowsHistoryAsync(int sheetsCatalogId, int? sheetsCatalogRowId)
        {
            // sheetsCatalogId is a plain int and is always sent; sheetsCatalogRowId becomes DBNull
            // when null.
            return Database.SqlQuery<GetSheetsCatalogRowsHistoryResult>("EXEC dbo.GetSheetsCatalogRowsHistory @SheetsCatalogId, @SheetsCatalogRowId",
                new SqlParameter("@SheetsCatalogId", sheetsCatalogId),
                new SqlParameter("@SheetsCatalogRowId", (object)sheetsCatalogRowId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetStockPerDeposit: the stock of a product (and production order row) per
        /// deposit at a date.
        /// </summary>
        public virtual DbRawSqlQuery<GetStockPerDepositResult> GetStockPerDeposit(int? depotsId, int? productId, int? yearMonth, List<int> depotsIds, int? productionOrderRowId, DateTime? date, List<int> depositsId, List<int> depositsTypesIds, bool isFinishedBeforeShipping, bool isRawMaterial, bool onlyOngoingPurchases, bool filterOngoingSalesOrders, bool filterByManagesStock, List<int> depotsTypesIds)
        {
            // A deferred positional call with fourteen placeholders. depotsIds, depositsId,
            // depositsTypesIds and depotsTypesIds are joined with commas, so [2, 4] becomes "2,4";
            // depotsId, yearMonth and the other single values go as numbers, dates or DBNull. The
            // five switches are always sent as bits. The overload below calls the same procedure
            // by parameter name with a different set of arguments.
            return Database.SqlQuery<GetStockPerDepositResult>("EXEC dbo.GetStockPerDeposit @DepotsId, @ProductId, @YearMonth, @DepotsIds, @ProductionOrderRowId, @Date, @DepositsId, @DepositsTypesIds, @IsFinishedBeforeShipping, @IsRawMaterial, @OnlyOngoingPurchases, @FilterOngoingSalesOrders, @FilterByManagesStock, @DepotsTypesIds",
                new SqlParameter("@DepotsId", (object)depotsId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@YearMonth", (object)yearMonth ?? DBNull.Value),
                new SqlParameter("@DepotsIds", depotsIds == null ? (object)DBNull.Value : string.Join(",", depotsIds)),
                new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
                new SqlParameter("@Date", (object)date ?? DBNull.Value),
                new SqlParameter("@DepositsId", depositsId == null ? (object)DBNull.Value : string.Join(",", depositsId)),
                new SqlParameter("@DepositsTypesIds", depositsTypesIds == null ? (object)DBNull.Value : string.Join(",", depositsTypesIds)),
                new SqlParameter("@IsFinishedBeforeShipping", isFinishedBeforeShipping),
                new SqlParameter("@IsRawMaterial", isRawMaterial),
                new SqlParameter("@OnlyOngoingPurchases", onlyOngoingPurchases),
                new SqlParameter("@FilterOngoingSalesOrders", filterOngoingSalesOrders),
                new SqlParameter("@FilterByManagesStock", filterByManagesStock),
                new SqlParameter("@DepotsTypesIds", depotsTypesIds == null ? (object)DBNull.Value : string.Join(",", depotsTypesIds)));
        }

        /// <summary>
        /// Stored procedure GetStockPerDeposit by its filters' names: the stock of a product (or of
        /// a production order, product group, bound groups, category, suppliers) per deposit at a
        /// deadline; the switches say which stock counts (available only, internal orders, pallets
        /// not on the data file, pallets downloaded, from suspended orders, a WMS category).
        /// </summary>
        public virtual DbRawSqlQuery<GetStockPerDepositResult> GetStockPerDeposit(int? productionOrderId, int? productId, int? productGroupId, List<int> boundProductGroupIds, int? categoryId, DateTime? deadline, List<int> depositIds, List<int> supplierIds, bool onlyAvailable, bool excludeIntOrder, bool alsoNotVisibleOnDataFile, bool alsoPalletDownloaded, bool alsoFromSuspendedOrder, int? wmsCategoryId)
        {
            // Each argument is written as @Name = @Name, so the procedure binds by name: the order
            // in the text does not matter, and any procedure parameter left out takes its declared
            // default. The two overloads differ only in their last parameter type (int? here,
            // List<int> above), so a call passing a bare null there does not compile until it is
            // cast or named arguments pick the overload.
            return Database.SqlQuery<GetStockPerDepositResult>("EXEC dbo.GetStockPerDeposit @ProductionOrderId = @ProductionOrderId, @ProductId = @ProductId, @ProductGroupId = @ProductGroupId, @BoundProductGroupIds = @BoundProductGroupIds, @CategoryId = @CategoryId, @Deadline = @Deadline, @DepositIds = @DepositIds, @SupplierIds = @SupplierIds, @OnlyAvailable = @OnlyAvailable, @ExcludeIntOrder = @ExcludeIntOrder, @AlsoNotVisibleOnDataFile = @AlsoNotVisibleOnDataFile, @AlsoPalletDownloaded = @AlsoPalletDownloaded, @AlsoFromSuspendedOrder = @AlsoFromSuspendedOrder, @WmsCategoryId = @WmsCategoryId",
                new SqlParameter("@ProductionOrderId", (object)productionOrderId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@ProductGroupId", (object)productGroupId ?? DBNull.Value),
                new SqlParameter("@BoundProductGroupIds", boundProductGroupIds == null ? (object)DBNull.Value : string.Join(",", boundProductGroupIds)),
                new SqlParameter("@CategoryId", (object)categoryId ?? DBNull.Value),
                new SqlParameter("@Deadline", (object)deadline ?? DBNull.Value),
                new SqlParameter("@DepositIds", depositIds == null ? (object)DBNull.Value : string.Join(",", depositIds)),
                new SqlParameter("@SupplierIds", supplierIds == null ? (object)DBNull.Value : string.Join(",", supplierIds)),
                new SqlParameter("@OnlyAvailable", onlyAvailable),
                new SqlParameter("@ExcludeIntOrder", excludeIntOrder),
                new SqlParameter("@AlsoNotVisibleOnDataFile", alsoNotVisibleOnDataFile),
                new SqlParameter("@AlsoPalletDownloaded", alsoPalletDownloaded),
                new SqlParameter("@AlsoFromSuspendedOrder", alsoFromSuspendedOrder),
                new SqlParameter("@WmsCategoryId", (object)wmsCategoryId ?? DBNull.Value));
        }

        /// <summary>
        /// Stored procedure GetStockRawMaterialData: the stock of raw material sheets with their
        /// qualities and sizes.
        /// </summary>
        public virtual Task<List<GetStockRawMaterialDataResult>> GetStockRawMaterialDataAsync(int productGroupId, int? productId, int? depositId, int? fluteDefinitionId, DateTime? date = null)
        {
            // productGroupId is a plain int and is always sent. date defaults to null and goes as
            // DBNull, like the other optional filters when they are null.
            return Database.SqlQuery<GetStockRawMaterialDataResult>("EXEC dbo.GetStockRawMaterialData @ProductGroupId, @ProductId, @DepositId, @FluteDefinitionId, @Date",
                new SqlParameter("@ProductGroupId", productGroupId),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@FluteDefinitionId", (object)fluteDefinitionId ?? DBNull.Value),
                new SqlParameter("@Date", (object)date ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetStoredProductionOrderCorrugatorFinals: the corrugator finals recorded
        /// for a production order row ("order.row").
        /// </summary>
        public virtual DbRawSqlQuery<GetStoredProductionOrderCorrugatorFinalsResult> GetStoredProductionOrderCorrugatorFinals(string orderNumber, DateTime? fromDate = null, DateTime? toDate = null, int? machineId = null)
        {
            // A deferred query that runs when enumerated. orderNumber goes as the caller formats
            // it, and the three trailing filters default to null and are sent as DBNull.
            return Database.SqlQuery<GetStoredProductionOrderCorrugatorFinalsResult>("EXEC dbo.GetStoredProductionOrderCorrugatorFinals @OrderNumber, @FromDate, @ToDate, @MachineId",
                new SqlParameter("@OrderNumber", (object)orderNumber ?? DBNull.Value),
                new SqlParameter("@FromDate", (object)fromDate ?? DBNull.Value),
                new SqlParameter("@ToDate", (object)toDate ?? DBNull.Value),
                new SqlParameter("@MachineId", (object)machineId ?? DBNull.Value));
        }

        /// <summary>
        /// Stored procedure GetSubContractorPurchaseOrderRowStatusRowDetail: the components sent and
        /// returned for a subcontractor purchase order row.
        /// </summary>
        public virtual Task<List<GetSubContractorPurchaseOrderRowStatusRowDetailResult>> GetSubContractorPurchaseOrderRowStatusRowDetailAsync(int purchaseOrderRowId)
        {
            // The one id is a plain int and is always sent; the whole result is read into a list.
            return Database.SqlQuery<GetSubContractorPurchaseOrderRowStatusRowDetailResult>("EXEC dbo.GetSubContractorPurchaseOrderRowStatusRowDetail @PurchaseOrderRowId",
                new SqlParameter("@PurchaseOrderRowId", purchaseOrderRowId))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetSubContractorPurchaseOrderRowsStatus: the state of the subcontractor
        /// purchase order rows: sent, returned, wasted, pending.
        /// </summary>
        public virtual Task<List<GetSubContractorPurchaseOrderRowStatusResult>> GetSubContractorPurchaseOrderRowsStatusAsync(DateTime? startDate, DateTime? endDate, int? supplierId, int? productId, int? purchaseOrderId, int? purchaseOrderRowId)
        {
            // Six optional filters, bound by position in the order shown; each null becomes
            // DBNull.
            return Database.SqlQuery<GetSubContractorPurchaseOrderRowStatusResult>("EXEC dbo.GetSubContractorPurchaseOrderRowsStatus @StartDate, @EndDate, @SupplierId, @ProductId, @PurchaseOrderId, @PurchaseOrderRowId",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@PurchaseOrderId", (object)purchaseOrderId ?? DBNull.Value),
                new SqlParameter("@PurchaseOrderRowId", (object)purchaseOrderRowId ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetTotalTruckLoadM3: the truck volume a quantity takes, from its
        /// palletization or its piece size.
        /// </summary>
        public virtual DbRawSqlQuery<GetTotalTruckLoadM3Result> GetTotalTruckLoadM3(decimal palletOverallWidth, decimal palletOverallLength, decimal palletOverallHeight, int? quantityPerBundle, int? bundlesPerLayer, int? layersPerPallet, int? quantityPerPallet, decimal quantity, decimal palletWidth, decimal palletLength, decimal palletHeight, decimal? pieceWidth, decimal? pieceLength, decimal? m2Unit, decimal fluteThickness, int bomType)
        {
            // A deferred query with sixteen positional placeholders. The pallet sizes, quantity,
            // fluteThickness and bomType are non-nullable and always sent, while the palletization
            // counts, the piece size and m2Unit become DBNull when null. Keep the EXEC text and
            // the parameter list in the same order, since nothing checks that they agree.
            return Database.SqlQuery<GetTotalTruckLoadM3Result>("EXEC dbo.GetTotalTruckLoadM3 @PalletOverallWidth, @PalletOverallLength, @PalletOverallHeight, @QuantityPerBundle, @BundlesPerLayer, @LayersPerPallet, @QuantityPerPallet, @Quantity, @PalletWidth, @PalletLength, @PalletHeight, @PieceWidth, @PieceLength, @M2Unit, @FluteThickness, @BomType",
                new SqlParameter("@PalletOverallWidth", palletOverallWidth),
                new SqlParameter("@PalletOverallLength", palletOverallLength),
                new SqlParameter("@PalletOverallHeight", palletOverallHeight),
                new SqlParameter("@QuantityPerBundle", (object)quantityPerBundle ?? DBNull.Value),
                new SqlParameter("@BundlesPerLayer", (object)bundlesPerLayer ?? DBNull.Value),
                new SqlParameter("@LayersPerPallet", (object)layersPerPallet ?? DBNull.Value),
                new SqlParameter("@QuantityPerPallet", (object)quantityPerPallet ?? DBNull.Value),
                new SqlParameter("@Quantity", quantity),
                new SqlParameter("@PalletWidth", palletWidth),
                new SqlParameter("@PalletLength", palletLength),
                new SqlParameter("@PalletHeight", palletHeight),
                new SqlParameter("@PieceWidth", (object)pieceWidth ?? DBNull.Value),
                new SqlParameter("@PieceLength", (object)pieceLength ?? DBNull.Value),
                new SqlParameter("@M2Unit", (object)m2Unit ?? DBNull.Value),
                new SqlParameter("@FluteThickness", fluteThickness),
                new SqlParameter("@BomType", bomType));
        }

        /// <summary>
        /// Stored procedure GetTrayAssemblyReport: the goods sent to and returned by the tray assembler
        /// in the period.
        /// </summary>
        public virtual Task<List<GetTrayAssemblyReportResult>> GetTrayAssemblyReportAsync(DateTime? startDate, DateTime? endDate, int? productId, int? customerId, int? supplierId, CancellationToken cancellationToken = default)
        {
            // One of only two methods here that take a CancellationToken. The token goes to
            // ToListAsync and not into the procedure call, so cancelling ends the read and the
            // task ends as cancelled.
            return Database.SqlQuery<GetTrayAssemblyReportResult>("EXEC dbo.GetTrayAssemblyReport @StartDate, @EndDate, @ProductId, @CustomerId, @SupplierId",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
                new SqlParameter("@CustomerId", (object)customerId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value))
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Stored procedure GetTrayAssemblySelfConsumptionProductTransactionsResult: the tray
        /// assembler's self-consumption documents of the period, with their links.
        /// </summary>
        public virtual Task<List<GetTrayAssemblySelfConsumptionProductTransactionsResult>> GetTrayAssemblySelfConsumptionProductTransactionsResultAsync(int? originalInvoiceCustomerId, DateTime? startDate, DateTime? endDate, bool? isLinked)
        {
            // originalInvoiceCustomerId comes first in the positional list, ahead of the dates.
            // isLinked keeps three states: DBNull, false or true.
            return Database.SqlQuery<GetTrayAssemblySelfConsumptionProductTransactionsResult>("EXEC dbo.GetTrayAssemblySelfConsumptionProductTransactionsResult @OriginalInvoiceCustomerId, @StartDate, @EndDate, @IsLinked",
                new SqlParameter("@OriginalInvoiceCustomerId", (object)originalInvoiceCustomerId ?? DBNull.Value),
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@IsLinked", (object)isLinked ?? DBNull.Value))
                .ToListAsync();
        }

        /// <summary>
        /// Stored procedure GetTripProductTransactionRowChecks: the rows of the trips' documents with
        /// their transport costs to check.
        /// </summary>
        public virtual Task<List<GetTripProductTransactionRowChecksResult>> GetTripProductTransactionRowChecksAsync(DateTime? startDate, DateTime? endDate, int? carrierId, int? supplierId, int? vehicleTypeId, int? depositId, int? tripId, int? productTransactionId, bool showOnlyWithCustomerIssueDate, bool showOnlyWithoutCustomerIssueDate, int? seriesId, CancellationToken cancellationToken = default)
        {
            // Eleven positional placeholders. The two ShowOnly switches are plain bools, always
            // sent as bits, and they go out as they are, even when both are true. The cancellation
            // token goes only to ToListAsync.
            return Database.SqlQuery<GetTripProductTransactionRowChecksResult>("EXEC dbo.GetTripProductTransactionRowChecks @StartDate, @EndDate, @CarrierId, @SupplierId, @VehicleTypeId, @DepositId, @TripId, @ProductTransactionId, @ShowOnlyWithCustomerIssueDate, @ShowOnlyWithoutCustomerIssueDate, @SeriesId",
                new SqlParameter("@StartDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@EndDate", (object)endDate ?? DBNull.Value),
                new SqlParameter("@CarrierId", (object)carrierId ?? DBNull.Value),
                new SqlParameter("@SupplierId", (object)supplierId ?? DBNull.Value),
                new SqlParameter("@VehicleTypeId", (object)vehicleTypeId ?? DBNull.Value),
                new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
                new SqlParameter("@TripId", (object)tripId ?? DBNull.Value),
                new SqlParameter("@ProductTransactionId", (object)productTransactionId ?? DBNull.Value),
                new SqlParameter("@ShowOnlyWithCustomerIssueDate", showOnlyWithCustomerIssueDate),
                new SqlParameter("@ShowOnlyWithoutCustomerIssueDate", showOnlyWithoutCustomerIssueDate),
                new SqlParameter("@SeriesId", (object)seriesId ?? DBNull.Value))
                .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Stored procedure UpdateQualityData: writes the quality data of a production order row
        /// ("order", "row") again.
        /// </summary>
        public virtual Task<int> UpdateQualityDataAsync(string orderNumber, string rowNumber)
        {
            // Uses ExecuteSqlCommandAsync because no rows are mapped; the task yields the row
            // count that the server reports. By default Entity Framework 6 wraps such a command in
            // a transaction when none is open. Both strings become DBNull when null.
            return Database.ExecuteSqlCommandAsync("EXEC dbo.UpdateQualityData @OrderNumber, @RowNumber",
                new SqlParameter("@OrderNumber", (object)orderNumber ?? DBNull.Value),
                new SqlParameter("@RowNumber", (object)rowNumber ?? DBNull.Value));
        }

        /// <summary>
        /// The names of the entity types of this context's model, in alphabetical order.
        /// </summary>
        public virtual List<string> GetEntityTypes()
        {
            // Reads the conceptual model (CSpace) through the ObjectContext behind this DbContext,
            // so the names are those of the model's entity types, not table names. OrderBy sorts
            // with the default string comparison of the current culture, and ToList returns a new
            // list on every call.
            return ((IObjectContextAdapter)this).ObjectContext.MetadataWorkspace
                .GetItems<EntityType>(DataSpace.CSpace)
                .Select(x => x.Name)
                .OrderBy(x => x)
                .ToList();
        }

        /// <summary>
        /// Whether a database of that name exists on this context's server.
        /// </summary>
        public virtual bool GetIfDBExists(string databaseName)
        {
            // DB_ID returns NULL for a name it does not know; the CASE turns that into 0 or 1, and
            // the CAST makes it a bit that SqlQuery<bool> can read. FirstOrDefault runs
            // synchronously and gives false if no row comes back. A null name is sent as DBNull.
            return Database.SqlQuery<bool>("SELECT CAST(CASE WHEN DB_ID(@DatabaseName) IS NULL THEN 0 ELSE 1 END AS bit)",
                    new SqlParameter("@DatabaseName", (object)databaseName ?? DBNull.Value))
                .FirstOrDefault();
        }

        /// <summary>
        /// Stored procedure GetSoldByDayBoard: what was sold and shipped on each day of the period
        /// (square metres and value of boxes and of sheets).
        /// </summary>
        public virtual List<GetSoldByDayBoardResult> GetSoldByDayBoard(DateTime startDate, DateTime endDate)
        {
            // Both dates are required and always sent, bound in start-then-end order. ToList runs
            // the procedure synchronously and reads every row before returning.
            return Database.SqlQuery<GetSoldByDayBoardResult>("EXEC dbo.GetSoldByDayBoard @StartDate, @EndDate",
                new SqlParameter("@StartDate", startDate),
                new SqlParameter("@EndDate", endDate))
                .ToList();
        }

        /// <summary>
        /// Stored procedure GetSoldByDayLogisticBoard: what was shipped on each day of the period
        /// (square and cubic metres of sheets and of boxes, trips).
        /// </summary>
        public virtual List<GetSoldByDayLogisticBoardResult> GetSoldByDayLogisticBoard(DateTime startDate, DateTime endDate)
        {
            // Works like GetSoldByDayBoard, with the same two required dates in the same order. It
            // runs synchronously and reads every row into a list before returning.
            return Database.SqlQuery<GetSoldByDayLogisticBoardResult>("EXEC dbo.GetSoldByDayLogisticBoard @StartDate, @EndDate",
                new SqlParameter("@StartDate", startDate),
                new SqlParameter("@EndDate", endDate))
                .ToList();
        }
    }
}
