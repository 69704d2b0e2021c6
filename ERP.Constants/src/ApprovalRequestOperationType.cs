/*
 * Lists two approval operation kinds numbered from 1, so 0 matches neither.
 */
namespace ERP.Constants
{
    public enum ApprovalRequestOperationType
    {
        CostIncrease = 1,
        IncreasePurchaseItemCost = 2
    }
}
