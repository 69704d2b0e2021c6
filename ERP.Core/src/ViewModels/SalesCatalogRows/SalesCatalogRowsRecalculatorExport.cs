/*
 * Holds, as plain settable properties, a list of sales catalog row models with a user name, date,
 * increment percentage, customer full name and update count, and does nothing beyond passing true
 * to the base constructor.
 */
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.SalesCatalogRows {
	public class SalesCatalogRowsRecalculatorExport : BaseViewModel {

		public System.Collections.Generic.List<Models.SalesCatalogRowModel> 
			SalesCatalogRowModels { get; set; }
		public string UserName { get; set; }
		public System.DateTime Date { get; set; }
		public decimal IncrementPerc { get; set; }
		public string CustomerFullName { get; set; }
		public int NumberOfUpdates { get; set; }

		public SalesCatalogRowsRecalculatorExport() : base(true) {
		}
	}
}
