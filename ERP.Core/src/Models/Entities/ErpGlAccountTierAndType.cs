/*
 * Two GL account enums: tier from Kebir to Detay, and account type.
 */
namespace ERP.Core.Models.Entities;

public enum ErpGlAccountTier
{
    Other = 0,
    Kebir = 1,
    Alt = 2,
    Muavin = 3,
    Detay = 4
}

public enum ErpGlAccountType
{
    Other = 0,
    Main = 1,
    Sub = 2,
    Detail = 3
}
