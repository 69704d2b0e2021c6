/*
 * Records a decimal distance between a supplier and a destination, both carried as nested object
 * models.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class DistanceObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public SupplierObjectModel supplier { get; set; }
		public DestinationObjectModel destination { get; set; }
		public decimal distance { get; set; }
	}
}
