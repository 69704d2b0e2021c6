/*
 * Enumerations shared across the database layer: trip planning states, the kinds of entity a
 * setting can refer to, fiscal date rules, palletization kinds and BOM quantity bound types. Most
 * members have explicit numbers, so their stored integers stay fixed if members are reordered.
 * FiscalDateRuleMode and BomMinimumQuantityTypes instead number implicitly from zero.
 */
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    #region Bom enumerations

    public enum TripPlanningStatus
    {
        Created = 0,
        Planned = 1,
        Confirmed = 2,
    }
    #endregion


    #region General enumerations

    public enum SettingEntitySet
    {
        Others = 0,
        InboundTransactionType = 1,
        OutboundTransactionType = 2,
        TransformationTransactionType = 3,
        TransactionTypes = 4,
        Customers = 5,
        Deposits = 6,
        Suppliers = 7,
        AttachmentTypes = 8,
        SystemStatus = 9,
        ProductGroups = 10,
        Products = 11,
        ProductCategories = 12,
        NoteUsages = 13,
        ComboBoxItems = 14,
        Currencies = 15,
        Machines = 16,
        MeasureUnits = 17,
        CronJobs = 18,
        ClosingCodes = 19,
        PurchaseOrderReasons = 20,
        BomStatus = 21,
        VehicleTypes = 22,
        DeliveryModes = 23,
        PaymentMethods = 24,
        Deadlines = 25,
        TransportTypes = 26,
        CarriageTypes = 27,
        FefcoBox = 28,
        QuoteStatuses = 29,
        SubcontractorWorkCatalogAdjustment = 30,
    }

    public enum FiscalDateRuleMode
    {
        /// <summary>
        /// DocumentDate is 0 and TransportDateOrIssueDate is 1 by implicit numbering; the two
        /// aliases below also equal 1, so ToString on that value may return any of the three names.
        /// </summary>
        DocumentDate,
        TransportDateOrIssueDate,

        // The same mode under the names the transaction type screens give it.
        IssueDateFallsBackToTransportDate = TransportDateOrIssueDate,
        IssueDateOrTransportDate = TransportDateOrIssueDate,
    }

    /// <summary>
    /// Numbering starts at 1, so a default or unset value of 0 matches no named member.
    /// </summary>
    public enum PalletizationType
    {
        Flat = 1,
        Kit = 2,
        Assembled = 3,
        AssembledFilled = 4,
        Other = 5,
    }
    #endregion

    public enum BomMinimumQuantityTypes
    {
        Minimum,
        Maximum,
    }
}
