/*
 * Wraps an estimate result, used as the detail converter's second input.
 */
using ERP.Domain.Estimates.Classes;

namespace ERP.Core.ViewModels.Estimates
{
    public class EstimateResultItemWrapper
    {
        public EstimateResultItem EstimateResultItem { get; set; }
    }
}
