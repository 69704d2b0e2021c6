/*
 * Shared contract for a payment condition: a code and name, a payment form key, a tolerance in
 * days, and three numbered groups of plazo and dtofin fields.
 */
namespace ERP.Constants.Entities
{
    /// <summary>
    /// Entidad para manejar las condiciones de pago (condipago).
    /// </summary>
    public interface icondipago
    {
        string codigo { get; set; }
        bool acumuladtofin { get; set; }
        int diastolerancia { get; set; }
        decimal dtofin { get; set; }
        decimal dtofin2 { get; set; }
        decimal dtofin3 { get; set; }
        string fpagoID { get; set; }
        string nombre { get; set; }
        int plazo { get; set; }
        int plazo2 { get; set; }
        int plazo3 { get; set; }
    }
}
