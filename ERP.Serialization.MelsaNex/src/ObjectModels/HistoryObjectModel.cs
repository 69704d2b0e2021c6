/*
 * Records one quantity change by a user, with its reason and time; the old and new quantities are
 * kept as strings.
 */
using System;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class HistoryObjectModel
	{
		public HistoryObjectModel()
		{
		}
		public string username { get; set; }
        public string reason { get; set; }
        public string oldQuantity { get; set; }
        public string newQuantity { get; set; }
        public DateTime updatedAt { get; set; }
	}
}
