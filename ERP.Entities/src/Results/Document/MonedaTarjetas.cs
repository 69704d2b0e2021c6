/*
 * Wraps a single decimal Valor in a class with no behavior.
 */
namespace ERP.Entities.Results.Document
{
    public class MonedaTarjetas
    {
        public decimal Valor { get; set; }
    }
}
