/*
 * Row with id, codigo, nombre, observacion, the parent's marcapadreID and nommarcapadre, and
 * empresaID.
 */
using Fennetix.Common.Core;



namespace ERP.Entities.Results.Article
{
	public class MarcaResult : BindableBase
	{
		public int id { get; set; }
		public string codigo { get; set; }
		public string nombre { get; set; }
		public string observacion { get; set; }
		public string marcapadreID { get; set; }
		public string nommarcapadre { get; set; }
		public int empresaID { get; set; }

	}
}
