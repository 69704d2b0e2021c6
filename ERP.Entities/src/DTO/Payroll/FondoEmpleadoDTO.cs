/*
 * Links an employee (terceroID) to a fund by type, with the fund dates fdesde to fhasta and the
 * employee's contract start and end dates.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class FondoEmpleadoDTO
    {
        public string terceroID { get; set; }
        public string tipo { get; set; }
        public string fondoID { get; set; }
        public DateTime fdesde { get; set; }
        public DateTime fhasta { get; set; }
        public string nomempleado { get; set; }
        public string nomfondo { get; set; }
        public DateTime FechaIniContrato { get; set; }
        public DateTime FechaFinContrato { get; set; }
    }
}
