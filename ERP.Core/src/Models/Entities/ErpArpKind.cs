/*
 * Account kinds; Supplier is an alias of Vendor, so both equal 2.
 */
namespace ERP.Core.Models.Entities;

public enum ErpArpKind
{
    Other = 0,
    Customer = 1,
    Vendor = 2,
    Supplier = Vendor,
    Both = 3,
    Personnel = 4
}
