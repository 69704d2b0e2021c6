/*
 * Flat row of year, date, contract and document keys, with three amounts and their liquidated
 * counterparts.
 */
namespace ERP.Entities.Results.Payroll
{
    public class ItprestacionsocialSaldo_Result
    {
        public int Ano { get; set; }
        public DateTime Fecha { get; set; }
        public int ContratoID { get; set; }
        public string? Claseconcepto { get; set; }
        public string? Subtipodoc { get; set; }
        public int? EmpresaID { get; set; }
        public int DocumentID { get; set; }
        public decimal Valor { get; set; }
        public decimal Dias { get; set; }
        public decimal Diasfiscal { get; set; }
        /// <summary>
        /// These three parallel Valor, Dias and Diasfiscal. Nothing here subtracts them to give a
        /// balance.
        /// </summary>
        public decimal ValorLiquidado { get; set; }
        public decimal DiasLiquidados { get; set; }
        public decimal DiasfiscalLiquidados { get; set; }
    }
}
