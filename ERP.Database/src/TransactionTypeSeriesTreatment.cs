namespace ERP.Database
{
    /// <summary>
    /// What a transaction type does to the stock of a series (a lot), stored in
    /// TransactionType.SeriesTreatment: unload from the series or load into it; null when it
    /// does neither.
    /// </summary>
    public enum TransactionTypeSeriesTreatment
    {
        UnLoad,
        Load,

        // The same values under the names the series change names them.
        UnloadFromSeries = UnLoad,
        LoadIntoSeries = Load
    }
}
