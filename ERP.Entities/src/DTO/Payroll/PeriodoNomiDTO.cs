/*
 * Wraps a periodonomi entity with its start date, end date and day count.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class PeriodoNomiDTO
    {
        public periodonomi periodonomi { get; set; }

        public DateTime fechainicio { get; set; }
        public DateTime fechafin { get; set; }
        public decimal dias { get; set; }
    }
}
