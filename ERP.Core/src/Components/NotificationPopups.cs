namespace ERP.Core.Components
{
    /// <summary>
    /// The kinds of record whose notes pop up as alerts; each name is the note entity name handed to
    /// NotificationAlertManager.SendMany.
    /// </summary>
    public enum NotificationPopupTypes
    {
        Customer,
        Bom,
        Product,
    }

    /// <summary>
    /// Where the note alerts pop up; each name is the area name handed to NotificationAlertManager.SendMany.
    /// </summary>
    public enum NotificationPopupAreas
    {
        WindowArea,
    }
}
