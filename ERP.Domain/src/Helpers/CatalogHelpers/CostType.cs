namespace ERP.Domain.Helpers.CatalogHelpers
{
	/// <summary>
	/// How a catalog cost is classified when costs are computed.
	/// </summary>
	public enum CostType
	{
		Fix,
		Variable,
		Amortization,

		// The fixed cost under the name the production cost uses.
		Fixed = Fix
	}
}
