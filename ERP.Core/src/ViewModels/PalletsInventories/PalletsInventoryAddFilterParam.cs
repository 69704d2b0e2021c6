namespace ERP.Core.ViewModels.PalletsInventories
{
    /// <summary>
    /// One grouping level of a pallets inventory: the combo box item whose name is the path, from
    /// the pallet, of the entity the pallets are grouped by ("Product",
    /// "ProductionOrderRow.Order.Customer"...).
    /// </summary>
    public class PalletsInventoryAddFilterParam
    {
        public int ComboBoxItemId { get; set; }
    }
}
