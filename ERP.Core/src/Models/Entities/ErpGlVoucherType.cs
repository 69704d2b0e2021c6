/*
 * GL voucher types; a default value reads as Other, which is zero.
 */
namespace ERP.Core.Models.Entities;

public enum ErpGlVoucherType
{
    Other = 0,
    Opening = 1,
    Journal = 2,
    Collection = 3,
    Payment = 4,
    Closing = 5,
    Special = 6,
    ExchangeDifference = 7
}
