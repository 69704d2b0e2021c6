namespace ERP.Core.Exceptions
{
    /// <summary>
    /// Codes that exceptions append to their message ("ResponseErrorCode:N") so a client can read
    /// the reason back from the text; a locked document is 1, as the mobile clients read it.
    /// </summary>
    public enum ResponseErrorCode
    {
        DocumentoBloqueado = 1
    }
}
