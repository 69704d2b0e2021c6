/*
 * Carries one marca record: its id, codigo, nombre and observacion, its parent's marcapadreID and
 * nommarcapadre as strings, and the owning empresaID.
 */
using Fennetix.Common.Core;
namespace ERP.Entities.Mobile.Results.Article
{
    public class MarcaResult : BindableBase
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string observacion { get; set; }
        public string marcapadreID { get; set; }

        public string nommarcapadre { get; set;}
        public int empresaID { get; set; }
    }
}
