/*
 * One salary-history period for a contract: its dates, the salariobasico, salfacprest and auxtrans
 * amounts, and the related histosalario entity.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class HistoSalarioDTO
    {
        public int ID { get; set; }
        public DateTime fechadesde { get; set; }
        public DateTime fechahasta { get; set; }

        public decimal salariobasico { get; set; }
        public decimal salfacprest { get; set; }
        public decimal auxtrans { get; set; }
        public int contratoID { get; set; }
        public histosalario histosalario { get; set; }
    }
}
