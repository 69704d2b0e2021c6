namespace ERP.Core
{
    /// <summary>
    /// The types of PDF template, by the name of their combo box item.
    /// </summary>
    public enum PdfType
    {
        Estimate
    }
}
