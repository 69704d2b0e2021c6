/*
 * Describes a delivery mode by code and description, with a priority held as a combo-box item
 * model and the isDefault and isBlocking flags.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class DeliveryModeObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public string code { get; set; }
		public string description { get; set; }
		public ComboBoxItemObjectModel priority { get; set; }
		public bool isDefault { get; set; }
		public bool isBlocking { get; set; }
	}
}
