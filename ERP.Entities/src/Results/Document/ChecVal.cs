/*
 * Holds an optional Cheque string paired with a decimal Valor. The class has no logic.
 */
namespace ERP.Entities.Results.Document
{
    public class ChecVal
    {
        public string? Cheque { get; set; }
        public decimal Valor { get; set; }
    }
}
