/*
 * Plain container of two decimal quantities and a colors count, with no logic.
 */
namespace ERP.Domain.Helpers.CatalogHelpers {
	public class SubcontractorWorkCatalogParams {
		public decimal Quantity { get; set; }
		public decimal QuantityM2 { get; set; }
		public int ColorsNumber { get; set; }
	}
}
