/*
 * Holds one set of purchase validation rights at an integer level, namely whether to validate,
 * reject or notify, for an optional user id and a username.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class PurchaseValidationRulesWrapperObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public bool canValidate { get; set; }
		public bool canReject { get; set; }
		public bool canNotify { get; set; }
		public int level { get; set; }
		public int? userId { get; set; }
		public string userUsername { get; set; }
	}
}
