/*
 * Order and order-line status enums; only the line status adds PartiallyDelivered.
 */
namespace ERP.Core.Models.Entities;

public enum ErpSalesOrderStatus
{
    Other = 0,
    Open = 1,
    Closed = 2,
    Cancelled = 3
}

public enum ErpSalesOrderLineStatus
{
    Other = 0,
    Open = 1,
    Closed = 2,
    Cancelled = 3,
    PartiallyDelivered = 4
}
