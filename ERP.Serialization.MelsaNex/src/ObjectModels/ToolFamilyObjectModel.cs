/*
 * Describes a tool family by code and description, with an isDeleted flag.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class ToolFamilyObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public string code { get; set; }
		public string description { get; set; }
		public bool isDeleted { get; set; }
	}
}
