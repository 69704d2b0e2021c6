/*
 * Pairs a product with a decimal quantity; the bill-of-materials item uses it for its cutter and
 * its stereo.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class BomRoutingMaterialObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public ProductObjectModel product { get; set; }
		public decimal quantity { get; set; }
	}
}
