/*
 * Account voucher types; the values are explicit and not contiguous.
 */
namespace ERP.Core.Models.Entities;

public enum ErpArapVoucherType
{
    Other = 0,
    Debt = 1,
    Credit = 2,
    Receipt = 3,
    Payment = 4,
    OpeningBalance = 5,
    CreditCardSlip = 70
}
