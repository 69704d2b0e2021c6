/*
 * Lists a contract by id, with an identification, names and the date it expires.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class ContratoVenceDTO
    {
        public int ContratoID { get; set; }
        public string Identificacion { get; set; }
        public DateTime FechaVence { get; set; }
        public string Nombres { get; set; }
    }
}
