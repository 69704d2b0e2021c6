/*
 * Describes a customer or lead with a code, three name fields, contact fields and flags.
 * isProspect and isDeleted are plain booleans, so an unset value reads as false rather than
 * unknown.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class CustomerLeadAppObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public string code { get; set; }
		public string name1 { get; set; }
		public string name2 { get; set; }
		public string name3 { get; set; }
		public string email { get; set; }
		public string phoneNumber { get; set; }
		public string address { get; set; }
		public string cap { get; set; }
		public bool isProspect { get; set; }
		public bool isDeleted { get; set; }
	}
}
