/*
 * Groups lists of MonedaCaja, decimal and ChecVal entries with separately stored totals, a date
 * and a title. Nothing here sums the lists into the totals, and each list starts null until a
 * caller assigns it.
 */
namespace ERP.Entities.Results.Document
{
    public class ConteoCaja
    {
        public List<MonedaCaja> ConteoMonedas { get; set; }
        public List<decimal> ConteoTarjetas { get; set; }
        public List<ChecVal> ConteoOtros { get; set; }

        public decimal TotalBase { get; set; }
        public decimal TotalEfectivo { get; set; }
        public decimal TotalOtros { get; set; }
        public decimal TotalTarjetas { get; set; }
        public DateTime FechaConteo { get; set; }
        public decimal Total { get; set; }

        public string? Titulo { get; set; }
    }
}
