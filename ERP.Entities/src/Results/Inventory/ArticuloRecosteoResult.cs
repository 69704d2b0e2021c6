/*
 * One article's recosting row: a Seleccionado flag, the FechaDesdeRecosteo to FechaHastaRecosteo
 * range, the opening cost and quantity balances, VrCostoPromedio, a decimal MovCantidadConError
 * and a RecosteoCompletado flag.
 */
using System;
namespace ERP.Entities.Results.Inventory
{
    public class ArticuloRecosteoResult
    {
        public bool Seleccionado { get; set; }
        public int EmpresaID { get; set; }
        public string ArticuloID { get; set; }
        public string NomArticulo { get; set; }
        public DateTime FechaDesdeRecosteo { get; set; }
        public DateTime FechaHastaRecosteo { get; set; }
        public decimal VrSaldoCostoInicial { get; set; }
        public decimal VrSaldoCantidadInicial { get; set; }
        public decimal VrCostoPromedio { get; set; }
        public decimal MovCantidadConError { get; set; }
        public bool RecosteoCompletado { get; set; }
    }
}
