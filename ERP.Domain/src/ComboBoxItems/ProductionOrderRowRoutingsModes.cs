namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The ways a production row's routing is supplied: items of the combo box
    /// "ProductionOrderRowRoutingsModes".
    /// </summary>
    public static class ProductionOrderRowRoutingsModes
    {
        public static int StockId => ComboBoxItemIds.Get(nameof(ProductionOrderRowRoutingsModes), "Stock");
        public static int StockFinishedGoodId => ComboBoxItemIds.Get(nameof(ProductionOrderRowRoutingsModes), "StockFinishedGood");
    }
}
