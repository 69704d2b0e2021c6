/*
 * Approval actions where None is -1, so the default value 0 is AutoApprove.
 */
namespace ERP.Constants.CEDI
{ 
    public enum ApprovalActions
    {
        None = -1,
        AutoApprove=0,
        CommercialApprove=1,
        PortfolioApprove=2,
        CommercialDisapprove=3,
        PortfolioDisapprove=4,
        AutoDisapprove=5
    }
}
