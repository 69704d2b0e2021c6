/*
 * Per-contract payroll totals: a required Valor plus nullable hours and days, each with a fiscal
 * counterpart.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    public class ItNomiVacaDTO : BindableBase
    {
        public int ContratoID { get; set; }
        public decimal Valor { get; set; }
        public decimal? Horas { get; set; }
        public decimal? HorasFiscal { get; set; }
        public decimal? Dias { get; set; }
        public decimal? DiasFiscal { get; set; }
    }

}
