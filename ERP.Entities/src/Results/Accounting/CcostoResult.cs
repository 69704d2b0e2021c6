/*
 * Plain row giving codigo, nombre, nombremascodigo and the parent's code in ccostopadre;
 * areadatosID defaults to zero.
 */
namespace ERP.Entities.Results.Accounting
{
    public class CcostoResult
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string nombremascodigo { get; set; }
        public string ccostopadre { get; set; }
        public int areadatosID { get; set; }
    }
}
