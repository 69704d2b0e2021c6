namespace ERP.Database
{
    /// <summary>
    /// Role of a transaction type in the exchange with the tray-assembly partner
    /// (TransactionType.TrayAssemblyActionType): which documents go to the assembler, come back
    /// from it, or are booked on either side. The first eight values are those the transaction
    /// type screen stores; the others no screen sets.
    /// </summary>
    public enum TrayAssemblyActionType
    {
        OffToTrayAssembly = 0,
        InFromTrayAssembly = 1,
        TrayAssemblyOutbound = 2,
        TrayAssemblyInvoicedOutbound = 3,
        TrayAssemblyConsumption = 4,
        TrayAssemblyInbound = 5,
        TrayAssemblyPurchaseFromInvoiceCustomer = 6,
        SaleToTrayAssembly = 7,

        // The assembler's outbound and purchase under the names its own screens give them.
        Outbound = TrayAssemblyOutbound,
        TrayAssemblyPurchase = TrayAssemblyPurchaseFromInvoiceCustomer,
        Purchase = TrayAssemblyPurchaseFromInvoiceCustomer,

        TrayAssemblyCollect = 8,
        TrayAssemblyFreeProduct,
        InvoiceShouldBeSent,
        Assembly,
        Reassembly,
        RawOutbound,
        RawStockIn,
        ExternalTreatment,
        Reception,
        Close,
        RequestClose
    }
}
