/*
 * Item card types; a default value reads as Other, which is zero.
 */
namespace ERP.Core.Models.Entities;

public enum ErpItemCardType
{
    Other = 0,
    Material = 1,
    MaterialClass = 2,
    DepositMaterial = 3,
    PromotionMaterial = 4,
    ItemAlternative = 5
}
