using ERP.Domain.Utilities;

namespace ERP.Domain.Components.Notification
{
    /// <summary>
    /// Action a notification offers, each opening a related record or retrying a connection.
    /// </summary>
    public enum NotificationActionType
    {
        OpenRequirement,
        OpenPurchaseRequest,
        OpenPrototype,
        RetryDynaConnection,
        OpenInboundProductTransaction,
        OpenOutboundProductTransaction,

        // The same actions under the names the prototype and tray-assembly notices use.
        Action = OpenPrototype,
        TrayAssemblyProductTransactionAssemblyMissingPriceInbound = OpenInboundProductTransaction,
        TrayAssemblyProductTransactionAssemblyMissingPriceOutbound = OpenOutboundProductTransaction
    }
}
