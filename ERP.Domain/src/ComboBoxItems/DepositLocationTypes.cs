namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The kinds of deposit location: items of the combo box "DepositLocationTypes".
    /// </summary>
    public static class DepositLocationTypes
    {
    }
}
