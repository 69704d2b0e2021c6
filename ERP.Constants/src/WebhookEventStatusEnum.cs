namespace ERP.Constants
{
    /// <summary>
    /// State of a queued change notification (WebhookEventStatus.Status). A new event is stored
    /// as Pending (0); the other states follow in the order an event goes through.
    /// </summary>
    public enum WebhookEventStatusEnum
    {
        Pending = 0,
        InQueue = 1,
        Processed = 2
    }
}
