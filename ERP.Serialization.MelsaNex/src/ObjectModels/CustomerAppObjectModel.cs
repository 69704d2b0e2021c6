/*
 * Gives a lightweight customer record with code and name1, two sales agents and three commercial
 * contacts, each a nested object model that stays null until set.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class CustomerAppObjectModel : IObjectModel
	{
		[DefaultValue(default(int))]
		public string _id { get; set; }
		public string code { get; set; }
		public string name1 { get; set; }
        public SalesAgentObjectModel salesAgent { get; set; }
        public SalesAgentObjectModel salesAgent2 { get; set; }
        public CommercialObjectModel commercial1 { get; set; }
		public CommercialObjectModel commercial2 { get; set; }
		public CommercialObjectModel commercial3 { get; set; }
		
	}
}
