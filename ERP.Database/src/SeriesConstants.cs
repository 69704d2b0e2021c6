namespace ERP.Database
{
    /// <summary>
    /// Codes of the series (Series.Code) that the documents are moved to by code.
    /// </summary>
    public static class SeriesConstants
    {
        /// <summary>Series of the credit note a return of an inbound document is issued under.</summary>
        public const string ReturnCreditNote = "NC";
    }
}
