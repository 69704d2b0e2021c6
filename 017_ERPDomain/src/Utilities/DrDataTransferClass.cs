namespace ERP.Domain.Utilities
{
	/// <summary>
	/// Kind of record exchanged in a data transfer; members are referred to by name.
	/// </summary>
	public enum DrDataTransferClass
    {
        Customer,
        Article,
        Order,
        SalesOrder,
        LabelPrintRequest,
        LabelPdfRequest,
		LoadingListShipment,
		Sodata,
		OrderSheets,
		ReservationRowOrderSheets,
		PurchaseOrderRowOrderSheets,
		ProductTransactionRowOrderSheets,
        OrderStatusExport,
        MaterialAvailability,
        RollStock,
        RecordProduction,
        PalletStatusRequest,
        MaterialStock,
        PaperDefinition,
        ScheduleMachine,
        InboundRecordProduction,
        ProductTransactionRowIntegratedOrderSheets
    }
}
