namespace ERP.Domain.Helpers.CatalogHelpers
{
	/// <summary>
	/// How a catalog cost is classified when costs are computed.
	/// </summary>
	public enum CostType
	{
		Fix,
		Variable,
		Amortization
	}
}
