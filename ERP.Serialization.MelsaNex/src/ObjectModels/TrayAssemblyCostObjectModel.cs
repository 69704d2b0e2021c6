/*
 * Records assembly and transport costs for a product from a supplier, linked to a customer, a
 * carriage type and a tool family through nested models, with an isDeleted flag.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class TrayAssemblyCostObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public SupplierObjectModel supplier { get; set; }
		public ProductObjectModel product { get; set; }
		public decimal assemblyCost { get; set; }
		public decimal transportCost { get; set; }
		public bool isDeleted { get; set; }
		public CustomerObjectModel customer { get; set; }
		public CarriageTypeObjectModel carriageType { get; set; }
		public ToolFamilyObjectModel toolFamily { get; set; }
	}
}
