/*
 * Holds one dated Valor together with its Detalle, SalarioBase, ValorDevMesSinPrestaciones and
 * Dias.
 */
using System;

namespace ERP.Entities.DTO.Payroll
{
    public class ValorParaPromedio
    {
        public string Detalle { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Valor { get; set; }
        public decimal SalarioBase { get; set; }
        public decimal ValorDevMesSinPrestaciones { get; set; }
        public decimal Dias { get; set; }
    }
}
