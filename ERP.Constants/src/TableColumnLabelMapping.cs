namespace ERP.Constants
{
    /// <summary>
    /// Table a change notification is about (WebhookEventStatus.TableId): documents are 5 and
    /// their item lines 6, as the document workflow stores them.
    /// </summary>
    public enum TableColumnLabelMapping : short
    {
        Doc = 5,
        ItArt = 6
    }
}
