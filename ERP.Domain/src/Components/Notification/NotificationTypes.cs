namespace ERP.Domain.Components.Notification
{
    /// <summary>
    /// Kind of a notification the program sends on its own (not from a user): a business rule
    /// broken on a document.
    /// </summary>
    public enum NotificationTypes
    {
        BusinessRule
    }
}
