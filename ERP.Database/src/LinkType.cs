/*
 * Lists the kinds of link between two transaction rows as an enum whose members take implicit
 * values 0, 1, 2 and so on, in declaration order.
 */
namespace ERP.Database
{
    /// <summary>
    /// Kind of link between two transaction rows (ProductTransactionRowLink.LinkType): the
    /// document flow that produced the linked row from the other one.
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// With no explicit values, HardFlow is 0, SoftFlow is 1 and Physical is 2, and each later
        /// member is one more than the one before it. An unassigned LinkType field reads as
        /// HardFlow. Inserting or reordering members shifts the number behind every later member,
        /// so a stored number would then read as a different kind; add new members only at the end.
        /// </summary>
        HardFlow,
        SoftFlow,
        Physical,
        Divert,
        Return,
        CreditNote,
        Invoice,
        Inbound,
        CopyFiscalBill,
        Production,
        ProductionSelfConsumption,
        ProductionSelfConsumptionReverted,
        CustomParameterConsumption,
        Transformation,
        TransformationSource,
        TransformationDestination,
        DischargeAndLoad,
        LoadAndDiscarchargeForDeletion,
        SeriesLoad,
        SeriesUnload,
        TransportOut,
        GenerationTransportOut,
        NoteDeliveryReservedLoad,
        AdvanceInvoice,
        FullAdvanceInvoice,
        PartialAdvanceInvoice,
        PartialAdvanceInvoiceWithDecreaseRefund,
        ADVANCE_INVOICE_FROM_CHARGE,
        ADVANCE_INVOICE_FROM_COINCIDENCE,
        DELIVERY_FROM_CHARGE,
        DELIVERY_FROM_ORDER,
        ORDER_FROM_CHARGE,
        ChargeInbound,
        ChargeOutbound,
        ChargeAssociation,
        InboundSubContractorTransactionRow,
        InboundSubContractorTransactionWasteRow,
        OutboundSubContractorTransactionRow,
        OutboundSubContractorLoadTransactionRow,
        TrayAssembly,
        TrayAssemblyHelper,
        TrayAssemblyParent,
        TrayAssemblyChild,
        TrayAssemblyForAssociation,
        TrayAssemblyForMovement,
        TRAY_ASSEMBLY_FROM_CHARGE,
        TRAY_ASSEMBLY_FROM_DELIVERY
    }
}
