namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// How a product group's goods are handled: items of the combo box "ProductGroupTreatments".
    /// </summary>
    public static class ProductGroupTreatments
    {
        public static int Stock => ComboBoxItemIds.Get(nameof(ProductGroupTreatments), nameof(Stock));
    }
}
