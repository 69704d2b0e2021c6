namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// The kinds of deposit: items of the combo box "DepositTypes".
    /// </summary>
    public static class DepositTypes
    {
    }
}
