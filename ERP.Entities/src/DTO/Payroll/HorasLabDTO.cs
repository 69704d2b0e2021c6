/*
 * Records worked hours for a contract in a payroll period: entry and exit times, an hour count,
 * the employee, and the basic salary that applies.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class HorasLabDTO
    {
        public int Id { get; set; }
        public int ContratoID { get; set; }
        public DateTime? horaentrada { get; set; }
        public DateTime? horasalida { get; set; }
        public decimal? canthoraslab { get; set; }
        public int periodonomiID { get; set; }
        public int empresaID { get; set; }
        /// <summary>
        /// Initialising with null! still leaves these properties null when the object is built,
        /// because it only silences nullable warnings.
        /// </summary>
        public int? conceptonovID { get; set; } = null!;
        public int? histosalarioID { get; set; }
        public string numcontrato { get; set; } = null!;
        public string terceroID { get; set; } = null!;
        public string nomter { get; set; } = null!;
        /// <summary>
        /// Starts at zero until a salary is assigned.
        /// </summary>
        public decimal SalarioBasicoAplica { get; set; } = decimal.Zero;
        public DateTime fechainicio { get; set; }
        public DateTime fechafin { get; set; }
        public conceptonov conceptonov { get; set; } = null!;
    }
}
