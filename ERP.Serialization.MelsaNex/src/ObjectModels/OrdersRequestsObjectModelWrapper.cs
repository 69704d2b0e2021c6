/*
 * Wraps an order request with extra values: a BOM description, a parsed name string, and
 * database-side sales agent, customer and commercial entities. Only the request itself is set by
 * the constructor.
 */
using ERP.Database;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class OrdersRequestsObjectModelWrapper
	{
		public OrdersRequestsObjectModelWrapper(
			OrdersRequestsObjectModel expectantOrderRowObjectModel
		)
		{
			this.expectantOrderRowObjectModel = expectantOrderRowObjectModel;
		}

		public OrdersRequestsObjectModel expectantOrderRowObjectModel { get; set; }
		public string bomDescription1 { get; set; }
		public string parsedName { get; set; }
		public SalesAgent salesAgent { get; set; }
		public Customer customer { get; set; }
		public Commercial commercial { get; set; }
	}
}
