namespace ERP.Core.Mobile
{
    /// <summary>
    /// Codes that exceptions append to their message ("ResponseErrorCode:N") so a client can read
    /// the reason back from the text.
    /// </summary>
    public static class UserMessageCodes
    {
        public enum ResponseErrorCode
        {
            LockedDocument = 1
        }
    }
}
