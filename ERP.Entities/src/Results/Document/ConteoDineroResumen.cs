/*
 * Repeats the totals, date and title of ConteoCaja without its lists, and adds two nullable
 * strings. No code here copies values between the two classes.
 */
namespace ERP.Entities.Results.Document
{
    public class ConteoDineroResumen
    {
        public decimal TotalBase { get; set; }
        public decimal TotalEfectivo { get; set; }
        public decimal TotalOtros { get; set; }
        public decimal TotalTarjetas { get; set; }
        public DateTime FechaConteo { get; set; }
        public decimal Total { get; set; }
        public string? Titulo { get; set; }
        public string? Equipo { get; set; }
        public string? Usuario { get; set; }
    }
}
