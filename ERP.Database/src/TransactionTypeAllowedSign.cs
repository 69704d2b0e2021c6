namespace ERP.Database
{
    /// <summary>
    /// Quantity sign a transaction type allows on its rows, stored in TransactionType.AllowedSign.
    /// The screens and the models name the same three values in two ways.
    /// </summary>
    public enum TransactionTypeAllowedSign
    {
        PositiveAndNegative = 0,
        Positive = 1,
        Negative = 2,
        Both = PositiveAndNegative,
        Mix = PositiveAndNegative,
        Plus = Positive,
        Mines = Negative
    }
}
