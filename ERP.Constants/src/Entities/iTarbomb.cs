/*
 * Declares a rate with a code, a name and a decimal porcentaje, reached from itarica.tarbomb.
 */
namespace ERP.Constants.Entities
{
    public interface itarbomb
    {
        string codigo { get; set; }
        string nombre { get; set; }
        decimal porcentaje { get; set; }
    }
}
