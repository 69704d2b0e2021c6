/*
 * Eleven edit modes valued 0 to 10; reordering members shifts their values.
 */
namespace ERP.Domain.Estimates
{
	public enum EstimateEditMode
	{
		View,
		QuotePartial,
		QuoteComplete,
		Partial,
		Complete,
		Estimate,
		Normal,
		MODIFY,
		OVERWRITE,
		Copy,
		NewVersionFromExisting
	}
}
