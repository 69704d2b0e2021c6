namespace ERP.Database
{
    /// <summary>
    /// The PDF documents an attachment type can be sent to the document service as; the attachment
    /// type screens list its values to choose from.
    /// </summary>
    public enum JalvovikIOPdf
    {
    }
}
