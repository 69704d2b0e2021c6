/*
 * Holder for one decimal amount, Valor, which starts at 0.
 */
namespace ERP.Constants
{
    public class Valores
    {
        public decimal Valor { get; set; }
    }
}
