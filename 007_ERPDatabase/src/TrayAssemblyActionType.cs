namespace ERP.Database
{
    /// <summary>
    /// Role of a transaction type in the exchange with the tray-assembly partner
    /// (TransactionType.TrayAssemblyActionType): which documents go to the assembler, come back
    /// from it, or are booked on either side.
    /// </summary>
    public enum TrayAssemblyActionType
    {
        InFromTrayAssembly = 1,
        OffToTrayAssembly,
        SaleToTrayAssembly,
        TrayAssemblyInbound,
        TrayAssemblyOutbound,
        TrayAssemblyInvoicedOutbound,
        TrayAssemblyPurchase,
        TrayAssemblyPurchaseFromInvoiceCustomer,
        TrayAssemblyConsumption,
        TrayAssemblyCollect,
        TrayAssemblyFreeProduct,
        InvoiceShouldBeSent,
        Assembly,
        Reassembly,
        RawOutbound,
        RawStockIn,
        ExternalTreatment,
        Reception,
        Outbound,
        Purchase,
        Close,
        RequestClose
    }
}
