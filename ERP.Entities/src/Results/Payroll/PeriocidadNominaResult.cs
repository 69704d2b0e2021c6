/*
 * Holds an int code, a name, two int day counts, a type string and a start date. None of them is
 * validated.
 */
namespace ERP.Entities.Results.Payroll
{
    public class PeriocidadNominaResult
    {
        public int codigo { get; set; }
        public string nombre { get; set; }
        public int dias { get; set; }
        public int diaspagar { get; set; }
        public string tipo { get; set; }
        public DateTime FechaInicio { get; set; }
    }
}
