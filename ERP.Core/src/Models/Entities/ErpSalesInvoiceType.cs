/*
 * Sales invoice types; a default value reads as Other, which is zero.
 */
namespace ERP.Core.Models.Entities;

public enum ErpSalesInvoiceType
{
    Other = 0,
    Sale = 1,
    Return = 2,
    DepositInvoice = 3,
    PriceDifference = 4
}
