/*
 * A four-member result row with an integer id and the codigo, nombre and nomprocenegocio strings,
 * all settable and with no logic.
 */
namespace ERP.Entities.Results.DocumentManagament
{
    public class ClasifiDocResult
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public string nomprocenegocio { get; set; }
    }
}
