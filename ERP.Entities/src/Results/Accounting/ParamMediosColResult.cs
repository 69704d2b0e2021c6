/*
 * Holds an id, a valor text, a nombreamigable text, and a formatoID that is null when unset.
 */
using ERP.Constants;


namespace ERP.Entities.Results.Accounting
{
	public class ParamMediosColResult  
	{
		public int id { get; set; }
		public string valor { get; set; }
		public string nombreamigable { get; set; }
		public int? formatoID { get; set; }
	}
}
